/*
 * Moves a door between closed and open positions as a per-frame state machine. ActivateOpen and
 * ActivateClose set a moving state, Controller slides the transform each frame while it moves, and
 * OnTriggerExit2D ends the motion when a collider tagged DoorTop leaves the trigger. Timed doors
 * then wait and close themselves, and OnOff and Timed doors release their PushButton when they
 * finish travelling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlDoor : MonoBehaviour {
	public PushButton Button;
	public enum DoorStates {Open, Closed, Opening,Closing,Waiting};
	public enum DoorTypes {Pushed,Timed,Hold,OnOff}
	public DoorStates State;
	public DoorTypes type;
	public float maxVelocity;
	/// <summary>
	/// Set to maxVelocity while moving and zeroed by Stop; only the movement helpers read it.
	/// </summary>
	private float velocity;

	public bool Yaxis;
	public float time;

	public AudioSource StoneDoorMoving;
	public AudioSource StoneDoorSlams;

	void Start () {
		State = DoorStates.Closed;
	}
	
	// Update is called once per frame
	void Update () {
		Controller ();
	}
	/// <summary>
	/// The offset is velocity times Time.deltaTime, so speed is per second: velocity 2 with 0.02 s
	/// frames moves 0.04 units a frame.
	/// </summary>
	void Up(){
		transform.position += new Vector3 (0, (velocity) * Time.deltaTime, 0);
	}

	void Down(){ 
		transform.position -= new Vector3 (0, (velocity) * Time.deltaTime, 0);
	}
	void Right(){
		transform.position += new Vector3 ((velocity) * Time.deltaTime, 0, 0);
	}
	void Left(){
		transform.position -= new Vector3 ((velocity) * Time.deltaTime, 0, 0);
	}

	public void ActivateOpen(){
		State = DoorStates.Opening;
	}

	public void ActivateClose(){
		State = DoorStates.Closing;
	}

	void Open(){
		velocity = maxVelocity;
		if (Yaxis)
			Up ();
		else
			Left ();
	}

	void Close(){
		velocity = maxVelocity;
		if (Yaxis)
			Down ();
		else
			Right ();
	}	

	void Stop(){
		velocity = 0;
	}

	IEnumerator WaitToClose(){
		yield return new WaitForSeconds (time);
		ActivateClose ();
	}

	void Controller(){
		if (State == DoorStates.Opening) {
			Open ();
			if(!StoneDoorMoving.isPlaying) 
			{
				StoneDoorMoving.Play();
			}
		} 
		else if (State == DoorStates.Closing)
		{
			Close ();
			if(!StoneDoorMoving.isPlaying) 
			{
				StoneDoorMoving.Play();
			}
		}
		else {
			// The slam plays only on the first still frame, because the moving sound is stopped in
			// the same step.
			if(StoneDoorMoving.isPlaying) 
			{
				StoneDoorMoving.Stop ();
				StoneDoorSlams.Play();
			}

			Stop ();
			// Switching to Waiting before starting the coroutine keeps later frames from starting
			// another one, since Waiting no longer matches Open.
			if (type == DoorTypes.Timed && State == DoorStates.Open) {
				State = DoorStates.Waiting;
				StartCoroutine ("WaitToClose");
			}
		}

	}

	void OnTriggerExit2D(Collider2D other){
		// Apart from Start, this is the only place the state becomes Open or Closed, so a door
		// that never leaves a DoorTop trigger keeps moving.
		if (other.tag == "DoorTop") {
			if (State == DoorStates.Opening) {
				State = DoorStates.Open;
				if (type == DoorTypes.OnOff) {
					Button.ReleaseButton ();
				}
			} else if (State == DoorStates.Closing) {
				State = DoorStates.Closed;
				if (type == DoorTypes.OnOff || type == DoorTypes.Timed) {
					Button.ReleaseButton ();
				}
			}
		}
	}


}
