using UnityEngine;

public class OpenURL : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Each handler hands the page to the system to open; nothing is checked or returned.
    /// </summary>
    public void openFacebook()
    {
        Application.OpenURL("https://www.facebook.com/brinolio/");
    }

    public void openTwitter()
    {
        Application.OpenURL("https://twitter.com/brinolio/");
    }

    public void openPatreon()
    {
        Application.OpenURL("https://www.patreon.com/brinoLio/");
    }
}
