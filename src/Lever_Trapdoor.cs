using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Lever_Trapdoor : MonoBehaviour
{
    public Sprite LeverRight;
    public Sprite LeverLeft;
    bool open;
    bool heroNear;
    public GameObject TrapDoor;

    // Use this for initialization
    void Start()
    {
        open = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The button is read once a frame; the trigger callbacks run once per physics step, which
        // a frame may hold none or several of.
        if (heroNear && CrossPlatformInputManager.GetButtonDown("Action"))
        {
            Use();
        }
    }

    /// <summary>
    /// Toggles open; the trapdoor is active exactly when open is true. Before the first use it
    /// keeps whatever state the scene gave it.
    /// </summary>
    public void Use()
    {
        open = !open;
        if (!open)
        {
            this.GetComponent<SpriteRenderer>().sprite = LeverRight;
            TrapDoor.SetActive(false);
        }
        else
        {
            this.GetComponent<SpriteRenderer>().sprite = LeverLeft;
            TrapDoor.SetActive(true);
        }
    }

    /// <summary>
    /// Stay, not Enter, keeps heroNear true the whole time the hero stands in the trigger.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Hero")
        {
            heroNear = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Hero")
        {
            heroNear = false;
        }
    }
}
