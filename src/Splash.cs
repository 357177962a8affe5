/*
 * Clears the ad counters, waits two seconds, then opens the main menu if eulaOK is 1 and the eula
 * scene otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {
    // Use this for initialization
    IEnumerator Start () {
        PlayerPrefs.SetInt("adLimiter", 0);
        PlayerPrefs.SetInt("adsCounter", 0);

        yield return new WaitForSeconds(2f);
        if (PlayerPrefs.GetInt("eulaOK") == 1)
        {
            SceneManager.LoadScene("mainMenu");
        }
        else
        {
            SceneManager.LoadScene("eula");

        }

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
