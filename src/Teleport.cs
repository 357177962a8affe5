using UnityEngine;

public class Teleport : MonoBehaviour {

	public bool up;
	public bool right;
	public GameObject pair;
	public bool keepMomentum;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}


	/// <summary>
	/// Moves heroes and tagged objects to the paired portal, offset by half their size and half the
	/// pair's so they come out beside it.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag=="Hero" || other.tag=="Object")
		{
			
			Vector2 targetPosition = new Vector2(pair.transform.position.x, pair.transform.position.y);
			// Needs a Renderer and a Rigidbody2D on the entering object.
			Vector2 itemSize = other.GetComponent<Renderer>().bounds.size;
			// The pair's own trigger is cleared too, so the object comes out beside it, not inside.
			Vector2 pairSize = pair.GetComponent<Collider2D>().bounds.size;

			if (right)
			{
				targetPosition += new Vector2((itemSize.x+pairSize.x)/2, 0);
				if (!keepMomentum)
				{
					// With keepMomentum off, velocity is cleared whichever side the exit is on.
					other.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
			}else
			{
				targetPosition += new Vector2(-(itemSize.x+pairSize.x)/2, 0);
				if (!keepMomentum)
				{
					other.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
			}


			if (up)
			{
				targetPosition += new Vector2(0, (itemSize.y+pairSize.y)/2);
				if (!keepMomentum)
				{
					other.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
			}else
			{
				targetPosition += new Vector2(0, -(itemSize.y+pairSize.y)/2);
				if (!keepMomentum)
				{
					other.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
			}

			// The offset exists so the object does not land inside the pair's trigger and get sent
			// straight back.
			other.transform.position = targetPosition;
		}
	}

}
