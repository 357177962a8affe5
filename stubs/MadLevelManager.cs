// Stand-in for the level-manager package: levels, their groups and order come from the game's
// level data (src/Levels.txt); locks and level booleans are kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MadLevelManager
{
    public static class MadLevel
    {
        internal static List<string[]> groups = new List<string[]>();
        internal static HashSet<string> unlockedAtFirst = new HashSet<string>();

        // Each line: a group's name, a colon, then its levels in order; * marks what is unlocked at first.
        static MadLevel()
        {
            using (var reader = new StreamReader(typeof(MadLevel).Assembly.GetManifestResourceStream("Levels.txt")))
                foreach (string line in reader.ReadToEnd().Split('\n').Where(l => l.Contains(':') && !l.StartsWith("#")))
                {
                    string[] parts = line.Split(':');
                    string[] levels = parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
                    unlockedAtFirst.UnionWith(levels.Where(l => l.StartsWith("*")).Select(l => l.Substring(1)));
                    groups.Add(new[] { parts[0].Trim() }.Concat(levels.Select(l => l.TrimStart('*'))).ToArray());
                }
        }

        /// <summary>
        /// Here a level's name is its scene's name, and the current level is the active scene; in
        /// the package a level has its own name, mapped to a scene in its configuration.
        /// </summary>
        public static string currentLevelName { get { return SceneManager.GetActiveScene().name; } }

        // The current level's group without its name; empty when the scene is no level.
        static string[] Group() { return groups.Where(g => g.Skip(1).Contains(currentLevelName)).Select(g => g.Skip(1).ToArray()).FirstOrDefault() ?? new string[0]; }

        public static void LoadLevelByName(string levelName) { SceneManager.LoadScene(levelName); }
        /// <summary>
        /// Loads at once, like LoadLevelByName; the package's asynchronous load finishes over later
        /// frames.
        /// </summary>
        public static void LoadLevelByNameAsync(string levelName) { LoadLevelByName(levelName); }
        public static void LoadFirst() { LoadLevelByName(groups[0][1]); }
        public static void LoadFirstInGroup() { LoadLevelByName(Group()[0]); }
        public static void LoadNext() { LoadLevelByName(GetNextLevelName()); }
        public static bool HasNextInGroup() { return GetNextLevelName() != null; }

        public static string GetNextLevelName()
        {
            string[] group = Group();
            int index = Array.IndexOf(group, currentLevelName);
            return index >= 0 && index < group.Length - 1 ? group[index + 1] : null;
        }

        public static string FindFirstLockedLevelName(string groupName)
        {
            return groups.First(g => g[0] == groupName).Skip(1).FirstOrDefault(MadLevelProfile.IsLocked);
        }
    }

    public static class MadLevelProfile
    {
        const string Key = "MadLevelProfile";

        static Dictionary<string, bool> Load()
        {
            return PlayerPrefs.GetString(Key).Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1] == "1");
        }

        static void Set(string name, bool value)
        {
            Dictionary<string, bool> profile = Load();
            profile[name] = value;
            PlayerPrefs.SetString(Key, string.Join("\n", profile.Select(p => p.Key + "=" + (p.Value ? "1" : "0"))));
        }

        public static bool IsLocked(string levelName)
        {
            return Load().TryGetValue(levelName + ":locked", out bool locked) ? locked : !MadLevel.unlockedAtFirst.Contains(levelName);
        }

        public static void SetLocked(string levelName, bool locked) { Set(levelName + ":locked", locked); }
        public static bool GetLevelBoolean(string levelName, string property) { return Load().TryGetValue(levelName + ":" + property, out bool value) && value; }
        public static void SetLevelBoolean(string levelName, string property, bool value) { Set(levelName + ":" + property, value); }

        // Back to the level data's state: its locks, and no level booleans.
        public static void Reset() { PlayerPrefs.SetString(Key, ""); }
    }

    public class MadSprite : MonoBehaviour
    {
        public float fillValue;
        public Action<MadSprite> onTap, onMouseUp;
    }

    public class MadLevelLoadingScreen : MonoBehaviour
    {
        public float progress;
    }
}
