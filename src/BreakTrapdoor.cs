/*
 * Makes a trapdoor breakable. A Hero entering its trigger breaks it if Controller reports a fall
 * faster than velocity; anything tagged Breaker breaks it at once. Breaking plays the sound, sets
 * the animator's broke flag and disables the box collider so bodies drop through.
 */
using UnityEngine;

public class breakTrapdoor : MonoBehaviour {

    public float velocity = 5;
    private float offset;
    private bool up;
    private AudioSource audio;

    // Use this for initialization
    void Start () {
        offset = 0;
        up = false;
        audio = GetComponent<AudioSource>();
        // Volume is fixed at a quarter here, overriding whatever the AudioSource was set to in the
        // scene.
        audio.volume = 0.25f;

    }
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Hero") {
            Controller con = other.GetComponent<Controller>();
            
            if (con.isFalling(velocity))
            {
                audio.Play();
                GetComponent<Animator>().SetBool("broke", true);
                GetComponent<BoxCollider2D>().enabled = false;
            }
            
        }
        else if (other.tag == "Breaker")
        {
            audio.Play();
            GetComponent<Animator>().SetBool("broke", true);
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Hero")
        {
            Controller con = other.gameObject.GetComponent<Controller>();
        }

    }

}
