using UnityEngine;
using UnityEngine.UI;

public class autoScroll : MonoBehaviour {


    public float scrollSpeed;
    private ScrollRect scrollRect;
    

	// Use this for initialization
	void Start () {
        scrollRect = GetComponent<ScrollRect>();
	}
	
	// Update is called once per frame
	void Update () {
        // Moves down by scrollSpeed per second in normalized units; ScrollRect clamps the position
        // at 0.
        scrollRect.verticalNormalizedPosition = scrollRect.verticalNormalizedPosition - (scrollSpeed * Time.deltaTime);
    }

}
