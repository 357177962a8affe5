using UnityEngine;

public class righthammer : MonoBehaviour {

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
            // Mirror of lefthammer: knocks the hero right and slightly up.
            other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(400, 100));
        }

    }
}
