/*
 * Tests how a level is paused, reset, timed out and left, and how menus, level buttons, the Escape
 * key, the pause label and the tutorial behave. Each test builds objects, advances time with Host
 * frames of a given length, then checks the loaded scene, Time.timeScale, saved PlayerPrefs and
 * what the analytics wrapper, ad service and quit flag recorded.
 */
using System.Linq;
using GameAnalyticsSDK.Wrapper;
using MadLevelManager;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : GameTest
{
    // Runs the level until its time is out, and tells whether the level was reloaded.
    static bool TimesOut(Level level)
    {
        // Three frames of 0.5 s give 1.5 s, past the one-second initialTime its callers pass.
        Host.Frames(3, 0.5f);
        return level.timer == null;
    }

    static ExtraTime ExtraTimeButton(Level level)
    {
        // The button sits two levels under the extra-time panel, inside a Row object, and uses the
        // level's pause component.
        ExtraTime button = Make<ExtraTime>();
        var row = new GameObject("Row");
        row.transform.parent = level.manager.extraTimePanel.transform;
        button.transform.parent = row.transform;
        button.pause = level.pause;
        return button;
    }

    [Fact]
    public void PauseGameTogglesThePauseScreenAndTime()
    {
        var level = new Level();
        Host.Frame(0.5f);
        level.pause.pauseGame();
        Assert.True(level.pause.pauseScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // While paused, two 0.5 s frames pass unseen by the timer: only the first 0.5 s counts, so
        // 60 - 0.5 leaves 59.5.
        Host.Frames(2, 0.5f);
        Assert.Equal(59.5f, level.timer.RemainingTime(), 3);
        level.pause.pauseGame();
        Assert.False(level.pause.pauseScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // With two resets already saved, the one-second level's time-out stops time instead of
        // reloading, and pauseGame sets it running again.
        PlayerPrefs.SetInt("consecutiveResets", 2);
        level = new Level(initialTime: 1);
        Host.Frames(2, 0.5f);
        Assert.Equal(0, Time.timeScale);
        level.pause.pauseGame();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ResetButtonsAndKeysReloadTheLevel()
    {
        // An accepted EULA lets analytics events through, so the reset is logged and the reset
        // counter is saved as 1.
        PlayerPrefs.SetInt("eulaAccept", 1);
        var level = new Level();
        level.pause.resetLevel();
        Assert.True(level.timer == null);
        Assert.Equal(1, PlayerPrefs.GetInt("consecutiveResets"));
        Assert.Contains("progression Fail lvl1_1 RESET_BUTTON", GA_Wrapper.events);

        // Declined: no analytics from the extra-time panel's buttons or the keys.
        Make<EulaButton>().Decline();
        GA_Wrapper.events.Clear();
        level = new Level();
        ExtraTime button = ExtraTimeButton(level);
        button.AddTime();
        button.resetLevel();
        Assert.True(level.timer == null);
        // Each key reloads the same level, lvl1_1, as the reset button does.
        foreach (KeyCode key in new[] { KeyCode.R, KeyCode.KeypadEnter })
        {
            level = new Level();
            Host.Frame();
            Input.Press(key);
            Host.Frame();
            Assert.True(level.timer == null);
            Assert.Equal("lvl1_1", Scene());
        }
        Assert.Empty(GA_Wrapper.events);
    }

    [Fact]
    public void TwoTimeOutsInARowReloadAndTheThirdOffersExtraTime()
    {
        PlayerPrefs.SetInt("eulaAccept", 1);
        // The first two time-outs reload; the third keeps the level and opens the extra-time
        // panel, and each of the three logs a RESET_TIME event.
        Assert.True(TimesOut(new Level(initialTime: 1)));
        Assert.True(TimesOut(new Level(initialTime: 1)));
        var level = new Level(initialTime: 1);
        Assert.False(TimesOut(level));
        Assert.True(level.manager.extraTimePanel.activeSelf);
        Assert.Equal(3, GA_Wrapper.events.Count(e => e.EndsWith("RESET_TIME")));

        // From a saved count of 2, every way of leaving the level sets the reset counter back to
        // 0.
        foreach (System.Action<Level> leave in new System.Action<Level>[] { l => l.pause.NextLevel(), l => l.pause.LevelMenu(), l => l.pause.LevelMenuFromWin() })
        {
            PlayerPrefs.SetInt("consecutiveResets", 2);
            leave(new Level());
            Assert.Equal(0, PlayerPrefs.GetInt("consecutiveResets"));
        }
    }

    [Fact]
    public void ExtraTimeAfterARewardedAdOrAtOnceForRemoveAds()
    {
        // Two saved resets make the time-out offer extra time; twenty 1 s frames run well past the
        // 10 s limit.
        PlayerPrefs.SetInt("consecutiveResets", 2);
        PlayerPrefs.SetInt("eulaAccept", 1);
        var level = new Level(initialTime: 10);
        Host.Frames(20, 1);
        ExtraTime button = ExtraTimeButton(level);
        // Without remove-ads the rewarded video is shown first; the level then has 5 s left behind
        // the pause screen, and the counter is cleared.
        button.AddTime();
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        Assert.Equal(5, level.timer.RemainingTime(), 3);
        Assert.False(level.manager.extraTimePanel.activeSelf);
        Assert.True(level.pause.pauseScreen.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("consecutiveResets"));
        Assert.Contains("business USD 4 Ad TimeExtAd RewardedAd", GA_Wrapper.events);

        // After paying to remove ads, AddTime gives time at once: no second ad is shown and the
        // remaining time goes from 5 to 10.
        PayForRemoveAds();
        level.manager.extraTimePanel.SetActive(true);
        button.AddTime();
        Assert.Single(Advertisement.shown);
        Assert.Equal(10, level.timer.RemainingTime(), 3);
        Assert.False(level.manager.extraTimePanel.activeSelf);
    }

    [Fact]
    public void NextLevelAndLevelMenusFollowTheGroup()
    {
        // The next scene follows from the group and number in the name: lvl1_1 leads to lvl1_2,
        // while lvl1_30 goes back to group 1's level select.
        new Level("lvl1_1").pause.NextLevel();
        Assert.Equal("lvl1_2", Scene());
        new Level("lvl1_30").pause.NextLevel();
        Assert.Equal("levelSelect1", Scene());
        new Level("lvl2_3").pause.LevelMenu();
        Assert.Equal("levelSelect2", Scene());
        new Level("lvl2_3").pause.LevelMenuFromWin();
        Assert.Equal("levelSelect2", Scene());
    }

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        SceneManager.LoadScene("mainMenu");
        Manager menu = Make<Manager>("Untagged", typeof(AudioSource));
        Host.Frame();
        // The group-select scene loads only on the twelfth frame after the call; after eleven,
        // mainMenu is still loaded.
        menu.gotoSelectLvlGroup();
        Host.Frames(11);
        Assert.Equal("mainMenu", Scene());
        Host.Frame();
        Assert.Equal("levelGroupSelect", Scene());

        menu = Make<Manager>("Untagged", typeof(AudioSource));
        Host.Frame();
        menu.gotoLevelbyName("skins");
        Host.Frames(2, 0.1f);
        Assert.Equal("skins", Scene());
        menu = Make<Manager>("Untagged", typeof(AudioSource));
        menu.goBack();
        Assert.Equal("mainMenu", Scene());

        // ResetLevels relocks lvl1_2 while lvl1_1 stays open.
        MadLevelProfile.SetLocked("lvl1_2", false);
        Make<Manager>("Untagged", typeof(AudioSource)).ResetLevels();
        Assert.True(MadLevelProfile.IsLocked("lvl1_2"));
        Assert.False(MadLevelProfile.IsLocked("lvl1_1"));
    }

    [Fact]
    public void LevelButtonsLoadOnTapAndOnMouseUp()
    {
        foreach (bool tap in new[] { true, false })
        {
            SceneManager.LoadScene("levelSelect1");
            moveToPageMad button = Make<moveToPageMad>("Untagged", typeof(MadSprite));
            button.levelName = "lvl1_3";
            Host.Frame();
            MadSprite sprite = button.GetComponent<MadSprite>();
            (tap ? sprite.onTap : sprite.onMouseUp)(sprite);
            Assert.Equal("lvl1_3", Scene());
        }
    }

    [Fact]
    public void EscapeQuitsFromTheMainMenuAndGoesBackElsewhere()
    {
        SceneManager.LoadScene("skins");
        // With sceneToGo set, Escape loads that scene and asks no quit; a quitGame without it
        // makes Escape quit.
        Make<quitGame>().sceneToGo = "mainMenu";
        Host.Frame();
        Input.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("mainMenu", Scene());
        Assert.False(Application.quitRequested);
        Make<quitGame>();
        Host.Frame();
        Input.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(Application.quitRequested);

        Application.quitRequested = false;
        Make<quitGame>().quitButton();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PauseScreenShowsTheLevelName()
    {
        SceneManager.LoadScene("lvl1_15");
        Text text = Make<LvlNamePause>("Untagged", typeof(Text)).GetComponent<Text>();
        Host.Frame();
        Assert.Equal("1-15", text.text);
    }

    [Fact]
    public void TutorialHoldsTheTimerUntilClosedAndShowsOnce()
    {
        var level = new Level();
        Tutorial tutorial = Make<Tutorial>();
        tutorial.timer = level.timer;
        // Four 0.5 s frames with the tutorial open leave the 60 s timer untouched; after
        // CloseTutorial, two frames take 1 s off and the tutorial hides.
        Host.Frames(4, 0.5f);
        Assert.Equal(60, level.timer.RemainingTime());
        tutorial.gameObject.SendMessage("CloseTutorial");
        Host.Frames(2, 0.5f);
        Assert.Equal(59, level.timer.RemainingTime());
        Assert.False(tutorial.gameObject.activeSelf);

        level = new Level();
        tutorial = Make<Tutorial>();
        tutorial.timer = level.timer;
        // A second tutorial hides at once and does not hold the timer, so 1 s passes.
        Host.Frames(2, 0.5f);
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.Equal(59, level.timer.RemainingTime());
    }
}
