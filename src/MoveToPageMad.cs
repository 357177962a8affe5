using UnityEngine;


public class moveToPageMad : MonoBehaviour {
    public string levelName;
    // Use this for initialization
    void Start()
    {
        MadLevelManager.MadSprite btn = GetComponent<MadLevelManager.MadSprite>();
         
        // Tap and mouse-up share one handler, so the level loads on either input.
        btn.onTap = btn.onMouseUp = (s) =>
        {
            MadLevelManager.MadLevel.LoadLevelByName(levelName);
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
