using UnityEngine;

public class lefthammer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Hero")
        {
            // Knocks the hero left and slightly up.
            other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-400, 100));
        }

    }
}
