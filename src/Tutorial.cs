/*
 * Shows the tutorial only once. While visible it keeps the level timer paused every frame, and
 * CloseTutorial records tutorialShowed and resumes the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {
    public Timer timer;

    // Use this for initialization
    void Start () {
        if(PlayerPrefs.GetInt("tutorialShowed") == 1)
        {
            gameObject.SetActive(false);
        }
        else
        {
            timer.Pause();
        }

    }
	
	// Update is called once per frame
	void Update () {
        timer.Pause();
    }

    void CloseTutorial()
    {
        PlayerPrefs.SetInt("tutorialShowed", 1);
        timer.UnPause();
        gameObject.SetActive(false);
    }
}
