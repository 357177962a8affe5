/*
 * Button handlers for popups. Each closing handler deactivates this object's parent, so the script
 * must sit on a direct child of the popup panel.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;

public class PopupActions : MonoBehaviour
{
    public void closePopup()
    {
        this.transform.parent.gameObject.SetActive(false);
    }

    public void gotoSkins()
    {
        SceneManager.LoadScene("skins");
    }

    public void RateUs()
    {
        // Both rate handlers store ratePopup as 1, and the analytics event is sent only when
        // eulaAccept is 1.
        PlayerPrefs.SetInt("ratePopup", 1);
        if (PlayerPrefs.GetInt("eulaAccept") == 1)
        {
            GameAnalytics.NewDesignEvent("Rate", 1);
        }
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.brinolio.projectd");
        this.transform.parent.gameObject.SetActive(false);
    }

    public void closeRateUs()
    {
        PlayerPrefs.SetInt("ratePopup", 1);
        this.transform.parent.gameObject.SetActive(false);
    }

    public void closeHintPopup()
    {
        // The hint popup also calls Pause.pauseDisable before it hides itself.
        Pause.pauseDisable();
        this.transform.parent.gameObject.SetActive(false);
    }
}
