/*
 * Runs one scripted play-through: the splash screen and its Accept button, then level lvl1_1,
 * where the hero runs right, falls on spikes and dies, and finally the results and the move to the
 * next level are printed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

// Plays the engine's part: builds what the scenes hold, runs frames, sends the engine's messages
// and prints what the game did.
static void Say(string what) { Console.WriteLine("> " + what); }

SceneManager.LoadScene("splash");
new GameObject("Splash").AddComponent<Splash>();
// 130 frames of 1/60 s each is about 2.17 s of game time.
Host.Frames(130);
Say("after the splash screen: " + SceneManager.GetActiveScene().name);
new GameObject("Accept").AddComponent<EulaButton>().Accept();
Say("after Accept: " + SceneManager.GetActiveScene().name);

MadLevelManager.MadLevel.LoadLevelByName("lvl1_1");
var level = new LevelScene("lvl1_1");
// One frame runs first so that every new script gets Start before any input arrives.
Host.Frame();
CrossPlatformInputManager.SetAxis("Horizontal", 1);
// 60 frames at 1/60 s hold the axis for one second.
Host.Frames(60);
CrossPlatformInputManager.SetAxisZero("Horizontal");
Say("scene " + SceneManager.GetActiveScene().name + ", hero ran right to " + level.hero.transform.position);
level.FallOnSpikes(10);
level.hero.gameObject.SendMessage("CallDeath");
Say(level.stars.time.text + " | " + level.stars.best.text + " | " + level.stars.grade.text);
Say("skulls shown: " + new[] { level.stars.skull1, level.stars.skull2, level.stars.skull3 }.Count(s => s.enabled)
    + ", stars: " + PlayerPrefs.GetInt("stars") + ", Score: " + PlayerPrefs.GetInt("Score")
    + ", win screen shown: " + level.manager.winscreen.activeSelf
    + ", lvl1_2 unlocked: " + !MadLevelManager.MadLevelProfile.IsLocked("lvl1_2"));
level.pause.NextLevel();
Say("after NextLevel: " + SceneManager.GetActiveScene().name);
