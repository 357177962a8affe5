/*
 * Each frame, applies the stored mute preference to the global listener volume and fits the main
 * camera's viewport to a centred 16:9 area within the letterbox camera's aspect.
 */
using UnityEngine;

public class PreserveAspectRatio : MonoBehaviour
{
    public Camera LetterboxBgCamera;

    // Use this for initialization
    void Start ()
    {
	
	}
	
    void Update()
    {
        if(PlayerPrefs.GetInt("mute") == 1)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
        CalculateMainCameraDimensions();
    }

    public void CalculateMainCameraDimensions()
    {
        float targetAspect = 16.0f / 9.0f;

        // For a 4:3 aspect of about 1.333, the height is 0.75 and y is 0.125. For an aspect of
        // 2.0, the width is about 0.889 and x is about 0.056.
        if (LetterboxBgCamera.aspect < targetAspect)
        {
            //letterbox
            Camera.main.rect = new Rect(0F, (1F - LetterboxBgCamera.aspect / targetAspect) / 2F, 1F, LetterboxBgCamera.aspect / targetAspect);
        }
        else
        {
            //Pillarbox
            Camera.main.rect = new Rect((1F - targetAspect / LetterboxBgCamera.aspect) / 2F, 0.0f, targetAspect / LetterboxBgCamera.aspect, 1F);
        }
    }
}
