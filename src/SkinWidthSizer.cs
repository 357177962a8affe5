/*
 * Sizes a skin tile to 20% of screen width and places it in slot skinId, each slot being that
 * width plus 30 px. For example, skin 2 on a 1000 px screen lands at x = 2*200 + 2*30 = 460.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class SkinWidthSizer : MonoBehaviour {

    private int skinId;
    private int skinSpacing = 30;
    private float widthpercentage = 0.2f;

	// Use this for initialization
	void Start () {

        skinId = Convert.ToInt32(gameObject.GetComponentInChildren<skinUnlocker>().skinId);

        RectTransform rectTransform = GetComponent<RectTransform>();
        float newWidth = Camera.main.pixelWidth * widthpercentage;
        rectTransform.sizeDelta = new Vector2(newWidth, rectTransform.sizeDelta.y);

        float offsetX = newWidth*skinId + skinId * skinSpacing;
        Vector3 position = new Vector3(offsetX, 0, 0);
        rectTransform.localPosition = position;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
