/*
 * Each frame copies the loading screen's progress into this sprite's fillValue, so the bar tracks
 * that progress.
 */
using UnityEngine;
using MadLevelManager;

public class MadLevelLoadingBar : MonoBehaviour {

    private MadLevelLoadingScreen loadingScreen;
    private MadSprite bar;

	void Start () {
        loadingScreen = (MadLevelLoadingScreen)FindObjectOfType(typeof(MadLevelLoadingScreen));
        bar = GetComponent<MadSprite>();
	}
	
	// Update is called once per frame
	void Update () {
        bar.fillValue = loadingScreen.progress;
	}
}
