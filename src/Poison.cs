using UnityEngine;

public class Poison : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Hero")
        {
            other.GetComponent<Controller>().Die("poison");
            // Each poison kills only once, because it is destroyed on contact.
            Destroy(gameObject);
        }
    }

}
