using System;
using System.Reflection;
using GameAnalyticsSDK.Wrapper;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a new install and launch of the game.
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        GA_Wrapper.events.Clear();
        UnityPurchasing.testPays = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        CrossPlatformInputManager.SetAxisZero("Horizontal");
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(MenuMusic).GetField("AudioBegin", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    protected static T Make<T>(string tag = "Untagged", params Type[] more) where T : Component
    {
        var g = new GameObject(typeof(T).Name, more) { tag = tag };
        return g.AddComponent<T>();
    }

    protected static string Scene() { return SceneManager.GetActiveScene().name; }

    protected static Text MakeText(Transform parent = null)
    {
        Text text = LevelScene.NewText();
        text.transform.parent = parent;
        return text;
    }

    protected static Purchaser NewStore()
    {
        Purchaser store = Make<Purchaser>();
        store.textPanel = Make<Text>();
        store.msgPanel = new GameObject("Message");
        store.msgPanel.SetActive(false);
        Host.Frame();
        return store;
    }

    // Buys remove-ads, the billing stand-in set to pay by the test itself.
    protected static void PayForRemoveAds()
    {
        Purchaser store = NewStore();
        UnityPurchasing.testPays = true;
        store.BuyRemoveAds();
    }

    // A level's scene, as the example builds it.
    protected class Level : LevelScene
    {
        public Level(string scene = "lvl1_1", float initialTime = 60) : base(scene, initialTime) { }

        // Dies on spikes after the given seconds of play, and the death animation ends.
        public void FinishAfter(float seconds)
        {
            Host.Frames((int)Math.Round(seconds * 2), 0.5f);
            FallOnSpikes(10);
            hero.gameObject.SendMessage("CallDeath");
        }
    }
}
