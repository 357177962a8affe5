/*
 * Pulses the attached light's intensity up and down between min and max by rate each frame.
 */
using UnityEngine;

public class TuneIntensity : MonoBehaviour
{

    public float max;
    public float min;
    public float rate;
    private bool increase;
	// Use this for initialization
	void Start ()
	{
	    increase = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
	    float intensity = GetComponent<Light>().intensity;

	    // Direction flips only once a bound is reached, so intensity can overshoot it by up to one
	    // rate step.
	    if (intensity >= max)
	    {
	        increase = false;
	    }else if(intensity<=min)
	    {
	        increase = true;
	    }

	    if (increase)
	    {
	        GetComponent<Light>().intensity += rate;
	    }else
	    {
	        GetComponent<Light>().intensity -= rate;
	    }

	}
}
