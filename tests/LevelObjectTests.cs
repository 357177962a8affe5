/*
 * Tests the level's moving and reacting objects: doors with their push buttons, trapdoors, the
 * lever, portals, teleports, teleportals, hammers, falling blocks and pulsing lights. Contacts are
 * not simulated by physics; each test sends OnTriggerEnter2D, OnTriggerExit2D, OnTriggerStay2D or
 * OnCollisionEnter2D with SendMessage, passing a collider tagged as what touched, then advances
 * Host frames and checks positions, velocities, states and which sounds play.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelObjectTests : GameTest
{
    /// <summary>
    /// A bare collider whose object carries the tag, passed as the other party in trigger messages.
    /// </summary>
    static Collider2D Touch(string tag) { return Make<BoxCollider2D>(tag); }

    static (PushButton, ControlDoor) Door(ControlDoor.DoorTypes type, bool yAxis = true)
    {
        ControlDoor door = Make<ControlDoor>();
        door.type = type;
        door.Yaxis = yAxis;
        door.maxVelocity = 2;
        door.time = 1;
        door.StoneDoorMoving = door.gameObject.AddComponent<AudioSource>();
        door.StoneDoorSlams = door.gameObject.AddComponent<AudioSource>();
        // A 0.2 s slam clip lets the tests see the slam stop within the frames they run.
        door.StoneDoorSlams.clip = new AudioClip { length = 0.2f };
        PushButton button = Make<PushButton>("Untagged", typeof(SpriteRenderer));
        button.Door = door;
        door.Button = button;
        Host.Frame();
        return (button, door);
    }

    // Moves the door for a second, then it reaches the DoorTop edge.
    static void Move(ControlDoor door)
    {
        Host.Frames(10, 0.1f);
        door.gameObject.SendMessage("OnTriggerExit2D", Touch("DoorTop"));
    }

    [Fact]
    public void ButtonOpensADoorUntilItsTopAndTheSlamPlaysOnce()
    {
        (PushButton button, ControlDoor door) = Door(ControlDoor.DoorTypes.Pushed);
        button.gameObject.SendMessage("OnTriggerEnter2D", Touch("Hero"));
        // At maxVelocity 2, one second of travel lifts the door from 0 to 2, with the moving sound
        // playing.
        Host.Frames(10, 0.1f);
        Assert.Equal(2, door.transform.position.y, 3);
        Assert.True(door.StoneDoorMoving.isPlaying);
        // Leaving the DoorTop trigger swaps the moving sound for the slam.
        door.gameObject.SendMessage("OnTriggerExit2D", Touch("DoorTop"));
        Host.Frame(0.1f);
        Assert.True(door.StoneDoorSlams.isPlaying);
        Assert.False(door.StoneDoorMoving.isPlaying);
        // Three seconds later the 0.2 s slam has ended, while the door stays open at 2 and the
        // button stays pressed.
        Host.Frames(30, 0.1f);
        Assert.False(door.StoneDoorSlams.isPlaying);
        Assert.Equal(ControlDoor.DoorStates.Open, door.State);
        Assert.Equal(2, door.transform.position.y, 3);
        Assert.Equal(PushButton.ButtonState.Pressed, button.state);
    }

    [Fact]
    public void TimedHoldAndOnOffDoorsCloseByTheirRule()
    {
        (PushButton button, ControlDoor door) = Door(ControlDoor.DoorTypes.Timed, false);
        // A ButtonPresser opens the door as a Hero does; with Yaxis false the door moves along x,
        // to -2.
        button.gameObject.SendMessage("OnTriggerEnter2D", Touch("ButtonPresser"));
        Move(door);
        Assert.Equal(-2, door.transform.position.x, 3);
        // 1.1 s after it opens, past its time of 1, the door is closing while the button stays
        // pressed; once closed, the button is idle again.
        Host.Frames(11, 0.1f);
        Assert.Equal(ControlDoor.DoorStates.Closing, door.State);
        Assert.Equal(PushButton.ButtonState.Pressed, button.state);
        Move(door);
        Assert.Equal((ControlDoor.DoorStates.Closed, PushButton.ButtonState.Idle), (door.State, button.state));

        (button, door) = Door(ControlDoor.DoorTypes.Hold);
        // A Hold door closes as soon as the hero steps off, and opens again when the hero steps
        // back on.
        button.gameObject.SendMessage("OnTriggerEnter2D", Touch("Hero"));
        Move(door);
        button.gameObject.SendMessage("OnTriggerExit2D", Touch("Hero"));
        Assert.Equal((ControlDoor.DoorStates.Closing, PushButton.ButtonState.Idle), (door.State, button.state));
        button.gameObject.SendMessage("OnTriggerEnter2D", Touch("Hero"));
        Assert.Equal(ControlDoor.DoorStates.Opening, door.State);

        (button, door) = Door(ControlDoor.DoorTypes.OnOff);
        // Each press of an OnOff door flips it, first open, then closed, and the button is idle
        // after each move; the door ends back at y 0.
        foreach (ControlDoor.DoorStates state in new[] { ControlDoor.DoorStates.Open, ControlDoor.DoorStates.Closed })
        {
            button.gameObject.SendMessage("OnTriggerEnter2D", Touch("Hero"));
            Move(door);
            Assert.Equal((state, PushButton.ButtonState.Idle), (door.State, button.state));
        }
        Assert.Equal(0, door.transform.position.y, 3);
    }

    [Fact]
    public void TrapdoorBreaksUnderAFastHeroOrABreaker()
    {
        var level = new Level();
        // A hero falling at 4 leaves the trapdoor whole and one at 6 breaks it; a Breaker breaks
        // it at speed 0. A break sets the broke flag, plays the sound and turns off the trapdoor's
        // collider.
        foreach ((string tag, float speed, bool breaks) in new[] { ("Hero", 4f, false), ("Hero", 6f, true), ("Breaker", 0f, true) })
        {
            breakTrapdoor trapdoor = Make<breakTrapdoor>("Untagged", typeof(AudioSource), typeof(Animator), typeof(BoxCollider2D));
            Host.Frame();
            level.body.velocity = new Vector2(0, -speed);
            // For the hero, the level's own collider is sent, so the speed set on the level's body
            // is the one that counts.
            trapdoor.gameObject.SendMessage("OnTriggerEnter2D", tag == "Hero" ? level.hero.GetComponent<BoxCollider2D>() : Touch(tag));
            Assert.Equal(breaks, trapdoor.GetComponent<Animator>().GetBool("broke"));
            Assert.Equal(breaks, trapdoor.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(!breaks, trapdoor.GetComponent<BoxCollider2D>().enabled);
        }
    }

    [Fact]
    public void LeverTogglesTheTrapdoorOnTheActionButton()
    {
        Lever_Trapdoor lever = Make<Lever_Trapdoor>("Untagged", typeof(SpriteRenderer));
        lever.TrapDoor = new GameObject("TrapDoor");
        lever.TrapDoor.SetActive(false);
        Host.Frame();
        // Standing on the lever without pressing Action changes nothing.
        lever.gameObject.SendMessage("OnTriggerStay2D", Touch("Hero"));
        Assert.False(lever.TrapDoor.activeSelf);
        // One toggle a press, whether the frame holds no physics step or two.
        foreach (int steps in new[] { 0, 2 })
        {
            CrossPlatformInputManager.SetButtonDown("Action");
            for (int i = 0; i < steps; i++)
                lever.gameObject.SendMessage("OnTriggerStay2D", Touch("Hero"));
            Host.Frame();
            // With no physics step the press turns the trapdoor on; with two steps the one press
            // turns it off again, not twice.
            Assert.Equal(steps == 0, lever.TrapDoor.activeSelf);
        }
        // After the hero leaves, Action no longer reaches the lever.
        lever.gameObject.SendMessage("OnTriggerExit2D", Touch("Hero"));
        CrossPlatformInputManager.SetButtonDown("Action");
        Host.Frame();
        Assert.False(lever.TrapDoor.activeSelf);
    }

    /// <summary>
    /// Reads Portal's private Other field through reflection to get the copy the portal made, or
    /// null if none.
    /// </summary>
    static GameObject Clone(Portal portal) { return (GameObject)typeof(Portal).GetField("Other", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(portal); }

    [Fact]
    public void PortalClonesTheHeroAtItsSiblingAndRemovesHimOnExit()
    {
        var level = new Level();
        Portal portal = Make<Portal>();
        portal.Sibling = new GameObject("Sibling");
        portal.Sibling.transform.position = new Vector3(10, 0);
        // Horizontal input of -1 and a leftward velocity of 3 carry the hero into the portal.
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.Frame();
        level.hero.transform.position = new Vector3(0, 2);
        level.body.velocity = new Vector2(-3, 0);
        portal.gameObject.SendMessage("OnTriggerEnter2D", level.hero.GetComponent<BoxCollider2D>());
        GameObject clone = Clone(portal);
        Assert.Equal("Hero", clone.name);
        // The copy, named Hero, appears at the sibling's x of 10 plus 0.25 and at the hero's y of
        // 2, with its x velocity dropped to 0 and facing left.
        Assert.Equal((10.25f, 2f, 0f), (clone.transform.position.x, clone.transform.position.y, clone.GetComponent<Rigidbody2D>().velocity.x));
        Assert.False(clone.GetComponent<Controller>().right);
        portal.gameObject.SendMessage("OnTriggerExit2D", level.hero.GetComponent<BoxCollider2D>());
        // Leaving the portal destroys the original hero.
        Assert.True(level.hero == null);

        Portal right = Make<Portal>();
        // With keepVelocity the copy keeps the box's speed of 2, and moving the box to x 1 puts
        // its copy at -9, 1 from the sibling at -10.
        right.right = right.keepVelocity = true;
        right.Sibling = new GameObject("Sibling");
        right.Sibling.transform.position = new Vector3(-10, 0);
        Host.Frame();
        Rigidbody2D box = Make<Rigidbody2D>("Object", typeof(BoxCollider2D));
        box.velocity = new Vector2(2, 0);
        right.gameObject.SendMessage("OnTriggerEnter2D", box.GetComponent<BoxCollider2D>());
        box.transform.position = new Vector3(1, 0);
        Host.Frame();
        Assert.Equal((-9f, 2f), (Clone(right).transform.position.x, Clone(right).GetComponent<Rigidbody2D>().velocity.x));

        Portal down = Make<Portal>();
        // A vertical portal ignores a block moving up and copies one moving down, keeping the name
        // Object and placing it at y 0.5.
        down.verticalPortal = true;
        down.Sibling = portal.Sibling;
        Rigidbody2D block = Make<Rigidbody2D>("Object", typeof(BoxCollider2D));
        block.velocity = new Vector2(0, 1);
        down.gameObject.SendMessage("OnTriggerEnter2D", block.GetComponent<BoxCollider2D>());
        Assert.True(Clone(down) == null);
        block.velocity = new Vector2(0, -1);
        down.gameObject.SendMessage("OnTriggerEnter2D", block.GetComponent<BoxCollider2D>());
        Assert.Equal(("Object", 0.5f), (Clone(down).name, Clone(down).transform.position.y));
    }

    [Fact]
    public void TeleportPutsWhatEntersBesideItsPair()
    {
        foreach (bool keepMomentum in new[] { false, true })
        {
            Teleport teleport = Make<Teleport>();
            teleport.up = true;
            teleport.keepMomentum = keepMomentum;
            teleport.pair = new GameObject("Pair", typeof(BoxCollider2D));
            teleport.pair.transform.position = new Vector3(5, 5);
            Rigidbody2D hero = Make<Rigidbody2D>("Hero", typeof(SpriteRenderer), typeof(BoxCollider2D));
            hero.GetComponent<SpriteRenderer>().size = new Vector2(2, 4);
            hero.transform.localScale = new Vector3(-1, 1, 1);
            hero.velocity = new Vector2(1, 1);
            teleport.gameObject.SendMessage("OnTriggerEnter2D", hero.GetComponent<BoxCollider2D>());
            // An up teleport puts the 2 by 4, left-facing hero at (3.5, 7.5) from the pair at (5,
            // 5), and keeps the x velocity of 1 only with keepMomentum.
            Assert.Equal((3.5f, 7.5f), (hero.transform.position.x, hero.transform.position.y));
            Assert.Equal(keepMomentum ? 1 : 0, hero.velocity.x);
        }
    }

    static Teleportal NewTeleportal(Teleportal.PortalEntrance entrance, float scale)
    {
        Teleportal portal = Make<Teleportal>("Untagged", typeof(AudioSource));
        portal.GetComponent<AudioSource>().clip = new AudioClip { length = 0.5f };
        portal.entrance = entrance;
        portal.Speed = 0.1f;
        portal.transform.localScale = new Vector3(scale, scale, 1);
        return portal;
    }

    [Fact]
    public void TeleportalClosesOpensItsPartnerAndThrowsTheHeroOut()
    {
        foreach (Teleportal.PortalTypes type in new[] { Teleportal.PortalTypes.ONE_WAY, Teleportal.PortalTypes.TWO_WAY })
        {
            var level = new Level();
            // The entry starts at scale 0.5 and the exit at scale 0, hidden until the hero passes.
            Teleportal entry = NewTeleportal(Teleportal.PortalEntrance.IN, 0.5f), exit = NewTeleportal(Teleportal.PortalEntrance.OUT, 0);
            entry.otherPortal = exit;
            exit.otherPortal = entry;
            entry.type = exit.type = type;
            exit.transform.position = new Vector3(8, 1);
            exit.gameObject.SetActive(false);
            level.hero.right = false;
            Host.Frame(0.1f);
            // The hero vanishes on entry and returns on the sixth 0.1 s frame at the exit's x of
            // 8; with right false, the hero comes out moving left at 1 and up at 2.
            entry.gameObject.SendMessage("OnTriggerEnter2D", level.hero.GetComponent<BoxCollider2D>());
            Assert.False(level.hero.gameObject.activeSelf);
            Host.Frames(5, 0.1f);
            Assert.False(level.hero.gameObject.activeSelf);
            Host.Frame(0.1f);
            Assert.True(level.hero.gameObject.activeSelf);
            Assert.Equal((8f, -1f, 2f), (level.hero.transform.position.x, level.body.velocity.x, level.body.velocity.y));
            Assert.True(entry.gameObject.activeSelf);
            // Five frames later the entry has closed; a TWO_WAY pair swaps its entrances and its
            // exit is still open two seconds on, while a ONE_WAY exit is gone.
            Host.Frames(5, 0.1f);
            Assert.False(entry.gameObject.activeSelf);
            Assert.Equal(type == Teleportal.PortalTypes.TWO_WAY, exit.entrance == Teleportal.PortalEntrance.IN && entry.entrance == Teleportal.PortalEntrance.OUT);
            Host.Frames(20, 0.1f);
            Assert.Equal(type == Teleportal.PortalTypes.TWO_WAY, exit.gameObject.activeSelf);
        }
    }

    [Fact]
    public void HammersKnockTheHeroAndSoundsPlayOnHitsAndHardLandings()
    {
        Rigidbody2D hero = Make<Rigidbody2D>("Hero");
        var hammer = new GameObject("Hammer", typeof(AudioSource), typeof(lefthammer), typeof(hammersound));
        hammer.SendMessage("OnCollisionEnter2D", new Collision2D(Make<Rigidbody2D>().gameObject));
        Assert.False(hammer.GetComponent<AudioSource>().isPlaying);
        // Only the hero's contact sounds: the left hammer leaves the hero's velocity at (-8, 2),
        // and the right hammer then at (0, 4).
        hammer.SendMessage("OnCollisionEnter2D", new Collision2D(hero.gameObject));
        Assert.Equal((-8f, 2f), (hero.velocity.x, hero.velocity.y));
        Assert.True(hammer.GetComponent<AudioSource>().isPlaying);
        Make<righthammer>().gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(hero.gameObject));
        Assert.Equal((0f, 4f), (hero.velocity.x, hero.velocity.y));

        foreach ((float speed, bool plays) in new[] { (5f, false), (6f, true) })
        {
            // The contact has already stopped the block when the engine reports it.
            Rigidbody2D block = Make<Rigidbody2D>("Object", typeof(AudioSource), typeof(blockfalls));
            // A landing at relative speed 5 stays silent, and one at 6 plays the block's sound.
            block.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(hero.gameObject) { relativeVelocity = new Vector2(0, speed) });
            Assert.Equal(plays, block.GetComponent<AudioSource>().isPlaying);
        }
    }

    [Fact]
    public void LightsPulseBetweenMinAndMax()
    {
        TuneIntensity intensity = Make<TuneIntensity>("Untagged", typeof(Light));
        TuneRange range = intensity.gameObject.AddComponent<TuneRange>();
        intensity.min = range.min = 1;
        intensity.max = range.max = 2;
        intensity.rate = range.rate = 0.5f;
        Light light = intensity.GetComponent<Light>();
        light.intensity = light.range = 1;
        // Intensity and range both step by 0.5 a frame, rising from 1 to the max of 2 and turning
        // back down at the min of 1.
        foreach (float expected in new[] { 1.5f, 2f, 1.5f, 1f, 1.5f })
        {
            Host.Frame();
            Assert.Equal((expected, expected), (light.intensity, light.range));
        }
    }
}
