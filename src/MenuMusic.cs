using UnityEngine;

public class MenuMusic : MonoBehaviour {
    /// <summary>
    /// Static, so it survives scene loads and stops a second menu instance from starting another
    /// track.
    /// </summary>
    static bool AudioBegin = false;

    void Awake()
    {
        if (!AudioBegin)
        {
            GetComponent<AudioSource>().Play();
            DontDestroyOnLoad(gameObject);
            AudioBegin = true;
        }
    }

    void Update()
    {
        // Any scene whose name contains lvl stops the music, clears the flag and destroys this
        // copy, so the next menu scene starts a fresh one.
        if (Application.loadedLevelName.Contains("lvl")) {
            GetComponent<AudioSource>().Stop();
            AudioBegin = false;
            Destroy(gameObject);
        }
    }
}
