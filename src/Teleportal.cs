/*
 * Moves the hero between a pair of linked portals. Entering an IN portal's trigger plays its
 * sound, hides the hero, and shrinks and disables this portal. Meanwhile the other portal grows
 * back and releases the hero at its position with a push. A ONE_WAY exit closes itself half a
 * second later; a TWO_WAY exit swaps the IN and OUT roles between the pair after 0.3 s so the hero
 * can return. Speed is the scale change per frame.
 */
using UnityEngine;
using System.Collections;

public class Teleportal : MonoBehaviour {

    public enum PortalTypes { ONE_WAY, TWO_WAY };
    public enum PortalEntrance { IN, OUT };

    public Teleportal otherPortal;

    public PortalTypes type;
    public PortalEntrance entrance;

    public float Speed;
    private float startSize;

    // Use this for initialization
    void Start () {
        // An OUT portal takes its size from the IN portal it is paired with.
        if(entrance == PortalEntrance.IN)
        {
            startSize = transform.localScale.x;
        }
        else
        {
            startSize = otherPortal.transform.localScale.x;
        }
        
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Hero" && entrance == PortalEntrance.IN)
        {
            StartCoroutine(Close(other));   
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        
        
    }

    IEnumerator Close(Collider2D hero)
    {
        GetComponent<AudioSource>().Play();
        // hero is null when called from WaitThenClose, so only the shrink and disable steps run.
        if(hero != null)
        {
            StartCoroutine(otherPortal.Open(hero));
            hero.gameObject.SetActive(false);
        }
        while(transform.localScale.x > 0)
        {
            transform.localScale -= new Vector3(Speed, Speed, 0);
            yield return null;
        }
        while (GetComponent<AudioSource>().isPlaying)
        {
            yield return null;
        }
        gameObject.SetActive(false);
        
        
    }

    IEnumerator Open(Collider2D hero)
    {
        gameObject.SetActive(true);
        // Grows by Speed each frame until the x scale exceeds 0.4.
        while(transform.localScale.x <= 0.4f)
        {
            transform.localScale += new Vector3(Speed, Speed, 0);
            yield return null;
        }
        hero.gameObject.SetActive(true);
        hero.transform.position = transform.position;
        ExitForce(hero);
        if(type == PortalTypes.ONE_WAY)
        {
            StartCoroutine(WaitThenClose());
        }else if (type == PortalTypes.TWO_WAY)
        {
            StartCoroutine(WaitThenChange());
        }
       
    }

    void ExitForce(Collider2D hero)
    {
        // The exit push follows the hero's facing: 50 sideways in that direction and 100 up.
        if (hero.GetComponent<Controller>().right)
        {
            hero.GetComponent<Rigidbody2D>().AddForce(new Vector2(50, 100));
        }
        else
        {
            hero.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50, 100));
        }
    }

    IEnumerator WaitThenClose()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(Close(null));
    }

    IEnumerator WaitThenChange()
    {
        yield return new WaitForSeconds(0.3f);
        entrance = PortalEntrance.IN;
        otherPortal.GetComponent<Teleportal>().entrance = PortalEntrance.OUT;
    }

}
