/*
 * Builds by hand, after loading the named scene, the objects a level needs and wires their fields
 * together. One _Manager object carries the Timer, Manager, StarSystem and Pause, and all of them
 * share that one Timer. The tagged hero carries a Controller with its sounds and an EyeGlow child,
 * and a separate object carries DeathBySpikes. The scene is loaded first because loading destroys
 * every object that is not kept. Each script's fields are set right after AddComponent, which in
 * this host runs Awake and OnEnable at once, so the fields hold from Start on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// What a level's scene holds: the _Manager object with its screens and texts, the hero and spikes.
public class LevelScene
{
    public Manager manager;
    public Timer timer;
    public StarSystem stars;
    public Pause pause;
    public Controller hero;
    public Rigidbody2D body;
    public DeathBySpikes spikes;

    public LevelScene(string scene = "lvl1_1", float initialTime = 60)
    {
        SceneManager.LoadScene(scene);
        var m = new GameObject("_Manager", typeof(AudioSource)) { tag = "_Manager" };
        timer = m.AddComponent<Timer>();
        timer.InitialTime = initialTime;
        timer.timerDisplay = NewText();
        manager = m.AddComponent<Manager>();
        stars = m.AddComponent<StarSystem>();
        pause = m.AddComponent<Pause>();
        manager.timer = stars.timer = pause.timer = timer;
        manager.pause = pause;
        // Each screen starts inactive, so it stays hidden until a script activates it; activating
        // it sends its scripts OnEnable.
        manager.winscreen = Screen();
        manager.extraTimePanel = Screen();
        pause.pauseScreen = Screen();
        stars.grade = NewText();
        stars.time = NewText();
        stars.best = NewText();
        stars.skull1 = new GameObject("Skull1").AddComponent<Image>();
        stars.skull2 = new GameObject("Skull2").AddComponent<Image>();
        stars.skull3 = new GameObject("Skull3").AddComponent<Image>();
        stars.time2star = 20;
        stars.time3star = 10;

        var h = new GameObject("Hero", typeof(Rigidbody2D), typeof(Animator), typeof(BoxCollider2D), typeof(SpriteRenderer)) { tag = "Hero" };
        var eye = new GameObject("EyeGlow");
        eye.transform.parent = h.transform;
        hero = h.AddComponent<Controller>();
        hero.eyeGlow = eye.AddComponent<ParticleSystem>();
        hero.footsteps = h.AddComponent<AudioSource>();
        hero.death = h.AddComponent<AudioSource>();
        hero.spikes = h.AddComponent<AudioSource>();
        hero.scaleX = 0.5f;
        body = h.GetComponent<Rigidbody2D>();

        spikes = new GameObject("Spikes").AddComponent<DeathBySpikes>();
        spikes.middle = new GameObject("Middle", typeof(SpriteRenderer));
        spikes.top = new GameObject("Top", typeof(SpriteRenderer));
    }

    public static GameObject Screen()
    {
        var g = new GameObject("Screen");
        g.SetActive(false);
        return g;
    }

    public static Text NewText() { return new GameObject("Text").AddComponent<Text>(); }

    // The hero lands on the spikes falling at this speed, as the physics engine reports it.
    public void FallOnSpikes(float speed)
    {
        // The velocity is set first because the spikes' handler runs inside SendMessage and can
        // read the fall speed from the body; the hero's collider goes as the message's one
        // argument.
        body.velocity = new Vector2(0, -speed);
        spikes.gameObject.SendMessage("OnTriggerEnter2D", hero.GetComponent<BoxCollider2D>());
    }
}
