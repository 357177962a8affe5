using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LvlNamePause : MonoBehaviour
{
    private Text text;

	// Use this for initialization
	void Start ()
    {
        string name = SceneManager.GetActiveScene().name;
        text = GetComponent<Text>();
        // Drops the first three characters, so "abc1_2" shows as "1-2"; a name shorter than three
        // characters throws.
        name = name.Remove(0, 3).Replace('_', '-');
        text.text = name;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
