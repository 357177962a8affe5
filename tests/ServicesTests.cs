/*
 * Checks the scripts that deal with outside services: daily hints kept in PlayerPrefs, the hint
 * button that shows a rewarded ad before a hint, purchases through Purchaser, pro-version and
 * rate-us visibility, popup buttons, analytics business events and link opening. Results are read
 * from what those services record: GA_Wrapper.events, Advertisement.shown, Social.reports,
 * Application.openedURLs, or console output captured by Log. NewHints and NewHintButton build
 * their objects and advance one frame, so each starts from its stored state.
 */
using System;
using System.IO;
using System.Reflection;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Wrapper;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>
    /// The frame lets the new Hints read, and if due refill, its stored count before the caller
    /// looks.
    /// </summary>
    static Hints NewHints()
    {
        Hints hints = Make<Hints>();
        Host.Frame();
        return hints;
    }

    [Fact]
    public void HintsRefillToFiveADay()
    {
        Hints hints = NewHints();
        Assert.Equal(5, hints.GetAvailableHints());
        // A first start stores today's date and gives five hints; lvl1_2 has a hint text, while
        // lvl3_1 returns an empty string.
        Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("oldDate"));
        Assert.Equal("As I said... JUMP!", hints.GetHintTextFromArray("lvl1_2"));
        Assert.Equal("", hints.GetHintTextFromArray("lvl3_1"));

        // 23 hours since the last refill keeps the stored 2, but 25 hours refills to 5 and stamps
        // the current time.
        PlayerPrefs.SetString("oldDate", DateTime.Now.AddHours(-23).ToString());
        PlayerPrefs.SetInt("hints", 2);
        Assert.Equal(2, NewHints().GetAvailableHints());
        PlayerPrefs.SetString("oldDate", DateTime.Now.AddHours(-25).ToString());
        Assert.Equal(5, NewHints().GetAvailableHints());
        Assert.True(DateTime.Parse(PlayerPrefs.GetString("oldDate")) > DateTime.Now.AddMinutes(-1));
    }

    /// <summary>
    /// Builds a HintButton whose own Text shows the count, plus an inactive panel whose text starts
    /// as "old" so a replaced hint is visible.
    /// </summary>
    static (HintButton, Text, Text) NewHintButton()
    {
        HintButton button = Make<HintButton>("Untagged", typeof(Hints), typeof(Text));
        button.panel = new GameObject("Panel");
        Text hint = MakeText(button.panel.transform);
        hint.text = "old";
        button.panel.SetActive(false);
        Host.Frame();
        return (button, button.GetComponent<Text>(), hint);
    }

    [Fact]
    public void HintButtonShowsTheLevelsHintAfterAnAdAndSpendsOne()
    {
        // The hint shown depends on the loaded scene's name, and eulaAccept lets the analytics
        // events through.
        SceneManager.LoadScene("lvl1_3");
        PlayerPrefs.SetInt("eulaAccept", 1);
        (HintButton button, Text count, Text hint) = NewHintButton();
        Assert.Equal("5", count.text);
        // A hint pauses the game, shows a rewarded ad, writes the hint over "old", spends one hint
        // (5 to 4) and logs an ad revenue event and a hint event.
        button.DisplayHint();
        Assert.True(button.panel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        Assert.Equal("Hole in the ground... Why don't you try and fall?", hint.text);
        Assert.Equal("4", count.text);
        Assert.Equal(new[] { "business USD 4 Ad HintAd RewardedAd", "design Hint:lvl1_3 1" }, GA_Wrapper.events);
    }

    [Fact]
    public void HintButtonWithoutHintsSaysSoWithoutAnAd()
    {
        // An oldDate of now blocks the refill, and with nothing stored the count is 0.
        PlayerPrefs.SetString("oldDate", DateTime.Now.ToString());
        (HintButton button, Text count, Text hint) = NewHintButton();
        button.DisplayHint();
        Assert.True(button.panel.activeSelf);
        Assert.Empty(Advertisement.shown);
        Assert.Equal("No available hints at the moment. Check again tomorrow.", hint.text);
        Assert.Equal("0", count.text);

        // The component keeps the count it read on its first frame, so raising the stored hints
        // now still shows 0 and sends nothing.
        PlayerPrefs.SetInt("hints", 1);
        PlayerPrefs.SetInt("eulaOK", 1);
        button.DisplayHint();
        Assert.Equal("0", count.text);
        Assert.Empty(GA_Wrapper.events);
    }

    /// <summary>
    /// Swaps Console.Out for a string buffer around the action and returns what the action wrote,
    /// for purchase paths that only report to the console.
    /// </summary>
    static string Log(Action action)
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        action();
        Console.SetOut(console);
        return log.ToString();
    }

    [Fact]
    public void StoreAnswersUnpaidUnlessTheTestPays()
    {
        // Without testPays a purchase fails: the message panel shows the failure, proVersion stays
        // 0 and nothing is logged.
        Purchaser store = NewStore();
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("proVersion"), PlayerPrefs.GetInt("promo_skin")));
        store.BuyRemoveAds();
        Assert.Equal("Your purchase failed. Please try again later.", store.textPanel.text);
        Assert.True(store.msgPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("proVersion"));
        Assert.Empty(GA_Wrapper.events);

        SceneManager.LoadScene("mainMenu");
        store = NewStore();
        // With testPays set, the purchase succeeds: proVersion is set, a single business event is
        // logged and the achievement is reported.
        UnityPurchasing.testPays = true;
        store.BuyRemoveAds();
        Assert.Equal("Thanks for your purchase", store.textPanel.text);
        Assert.Equal(1, PlayerPrefs.GetInt("proVersion"));
        Assert.StartsWith("business USD 693 IAP RemoveAds NoAds google_play {", Assert.Single(GA_Wrapper.events));
        Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER 100", Social.reports);
        // The other products only log their success.
        Assert.Contains("ProcessPurchase: PASS. Product: 'subscription'", Log(store.BuySubscription));
        Assert.Contains("ProcessPurchase: PASS. Product: 'consumable'", Log(store.BuyConsumable));
        Assert.Contains("ProcessPurchase: PASS. Product: 'nonconsumable'", Log(store.BuyNonConsumable));
    }

    [Fact]
    public void RestoringAsksTheAppleStoreOnlyOnApple()
    {
        Purchaser store = NewStore();
        // The platform is LinuxPlayer here, where restoring fails; on IPhonePlayer it goes on.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Log(store.RestorePurchases));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("RestorePurchases continuing: True", Log(store.RestorePurchases));
    }

    [Fact]
    public void ProVersionObjectsHideOnceRemoveAdsIsBought()
    {
        GameObject banner = Make<CheckProVersion>().gameObject;
        Host.Frame();
        Assert.True(banner.activeSelf);
        // After remove-ads is bought, the next frame hides the object.
        PayForRemoveAds();
        Host.Frame();
        Assert.False(banner.activeSelf);
    }

    [Fact]
    public void RateUsPopupGoesOnceRated()
    {
        GameObject popup = Make<RateUs>().gameObject;
        Host.Frame();
        Assert.True(popup != null);
        // Once ratePopup is 1, a new RateUs destroys its own object on its first frame.
        PlayerPrefs.SetInt("ratePopup", 1);
        popup = Make<RateUs>().gameObject;
        Host.Frame();
        Assert.True(popup == null);
    }

    [Fact]
    public void PopupButtonsCloseTheirPopupAndDoTheirPart()
    {
        PlayerPrefs.SetInt("eulaAccept", 1);
        foreach (string action in new[] { "closePopup", "RateUs", "closeRateUs", "closeHintPopup" })
        {
            // Each case starts paused with the rating unanswered, so each action's effect on both
            // can be seen.
            Time.timeScale = 0;
            PlayerPrefs.SetInt("ratePopup", 0);
            var popup = new GameObject("Popup");
            PopupActions button = Make<PopupActions>();
            button.transform.parent = popup.transform;
            button.gameObject.SendMessage(action);
            Assert.False(popup.activeSelf);
            // Only closeHintPopup resumes time, and both actions with Rate in their name set
            // ratePopup.
            Assert.Equal(action == "closeHintPopup" ? 1 : 0, Time.timeScale);
            Assert.Equal(action.Contains("Rate") ? 1 : 0, PlayerPrefs.GetInt("ratePopup"));
        }
        // Of the four actions, only RateUs logs an event and opens the store page.
        Assert.Equal(new[] { "design Rate 1" }, GA_Wrapper.events);
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.brinolio.projectd" }, Application.openedURLs);
        Make<PopupActions>().gotoSkins();
        Assert.Equal("skins", Scene());
    }

    [Fact]
    public void BusinessEventsReachTheAnalyticsWrapper()
    {
        // The Google Play variant also carries the store name, the receipt and the signature in
        // the event.
        GA_Business.NewEvent("USD", 4, "Ad", "HintAd", "RewardedAd");
        GA_Business.NewEventGooglePlay("USD", 693, "IAP", "RemoveAds", "NoAds", "receipt", "signature");
        Assert.Equal(new[] { "business USD 4 Ad HintAd RewardedAd", "business USD 693 IAP RemoveAds NoAds google_play receipt signature" }, GA_Wrapper.events);
    }

    [Fact]
    public void LinksOpenTheThreePages()
    {
        // Each button opens its page, in call order.
        OpenURL links = Make<OpenURL>();
        links.openFacebook();
        links.openTwitter();
        links.openPatreon();
        Assert.Equal(new[] { "https://www.facebook.com/brinolio/", "https://twitter.com/brinolio/", "https://www.patreon.com/brinoLio/" }, Application.openedURLs);
    }
}
