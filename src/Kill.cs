using UnityEngine;

public class Kill : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other) {
        // Assumes any object tagged Hero carries a Controller.
        if (other.tag == "Hero")
        {
            Controller controller = other.GetComponent<Controller>();
            controller.Die("slash");
        }
    }
}
