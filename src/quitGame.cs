/*
 * Escape quits the app from the mainMenu scene and loads sceneToGo from any other scene;
 * quitButton quits directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class quitGame : MonoBehaviour {

    public string sceneToGo;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name == "mainMenu")
            {
                Application.Quit();
            }
            else
            {
                SceneManager.LoadScene(sceneToGo);
            }

        }

    }

    public void quitButton()
    {
        Application.Quit();
    } 

}
