/*
 * Builds each scene's objects in code, as the engine would load them from scene files, and
 * advances time in fixed 0.02 s frames. Register sets the screen size and the build list. When a
 * scene loads, the host calls its builder. Each builder puts objects together with the small
 * factories below and sets the fields the game scripts read. The order matters: a component added
 * to an active object wakes at once, so anything its Awake fetches has to be added before it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the objects that each scene holds, with their inspector settings, as the
/// engine would load them from the scene files, and runs frames.
/// </summary>
public static class Scenes {

    public const float FrameLength = 0.02f;

    /// <summary>The build list, on a 1600x900 screen.</summary>
    public static void Register() {
        Screen.width = 1600;
        Screen.height = 900;
        Host.AddScene("Splash", Splash);
        Host.AddScene("MainMenu", MainMenu);
        Host.AddScene("Level1_1", Level);
        // Listed without a builder, so loading Level1_2 leaves only the kept objects.
        Host.AddScene("Level1_2", null);
        Host.AddScene("Options", Options);
    }

    /// <summary>Runs frames for the given seconds, calling each after every frame.</summary>
    public static void Run(float seconds, Action each = null) {
        // The half-frame slack absorbs float drift. Run(0.04) runs frames at t = 0 and t = 0.02,
        // then stops at 0.04, because 0.04 ≥ 0.03. Run(0.02) runs one frame, and anything up to
        // 0.01 runs none.
        for (float t = 0; t < seconds - FrameLength / 2; t += FrameLength) {
            Host.Frame(FrameLength);
            each?.Invoke();
        }
    }

    /// <summary>Pixels on a 1600x900 screen over a world point seen by Camera() at its start.</summary>
    public static Vector3 Pixels(float x, float y) {
        // The camera sits at the origin with orthographicSize 10 on a 1600x900 screen. That gives
        // 10 world units over 450 pixels and 17.78 units over 800 pixels, so 45 pixels per unit on
        // both axes, centred at (800, 450).
        return new Vector3(800 + 45 * x, 450 + 45 * y, 0);
    }

    public static void Splash() {
        Manager();
        new GameObject("Open").AddComponent<open>().startMenuScene = "MainMenu";
    }

    public static void MainMenu() {
        Camera();
        var sola = Sola(Vector3.zero);
        sola.Launched = true;
        var menuBall = sola.gameObject.AddComponent<SolaMaiMenu>();
        var hole = Hole<MainMenuWormHoles>("Blue", new Vector3(10, 0, 0), ColorState.Blue);
        hole.NextLevel = "Level1_1";
        // A disabled collider is left out of physics, so this hole sends no trigger messages.
        hole.GetComponent<CircleCollider2D>().enabled = false;
        // Program invokes this listener directly instead of clicking, which sends Sola toward the
        // hole.
        new GameObject("Play").AddComponent<Button>().onClick.AddListener(() => menuBall.MoveToTarget(hole.gameObject));
        new GameObject("Back").AddComponent<BackButton>();
    }

    public static void Level() {
        Camera();
        Sola(Vector3.zero);
        Guide();
        Bar(new Vector3(10, 0, 0), ColorState.Blue);
        var goal = Hole<WormholeGoal>("Goal", new Vector3(-15, 0, 0), ColorState.Blue);
        goal.NextLevel = "Level1_2";
        goal.gameObject.tag = "WormHoleEnd";
        goal.gameObject.AddComponent<SlowMotion>();
        var canvas = new GameObject("Canvas");
        // A full-screen rect for the level's canvas.
        canvas.AddComponent<RectTransform>().rect = new Rect(0, 0, 1600, 900);
        Child(canvas, "Panel").AddComponent<RectTransform>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("PauseMenu").AddComponent<PauseMenu>();
    }

    public static void Options() {
        // Inside this method the bare name Options means the method itself, so the class needs
        // global::.
        var options = new GameObject("Options").AddComponent<global::Options>();
        options.MusicSlider = new GameObject("MusicSlider").AddComponent<Slider>();
        options.SFXSlider = new GameObject("SFXSlider").AddComponent<Slider>();
        options.ACToggle = new GameObject("ACToggle").AddComponent<Toggle>();
    }

    /// <summary>The game-manager object, with its sound, music and screen fader.</summary>
    public static GameObject Manager() {
        var go = new GameObject("GameManager");
        // Ten placeholder clips, named Sound0 to Sound9.
        Child(go, "SoundManager").AddComponent<SoundManager>().ClipsList = Enumerable.Range(0, 10).Select(i => new AudioClip("Sound" + i)).ToList();
        var music = Child(go, "MusicManager");
        // Program reads the current clip and the volume from this AudioSource.
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>().ClipsList = new[] { "Menu", "Levels", "Outro" }.Select(n => new AudioClip(n)).ToList();
        var fader = Child(go, "ScreenFader");
        // The Image goes on first, because DoneSceneFadeInOut fetches it in Awake, and that runs
        // as soon as the fader is added.
        fader.AddComponent<Image>();
        go.AddComponent<DoubleClick>();
        // Fader is assigned after AddComponent, so GameManager's Awake has already run without it;
        // it is set from Start on.
        go.AddComponent<GameManager>().Fader = fader.AddComponent<DoneSceneFadeInOut>();
        return go;
    }

    public static Camera Camera() {
        var go = new GameObject("Main Camera");
        // Physics2D.MouseDown finds the camera by this tag; without it, clicks reach no collider.
        go.tag = "MainCamera";
        // At z = -10 the camera's rays cross the game's plane z = 0 ten units ahead.
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = 10;
        return cam;
    }

    /// <summary>The ball, on layer 2 where SlowMotion looks for it.</summary>
    public static GameController Sola(Vector3 position) {
        var go = Body("Sola", "Player", position, 0.5f);
        // Linecast skips layer 2, so the ball never blocks a line drawn through it.
        go.layer = 2;
        var fireBall = Child(go, "PlayerFireBall");
        fireBall.AddComponent<Animator>();
        var ps = Child(fireBall, "Ball").AddComponent<ParticleSystem>();
        ps.startSize = 2;
        var ball = go.AddComponent<GameController>();
        ball.particleSys = ps;
        return ball;
    }

    /// <summary>The guide that the ball copies, out of sight.</summary>
    public static GameGuide Guide() {
        // 100 units below the view, out of sight.
        return Body("PlayerGuide", "PlayerGuide", new Vector3(0, -100, 0), 0.25f).AddComponent<GameGuide>();
    }

    public static PlainRotate Bar(Vector3 position, ColorState color, bool colorChange = false) {
        var go = new GameObject("Bar");
        go.tag = "Plain";
        go.transform.position = position;
        go.AddComponent<CircleCollider2D>().radius = 1;
        go.AddComponent<LineRenderer>();
        // Built inactive, so that Awake sees the settings.
        go.SetActive(false);
        var bar = go.AddComponent<PlainRotate>();
        bar.colorState = color;
        bar.isColorChange = colorChange;
        go.SetActive(true);
        return bar;
    }

    /// <summary>
    /// The new() constraint is what AddComponent&lt;T&gt; requires.
    /// </summary>
    public static T Hole<T>(string name, Vector3 position, ColorState color) where T : Wormhole, new() {
        var go = new GameObject(name);
        go.transform.position = position;
        var trigger = go.AddComponent<CircleCollider2D>();
        // As a trigger, an overlap sends trigger messages instead of bouncing the ball.
        trigger.isTrigger = true;
        trigger.radius = 1;
        Child(go, "Particles").AddComponent<ParticleSystem>();
        var hole = go.AddComponent<T>();
        // Set after AddComponent, so the hole's Awake has already run without this colour, unlike
        // Bar, which is built inactive.
        hole.colorState = color;
        return hole;
    }

    public static GameObject Child(GameObject parent, string name) {
        var go = new GameObject(name);
        // The child keeps its zero local position, so it sits at the parent's position.
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// The Rigidbody2D lets Physics2D.Step move the object and makes its overlaps count.
    /// </summary>
    static GameObject Body(string name, string tag, Vector3 position, float radius) {
        var go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>().radius = radius;
        return go;
    }
}
