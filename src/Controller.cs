/*
 * Drives the player character each frame: it reads the cross-platform horizontal axis and jump
 * button, moves the transform directly, flips the sprite and eye glow toward the move direction,
 * and mirrors movement into animator bools. Physics callbacks feed back into this loop: wall
 * contacts lower speed, and landing clears the jumped flag that gates both jumping and footsteps.
 * Die sets dead, which stops input handling and ends the once-a-second analytics coroutine started
 * in Start. It also pauses the global Timer and picks a death sound and animation.
 * transform_coordinates packs a position into one float for analytics, and revert_coordinates
 * unpacks it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;
public class Controller : MonoBehaviour
{
  /// <summary>
  /// Run speed in units per second; wall contacts replace speed with 0.1 or 0.5, and the exit
  /// callbacks restore this value.
  /// </summary>
  private float maxSpeed=3f;
  /// <summary>
  /// Applied once per jump through AddForce in its default force mode, so the lift it gives depends
  /// on the body's mass.
  /// </summary>
  private float jumpVelocity = 260;
  /// <summary>
  /// Facing direction: AnimateRun sets it from the axis sign and FaceToDirection reads it.
  /// </summary>
  public bool right;
  /// <summary>
  /// Blocks a second jump and new footstep sounds until a landing callback clears it.
  /// </summary>
  private bool jumped;
  private Animator animator;
  private float speed;
  private bool dead;
  private Rigidbody2D ridgidbody2d;
  public ParticleSystem eyeGlow;
  public AudioSource footsteps;
  public AudioSource death;
  public AudioSource spikes;
  public float scaleX;
  // Use this for initialization
  // Awake is called when the script instance is being loaded.
  private void Awake()
  {
      // Runs before Start, so the hero starts facing right whatever the Inspector holds.
      right = true;

  }
  void Start()
  {
      transform.localScale = new Vector2(scaleX, scaleX);
      ridgidbody2d = GetComponent<Rigidbody2D>();
      animator = GetComponent<Animator>();
      jumped = false;
      speed = maxSpeed;
    dead = false;
   // The coroutine loops on dead, so it must start after dead is reset above.
   StartCoroutine (everySecond ());
  }

  // Update is called once per frame
  void Update()  //Update is called once per frame 
  {

    if(!dead)
    {
        // While the time scale is zero, input-driven movement is skipped.
        if (Time.timeScale != 0) {
      VerticalMovement();
      HorizontalMovement();
        }

    }
    // Encodes the position, decodes it, logs all three values and moves the hero to the decoded
    // point, so the packing can be checked on screen.
    if (Input.GetKeyDown(KeyCode.T))
    {
        Vector2 position =   transform.position;
        float en_coords= transform_coordinates((position.x), (position.y));
        Vector2 dec_coords= revert_coordinates(en_coords);

        Debug.Log("Position: "+position.x+" , "+position.y);
        Debug.Log("Encoded: " +en_coords);
        Debug.Log("Decoded: "+ dec_coords.x + " , " + dec_coords.y);
       
        transform.position = dec_coords;
    }





   
  }

  void HorizontalMovement()
  {
      AnimateRun();
      FaceToDirection();
      Run();
  }

  void Run()
  {
      Vector3 moveVelocity = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0, 0);
      // The transform is moved directly, not through the rigidbody. At axis 1, speed 3 and a 0.02
      // s frame, the hero moves 0.06 units; at the wall speed of 0.1, the same frame moves 0.002.
      transform.position = transform.position + moveVelocity * speed * Time.deltaTime;
     
  }

  void AnimateRun()
  {
      float move = CrossPlatformInputManager.GetAxis("Horizontal");
      // Axis values within ±0.05 count as standing still. Pitch is re-randomized every moving
      // frame, but a clip only starts when none is playing and the hero is not mid-jump.
      if (move > 0.05)
      {
          footsteps.pitch = Random.Range(0.5f, 1.5f);

          if (!footsteps.isPlaying && !jumped)
          {
              footsteps.loop = false;
              footsteps.Play();
          }

          right = true;
          animator.SetBool("runs", true);
      }
      else if (move < -0.05)
      {
          footsteps.pitch = Random.Range(0.5f, 1.5f);
          if (!footsteps.isPlaying && !jumped)
          {
              footsteps.loop = false;
              footsteps.Play();
          }

          right = false;
          animator.SetBool("runs", true);
      }
      else
      {
          footsteps.loop = false;
          animator.SetBool("runs", false);
      }
  }

  void FaceToDirection()
  {
      // FLIP CHARACTER
      if (right)
      {
          transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);

          // The glow's local x is negated only if it is not already 1 when facing right or -1 when
          // facing left. With a glow scale of ±1, it settles at that value, and later frames in
          // the same direction change nothing.
          if (transform.lossyScale.x>0)
          {

              
              if (eyeGlow.transform.localScale.x != 1)
              {
                  eyeGlow.transform.localScale = new Vector3(eyeGlow.transform.localScale.x * -1, eyeGlow.transform.localScale.y, eyeGlow.transform.localScale.z);
              }
          }
      }
      else
      {
          transform.localScale = new Vector3(-scaleX, transform.localScale.y, transform.localScale.z);
          if (transform.lossyScale.x < 0)
          {

              
              if (eyeGlow.transform.localScale.x != -1)
              {
                  eyeGlow.transform.localScale = new Vector3(eyeGlow.transform.localScale.x * -1, eyeGlow.transform.localScale.y, eyeGlow.transform.localScale.z);
              }
          }
      }
  }

  void VerticalMovement()
  {
      // Velocity is read before Jump adds force, so LimitFall and AnimateFall see the velocity
      // from before this frame's jump.
      Vector2 velocity = ridgidbody2d.velocity;
      Jump();
      LimitFall(velocity);
      AnimateFall(velocity);
  }

  void Jump()
  {
      // jumped stays true until OnCollisionStay2D sees zero vertical velocity or a Land trigger is
      // entered.
      if (CrossPlatformInputManager.GetButtonDown("Jump") && !jumped)
      {
          animator.SetBool("jumps", true);
          jumped = true;
          ridgidbody2d.AddForce(new Vector2(0, jumpVelocity));

      }
  }

  void LimitFall(Vector2 velocity)
  {
      // Caps falling speed at 15 units per second and keeps horizontal velocity.
      if (velocity.y < -15)
      {
          ridgidbody2d.velocity = new Vector2(velocity.x, -15);
      }
  }

  void AnimateFall(Vector2 velocity)
  {
      // Downward speed past 0.5 switches the animator from jumping to falling; isFalling() reads
      // the falls bool set here.
      if (velocity.y < -0.5)
      {
          animator.SetBool("jumps", false);
          animator.SetBool("falls", true);
      }
      else
      {
          animator.SetBool("falls", false);
      }

  }

  public bool isFalling()
  {
      return animator.GetBool("falls");
  }

  /// <summary>
  /// With vel 5, a velocity.y of -6 returns true and -4 returns false.
  /// </summary>
  public bool isFalling(float vel)
  {
      if (ridgidbody2d.velocity.y < -vel)
      {
          return true;
      }

      return false;
  }

  void CheckLanded()
  {
      // Exact zero vertical velocity during any contact ends the jump.
      if (ridgidbody2d.velocity.y == 0)
      {
          jumped = false;
      }
  }

  /// <summary>
  /// Reports the level end to the object tagged _Manager: it shows results, calls win, then awards
  /// stars.
  /// </summary>
  void CallDeath()
  {
      GameObject manager = GameObject.FindGameObjectWithTag("_Manager");
      manager.GetComponent<StarSystem>().show_results();
      manager.GetComponent<Manager>().win();

      manager.GetComponent<StarSystem>().giveStars();

  }

  void AnimateDeath(string name)
  {
      // A death sound already playing is not restarted, but the death animation flag is still set.
      if (name == "spikes")
      {
          if (!death.isPlaying)
          {
              spikes.Play();
              death.Play();
          }
          setDeathBySpikes();
      }

      if (name == "slash")
      {
          if (!death.isPlaying)
          {
              death.Play();
          }
          setDeathByKnight();
      }

      if (name == "poison")
      {
          if (!death.isPlaying)
          {
              death.Play();
          }
          setDeathByPoison();
      }

  }

  public void Die(string name)
  {
      // Pausing the shared Timer first stops elapsed time from growing after death.
      Timer.timer.Pause();
      if (name == "spikes")
      {
          // A kinematic body is no longer moved by gravity or collisions, so the hero stays where
          // the spikes hit.
          ridgidbody2d.isKinematic = true;
      }

      dead = true;
      AnimateDeath(name);
      
  }


  void OnTriggerEnter2D(Collider2D other)
  {
      if (other.gameObject.tag == "Wall")
      {
          // A wall trigger keeps speed at 0.1 while it overlaps, through OnTriggerStay2D, until
          // OnTriggerExit2D restores maxSpeed.
          speed = 0.1f;

      }
      else if (other.gameObject.tag == "Object")
      {
          // Objects that overlap the hero's trigger are made kinematic and released again on exit.
          other.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
      }



      // animator is assigned in Start, so the null check skips any trigger entered before then. A
      // landing clears every basic animator state and allows the next jump.
      if (other.gameObject.tag == "Land" && animator != null)
      {
          animator.SetBool("falls", false);
          animator.SetBool("jumps", false);
          animator.SetBool("runs", false);
          animator.SetBool("diesBySpikes", false);
          jumped = false;
      }


  }

  void OnTriggerStay2D(Collider2D other)
  {
      if (other.gameObject.tag == "Wall")
      {
          speed = 0.1f;
      }

  }

  void OnTriggerExit2D(Collider2D other)
  {
      if (other.gameObject.tag == "Wall")
      {
          speed = maxSpeed;
      }else if (other.gameObject.tag=="Object")
      {
          other.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
      }


  }

  void OnCollisionEnter2D(Collision2D other)
  {
      if (other.gameObject.tag == "Wall")
      {
          // Solid contact with a wall slows the hero to 0.5, milder than the 0.1 of a wall
          // trigger.
          speed = 0.5f;
      }


  }

  void OnCollisionStay2D(Collision2D other)
  {
      CheckLanded();
  }



  void OnCollisionExit2D(Collision2D other)
  {
      if (other.gameObject.tag == "Wall")
      {
          speed = maxSpeed;
      }
  }

  /// <summary>
  /// Left acts only on its press frame, while Right acts on every frame it is held; releasing
  /// either one zeroes the axis.
  /// </summary>
  void getMoveButtonsState()
  {
      if (CrossPlatformInputManager.GetButtonDown("Left"))
      {
          CrossPlatformInputManager.SetAxis("Horizontal", -1);
      }
      else if (CrossPlatformInputManager.GetButton("Right"))
      {
          CrossPlatformInputManager.SetAxis("Horizontal", 1);
      }
      else if (CrossPlatformInputManager.GetButtonUp("Left") || CrossPlatformInputManager.GetButtonUp("Right"))
      {
          CrossPlatformInputManager.SetAxisZero("Horizontal");
      }
  }

  /// <summary>
  /// Each setter raises one animator bool and lowers jumps, falls and runs.
  /// </summary>
  void setIdle()
  {
      animator.SetBool("jumps", false);
      animator.SetBool("falls", false);
      animator.SetBool("runs", false);
      animator.SetBool("diesBySpikes", false);

  }

  void setJump()
  {
      animator.SetBool("jumps", true);
      animator.SetBool("falls", false);
      animator.SetBool("runs", false);
      animator.SetBool("diesBySpikes", false);

  }

  void setFall()
  {
      animator.SetBool("jumps", false);
      animator.SetBool("falls", true);
      animator.SetBool("runs", false);
      animator.SetBool("diesBySpikes", false);

  }

  void setRun()
  {
      animator.SetBool("jumps", false);
      animator.SetBool("falls", false);
      animator.SetBool("runs", true);
      animator.SetBool("diesBySpikes", false);

  }

  void setDeathBySpikes()
  {
      animator.SetBool("jumps", false);
      animator.SetBool("falls", false);
      animator.SetBool("runs", false);
      animator.SetBool("diesBySpikes", true);

  }

  void setDeathByKnight()
  {
      animator.SetBool("jumps", false);
      animator.SetBool("falls", false);
      animator.SetBool("runs", false);
      animator.SetBool("diesBySlash", true);

  }


  void setDeathByPoison()
  {
      animator.SetBool("jumps", false);
      animator.SetBool("falls", false);
      animator.SetBool("runs", false);
      animator.SetBool("diesByPoison", true);

  }


  /// <summary>
  /// The getters test only jumps, falls, runs and diesBySpikes, so diesBySlash and diesByPoison do
  /// not affect them.
  /// </summary>
  bool getIdle()
  {
      if (!animator.GetBool("jumps") && !animator.GetBool("falls") && !animator.GetBool("runs") &&
          !animator.GetBool("diesBySpikes"))
      {
          return true;
      }

      return false;
  }

  bool getJump()
  {
      if (animator.GetBool("jumps") && !animator.GetBool("falls") && !animator.GetBool("runs") &&
          !animator.GetBool("diesBySpikes"))
      {
          return true;
      }

      return false;
  }

  bool getFall()
  {
      if (!animator.GetBool("jumps") && animator.GetBool("falls") && !animator.GetBool("runs") &&
          !animator.GetBool("diesBySpikes"))
      {
          return true;
      }

      return false;
  }

  bool getRun()
  {
      if (!animator.GetBool("jumps") && !animator.GetBool("falls") && animator.GetBool("runs") &&
          !animator.GetBool("diesBySpikes"))
      {
          return true;
      }

      return false;
  }

  bool getDeathBySpikes()
  {
      if (!animator.GetBool("jumps") && !animator.GetBool("falls") && !animator.GetBool("runs") &&
          animator.GetBool("diesBySpikes"))
      {
          return true;
      }

      return false;
  }


  /// <summary>
  /// Packs a position into one float. x in thousandths, shifted by 15000, fills the integer part;
  /// y, shifted the same way, is scaled into the fraction. For x 2.5 and y 1.2, this gives 17500 +
  /// 16200 × 0.00001 = 17500.162.
  /// </summary>
  float transform_coordinates(float x, float y)
  {
    float x1=Mathf.Floor((x*1000)+15000);
    // The fraction stays below 1 only for y below 85, and both parts stay non-negative only for
    // coordinates from -15 up.
    float y1=(Mathf.Floor((y*1000)+15000)*0.00001f);
    float encoded = x1+y1;

    return encoded;
  }

  Vector2 revert_coordinates(float encoded_coords)
  {
    // The integer 17500 gives x = (17500 - 15000) × 0.001 = 2.5, and the fraction 0.162 gives y =
    // 16.2 - 15 = 1.2.
    float x1= (Mathf.Floor(encoded_coords)-15000)*0.001f;
    float y1= ((encoded_coords-Mathf.Floor(encoded_coords))*100)-15;

    return new Vector2(x1, y1);
  }

  IEnumerator everySecond()
  {
    // The consent flag is read once when the coroutine starts; without it, the coroutine ends at
    // once.
    if( PlayerPrefs.GetInt("eulaAccept")==1)
      {
        // Logs while the timer runs, for as long as the hero lives.
        while(!dead)
        {
        // The position is packed and tagged with the active scene name.
        if(Timer.timer.isRunning())
  GameAnalyticsSDK.GameAnalytics.NewDesignEvent("position:"+ SceneManager.GetActiveScene().name, transform_coordinates(transform.position.x, transform.position.y));
         
      yield return new WaitForSeconds(1.0f);
    }
  }
  }
}
