/*
 * A lever that makes its linked KnightAI cut once when a collider enters it, then shows the
 * right-hand sprite and ignores entries until Close restores the left sprite and usable.
 */
using UnityEngine;

public class LeverKnight : MonoBehaviour
{
    public Sprite LeverRight;
    public Sprite LeverLeft;
    public GameObject Knight;
    bool usable;
    float position_y;

    // Use this for initialization
    void Start()
    {
        usable = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Open()
    {
        this.GetComponent<SpriteRenderer>().sprite = LeverRight;
    }

    public void Close()
    {
        this.GetComponent<SpriteRenderer>().sprite = LeverLeft;
        usable = true;
    }

    /// <summary>
    /// No tag is checked, so any collider entering the trigger pulls the lever.
    /// </summary>
    void OnTriggerEnter2D()
    {
        if (usable)
        {
            Open();
            usable = false;
            Knight.gameObject.GetComponent<KnightAI>().Cut();
        }
    }
}
