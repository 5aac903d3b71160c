using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine is one shared state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a clean engine with the example's build list, and plays through the scenes
/// as the example builds them.
/// </summary>
public abstract class GameTest {

    protected GameTest() {
        Host.Reset();
        Scenes.Register();
        UnityEngine.Random.InitState(1);
        Probe.copies.Clear();
    }

    /// <summary>Starts the game on the splash, then enters the scene through the game manager.</summary>
    protected static void Boot(string scene = null) {
        Application.LoadLevel("Splash");
        Host.Frame(Scenes.FrameLength);
        if (scene != null) {
            GameManager.Instance.LoadLevel(scene);
            Scenes.Run(0.04f);
        }
    }

    protected static AudioSource Sound { get { return GameManager.Instance.SoundManager.GetComponent<AudioSource>(); } }
    protected static AudioSource Music { get { return GameManager.Instance.MusicManager.GetComponent<AudioSource>(); } }
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    protected static void Escape() {
        Input.SetKey(KeyCode.Escape, true);
        Input.SetKey(KeyCode.Escape, false);
        Host.Frame(Scenes.FrameLength);
    }

    protected static void Press(float x, float y) {
        Input.mousePosition = Scenes.Pixels(x, y);
        Input.SetButton("Fire1", true);
        Host.Frame(Scenes.FrameLength);
    }

    protected static void Release() {
        Input.SetButton("Fire1", false);
        Host.Frame(Scenes.FrameLength);
    }

    protected static string State(Animator animator, params string[] names) {
        foreach (var name in names) {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(name)) return name;
        }
        return null;
    }
}

/// <summary>Put on a template: records each copy of it as the copy wakes.</summary>
public class Probe : MonoBehaviour {
    public static List<Probe> copies = new List<Probe>();

    void Awake() {
        copies.Add(this);
    }

    public static void On(GameObject template) {
        template.AddComponent<Probe>();
        copies.Clear();
    }
}
