/*
 * Pauses gameplay by setting Time.timeScale to 0, with a static flag that mirrors the state so any
 * script can query it without a reference. pauseGame toggles by reading timeScale itself. The
 * level-exit methods clear consecutiveResets, except resetLevel, which raises it so manual resets
 * count toward Manager's extra-time offer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class Pause : MonoBehaviour {

    public GameObject pauseScreen;
    private static bool paused;
    public Timer timer;
    
    
	// Use this for initialization
	void Awake () {
        // Unpauses on load only while time remains. If Timer.timer is not yet set, the exception
        // is swallowed and timeScale is left as it is.
        try
        {
            if (Timer.timer.RemainingTime() > 0)
            {
                pauseDisable();
            }
        }
        catch (System.Exception)
        {

        }
	}
	
	void Start () {
	
	}

    public static void pauseEnable()
    {
        Time.timeScale = 0;
        paused = true;
    }
    public static void pauseDisable()
    {
        Time.timeScale = 1;
        paused = false;
    }
    public static bool isPaused()
    {
        return paused;
    }

    public void pauseGame()
    {
        // The toggle reads timeScale rather than the paused flag, so a pause set elsewhere through
        // pauseEnable is also undone here.
        if(Time.timeScale == 0)
        {
            pauseScreen.SetActive(false);
            pauseDisable();
        }
        else
        {
            pauseScreen.SetActive(true);
            pauseEnable();
        }
        
    }

    public void resetLevel()
    {
        PlayerPrefs.SetInt("consecutiveResets", PlayerPrefs.GetInt("consecutiveResets") + 1);
        if (PlayerPrefs.GetInt("eulaAccept") == 1)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, SceneManager.GetActiveScene().name, "RESET_BUTTON");
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void NextLevel()
    {
        PlayerPrefs.SetInt("consecutiveResets", 0);
        if (MadLevelManager.MadLevel.HasNextInGroup())
        {
            MadLevelManager.MadLevel.LoadNext();
        }
        else
        {

            LevelMenuFromWin();
        }
    }

    public void LevelMenu()
    {
        PlayerPrefs.SetInt("consecutiveResets", 0);
        if (PlayerPrefs.GetInt("eulaAccept") == 1)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, SceneManager.GetActiveScene().name, "MAIN_MENU", timer.ElapsedTime().ToString());
        }
        MadLevelManager.MadLevel.LoadFirstInGroup();
    }

    public void LevelMenuFromWin()
    {
        PlayerPrefs.SetInt("consecutiveResets", 0);
        MadLevelManager.MadLevel.LoadFirstInGroup();
    }

}
