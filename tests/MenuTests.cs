/*
 * Checks the menu-side scripts: the splash and EULA flow, mute and letterboxing, menu music across
 * scene loads, the logo, fade and credits animations, group locks, the loading bar, the on-screen
 * joystick and the mobile control rig. Objects come from Make or new GameObject, and the test
 * fills in the public fields each script expects. A Host.Frame runs before the first assertion, so
 * the scripts' start and per-frame logic has already acted. Scene changes go through SceneManager
 * and are read back with Scene().
 */
using MadLevelManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashClearsTheAdCountersAndGoesToTheEulaUntilItIsAnswered()
    {
        foreach ((string button, string first) in new[] { ("Accept", "eula"), ("Decline", "mainMenu") })
        {
            // The counters start nonzero so the splash can be seen clearing them.
            PlayerPrefs.SetInt("adLimiter", 3);
            PlayerPrefs.SetInt("adsCounter", 20);
            SceneManager.LoadScene("splash");
            Make<Splash>();
            // After 1.9 s the splash is still showing, and by 2.2 s it has moved on.
            Host.Frames(19, 0.1f);
            Assert.Equal((0, 0, "splash"), (PlayerPrefs.GetInt("adLimiter"), PlayerPrefs.GetInt("adsCounter"), Scene()));
            Host.Frames(3, 0.1f);
            // The first pass goes to the eula scene; answering there sets eulaOK, so the second
            // pass goes straight to mainMenu.
            Assert.Equal(first, Scene());
            Make<EulaButton>().gameObject.SendMessage(button);
            // Either answer sets eulaOK and goes to the menu, but only Accept sets eulaAccept.
            Assert.Equal((1, button == "Accept" ? 1 : 0, "mainMenu"), (PlayerPrefs.GetInt("eulaOK"), PlayerPrefs.GetInt("eulaAccept"), Scene()));
        }
    }

    [Fact]
    public void MuteSetsTheVolumeAndTheCameraKeepsSixteenByNine()
    {
        Mute mute = Make<Mute>("Untagged", typeof(Image));
        mute.on = new Sprite();
        mute.off = new Sprite();
        PreserveAspectRatio aspect = Make<PreserveAspectRatio>();
        aspect.LetterboxBgCamera = Make<Camera>();
        // A 4:3 background against 16:9 gives the main viewport a height of (4/3)/(16/9) = 0.75,
        // centred at y 0.125; at 32:9 the width is (16/9)/(32/9) = 0.5, centred at x 0.25.
        aspect.LetterboxBgCamera.aspect = 4f / 3;
        Camera main = Make<Camera>("MainCamera");
        Host.Frame();
        Assert.Equal((mute.on, 1f), (mute.GetComponent<Image>().sprite, AudioListener.volume));
        Assert.Equal((0f, 0.125f, 1f, 0.75f), (main.rect.x, main.rect.y, main.rect.width, main.rect.height));
        // Each toggle swaps the sprite and sets the volume to 0 or 1.
        mute.togleMute();
        aspect.LetterboxBgCamera.aspect = 32f / 9;
        Host.Frame();
        Assert.Equal((mute.off, 0f), (mute.GetComponent<Image>().sprite, AudioListener.volume));
        Assert.Equal((0.25f, 0f, 0.5f, 1f), (main.rect.x, main.rect.y, main.rect.width, main.rect.height));
        mute.togleMute();
        Host.Frame();
        Assert.Equal((mute.on, 1f), (mute.GetComponent<Image>().sprite, AudioListener.volume));
    }

    [Fact]
    public void MenuMusicPlaysOnceAcrossMenusAndStopsInLevels()
    {
        SceneManager.LoadScene("mainMenu");
        AudioSource music = Make<MenuMusic>("Untagged", typeof(AudioSource)).GetComponent<AudioSource>();
        // A second MenuMusic, created after the scene change, stays silent, while the first
        // survives the load and keeps playing.
        SceneManager.LoadScene("skins");
        AudioSource second = Make<MenuMusic>("Untagged", typeof(AudioSource)).GetComponent<AudioSource>();
        Host.Frame();
        Assert.True(music != null && music.isPlaying);
        Assert.False(second.isPlaying);
        // Loading a level scene stops the surviving music.
        SceneManager.LoadScene("lvl1_1");
        Host.Frame();
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void LogoDropsFadesOutAndCreditsScroll()
    {
        DropLogo logo = Make<DropLogo>();
        logo.logoAnimator = Make<Animator>();
        logo.playAnimator = Make<Animator>();
        logo.dropLogo();
        logo.movePlay();
        Assert.True(logo.logoAnimator.GetBool("drop") && logo.playAnimator.GetBool("move"));

        FadeOut fade = Make<FadeOut>("Untagged", typeof(Image));
        // Fade speed 2 over 0.25 s takes alpha from 1 to 0.5, and scroll speed 0.5 takes the
        // credits from 1 to 0.875.
        fade.fadeoutSpeed = 2;
        ScrollRect credits = Make<autoScroll>("Untagged", typeof(ScrollRect)).GetComponent<ScrollRect>();
        credits.GetComponent<autoScroll>().scrollSpeed = 0.5f;
        Host.Frame(0.25f);
        Assert.Equal((0.5f, 0.875f), (fade.GetComponent<Image>().color.a, credits.verticalNormalizedPosition));
        Host.Frames(2, 0.25f);
        // By 0.75 s the fade has finished and its object is destroyed.
        Assert.True(fade == null);
        Host.Frames(10, 0.25f);
        // Scrolling stops at 0 rather than going below it.
        Assert.Equal(0, credits.verticalNormalizedPosition);
    }

    [Fact]
    public void LockedGroupButtonsAreDisabledAndDark()
    {
        foreach ((string group, bool locked) in new[] { ("group1", false), ("group2", true) })
        {
            Button button = Make<Button>();
            Text text = MakeText(button.transform);
            button.gameObject.AddComponent<groupUnlocker>().levelToCheck = group;
            Host.Frame();
            // A locked group gets a non-interactable button and text with blue at 0.15; the
            // disabled colour is black in both cases.
            Assert.Equal((!locked, Color.black), (button.interactable, button.colors.disabledColor));
            Assert.Equal(locked ? 0.15f : 1, text.color.b);
        }
    }

    [Fact]
    public void LoadingBarFollowsTheLoadingScreen()
    {
        MadLevelLoadingScreen screen = Make<MadLevelLoadingScreen>();
        MadSprite bar = Make<MadSprite>("Untagged", typeof(MadLevelLoadingBar));
        // The bar's fill copies the screen's progress after one frame.
        screen.progress = 0.4f;
        Host.Frame();
        Assert.Equal(0.4f, bar.fillValue);
    }

    [Fact]
    public void JoystickDragsPastItsSensitivityDriveTheHero()
    {
        var level = new Level();
        Make<Camera>("MainCamera");
        var stick = new GameObject("Joystick", typeof(RectTransform));
        ((RectTransform)stick.transform).sizeDelta = new Vector2(200, 200);
        Joystick2 joystick = stick.AddComponent<Joystick2>();
        joystick.pointImage = Make<Image>().gameObject;
        Host.Frame();
        joystick.OnPointerDown(new PointerEventData { position = new Vector2(500, 100) });
        Assert.True(joystick.pointImage.GetComponent<Image>().enabled);
        // A 10 px drag from the press point stays inside the sensitivity and gives 0, while 20 px
        // gives 1; going back from 520 to 500 gives -1 even at the press point, so the sign
        // follows the direction moved.
        foreach ((float x, float axis) in new[] { (510f, 0f), (520f, 1f), (500f, -1f), (550f, 1f) })
        {
            joystick.OnDrag(new PointerEventData { position = new Vector2(x, 100) });
            Assert.Equal(axis, CrossPlatformInputManager.GetAxis("Horizontal"));
        }
        Host.Frames(10, 0.1f);
        // With the axis at 1, one second moves the hero 3 units.
        Assert.Equal(3, level.hero.transform.position.x, 3);
        joystick.OnPointerUp(new PointerEventData());
        Assert.Equal(0, CrossPlatformInputManager.GetAxis("Horizontal"));
        Assert.False(joystick.pointImage.GetComponent<Image>().enabled);
        // A new press starts afresh, so 30 px to the right gives 1 again.
        joystick.OnPointerDown(new PointerEventData { position = new Vector2(500, 100) });
        joystick.OnDrag(new PointerEventData { position = new Vector2(530, 100) });
        Assert.Equal(1, CrossPlatformInputManager.GetAxis("Horizontal"));
    }

    [Fact]
    public void ControlRigShowsItsControlsAndAddsAnEventSystemOnlyWhereNone()
    {
        foreach (bool sceneHasOne in new[] { true, false })
        {
            // Host.Reset clears the scene, so the second case has no event system left over from
            // the first.
            Host.Reset();
            if (sceneHasOne) Make<EventSystem>();
            var rig = new GameObject("Rig");
            var control = new GameObject("Control");
            control.transform.parent = rig.transform;
            // The child and the rig both start inactive; enabling the rig must activate the child
            // control.
            control.SetActive(false);
            rig.SetActive(false);
            rig.AddComponent<MobileControlRig>();
            rig.SetActive(true);
            Host.Frame();
            Assert.True(control.activeSelf);
            // A StandaloneInputModule exists afterwards only when the scene had no EventSystem.
            Assert.Equal(sceneHasOne, Object.FindObjectOfType<StandaloneInputModule>() == null);
        }
    }
}
