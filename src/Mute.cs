/*
 * Shows a mute button's sprite from the stored "mute" preference and flips it. A value of 1 means
 * muted and shows off; any other value, including a missing key, which reads as 0, shows on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mute : MonoBehaviour
{
    public Sprite on;
    public Sprite off;

    // Use this for initialization
    void Start ()
    {
	    if(PlayerPrefs.GetInt("mute") == 1)
        {
            GetComponent<Image>().sprite = off;
        }
        else
        {
            GetComponent<Image>().sprite = on;
        }
	}

    public void togleMute()
    {
        if (PlayerPrefs.GetInt("mute") == 1)
        {
            GetComponent<Image>().sprite = on;
            PlayerPrefs.SetInt("mute", 0);
        }
        else
        {
            GetComponent<Image>().sprite = off;
            PlayerPrefs.SetInt("mute", 1); 
        }
    }
}
