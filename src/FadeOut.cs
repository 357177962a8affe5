/*
 * Fades a UI Image by lowering its alpha by fadeoutSpeed per second, then destroys the object once
 * alpha is zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour {
    public float fadeoutSpeed;
    private Image image;
    private Color imageColor;

	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
        imageColor = image.color;
    }
	
	// Update is called once per frame
	void Update () {
	    if (imageColor.a > 0)
        {
            imageColor.a -= fadeoutSpeed * Time.deltaTime;
            // Color is a struct, so the changed copy must be written back.
            image.color = imageColor;
        } else
        {
            Destroy(this.gameObject);
        }
	}
}
