using UnityEngine;

public class Moveable : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        LimitFall();
    }

    void LimitFall()
    {
        Vector2 vel = GetComponent<Rigidbody2D>().velocity;
        // Caps only downward speed at 30 units per second; upward and sideways speed are left
        // alone.
        if (vel.y < -30)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(vel.x, -30);
        }
    }
}
