using UnityEngine;
using UnityEngine.UI;

public class skinSelector : MonoBehaviour
{

    // set skin selected to player prefs
    public void setSkinById(int skinID)
    {
        // Stored unchecked; Skinner ignores ids outside its controller array.
        PlayerPrefs.SetInt("skinId", skinID);
    }
}
