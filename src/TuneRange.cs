using UnityEngine;

public class TuneRange : MonoBehaviour {

	public float max;
	public float min;
	public float rate;
	private bool increase;
	// Use this for initialization
	void Start () {
		increase = true;
	}
	
	// Update is called once per frame
	void Update () {
		float range = GetComponent<Light>().range;

		// Works the same as TuneIntensity, but on the light's range.
		if (range >= max)
		{
			increase = false;
		}else if(range<=min)
		{
			increase = true;
		}

		if (increase)
		{
			GetComponent<Light>().range += rate;
		}else
		{
			// It can overshoot max or min by up to one step of rate.
			GetComponent<Light>().range -= rate;
		}

	}
}
