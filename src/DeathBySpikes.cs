/*
 * Kills the hero on entering the spike trigger, but only when it falls faster than velocity. It
 * then moves the spike's middle and top sprites onto the Hero sorting layer.
 */
using UnityEngine;

public class DeathBySpikes : MonoBehaviour {

    public GameObject middle;
    public GameObject top;
    public float velocity=5;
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

            Controller hero = other.GetComponent<Controller>();
            // With velocity 5, a hero that walks in or falls slowly passes unharmed.
            if (hero.isFalling(velocity))
            {
                SpriteRenderer spritesMiddle = middle.GetComponent<SpriteRenderer>();
                SpriteRenderer spritesTop = top.GetComponent<SpriteRenderer>();

                spritesMiddle.sortingLayerName = "Hero";
                spritesMiddle.sortingOrder = 1;
                spritesTop.sortingLayerName = "Hero";
                spritesTop.sortingOrder = 3;

                hero.Die("spikes");
                // Disabling the hero's box collider stops further trigger contacts.
                other.GetComponent<BoxCollider2D>().enabled = false;

            }
        }
    }
}
