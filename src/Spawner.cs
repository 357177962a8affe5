/*
 * Replaces this spawn marker with the hero prefab for the skin saved in PlayerPrefs, then destroys
 * the marker.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

    public GameObject[] skinPrefabs;

    // Use this for initialization
    void Start () {
	    initializeSkin();

    }

    // Update is called once per frame
    void Update () {
	
	}

    void initializeSkin()
    {
        int selectedSkinId = getSelectedSkinId();
        // A saved id outside the prefab array, whether negative or too large, falls back to prefab
        // 0.
        if (selectedSkinId >= 0 && selectedSkinId < skinPrefabs.Length)
        {
            Instantiate(skinPrefabs[selectedSkinId], gameObject.transform.position, gameObject.transform.rotation);
        }
        else
        {
            Instantiate(skinPrefabs[0], gameObject.transform.position, gameObject.transform.rotation);
        }
        Destroy(gameObject);
    }

    int getSelectedSkinId()
    {
        return PlayerPrefs.GetInt("skinId");
    }

}
