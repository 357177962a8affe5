using UnityEngine;

public class hammersound : MonoBehaviour {

    public Transform palouki;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Sound plays only on contact with the hero.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Hero")
        {
            GetComponent<AudioSource>().Play();
        }

    }
}
