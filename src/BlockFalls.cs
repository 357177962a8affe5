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
        // Only a hard landing (closing faster than 5 units/s vertically) plays the sound. The body's
        // own velocity is already resolved by the contact, so the collision's relative one is read.
        if (Mathf.Abs(other.relativeVelocity.y) > 5)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
