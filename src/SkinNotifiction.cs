/*
 * Shows a message when the player's stars reach the next skin threshold and reports the matching
 * achievement. The current threshold and its achievement id are kept in PlayerPrefs and seeded to
 * 30 on first run. Each time the threshold is reached, SetNextTarget advances both to the next
 * larger entry of targets.
 */
using UnityEngine;

public class SkinNotifiction : MonoBehaviour {

    public GameObject msgPanel;

    private int maxSkulls = 280;
    private int[] targets = new int[]{70, 100, 160, 190, 280};
    private string[] targets_achievments_ids = new string[]{"ACHIEVEMENT_ID_SKULLS_70", "ACHIEVEMENT_ID_SKULLS_100", "", "", ""}; 


    // Use this for initialization
    void Start () {
        int skulls = PlayerPrefs.GetInt("stars");
        int nextSkinTarget = PlayerPrefs.GetInt("nextSkinTarget");
        
        if(nextSkinTarget < 30)
        {
            PlayerPrefs.SetInt("nextSkinTarget", 30);
            PlayerPrefs.SetString("nextSkinTarget_achievment", "ACHIEVEMENT_ID_SKULLS_30");
            nextSkinTarget = PlayerPrefs.GetInt("nextSkinTarget");
        }

        // At or above maxSkulls, no notice is shown. For example, a target of 30 with 45 skulls
        // reports the 30 achievement and moves the target to 70.
        if (skulls < maxSkulls && nextSkinTarget <= skulls)
        {
            Social.ReportProgress(PlayerPrefs.GetString("nextSkinTarget_achievment"), 100d, (bool success) =>
            {
                return;
            });
            msgPanel.SetActive(true);
            SetNextTarget(nextSkinTarget);
        }

    }

    private void SetNextTarget(int currentTarget)
    {
        for(int i = 0; i < targets.Length; i++)
        {
            if (targets[i] > currentTarget)
            {
                PlayerPrefs.SetInt("nextSkinTarget", targets[i]);
                PlayerPrefs.SetString("nextSkinTarget_achievment", targets_achievments_ids[i]);
                break;
            }
        }
    }


    // Update is called once per frame
    void Update () {
	
	}
}
