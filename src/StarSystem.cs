/*
 * Builds the end-of-level result from the Timer's elapsed time. It grades the time against
 * time3star and time2star, updates a running total score and the level's best time in PlayerPrefs,
 * reports the total to the Social leaderboard, and shows time, best time, grade and skulls in the
 * UI. giveStars separately awards up to three stars per level, recording them in the MadLevel
 * profile and a global star count. Both methods use per-level keys built from
 * MadLevel.currentLevelName, and show_results reads the old best time before replacing it.
 */
using System;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Advertisements;


public class StarSystem : MonoBehaviour
{
    public Text grade;
    public Text time;
    public Text best;
    public Image skull1;
    public Image skull2;
    public Image skull3;

    /// <summary>
    /// Thresholds in seconds: below time3star earns three skulls, below time2star earns two, and
    /// anything else earns one. With thresholds of 10 and 20, a 15 s run earns two.
    /// </summary>
    public float time2star;
    public float time3star;
    public Timer timer;
    
    // Use this for initialization
    void Start()
    {

       
    }

    private static Action<bool> gw = delegate(bool success){};
    // Update is called once per frame
    void Update()
    {
    }

    public void show_results()
    {
        // A stored best of 0, the PlayerPrefs default, means no best time exists yet; only then is
        // the skull count sent as is.
        if (PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT") == 0)
        {

            #region timers for events
            if (PlayerPrefs.GetInt("eulaAccept") == 1)
            {
                if (timer.ElapsedTime() < time3star)
                {
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("skulls", 3);
                }
                else if (timer.ElapsedTime() < time2star)
                {
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("skulls", 2);
                }
                else
                {
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("skulls", 1);
                }
            }
            #endregion
        }
        else
        {
            // On an improvement, the event carries the change in skulls. With an old best of 18 s,
            // a new time of 8 s and thresholds of 10 and 20, it sends 3 - 2 = 1.
            if (PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT") > timer.ElapsedTime())
            {
                float oldSkulls=0;
                float newSkulls=0;

                if (timer.ElapsedTime() < time3star)
                {
                    newSkulls = 3;
                }
                else if (timer.ElapsedTime() < time2star)
                {
                    newSkulls = 2;
                }
                else
                {
                    newSkulls = 1;
                }

                if (PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT") < time3star)
                {
                    oldSkulls = 3;
                }
                else if (PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT") < time2star)
                {
                    oldSkulls = 2;
                }
                else
                {
                    oldSkulls = 1;
                }

                float difference = newSkulls - oldSkulls;
                if (PlayerPrefs.GetInt("eulaAccept") == 1)
                {
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("skulls",difference);
                }
            }
        }



        // Score is 10000 minus the elapsed time in hundredths: 12.345 s gives 10000 - 1234 = 8766.
        // With no stored best, prevScore is exactly 10000.
        int score = (10000 - (int)(timer.ElapsedTime() * 100.0f));
        int prevScore = (10000 - (int)(PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT") * 100.0f));
        // Until the level is marked recorded, the better of the new and previous score is added to
        // the total once. An equal score adds nothing and leaves the flag unset.
        if (PlayerPrefs.GetInt(MadLevel.currentLevelName + "ScoreRecorded") != 1)
        {

            if (prevScore == 10000)
            {
                PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + score);
                PlayerPrefs.SetInt(MadLevel.currentLevelName + "ScoreRecorded", 1);

            }
            else if (prevScore < score)
            {
                PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + score);
                PlayerPrefs.SetInt(MadLevel.currentLevelName + "ScoreRecorded", 1);
            }
            else if (prevScore > score)
            {
                PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + prevScore);
                PlayerPrefs.SetInt(MadLevel.currentLevelName + "ScoreRecorded", 1);
            }



        }
        else {
            // Once recorded, only an improvement adds, and only by the gain: a prevScore of 8000
            // and a score of 8766 add 766.
            if(prevScore == 10000)
            {
                PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + score);
                PlayerPrefs.SetInt(MadLevel.currentLevelName + "ScoreRecorded", 1);
            }
             else if (prevScore < score)
            {
                PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + score - prevScore);
                PlayerPrefs.SetInt(MadLevel.currentLevelName + "ScoreRecorded", 1);
            }
        
        
        }
           
                  // Reports the running total after every result; the callback only logs the
                  // outcome.
                  Social.ReportScore ((PlayerPrefs.GetInt("Score")), "LEADERBOARD_ID", success =>
                    {
                        if (success)
                        {
                            Debug.Log("Score sent OK");
                        }
                        else
                        {
                            Debug.Log("Score sent FAIL");
                        }
                        }
         );

        // The stored best is replaced only by a lower time, and only after scoring, so the
        // comparisons above saw the old value.
        if (PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT") != 0)
        {
            if (PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT") > timer.ElapsedTime())
            {
                PlayerPrefs.SetFloat(MadLevel.currentLevelName + "BT", timer.ElapsedTime());
                best.text = "New Best Time: " + PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT").ToString("F3") + " sec";
            }
            else
            {
                best.text = "Best Time: " + PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT").ToString("F3") + " sec";
            }
        }
        else
        {
            PlayerPrefs.SetFloat(MadLevel.currentLevelName + "BT", timer.ElapsedTime());
            best.text = "New Best Time: " + PlayerPrefs.GetFloat(MadLevel.currentLevelName + "BT").ToString("F3") + " sec";
        }




        time.text = "Time: " + timer.ElapsedTime().ToString("F3") + " sec";

        // Uses the same thresholds as the analytics branches, here to pick the text and how many
        // skull images show.
        if (timer.ElapsedTime() < time3star)
        { 
            grade.text = "Excellent!";
            skull1.enabled = true;
            skull2.enabled = true;
            skull3.enabled = true;
        }
        else if (timer.ElapsedTime() < time2star)
        {
            grade.text = "Very Good!";
            skull1.enabled = true;
            skull2.enabled = true;
            skull3.enabled = false;
        }
        else
        {
            grade.text = "Good!";
            skull1.enabled = true;
            skull2.enabled = false;
            skull3.enabled = false;
        }

    }

    /// <summary>
    /// Each star is checked against its own profile flag, so one call can award several: a first
    /// clear under time3star adds 3 to the count.
    /// </summary>
    public void giveStars()
    {
        if (MadLevelProfile.GetLevelBoolean(MadLevel.currentLevelName, "star_1") == false)
        {
            PlayerPrefs.SetInt("stars", PlayerPrefs.GetInt("stars") + 1);
            // setStarStatus rewrites all three flags, so each later step keeps the earlier stars
            // true.
            setStarStatus(true, false, false);
        }

        if (timer.ElapsedTime() < time2star && MadLevelProfile.GetLevelBoolean(MadLevel.currentLevelName, "star_2") == false)
        {
            PlayerPrefs.SetInt("stars", PlayerPrefs.GetInt("stars") + 1);
            setStarStatus(true, true, false);
        }

        if (timer.ElapsedTime() < time3star&& MadLevelProfile.GetLevelBoolean(MadLevel.currentLevelName, "star_3") == false)
        {
            PlayerPrefs.SetInt("stars", PlayerPrefs.GetInt("stars") + 1);
            setStarStatus(true, true, true);
        }

    }

    private void setStarStatus(bool star1, bool star2, bool star3)
    {
        MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName, "star_1", star1);
        MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName, "star_2", star2);
        MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName, "star_3", star3);
    }

}
