/*
 * Drives the game without a player or screen. It registers the scenes, loads the splash, and then
 * runs fixed frames between scripted inputs. After every frame it prints each change of scene,
 * music track and Sola's colour.
 */
using System;
using UnityEngine;

// Starts the game as the engine would, plays it as a player would, and prints what happens.
Scenes.Register();
// A fixed seed, so that every run prints the same sequence.
UnityEngine.Random.InitState(1);
// The scene starts at "" and the track at null, so the first loaded scene and the first clip both
// count as changes and get printed.
string scene = "", track = null;
ColorState color = ColorState.White;

// Each check keeps the last value it printed and prints only when the value differs from it, so a
// long run shows changes and nothing else.
void Report() {
    if (Application.loadedLevelName != scene) {
        scene = Application.loadedLevelName;
        Console.WriteLine($"{Time.time,6:0.00}s  scene: {scene}");
    }
    var clip = GameManager.Instance.MusicManager.GetComponent<AudioSource>().clip;
    if (clip && clip.name != track) {
        track = clip.name;
        Console.WriteLine($"{Time.time,6:0.00}s  music: {track}");
    }
    var sola = GameObject.Find("Sola");
    if (sola && sola.GetComponent<GameController>().colorState != color) {
        color = sola.GetComponent<GameController>().colorState;
        Console.WriteLine($"{Time.time,6:0.00}s  Sola turns {color}");
    }
}

// Holds the press and then the release for 0.04 s, which is two frames each. The button-down and
// button-up flags last only the frame after SetButton.
void Tap() {
    Input.SetButton("Fire1", true);
    Scenes.Run(0.04f, Report);
    Input.SetButton("Fire1", false);
    Scenes.Run(0.04f, Report);
}

Application.LoadLevel("Splash");
Scenes.Run(5, Report);

Console.WriteLine("         double tap on the main menu");
Tap();
Tap();
// Reads the animator state that the double tap's trigger left on Sola's fire ball.
var mood = GameObject.Find("PlayerFireBall").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
Console.WriteLine($"{Time.time,6:0.00}s  Sola looks {(mood.IsName("Happy") ? "Happy" : mood.IsName("Angry") ? "Angry" : "the same")}");

Console.WriteLine("         Play: Sola flies into the blue hole");
GameObject.Find("Play").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
Scenes.Run(2, Report);

Console.WriteLine("         hold a finger on the bar, then release");
// Pixels(10, 0) gives (1250, 450), which lies over world point (10, 0), where the bar stands.
Input.mousePosition = Scenes.Pixels(10, 0);
Input.SetButton("Fire1", true);
Scenes.Run(1.5f, Report);
Input.SetButton("Fire1", false);
Scenes.Run(15, Report);

Console.WriteLine("         Options: music slider to 0.4, SFX slider to 0.6, then a new start");
GameManager.Instance.LoadLevel("Options");
Scenes.Run(0.04f, Report);
var options = GameObject.Find("Options").GetComponent<Options>();
options.MusicSlider.value = 0.4f;
options.ChangeMusicSlider(options.MusicSlider);
options.SFXSlider.value = 0.6f;
options.ChangeSFXSlider(options.SFXSlider);
// Removes the kept manager, so that loading Splash builds a new one; the printed volumes then show
// what a fresh start picks up.
UnityEngine.Object.Destroy(GameManager.Instance.gameObject);
Application.LoadLevel("Splash");
// One frame, since a requested level loads only at the end of a frame.
Scenes.Run(0.02f, Report);
Console.WriteLine($"{Time.time,6:0.00}s  music volume {GameManager.Instance.MusicManager.GetComponent<AudioSource>().volume}, " +
    $"SFX volume {GameManager.Instance.SoundManager.GetComponent<AudioSource>().volume}");
