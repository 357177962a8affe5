/*
 * Drives a knight's cutting animation from a lever. Cut sets the Animator bool "Cut" at once for
 * ONE_SHOT and REPEAT, or after delay seconds through a coroutine for the DELAY kinds. ReturnLever
 * calls Close on the linked LeverKnight so that lever can fire again. Start must run before Cut,
 * since it fetches the Animator and passes speed to it.
 */
using UnityEngine;
using System.Collections;

public class KnightAI : MonoBehaviour
{
    public enum KnightType
    {
        ONE_SHOT,
        REPEAT,
        DELAY,
        DELAY_REPEAT
    }
    public KnightType type;
    public GameObject Lever;

    private Animator animator;
    public float speed;
    public float delay;

	// Use this for initialization
	void Start ()
    {
        animator = GetComponent<Animator>();
        animator.SetFloat("Speed", speed);
	}
	
	// Update is called once per frame
	void Update ()
    {
    }

    public void Cut()
    {
        switch(type)
        {
            case KnightType.ONE_SHOT:
            case KnightType.REPEAT:
                animator.SetBool("Cut", true);
                break;
            case KnightType.DELAY:
            case KnightType.DELAY_REPEAT:
                StartCoroutine(WaitAndCut());
                break;
        }
    }

    /// <summary>
    /// REPEAT and DELAY_REPEAT match no case, so for them the Cut bool stays true once set.
    /// </summary>
    void Revert()
    {
        switch (type)
        {
            case KnightType.ONE_SHOT:
            case KnightType.DELAY:
                animator.SetBool("Cut", false);
                break;
        }
    }

    void ReturnLever()
    {
        Lever.gameObject.GetComponent<LeverKnight>().Close();
    }

    IEnumerator WaitAndCut()
    {
        yield return new WaitForSeconds(delay);
        animator.SetBool("Cut", true);
    }

    void SlashSound()
    {
        GetComponent<AudioSource>().Play();
    }
}
