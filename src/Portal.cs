/*
 * Paired portals. When a non-trigger Object or Hero enters heading in this portal's direction, it
 * is cloned at the sibling portal. For an Object, Update keeps the clone's x offset from the
 * original by the gap between portals, so both move together. A Hero that leaves heading through
 * is destroyed, which leaves only its clone. Vertical portals compare y velocity with up instead
 * of x and right.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public bool right;
    public bool up;
    public bool verticalPortal;
    public bool keepVelocity;
    public GameObject Sibling;
    /// <summary>
    /// The last Object that came through. Only one pair is tracked at a time, so a new entry
    /// replaces it.
    /// </summary>
    GameObject Entry;
    /// <summary>
    /// The clone made by the latest entry, whether it is an Object or a Hero.
    /// </summary>
    GameObject Other;
    /// <summary>
    /// Measured once in Start. For example, a portal at x=10 with its sibling at x=2 gives 8.
    /// </summary>
    float distance;
    
    // Use this for initialization
    void Start()
    {
        // Sibling must be assigned, or this line fails.
        if(!verticalPortal)
            distance = Mathf.Abs(Sibling.transform.position.x - this.transform.position.x);
        else
            distance = Mathf.Abs(Sibling.transform.position.y - this.transform.position.y);
    }

    // Update is called once per frame
    void Update()
    {
        // Only horizontal portals with an Object clone are synced here; Hero clones and vertical
        // clones move on their own.
        if (!verticalPortal && Entry != null && Other != null && Other.tag == "Object")
        {
            // Worked example: right is true, the entry is at x=12 and distance is 8, so the clone
            // is moved to x=4.
            Other.transform.position = new Vector3(Entry.transform.position.x, Other.transform.position.y, 0);
            if (right)
            {
                Other.transform.position -= new Vector3(distance, 0, 0);
            }
            else
            {
                Other.transform.position += new Vector3(distance, 0, 0);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Object" || other.tag == "Hero")
        {
            if (!other.isTrigger)
            {
                float y_vel = other.gameObject.GetComponent<Rigidbody2D>().velocity.y;
                float x_vel = other.gameObject.GetComponent<Rigidbody2D>().velocity.x;
                // A Hero passes when its Controller facing equals right. An Object passes when the
                // sign of its x velocity matches right, so zero velocity never passes. The
                // vertical case uses the sign of the y velocity against up.
                if (!verticalPortal && (other.tag == "Hero" ? right == other.GetComponent<Controller>().right : (x_vel > 0 && right) || (x_vel < 0 && !right))
                    || verticalPortal && ((y_vel > 0 && up) || (y_vel < 0 && !up)))
                {
                    // The size is read from the original before cloning, and it sets the half-size
                    // offset used below.
                    Vector2 size = other.GetComponent<Collider2D>().bounds.size;
                    Other = Instantiate(other.gameObject);
                    if (keepVelocity)
                    {
                        Other.GetComponent<Rigidbody2D>().velocity = other.GetComponent<Rigidbody2D>().velocity;
                    }
                    if(other.tag == "Hero")
                    {
                        Other.GetComponent<Controller>().right = other.GetComponent<Controller>().right;
                        Other.GetComponent<Controller>().scaleX = other.GetComponent<Controller>().scaleX;
                    }
                    // The clone is placed at the sibling's coordinate, then shifted half its size
                    // away from the entry side. For example, with right true, the sibling at x=2
                    // and a width of 1, the clone ends up at x=1.5.
                    if(!verticalPortal)
                    {
                        Other.transform.position = new Vector3(Sibling.transform.position.x, Other.transform.position.y, 0);
                        if (!right)
                        {
                            Other.transform.position += new Vector3(size.x / 2, 0, 0);
                        }
                        else
                        {
                            Other.transform.position -= new Vector3(size.x / 2, 0, 0);
                        }
                    }
                    else
                    {
                        Other.transform.position = new Vector3(Other.transform.position.x, Sibling.transform.position.y, 0);
                        if (!up)
                        {
                            Other.transform.position += new Vector3(0, size.y / 2, 0);
                        }
                        else
                        {
                            Other.transform.position -= new Vector3(0, size.y / 2, 0);
                        }
                    }
                    // The clone is named after its tag.
                    Other.name = other.tag;
                    // A Hero clone is never stored as Entry, so Update does not sync it.
                    if(other.tag == "Object")
                    {
                        Entry = other.gameObject;
                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Only a Hero with a Rigidbody2D is removed on exit, and only when its facing, or its y
        // velocity in the vertical case, points through the portal.
        if (other.gameObject.GetComponent<Rigidbody2D>() != null && other.tag == "Hero")
        {
            float y_vel = other.gameObject.GetComponent<Rigidbody2D>().velocity.y;
            if (!verticalPortal && right == other.GetComponent<Controller>().right
                    || verticalPortal && ((y_vel > 0 && up) || (y_vel < 0 && !up)))
            {
                Destroy(other.gameObject);
            }
        
        }
    }
}
