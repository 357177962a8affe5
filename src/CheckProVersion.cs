using UnityEngine;

public class CheckProVersion : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Polled every frame, so setting proVersion to 1 hides this object without reloading the
        // scene.
        if(PlayerPrefs.GetInt("proVersion") == 1)
        {
            gameObject.SetActive(false);
        }
	}
}
