using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Lever_Trapdoor : MonoBehaviour
{
    public Sprite LeverRight;
    public Sprite LeverLeft;
    bool open;
    public GameObject TrapDoor;

    // Use this for initialization
    void Start()
    {
        open = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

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

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Hero")
        {
            if (CrossPlatformInputManager.GetButtonDown("Action"))
            {
                Use();
            }
        }
    }
}
