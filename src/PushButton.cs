/*
 * A floor button that toggles a ControlDoor when a Hero or ButtonPresser collider enters. A closed
 * or closing door opens, and an open door closes. The button then latches Pressed and ignores
 * further entries until ReleaseButton sets it back to Idle. Update redraws the sprite from state
 * every frame.
 */
using UnityEngine;

public class PushButton : MonoBehaviour
{
    public enum ButtonState
    {
        Pressed,
        Idle
    }
    public ControlDoor Door;
    public ButtonState state;
    public Sprite pushed;
    public Sprite idle;

    // Use this for initialization
    void Start ()
    {
        state = ButtonState.Idle;
    }

    // Update is called once per frame
    void Update ()
    {
        if (state == ButtonState.Pressed)
        {
            this.GetComponent<SpriteRenderer>().sprite = pushed;
        }
        else
        {
            this.GetComponent<SpriteRenderer>().sprite = idle;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Hero" || other.tag == "ButtonPresser")
        {
            if (state == ButtonState.Idle)
            {
                // For a door in any other state, nothing is activated, but the button still
                // latches Pressed.
                if(Door.State == ControlDoor.DoorStates.Closed || Door.State == ControlDoor.DoorStates.Closing)
                {
                    Door.ActivateOpen();
                }
                else if(Door.State == ControlDoor.DoorStates.Open)
                {
                    Door.ActivateClose();
                }
                state = ButtonState.Pressed;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Hero" || other.tag == "ButtonPresser")
        {
            // Only Hold doors release the button and close on exit; for other door types the
            // button stays Pressed.
            if(Door.type == ControlDoor.DoorTypes.Hold)
            {
                ReleaseButton();
                Door.ActivateClose();
            }
        }
    }

    public void ReleaseButton()
    {
        state = ButtonState.Idle;
    }
}
