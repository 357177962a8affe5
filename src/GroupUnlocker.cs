/*
 * Disables a level-group button while MadLevelProfile reports levelToCheck as locked. It also
 * darkens the label and sets the disabled color to black, so a locked group reads as dark rather
 * than greyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class groupUnlocker : MonoBehaviour {

    public string levelToCheck;
    private bool isLocked;
    private Button button;
    private Text buttonText;

    // Use this for initialization
    void Start () {
        // Checked once at Start; unlocking during the scene does not refresh the button.
        isLocked = MadLevelManager.MadLevelProfile.IsLocked(levelToCheck);

        button = gameObject.GetComponent<Button>();
        buttonText = button.GetComponentInChildren<Text>();
        if (isLocked)
        {
            button.interactable = false;
        }
        

        setButtonColor(button, buttonText);

	}
	
	// Update is called once per frame
	void Update () {
	
	}


    private void setButtonColor(Button button, Text buttonText){
        ColorBlock cb = button.colors;
        cb.disabledColor = Color.black;
        button.colors = cb;

        if(isLocked){
            button.interactable = false;
            buttonText.color = new Color(0.1f, 0.1f, 0.15f);
        }
        
    }
    
}
