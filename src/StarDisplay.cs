using UnityEngine;
using UnityEngine.UI;

public class StarDisplay : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Read once at Start; shows 0 when no stars were saved.
        gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("stars").ToString();

    }

    // Update is called once per frame
    void Update ()
    {

    }
}
