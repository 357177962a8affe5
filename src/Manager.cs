/*
 * Runs a level scene. Start sends a start event and counts level starts toward an ad, Update
 * handles manual reset and time-out every frame, and win unlocks what comes next and shows the win
 * screen. A scene counts as a level only when its name contains lvl. Counters live in PlayerPrefs
 * so they survive the scene reloads done here, and the menu methods play a click sound before
 * loading through MadLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class Manager : MonoBehaviour {

    public GameObject winscreen;
    public GameObject extraTimePanel;
    public Timer timer;
    public Pause pause;

    private int showAdCounter = 25;
    private int startTime;
    private AudioSource audioSource;
    private string sceneName;

    /// <summary>
    /// Number of time-out reloads allowed before the extra-time panel is offered instead.
    /// </summary>
    private int extraTimeResets = 2;

    private void Awake()
    {
        // timeScale may still be 0 from a pause in the previous scene; restoring it in Awake,
        // before any Start, keeps the new scene running.
        Time.timeScale = 1;
    }

    // Use this for initialization
    void Start () {
        sceneName = SceneManager.GetActiveScene().name;
	    
        audioSource = GetComponent<AudioSource>();

        checkAchievments();

        if (sceneName.Contains("lvl"))
        {
            // Analytics events are only sent once the player has accepted the EULA (eulaAccept == 1);
            // the same check guards every analytics call here.
            if (PlayerPrefs.GetInt("eulaAccept") == 1)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, sceneName);

                GameAnalytics.NewDesignEvent("Skin:"+PlayerPrefs.GetInt("skinId"), 1.0f);
            }

            startTime = (int)Time.time;

            // Ads run only for non-pro players and at most three times until Splash resets
            // adLimiter. With showAdCounter at 25, the 26th qualifying level start finds
            // adsCounter at 25, shows the ad and resets the counter.
            if(PlayerPrefs.GetInt("adLimiter") < 3 && PlayerPrefs.GetInt("proVersion") == 0)
            {
                if(PlayerPrefs.GetInt("adsCounter") >= showAdCounter)
                {
                    StartCoroutine(ShowAdWhenReady());
                    PlayerPrefs.SetInt("adsCounter", 0);
                    PlayerPrefs.SetInt("adLimiter", PlayerPrefs.GetInt("adLimiter") + 1);
                }
                else
                {
                    PlayerPrefs.SetInt("adsCounter", PlayerPrefs.GetInt("adsCounter") + 1);
                }
            }
        }
    }
    

    /// <summary>
    /// Polls each frame until an ad is loaded, then shows it and logs it as a revenue event.
    /// </summary>
    IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.IsReady())
        {
            yield return null;
        }
        Advertisement.Show("rewardedVideo");
        if (PlayerPrefs.GetInt("eulaAccept") == 1)
        {
            GameAnalytics.NewBusinessEvent("USD", 4, "Ad", "PassiveAd", "RewardedAd");
        }
    }

    // Update is called once per frame
    void Update () {
        if (sceneName.Contains("lvl"))
        {
            if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                timer.Pause();
                if (PlayerPrefs.GetInt("eulaAccept") == 1)
                {
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, sceneName, "RESET_BUTTON");
                }
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
            
        }

        // This runs on every frame while time is out, so the branches below repeat until the scene
        // reloads or the panel is answered.
        if ((sceneName.Contains("lvl")) && (timer.RemainingTime() <= 0))
        {
            Pause.pauseEnable();
            // One fail event per time-out: none while the extra-time panel is already up.
            if (PlayerPrefs.GetInt("eulaAccept") == 1 && !extraTimePanel.activeSelf)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, sceneName, "RESET_TIME");
            }
            // With extraTimeResets at 2, counts of 0 and 1 each lead to a plain reload that raises
            // the count; at 2 the extra-time panel is shown instead.
            if (PlayerPrefs.GetInt("consecutiveResets") <= extraTimeResets - 1)
            {
                PlayerPrefs.SetInt("consecutiveResets", PlayerPrefs.GetInt("consecutiveResets") + 1);
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
            else
            {
                extraTimePanel.SetActive(true);
            }
        }
    }


    

    /// <summary>
    /// The 0.2 s wait lets the click sound started by the caller play before loading begins.
    /// </summary>
    IEnumerator waitAndPlaySelectLvlGroup()
    {
        yield return new WaitForSeconds(0.2f);
        MadLevelManager.MadLevel.LoadLevelByNameAsync("levelGroupSelect");
    }

    IEnumerator waitAndPlaygotoLevelbyName(string lvlName)
    {
        yield return new WaitForSeconds(0.2f);
        MadLevelManager.MadLevel.LoadLevelByNameAsync(lvlName);
    }

    public void gotoSelectLvlGroup()
    {
        audioSource.Play();
        StartCoroutine(waitAndPlaySelectLvlGroup());
    }

    public void gotoLevelbyName(string lvlName)
    {
        audioSource.Play();
        StartCoroutine(waitAndPlaygotoLevelbyName(lvlName));
    }

    public void goBack()
    {
        GetComponent<AudioSource>().Play();
        MadLevelManager.MadLevel.LoadFirst();
    }

    public void ResetLevels()
    {
        MadLevelManager.MadLevelProfile.Reset();
    }

    public void win()
    {
        // Inside a group, the next level is unlocked. After a group's last level, the first locked
        // level in LevelGroups is unlocked and, for lvl1_30, the group achievement is reported.
        if (MadLevelManager.MadLevel.HasNextInGroup())
        {
            MadLevelManager.MadLevelProfile.SetLocked(MadLevelManager.MadLevel.GetNextLevelName(), false);
        }
        else
        {
            // Any exception from the lookup or unlock is discarded, so the win screen still
            // appears.
            try
            {
                MadLevelManager.MadLevelProfile.SetLocked(MadLevelManager.MadLevel.FindFirstLockedLevelName("LevelGroups"), false);
                switch (sceneName)
                {
                    case "lvl1_30":
                        Social.ReportProgress("ACHIEVEMENT_ID_GROUP1_COMPLETE", 100d, (bool success) =>
                        {
                            return;
                        });
                        break;
                }
                
            }
            catch (System.Exception)
            {
                
            }
            
        }

        if (PlayerPrefs.GetInt("eulaAccept") == 1)
        {
            // Elapsed time in tenths of a second is sent as the score; for example, 12.34 s gives
            // 123.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, sceneName, (int)(timer.ElapsedTime() * 10));
        }

        

        
        winscreen.SetActive(true);
        // deathCounter is raised on each win here, and checkAchievments reads it at the next level
        // start.
        PlayerPrefs.SetInt("deathCounter", PlayerPrefs.GetInt("deathCounter") + 1);
    }

    /// <summary>
    /// Reports only the highest tier reached; for example, a count of 150 reports the 100
    /// achievement, not 10 or 1.
    /// </summary>
    private void checkAchievments()
    {
        int deathCount = PlayerPrefs.GetInt("deathCounter");
        if (deathCount >= 1000)
            Social.ReportProgress("ACHIEVEMENT_ID_COUNTER_1000", 100d, (bool success) =>
            {
                return;
            });
        else if (deathCount >= 100)
            Social.ReportProgress("ACHIEVEMENT_ID_COUNTER_100", 100d, (bool success) =>
            {
                return;
            });
        else if (deathCount >= 10)
            Social.ReportProgress("ACHIEVEMENT_ID_COUNTER_10", 100d, (bool success) =>
            {
                return;
            });
        else if (deathCount >= 1)
            Social.ReportProgress("ACHIEVEMENT_ID_COUNTER_1", 100d, (bool success) =>
            {
                return;
            });
    }
}
