using UnityEngine;

public class DropLogo : MonoBehaviour {

	public Animator logoAnimator;
	public Animator playAnimator;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Only sets the animator flags. Nothing here resets them.
	/// </summary>
	public void dropLogo()
	{
		logoAnimator.SetBool("drop", true);
	}


	public void movePlay()
	{
		playAnimator.SetBool("move", true);
	}
}
