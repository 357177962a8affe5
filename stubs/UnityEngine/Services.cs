// Stand-ins for the sign-in (Social) and ad services: each records what it was asked and answers at
// once. The ad service is always ready.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static List<string> reports = new List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reports.Add(achievementID + " " + progress);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reports.Add(board + " " + score);
            callback(true);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static List<string> shown = new List<string>();
        public static bool IsReady() { return true; }
        public static void Show(string placementId) { shown.Add(placementId); }
    }
}

// Namespaces the game's scripts only name in a using.
namespace UnityEngine.Analytics { internal static class AnalyticsNamespace { } }
namespace UnityEngine.SocialPlatforms { internal static class SocialPlatformsNamespace { } }
namespace UnityEngine.SocialPlatforms.GameCenter { internal static class GameCenterNamespace { } }
