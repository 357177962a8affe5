/*
 * Holds a fixed hint text for each level name, plus a daily allowance of hints stored in
 * PlayerPrefs. Start refills the allowance to five when no valid stored date exists or when 24
 * hours have passed since it. Other code reads and spends the count through GetAvailableHints and
 * SetAvailableHints, and looks up text with GetHintTextFromArray.
 */
using UnityEngine;

public class Hints : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        CheckHintTime();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each row pairs a level name with its hint. A row with an empty hint returns the same empty
    /// string as an unknown name.
    /// </summary>
    string[,] hintsByLevel = new string[,]
    {
        {"lvl1_1","  -_-  "},
        {"lvl1_2","As I said... JUMP!"},
        {"lvl1_3","Hole in the ground... Why don't you try and fall?"},
        {"lvl1_4","Come on mate! To the shiny thingy!"},
        {"lvl1_5","The longer the drop, the harder the fall!"},
        {"lvl1_6","You've done this before! To the shiny thingy!"},
        {"lvl1_7","Three times the height, three times the force!"},
        {"lvl1_8","To get through you need to be always right."},
        {"lvl1_9","Fall where you are surounded!"},
        {"lvl1_10","Make the RIGHT choice!"},
        {"lvl1_11","You need to move fast!"},
        {"lvl1_12","Follow the stairway to heaven..."},
        {"lvl1_13","Follow the wise white letters!"},
        {"lvl1_14","It hides behind what runs but can not walk..."},
        {"lvl1_15","Make the stone follow your example!"},
        {"lvl1_16","Two dimensions, three dimensions...it doesn't really matter!"},
        {"lvl1_17","Perspective WILL trick you!"},
        {"lvl1_18","You just need a little boost..."},
        {"lvl1_19","Stand on it, then fall on it!"},
        {"lvl1_20","What if the ceiling worked like the ground?"},
        {"lvl1_21","Some times you need to close what you opened..."},
        {"lvl1_22","The stones are tougher than you are!"},
        {"lvl1_23","Be patient young grasshopper...and take a leap of faith!"},
        {"lvl1_24","Not all things should remain together forever..."},
        {"lvl1_25","Be observant; your point of view matters..."},
        {"lvl1_26","All that glitters is not gold."},
        {"lvl1_27","You should start from the bottom..."},
        {"lvl1_28","Walk under the shadow of the mountain!"},
        {"lvl1_29","DON'T PANIC! You have been training for this!"},
        {"lvl1_30","Go all the way round to the beggining, then right, left, right!"},
        {"lvl2_1","The Knight is dark and full of terrors!"},
        {"lvl2_2","Jump, jump, jump again!"},
        {"lvl2_3","Into the portal and the embrace of death..."},
        {"lvl2_4","Wait and see..."},
        {"lvl2_5","Not always should you start moving towards what's shiny!"},
        {"lvl2_6","The way it goes in, is the way it comes out!"},
        {"lvl2_7","Behind the tower lies what you seek."},
        {"lvl2_8","It's never too late to change your direction!"},
        {"lvl2_9","Save the enviroment!"},
        {"lvl2_10","Anything is possible!"},
        {"lvl2_11","The Maiden knows the secret..."},
        {"lvl2_12","DUCK!"},
        {"lvl2_13","Timing is everything!"},
        {"lvl2_14","You made it this far... You don't really need any advice! More levels coming real soon! Until then why don't you rate us? :D"},
        {"lvl2_15",""},
        {"lvl2_16",""},
        {"lvl2_17",""},
        {"lvl2_18",""},
        {"lvl2_19",""},
        {"lvl2_20",""},
        {"lvl2_21",""},
        {"lvl2_22",""},
        {"lvl2_23",""},
        {"lvl2_24",""},
        {"lvl2_25",""},
        {"lvl2_26",""},
        {"lvl2_27",""},
        {"lvl2_28",""},
        {"lvl2_29",""},
        {"lvl2_30",""},
        
    };

    /// <summary>
    /// Value written on every refill; unspent hints are replaced, not added to.
    /// </summary>
    private int dailyHints = 5;
    public int GetAvailableHints()
    {
        // Reads 0 when nothing has been stored yet.
        return (PlayerPrefs.GetInt("hints"));
    }

    public void SetAvailableHints(int value)
    {
        PlayerPrefs.SetInt("hints",value);
    }

    // Checks if it's been a day since your last hint with available count
    private void CheckHintTime()
    {
        // An empty or unparsable stored date, as on first run, fails TryParse and falls to the
        // initial branch.
        string oldDate = PlayerPrefs.GetString("oldDate");
        System.DateTime oldDateTime;

        if (System.DateTime.TryParse(oldDate, out oldDateTime))
        {
            System.TimeSpan dif =  System.DateTime.Now - oldDateTime;

            // Counted in real hours, not calendar days: a date stored at 18:00 allows a refill
            // only from 18:00 the next day on.
            if (dif.TotalHours >= 24)
            {
                PlayerPrefs.SetInt("hints", dailyHints);
                // The refill moment becomes the new reference, so the next refill waits a full 24
                // hours from now.
                PlayerPrefs.SetString("oldDate", System.DateTime.Now.ToString());
            }
            
            
            
        }else
        {
            PlayerPrefs.SetInt("hints", dailyHints);
            // The first stored date is today's midnight, so the first window ends at the next
            // midnight.
            PlayerPrefs.SetString("oldDate", System.DateTime.Today.ToString());

        }
    }

    public string GetHintTextFromArray(string lvlName)
    {
        string hintText = string.Empty;
        // Scans the first column in order; the first matching row wins, and the empty default is
        // returned when no row matches.
        for (int i = 0; i < hintsByLevel.GetLength(0); i++)
        {
            if (lvlName == hintsByLevel[i,0])
            {
                hintText = hintsByLevel[i, 1];
                break;

            }
        }
        return hintText;
    }
}
