/*
 * Thin static facade over GA_Wrapper for business events. The Google Play variant forwards the
 * receipt and signature with the store fixed as google_play; the plain variant sends no receipt.
 */
namespace GameAnalyticsSDK.Events
{
	using UnityEngine;
	using GameAnalyticsSDK.Wrapper;


	static public class GA_Business 
	{
        public static void NewEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            GA_Wrapper.AddBusinessEventWithReceipt(currency, amount, itemType, itemId, cartType, receipt, "google_play", signature);
        }

		public static void NewEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
            GA_Wrapper.AddBusinessEvent(currency, amount, itemType, itemId, cartType);
        }
	}
}
