using UnityEngine;

public class SkinWidthContainerSizer : MonoBehaviour {

    private int skinCount;
    private int skinSpacing = 30;
    private float widthpercentage = 0.2f;

	// Use this for initialization
	void Start () {
        int childCount = transform.childCount;
        for(int i = 0; i < childCount; i++)
        {
            if(transform.GetChild(i).tag == "Skin" && transform.GetChild(i).gameObject.activeSelf)
            {
                // Slots follow the skin's enum index, so the width reaches the last active skin's slot.
                skinCount = Mathf.Max(skinCount, (int)transform.GetChild(i).GetComponentInChildren<skinUnlocker>().skinId + 1);
            }
        }
        RectTransform rectTransform = GetComponent<RectTransform>();
        // Each slot takes 20% of screen width plus 30 px; for example 5 slots at 1000 px gives
        // 5*200 + 5*30 = 1150.
        float newWidth = Camera.main.pixelWidth * widthpercentage * skinCount + skinSpacing * skinCount;
        rectTransform.sizeDelta = new Vector2(newWidth, rectTransform.sizeDelta.y);

    }
	
	// Update is called once per frame
	void Update () {
	}
}
