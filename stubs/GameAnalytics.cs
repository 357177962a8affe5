// Stand-in for the analytics package: its event calls, and a wrapper that records every event
// (readable by tests) and logs it instead of sending it to the analytics service.
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01) { GA_Wrapper.Add("progression", status, progression01); }
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02) { GA_Wrapper.Add("progression", status, progression01, progression02); }
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03) { GA_Wrapper.Add("progression", status, progression01, progression02, progression03); }
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score) { GA_Wrapper.Add("progression", status, progression01, score); }
        public static void NewDesignEvent(string eventName, float eventValue) { GA_Wrapper.Add("design", eventName, eventValue); }
        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) { GA_Business.NewEvent(currency, amount, itemType, itemId, cartType); }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            GA_Business.NewEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature);
        }
    }
}

namespace GameAnalyticsSDK.Wrapper
{
    public static class GA_Wrapper
    {
        public static List<string> events = new List<string>();

        internal static void Add(params object[] parts)
        {
            string e = string.Join(" ", parts.Where(p => p != null).Select(p => Convert.ToString(p, System.Globalization.CultureInfo.InvariantCulture)));
            events.Add(e);
            UnityEngine.Debug.Log("analytics: " + e);
        }

        public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) { Add("business", currency, amount, itemType, itemId, cartType); }

        public static void AddBusinessEventWithReceipt(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature)
        {
            Add("business", currency, amount, itemType, itemId, cartType, store, receipt, signature);
        }
    }
}
