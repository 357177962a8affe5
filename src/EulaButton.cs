using UnityEngine;
using UnityEngine.SceneManagement;

public class EulaButton : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Accept()
    {
        // eulaOK records that a choice was made at all; eulaAccept holds the answer, which every
        // analytics call checks.
        PlayerPrefs.SetInt("eulaOK", 1);
        PlayerPrefs.SetInt("eulaAccept", 1);
        SceneManager.LoadScene("mainMenu");
    }

    public void Decline()
    {
        // Declining still marks the screen as answered, so both buttons lead to the main menu.
        PlayerPrefs.SetInt("eulaOK", 1);
        PlayerPrefs.SetInt("eulaAccept", 0);
        SceneManager.LoadScene("mainMenu");
    }
}
