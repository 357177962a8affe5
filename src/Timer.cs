/*
 * Counts down from InitialTime while running and shows mm:ss each frame; elapsed time is
 * InitialTime minus the time remaining.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour{
   
  /// <summary>
  /// Set in Awake to the most recently awakened Timer.
  /// </summary>
  public static Timer timer;
  public float InitialTime;
  private float time;
  private string minutes;
  private string seconds;
  private bool runs;
  public Text timerDisplay;

  void Awake()
  {
    Timer.timer = this;
  }

	
  // Use this for initialization
	void Start () 
	{
        runs = true;
        time=InitialTime;

	    
	}
	
  // Update is called once per frame
	void Update () 
	{
        if (runs)
        {
            RunBackwards();
            FormatTime();
        }
	
	}

  void RunBackwards()
  {
      time -= Time.deltaTime;
  }

  public void Pause()
  {
      runs = false;
  }

  public void UnPause()
  {
      runs = true;
  }
  void FormatTime()
  {
      // Pads both parts to two digits: 125.7 s shows as 02:05.
      seconds= (int)(time%60)>9?((int)(time%60)).ToString() : "0"+((int)(time%60)).ToString();
      minutes = (int)(time/60)>9? ((int)(time/60)).ToString() : "0"+((int)(time/60)).ToString();

      timerDisplay.text=minutes+":"+seconds;
  }

  public float ElapsedTime()
  {
      return InitialTime-time;
  }

  public float RemainingTime()
  {
      return time;
  }

  public bool isRunning()
  {
      if(runs)
      {
        return true;
      }

      return false;
  }

  public void AddTime()
  {
      // Adds half of InitialTime: with 60, the remaining time rises by 30 and the elapsed time
      // falls by 30.
      time+=InitialTime*0.5f;
  }
}
