/*
 * Grants extra time after a time-out. Pro players get it at once; others first get a rewarded ad,
 * which is waited for until ready. Either path adds time to the shared Timer, clears
 * consecutiveResets and hides the grandparent panel. resetLevel instead logs a reset and reloads
 * the current scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class ExtraTime : MonoBehaviour {

    public Pause pause;
    

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AddTime()
    {
        pause.pauseScreen.SetActive(true);

        if(PlayerPrefs.GetInt("proVersion") == 0)
        {
            StartCoroutine(DisplayAd());
        }
        else
        {
            Timer.timer.AddTime();
            PlayerPrefs.SetInt("consecutiveResets", 0);
            transform.parent.parent.gameObject.SetActive(false);
        }
        
    }

    IEnumerator DisplayAd()
    {
        while (!Advertisement.IsReady())
        {
            yield return null;
        }
        // Show is not awaited: the time, the counter reset and the revenue event below follow as
        // soon as the ad starts, whatever its outcome.
        Advertisement.Show("rewardedVideo");
        
        Timer.timer.AddTime();
        PlayerPrefs.SetInt("consecutiveResets", 0);
        transform.parent.parent.gameObject.SetActive(false);
        if (PlayerPrefs.GetInt("eulaAccept") == 1)
        {
            GameAnalytics.NewBusinessEvent("USD", 4, "Ad", "TimeExtAd", "RewardedAd");
        }


    }

    public void resetLevel()
    {
        if (PlayerPrefs.GetInt("eulaAccept") == 1)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, SceneManager.GetActiveScene().name, "RESET_BUTTON");
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
