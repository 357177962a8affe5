using UnityEngine;

public class RateUs : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Once ratePopup is 1 the prompt is removed for good at scene start.
        if (PlayerPrefs.GetInt("ratePopup") == 1)
        {
            Destroy(this.gameObject);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
