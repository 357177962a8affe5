/*
 * Shows a hint panel and spends one of the hints counted by the sibling Hints component after a
 * rewarded ad. Each frame the child Text shows the current count. DisplayHint pauses the game and
 * either starts the ad coroutine or shows a no-hints message. The coroutine waits for an ad, shows
 * it, fills the panel with the hint for the active scene's name and lowers the count by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class HintButton : MonoBehaviour {

    public GameObject panel;

    private Hints hints;

    // Use this for initialization
    void Start () {
        hints = GetComponent<Hints>();
	}
	
	// Update is called once per frame
	void Update () {
        UpdateHintsText();
    }

    private void UpdateHintsText()
    {        
        GetComponentInChildren<Text>().text = hints.GetAvailableHints().ToString();
    }

    public void DisplayHint()
    {
        Pause.pauseEnable();
        DisplayHintBox();
        UpdateHintsText();
    }

    private void DisplayHintBox()
    {
        if (hints.GetAvailableHints() > 0)
        {
            // The panel opens at once; its text is replaced only after an ad becomes ready, so
            // until then it shows whatever it held before.
            StartCoroutine(ShowAdWhenReady());
            panel.SetActive(true);
        }
        else
        {
            panel.GetComponentInChildren<Text>().text = "No available hints at the moment. Check again tomorrow.";
            panel.SetActive(true);
        }
    }

    // for rewarded type advertisement
    IEnumerator ShowAdWhenReady()
    {
        // Polls once per frame with no time limit.
        while (!Advertisement.IsReady())
            yield return null;

        Advertisement.Show("rewardedVideo");
        Pause.pauseEnable();
        panel.GetComponentInChildren<Text>().text = hints.GetHintTextFromArray(SceneManager.GetActiveScene().name);
        // Read-modify-write through Hints, so 3 available becomes 2.
        hints.SetAvailableHints(hints.GetAvailableHints() - 1);

        // Analytics events are sent only once the licence has been accepted.
        if (PlayerPrefs.GetInt("eulaAccept") == 1)
        {
            GameAnalyticsSDK.GameAnalytics.NewBusinessEvent("USD", 4, "Ad", "HintAd", "RewardedAd");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Hint:" + SceneManager.GetActiveScene().name, 1);
        }
    }
}
