/*
 * Checks level play end to end: each case builds a Level, drives input through
 * CrossPlatformInputManager or sends Unity messages such as OnTriggerEnter2D straight to objects,
 * and advances time with Host.Frame and Host.Frames (a frame count, then seconds per frame). It
 * then asserts on positions, animator flags, PlayerPrefs and what Social, GA_Wrapper and
 * Advertisement have recorded. PlayerPrefs carry over between levels started inside one case, and
 * the finish and ad cases rely on that by starting several levels in a row. Results condenses the
 * end screen and the stored totals into strings, so a whole run compares in one assertion.
 */
using System.Linq;
using GameAnalyticsSDK.Wrapper;
using MadLevelManager;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelPlayTests : GameTest
{
    [Fact]
    public void HeroRunsTurnsAndIsSlowedByWallsUntilHeLeaves()
    {
        var level = new Level();
        Transform eye = level.hero.eyeGlow.transform;
        // Full left input for ten 0.1 s frames moves the hero 3 units, so he runs 3 per second;
        // facing left flips the body to -0.5 and the eye glow to -1.
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.Frames(10, 0.1f);
        Assert.Equal(-3, level.hero.transform.position.x, 3);
        Assert.Equal(-0.5f, level.hero.transform.localScale.x);
        Assert.Equal(-1, eye.localScale.x);
        Assert.True(level.hero.footsteps.isPlaying);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Frame(0.1f);
        Assert.Equal(0.5f, level.hero.transform.localScale.x);
        Assert.Equal(1, eye.localScale.x);

        // The wall slows the hero in stages: inside its trigger he gains only 0.1 in a second,
        // adding contact allows 0.5 more, and leaving the trigger restores full speed, so the
        // total is 0.1 + 0.5 + 3 = 3.6.
        Collider2D wall = Make<BoxCollider2D>("Wall");
        level.hero.gameObject.SendMessage("OnTriggerEnter2D", wall);
        float x = level.hero.transform.position.x;
        Host.Frames(10, 0.1f);
        Assert.Equal(x + 0.1f, level.hero.transform.position.x, 3);
        level.hero.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(wall.gameObject));
        Host.Frames(10, 0.1f);
        Assert.Equal(x + 0.6f, level.hero.transform.position.x, 3);
        level.hero.gameObject.SendMessage("OnTriggerExit2D", wall);
        Host.Frames(10, 0.1f);
        Assert.Equal(x + 3.6f, level.hero.transform.position.x, 3);
    }

    [Fact]
    public void HeroJumpsOnceUntilLandingAndFallsNoFasterThan15()
    {
        var level = new Level();
        // One frame first, so the level's components have started before any input arrives.
        Host.Frame();
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Frame();
        Assert.Equal(5.2f, level.body.velocity.y, 3);
        Assert.True(level.hero.GetComponent<Animator>().GetBool("jumps"));
        // A second press while airborne must leave the upward speed at 5.2, so there is no double
        // jump.
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Frame();
        Assert.Equal(5.2f, level.body.velocity.y, 3);

        // A fall at -20 is clamped to -15 on the next frame and counts as falling.
        level.body.velocity = new Vector2(0, -20);
        Host.Frame();
        Assert.Equal(-15, level.body.velocity.y);
        Assert.True(level.hero.isFalling());
        // Entering a trigger named Land re-arms the jump, and so does staying in contact with a
        // collision.
        level.hero.gameObject.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Land"));
        level.body.velocity = Vector2.zero;
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Frame();
        Assert.Equal(5.2f, level.body.velocity.y, 3);

        level.body.velocity = Vector2.zero;
        level.hero.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(level.hero.gameObject));
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Frame();
        Assert.Equal(5.2f, level.body.velocity.y, 3);

        // Other Moveable bodies have a wider cap: -40 becomes -30.
        Rigidbody2D block = Make<Rigidbody2D>("Object", typeof(Moveable));
        block.velocity = new Vector2(1, -40);
        Host.Frame();
        Assert.Equal(-30, block.velocity.y);
    }

    [Fact]
    public void SpikesKillOnlyAHeroFallingFasterThanTheirVelocity()
    {
        var level = new Level();
        Host.Frame();
        // A fall at speed 4 leaves the hero alive with the timer running, while 6 kills him.
        level.FallOnSpikes(4);
        Host.Frame();
        Assert.True(level.timer.isRunning());
        Assert.True(level.hero.GetComponent<BoxCollider2D>().enabled);

        // Death stops the timer, disables the collider and makes the body kinematic; the top spike
        // is drawn over him on the Hero layer at order 3 and the middle one at order 1, and
        // horizontal input no longer moves him.
        level.FallOnSpikes(6);
        Assert.False(level.timer.isRunning());
        Assert.False(level.hero.GetComponent<BoxCollider2D>().enabled);
        Assert.True(level.body.isKinematic);
        Assert.True(level.hero.GetComponent<Animator>().GetBool("diesBySpikes"));
        SpriteRenderer top = level.spikes.top.GetComponent<SpriteRenderer>();
        Assert.Equal(("Hero", 3), (top.sortingLayerName, top.sortingOrder));
        Assert.Equal(1, level.spikes.middle.GetComponent<SpriteRenderer>().sortingOrder);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Frame();
        Assert.Equal(0, level.hero.transform.position.x);
    }

    [Fact]
    public void LeverMakesTheKnightCutAndTheSlashKillsUntilTheAnimationResetsThem()
    {
        var level = new Level();
        LeverKnight lever = Make<LeverKnight>("Untagged", typeof(SpriteRenderer));
        lever.LeverLeft = new Sprite();
        lever.LeverRight = new Sprite();
        KnightAI knight = Make<KnightAI>("Untagged", typeof(Animator), typeof(AudioSource));
        knight.Lever = lever.gameObject;
        lever.Knight = knight.gameObject;
        // A DELAY knight with delay 1 must not cut after 0.5 s of frames, but must after 1.1 s.
        knight.type = KnightAI.KnightType.DELAY;
        knight.delay = 1;
        Animator animator = knight.GetComponent<Animator>();
        Host.Frame();

        lever.gameObject.SendMessage("OnTriggerEnter2D", level.hero.GetComponent<BoxCollider2D>());
        Assert.Equal(lever.LeverRight, lever.GetComponent<SpriteRenderer>().sprite);
        Host.Frames(5, 0.1f);
        Assert.False(animator.GetBool("Cut"));
        Host.Frames(6, 0.1f);
        Assert.True(animator.GetBool("Cut"));
        // Revert and ReturnLever clear the cut and put the lever sprite back to LeverLeft.
        knight.gameObject.SendMessage("Revert");
        knight.gameObject.SendMessage("ReturnLever");
        Assert.False(animator.GetBool("Cut"));
        Assert.Equal(lever.LeverLeft, lever.GetComponent<SpriteRenderer>().sprite);

        // A REPEAT knight cuts at once on the lever trigger, here sent with no argument, and keeps
        // cutting after Revert.
        knight.type = KnightAI.KnightType.REPEAT;
        lever.gameObject.SendMessage("OnTriggerEnter2D");
        Assert.True(animator.GetBool("Cut"));
        knight.gameObject.SendMessage("Revert");
        Assert.True(animator.GetBool("Cut"));

        // Any Kill trigger touched by the hero kills him by slash and stops the timer.
        Make<Kill>().gameObject.SendMessage("OnTriggerEnter2D", level.hero.GetComponent<BoxCollider2D>());
        Assert.True(level.hero.GetComponent<Animator>().GetBool("diesBySlash"));
        Assert.False(level.timer.isRunning());
    }

    [Fact]
    public void PoisonKillsTheHeroAndIsGone()
    {
        var level = new Level();
        Poison poison = Make<Poison>();
        Host.Frame();
        poison.gameObject.SendMessage("OnTriggerEnter2D", level.hero.GetComponent<BoxCollider2D>());
        Assert.True(level.hero.GetComponent<Animator>().GetBool("diesByPoison"));
        // The poison must destroy itself after it kills, so the reference compares equal to null.
        Assert.True(poison == null);
    }

    /// <summary>
    /// Reads, in order, the shown time, the best time, the grade, the number of enabled skulls, and
    /// the stored Score and stars totals.
    /// </summary>
    static string[] Results(Level level)
    {
        return new[] { level.stars.time.text, level.stars.best.text, level.stars.grade.text,
            new[] { level.stars.skull1, level.stars.skull2, level.stars.skull3 }.Count(s => s.enabled).ToString(),
            PlayerPrefs.GetInt("Score").ToString(), PlayerPrefs.GetInt("stars").ToString() };
    }

    [Fact]
    public void FinishingShowsResultsUnlocksTheNextLevelAndRepeatsAddOnlyTheGainAndBeatenBestTimesAndEachStarOnce()
    {
        var level = new Level();
        // A 20 s finish scores 8000 with one skull and grade Good!, unlocks lvl1_2, shows the win
        // screen and posts the score to the leaderboard.
        level.FinishAfter(20);
        Assert.Equal(new[] { "Time: 20.000 sec", "New Best Time: 20.000 sec", "Good!", "1", "8000", "1" }, Results(level));
        Assert.False(MadLevelProfile.IsLocked("lvl1_2"));
        Assert.True(level.manager.winscreen.activeSelf);
        Assert.Contains("LEADERBOARD_ID 8000", Social.reports);
        // Each run starts a fresh level. The stored Score grows only by the gain over the best run
        // (8000 to 9000 to 9050), and stars count each skull once, so a slower 12 s run or a
        // repeated 9.5 s run changes only the shown time.
        foreach ((float seconds, string[] results) in new[] {
            (10f, new[] { "Time: 10.000 sec", "New Best Time: 10.000 sec", "Very Good!", "2", "9000", "2" }),
            (12f, new[] { "Time: 12.000 sec", "Best Time: 10.000 sec", "Very Good!", "2", "9000", "2" }),
            (9.5f, new[] { "Time: 9.500 sec", "New Best Time: 9.500 sec", "Excellent!", "3", "9050", "3" }),
            (9.5f, new[] { "Time: 9.500 sec", "Best Time: 9.500 sec", "Excellent!", "3", "9050", "3" }) })
        {
            level = new Level();
            level.FinishAfter(seconds);
            Assert.Equal(results, Results(level));
        }
        // Five finished runs leave the death counter at 5.
        Assert.Equal(5, PlayerPrefs.GetInt("deathCounter"));
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsLeftHoldsWhilePausedAndAddsHalfItsTime()
    {
        // 90 s minus three 0.5 s frames is 88.5, shown as 01:28 with the seconds truncated, and
        // paused frames leave it there. AddTime adds 45, half of the initial 90, so 88.5 + 45 -
        // 0.5 = 133 shows as 02:13.
        Text display = new Level(initialTime: 90).timer.timerDisplay;
        Host.Frames(3, 0.5f);
        Assert.Equal("01:28", display.text);
        Timer.timer.Pause();
        Host.Frames(4, 0.5f);
        Assert.Equal(88.5f, Timer.timer.RemainingTime());
        Timer.timer.AddTime();
        Timer.timer.UnPause();
        Host.Frame(0.5f);
        Assert.Equal("02:13", display.text);
    }

    [Fact]
    public void FinishingAGroupsLastLevelUnlocksTheNextGroup()
    {
        Assert.True(MadLevelProfile.IsLocked("group2"));
        // lvl1_30 is group 1's last level, so finishing it unlocks group2 and reports the group
        // achievement.
        new Level("lvl1_30").FinishAfter(5);
        Assert.False(MadLevelProfile.IsLocked("group2"));
        Assert.Contains("ACHIEVEMENT_ID_GROUP1_COMPLETE 100", Social.reports);
    }

    [Fact]
    public void AnalyticsGoOnlyAfterTheEulaWithTenthsOfASecond()
    {
        // Declining the EULA keeps every analytics event from being sent, even for a finished
        // level.
        Make<EulaButton>().Decline();
        new Level().FinishAfter(12.5f);
        Assert.Empty(GA_Wrapper.events);
        PlayerPrefs.SetInt("eulaAccept", 1);
        PlayerPrefs.SetInt("skinId", 2);
        new Level().FinishAfter(4.5f);
        // The finish time is reported in tenths of a second, so 4.5 s becomes 45; position events
        // are left out of this comparison.
        Assert.Equal(new[] { "progression Start lvl1_1", "design Skin:2 1", "design skulls 1", "progression Complete lvl1_1 45" },
            GA_Wrapper.events.Where(e => !e.Contains("position")));
    }

    [Fact]
    public void KeyTMovesTheHeroToHisDecodedPositionAndThePositionIsLoggedEachSecondTheTimerRuns()
    {
        PlayerPrefs.SetInt("eulaAccept", 1);
        var level = new Level();
        Tutorial tutorial = Make<Tutorial>();
        tutorial.timer = level.timer;
        level.hero.transform.position = new Vector3(2.5004f, 1.2f);
        // While the tutorial is open, 2.5 s of frames give a single position event; after it
        // closes, two more seconds bring the count to 3.
        Host.Frames(25, 0.1f);
        Assert.Single(GA_Wrapper.events, "design position:lvl1_1 17500.162");
        tutorial.gameObject.SendMessage("CloseTutorial");
        Host.Frames(20, 0.1f);
        Assert.Equal(3, GA_Wrapper.events.Count(e => e == "design position:lvl1_1 17500.162"));
        // Pressing T moves the hero to the position carried by the logged value, exact to four
        // decimals in x.
        Input.Press(KeyCode.T);
        Host.Frame();
        Assert.Equal(2.5f, level.hero.transform.position.x, 4);
        Assert.Equal(1.2f, level.hero.transform.position.y, 1);
        // Once the timer is paused, no further position events are logged and the count stays at
        // 3.
        level.timer.Pause();
        Host.Frames(20, 0.1f);
        Assert.Equal(3, GA_Wrapper.events.Count(e => e.StartsWith("design position")));
    }

    [Fact]
    public void LevelStartReportsTheDeathCountAchievement()
    {
        // Each death count here is a milestone, and a level start reports exactly that achievement
        // at 100.
        foreach ((int deaths, string achievement) in new[] { (1, "1"), (10, "10"), (100, "100"), (1000, "1000") })
        {
            Social.reports.Clear();
            PlayerPrefs.SetInt("deathCounter", deaths);
            new Level();
            Host.Frame();
            Assert.Equal(new[] { "ACHIEVEMENT_ID_COUNTER_" + achievement + " 100" }, Social.reports);
        }
    }

    [Fact]
    public void EveryTwentySixthLevelStartShowsAnAdAtMostThreeALaunch()
    {
        // start / 26 in integer division gives the ads shown so far, capped at 3: start 52 gives
        // 2, and start 104 would give 4 but stays at 3.
        for (int start = 1; start <= 26 * 4; start++)
        {
            new Level();
            Host.Frame();
            Assert.Equal(start / 26 > 3 ? 3 : start / 26, Advertisement.shown.Count);
        }
    }

    [Fact]
    public void NoPassiveAdsOnceRemoveAdsIsBought()
    {
        PayForRemoveAds();
        // A counter of 25 makes this start the 26th, which would otherwise show an ad.
        PlayerPrefs.SetInt("adsCounter", 25);
        new Level();
        Host.Frames(2);
        Assert.Empty(Advertisement.shown);
    }
}
