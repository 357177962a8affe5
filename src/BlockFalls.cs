using UnityEngine;

public class blockfalls : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        // Only a hard landing (faster than 5 units/s downward) plays the sound.
        if (GetComponent<Rigidbody2D>().velocity.y < -5)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
