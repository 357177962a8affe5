using UnityEngine;
using UnityEngine.UI;

/**
 *  BIG IMPORTANT NOTE: Animator components only work in the top-level of the gameObject
 *  e.g: player.GetComponent<Animator>. HINT: Game programming chapter 15.3 may help
 */
public class Skinner : MonoBehaviour
{
    // list of all available skins
    public RuntimeAnimatorController[] skinControllers;

	// Use this for initialization
	void Start ()
    {
        // GetComponent looks only on this object, not its children.
        Animator animator = gameObject.GetComponent<Animator>(); 
        initializeSkin(animator);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// A missing "skinId" reads as 0, the first skin; an id outside the array leaves the animator's
    /// current controller.
    /// </summary>
    private void initializeSkin(Animator animator)
    {
        int skinId = getSelectedSkinId();
        if (skinId >= 0 && skinId < skinControllers.Length)
        {
            animator.runtimeAnimatorController = skinControllers[skinId];
        }
    }
    
    // Loads the PlayerPrefs value of skin id. Since we are calling this each time we reload a scene,
    // the right skin id is saved in memory
    private int getSelectedSkinId()
    {
        return PlayerPrefs.GetInt("skinId");
    }
}
