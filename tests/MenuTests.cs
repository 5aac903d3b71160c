/*
 * Checks the flow between scenes and the menus around the levels. Each test registers the scenes
 * it needs with Host.AddScene or builds objects directly, then boots through the splash with Boot.
 * It then advances time with Scenes.Run or single Host.Frame calls and asserts on the loaded level
 * name, PlayerPrefs, the audio sources and UI fields. LevelSelection, SetVolumes and Bubble are
 * shared setups, and PlayTests uses Bubble as well.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Boot, scene changes, menus, options, pause and the small helpers around the levels.</summary>
public class MenuTests : GameTest {

    /// <summary>
    /// Builds the level-selection scene: a LevelsButton, a swipe with checkpoints 0, 0.5 and 1 that
    /// snaps the scrollbar, and two level buttons. Each button has a Text child holding its number
    /// and a LevelsAllowance for galaxy Level1_. After ResetGame, which leaves only Level1_1
    /// unlocked, the first button stays usable and the second is locked.
    /// </summary>
    static void LevelSelection() {
        new GameObject("Levels").AddComponent<LevelsButton>();
        new GameObject("Swipe").AddComponent<LevelSelectionSwipe>().checkpoints = new[] { 0f, 0.5f, 1f };
        new GameObject("Scrollbar").AddComponent<Scrollbar>();
        foreach (var number in new[] { "1", "2" }) {
            var button = new GameObject("Level" + number);
            button.AddComponent<Button>();
            Scenes.Child(button, "Label").AddComponent<Text>().text = number;
            button.AddComponent<LevelsAllowance>().Galaxy = "Level1_";
        }
    }

    [Fact]
    public void Boot_KeepsOneManager_ReadsAdvancedControls_StartsMenuMusic_AndOpensTheMenuAfter4s() {
        // Saved before Boot, so the setting already exists when the game starts, and
        // GameController.AdvancedControls is expected to come from it.
        PlayerPrefs.SetInt("AdvancedControls", 1);
        GameObject copy = null;
        // The Copy scene creates a second manager; after it loads, the copy compares equal to null
        // while the first manager survives and stays GameManager.Instance.
        Host.AddScene("Copy", () => copy = Scenes.Manager());
        Boot();
        var manager = GameManager.Instance;
        Assert.True(GameController.AdvancedControls);
        // Boot has already run one frame on the splash. At about 3.8 s the splash is still up with
        // the menu track playing, and by 4.1 s the main menu has loaded.
        Scenes.Run(3.8f);
        Assert.Equal("Splash", Application.loadedLevelName);
        Assert.Equal("Menu", Music.clip.name);
        Scenes.Run(0.3f);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        Application.LoadLevel("Copy");
        Host.Frame(Scenes.FrameLength);
        Assert.True(copy == null);
        // Assert.True on the object itself relies on the engine's conversion to bool, which holds
        // while the object has not been destroyed.
        Assert.True(manager);
        Assert.Same(manager, GameManager.Instance);
    }

    [Fact]
    public void Splash_LeavesForItsNextLevelAfter2s() {
        // Boot is not called, so only this splash runs. It switches to its nextLevel between 1.9 s
        // and 2.1 s.
        new GameObject("Logo").AddComponent<Splash>().nextLevel = "Level1_2";
        Scenes.Run(1.9f);
        Assert.Equal("", Application.loadedLevelName);
        Scenes.Run(0.2f);
        Assert.Equal("Level1_2", Application.loadedLevelName);
    }

    [Fact]
    public void LoadLevel_RecordsTheSceneLeft_FadesIn_AndPicksTheTrackByName() {
        Boot("MainMenu");
        GameManager.Instance.LoadLevel("Level1_1");
        // Asserted before any frame runs, so the scene being left is recorded as soon as LoadLevel
        // is called.
        Assert.Equal("MainMenu", BackButton.LastLevelName);
        Scenes.Run(0.04f);
        Assert.Equal("Level1_1", Application.loadedLevelName);
        var fader = Find<Image>("ScreenFader");
        // Right after the switch the fader is nearly opaque, and about 1 s later it is fully
        // clear; the track becomes Levels within the following 2.5 s.
        Assert.True(fader.color.a > 0.9f);
        Scenes.Run(1f);
        Assert.Equal(0f, fader.color.a);
        Scenes.Run(2.5f);
        Assert.Equal("Levels", Music.clip.name);

        // Options keeps the track, where another name would fade back to the menu's.
        GameManager.Instance.LoadLevel("Options");
        // Seven seconds is well past the 2.5 s the track change took above, so a fade back to the
        // menu track would have shown by now.
        Scenes.Run(7f);
        Assert.Equal("Levels", Music.clip.name);
    }

    [Fact]
    public void BackKey_QuitsOnTheMainMenu_ElseGoesToTheLastSceneOrTheMainMenu() {
        Host.AddScene("Credits", () => new GameObject("Back").AddComponent<BackButton>());
        Boot("MainMenu");
        // On the main menu, Escape requests a quit instead of loading a scene.
        Escape();
        Assert.True(Application.quitRequested);

        // A recorded last level is returned to directly; an empty record falls back to MainMenu.
        foreach (var (last, expected) in new[] { ("Level1_2", "Level1_2"), ("", "MainMenu") }) {
            Application.LoadLevel("Credits");
            Host.Frame(Scenes.FrameLength);
            // Set after Credits has loaded, so that Back reads the value chosen here.
            BackButton.LastLevelName = last;
            Escape();
            Assert.Equal(expected, Application.loadedLevelName);
        }

        // Back from a scene entered through another, then back again, reaches the main menu.
        Host.AddScene("G1Intro", () => new GameObject("Back").AddComponent<BackButton>());
        // Loading through GameManager records each scene left: first MainMenu, then Credits. Back
        // from G1Intro therefore returns to Credits, and Back from Credits reaches MainMenu rather
        // than G1Intro, the scene most recently left.
        foreach (var scene in new[] { "MainMenu", "Credits", "G1Intro" }) {
            GameManager.Instance.LoadLevel(scene);
            Host.Frame(Scenes.FrameLength);
        }
        foreach (var expected in new[] { "Credits", "MainMenu" }) {
            Escape();
            Assert.Equal(expected, Application.loadedLevelName);
        }
    }

    [Fact]
    public void LevelSelection_LocksLevelsNotYetUnlocked_AndOpensGroupIntrosOrLevels() {
        Host.AddScene("LevelSelection", LevelSelection);
        // Reset before booting, so that only Level1_1 counts as unlocked when the buttons are set
        // up.
        GameManager.ResetGame();
        Boot("LevelSelection");
        Assert.True(Find<Button>("Level1").interactable);
        var locked = Find<Button>("Level2");
        Assert.False(locked.interactable);
        // A locked button also loses its click event, and its label is dimmed to alpha 0.1.
        Assert.Null(locked.onClick);
        Assert.Equal(0.1f, locked.GetComponentInChildren<Text>().color.a);

        // Runs one LevelsButton method and expects the click sound Sound8. It lets one frame load
        // the target, then returns to LevelSelection so the next click starts from the same scene.
        void Click(System.Action<LevelsButton> go, string expected) {
            go(Find<LevelsButton>("Levels"));
            Assert.Equal("Sound8", Sound.played.Last().name);
            Host.Frame(Scenes.FrameLength);
            Assert.Equal(expected, Application.loadedLevelName);
            GameManager.Instance.LoadLevel("LevelSelection");
            Host.Frame(Scenes.FrameLength);
        }
        // Group 1 opens its intro scene G1Intro, while groups 3 and 4 open the numbered level
        // directly.
        Click(b => b.GoToLevelG1(1), "G1Intro");
        Click(b => b.GoToLevelG3(4), "Level3_4");
        Click(b => b.GoToLevelG4(1), "Level4_1");
    }

    [Fact]
    public void Swipe_SnapsToTheNextOrPreviousCheckpoint_OrBackAfterAShortSwipe_AndEscapeGoesToTheMenu() {
        Host.AddScene("LevelSelection", LevelSelection);
        Boot("LevelSelection");
        var swipe = Find<LevelSelectionSwipe>("Swipe");
        var bar = Find<Scrollbar>("Scrollbar");
        // The cases run in order, each starting from the previous snap. From 0, a release at 0.2
        // snaps forward to 0.5. From 0.5, a short move to 0.53 snaps back to 0.5, and a release at
        // 0.4 snaps down to 0.
        foreach (var (released, snapped) in new[] { (0.2f, 0.5f), (0.53f, 0.5f), (0.4f, 0f) }) {
            bar.value = released;
            // The release handler is called directly with the scrollbar's object, and 0.6 s is
            // then enough for the bar to settle.
            swipe.OnPointerUP(bar.gameObject);
            Scenes.Run(0.6f);
            Assert.Equal(snapped, bar.value);
        }
        Escape();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelCleared_UnlocksItsScene_AndResetGameUnlocksOnlyTheFirstLevel() {
        // The scene holds only a LevelCleared, so entering it is all it takes to write Level1_3 =
        // 1.
        Host.AddScene("Level1_3", () => new GameObject("Cleared").AddComponent<LevelCleared>());
        Boot("Level1_3");
        Assert.Equal(1, PlayerPrefs.GetInt("Level1_3"));
        GameManager.ResetGame();
        Assert.Equal(0, PlayerPrefs.GetInt("Level1_3"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1_1"));
    }

    [Fact]
    public void Escape_FadesAndSlidesThePanelIn_PausesAfter300ms_AndEscapeAgainResumes() {
        Boot("Level1_1");
        // Waits out the entry fade, which clears in about 1 s, so the fader alpha read later comes
        // from the pause alone.
        Scenes.Run(1f);
        var ball = Find<Rigidbody2D>("Sola");
        var panel = GameObject.Find("Panel").transform;
        ball.velocity = new Vector2(3, 0);
        // The hidden pause panel sits at local y 900 and slides to 0 when shown.
        Assert.Equal(900, panel.localPosition.y);

        Escape();
        // 0.2 s after Escape the ball still moves. By 0.9 s it has stopped, the panel is in and
        // the fader is half opaque.
        Scenes.Run(0.2f);
        Assert.Equal(3, ball.velocity.x);
        Scenes.Run(0.7f);
        Assert.Equal(0, ball.velocity.x);
        Assert.Equal(0, panel.localPosition.y);
        Assert.Equal(0.5f, Find<Image>("ScreenFader").color.a, 3);

        // A second Escape slides the panel out within 0.3 s and gives the ball back the velocity
        // it had before the pause.
        Escape();
        Scenes.Run(0.3f);
        Assert.Equal(900, panel.localPosition.y);
        Assert.Equal(3, ball.velocity.x);
    }

    [Fact]
    public void PauseMenu_HomeAndOptions_ResumeAndLeave_OptionsRecordingTheLevel() {
        // Each case boots Level1_1 again and pauses. Both buttons restore the ball's velocity and
        // play Sound8 at once, the scene changes on the next frame, and Level1_1 is recorded as
        // the last level.
        foreach (var (click, scene) in new (System.Action<PauseMenu>, string)[] { (p => p.HomeClicked(), "MainMenu"), (p => p.OptionsClicked(), "Options") }) {
            Boot("Level1_1");
            var ball = Find<Rigidbody2D>("Sola");
            ball.velocity = new Vector2(3, 0);
            Escape();
            Scenes.Run(0.4f);
            Assert.Equal(0, ball.velocity.x);
            click(Find<PauseMenu>("PauseMenu"));
            Assert.Equal(3, ball.velocity.x);
            Assert.Equal("Sound8", Sound.played.Last().name);
            Host.Frame(Scenes.FrameLength);
            Assert.Equal(scene, Application.loadedLevelName);
            Assert.Equal("Level1_1", BackButton.LastLevelName);
        }
    }

    // Opens the options and sets the music slider to 0.4 and the SFX one to 0.6.
    static Options SetVolumes() {
        Boot("Options");
        var options = Find<Options>("Options");
        // The SFX slider shows twice the sound volume: the default 0.25 reads as 0.5, and below, a
        // slider of 0.6 gives 0.3.
        Assert.Equal(Sound.volume * 2, options.SFXSlider.value);

        options.MusicSlider.value = 0.4f;
        // Setting value alone notifies nothing, so each change handler is called by hand with its
        // slider.
        options.ChangeMusicSlider(options.MusicSlider);
        options.SFXSlider.value = 0.6f;
        options.ChangeSFXSlider(options.SFXSlider);
        return options;
    }

    [Fact]
    public void Options_SlidersSetAndSaveVolumes_ToggleSavesAdvancedControls_PopupsOpenAndClose() {
        var options = SetVolumes();
        // The music slider is used unchanged, giving 0.4 as both MaxVolume and the saved
        // MusicVolume. The SFX slider is halved, so 0.6 gives 0.3 for both the source and
        // SFXVolume.
        Assert.Equal(0.4f, GameManager.Instance.MusicManager.MaxVolume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume", -1));
        Assert.Equal(0.3f, Sound.volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("SFXVolume", -1));

        foreach (var on in new[] { true, false }) {
            options.ACToggle.isOn = on;
            options.ToggleAdvancedControls(options.ACToggle);
            Assert.Equal(on, GameController.AdvancedControls);
            // The default of -1 tells a saved 0 apart from a missing key.
            Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("AdvancedControls", -1));
        }

        var popup = new GameObject("Popup");
        // Closing deactivates the popup, and Find sees only active objects, so it returns null
        // until OpenPopup activates the popup again.
        options.ClosePopup(popup);
        Assert.Null(GameObject.Find("Popup"));
        options.OpenPopup(popup);
        Assert.Same(popup, GameObject.Find("Popup"));
    }

    [Fact]
    public void SavedVolumes_AreRestoredByTheGameManagerOfTheNextStart() {
        Boot();
        // The defaults before anything is saved are music at 1 and sound at 0.25.
        Assert.Equal(1f, Music.volume);
        Assert.Equal(0.25f, Sound.volume);
        SetVolumes();

        // Destroyed first, so the next Boot starts a new manager rather than keeping this one; the
        // boot test shows that a second manager is removed.
        Object.Destroy(GameManager.Instance.gameObject);
        Boot();
        // The new manager applies the saved values: music 0.4 as both volume and MaxVolume, and
        // sound 0.3.
        Assert.Equal(0.4f, Music.volume);
        Assert.Equal(0.4f, GameManager.Instance.MusicManager.MaxVolume);
        Assert.Equal(0.3f, Sound.volume);
    }

    [Fact]
    public void CameraAspect_LetterboxesNarrowScreens_AndPillarboxesWideOnes() {
        // Sets the screen size, adds CameraAspect to a new camera and runs one frame so the
        // camera's viewport rect is set.
        Camera Aspect(int width, int height) {
            Screen.width = width;
            Screen.height = height;
            var cam = Scenes.Camera();
            cam.gameObject.AddComponent<CameraAspect>();
            Host.Frame(Scenes.FrameLength);
            return cam;
        }
        // Both results fit a 16:9 target. 800×600 is 1.333, so the height is 1.333/1.778 = 0.75,
        // centred at y (1 − 0.75)/2 = 0.125. 2000×1000 is 2.0, so the width is 1.778/2 = 8/9,
        // centred at x (1 − 8/9)/2 = 1/18.
        var narrow = Aspect(800, 600).rect;
        var wide = Aspect(2000, 1000).rect;
        Assert.Equal(new[] { 0f, 0.125f, 1f, 0.75f }, new[] { narrow.x, narrow.y, narrow.width, narrow.height });
        Assert.Equal(1f / 18, wide.x, 5);
        Assert.Equal(8f / 9, wide.width, 5);
        Assert.Equal(1f, wide.height);
    }

    [Fact]
    public void AnimatorSwitch_TurnsOffItsAnimator_AndLoadsItsLevel() {
        Boot();
        var intro = new GameObject("Intro");
        var animator = intro.AddComponent<Animator>();
        var animatorSwitch = intro.AddComponent<AnimatorSwitch>();
        // TurnOffAnimator disables the Animator on the same object, and LoadLevel switches to
        // Level1_1 within one frame.
        animatorSwitch.TurnOffAnimator();
        Assert.False(animator.enabled);
        animatorSwitch.LoadLevel();
        Host.Frame(Scenes.FrameLength);
        Assert.Equal("Level1_1", Application.loadedLevelName);
    }

    [Fact]
    public void HintBubble_ShowsOnStart_HidesFirstWhileShown_AndShowsTheHintFor6s() {
        // Of the two bubbles, the one not shown on start is in Hidden after the first frame and
        // the other is in Show.
        var hidden = Bubble(false);
        var bubble = Bubble(true);
        Host.Frame(Scenes.FrameLength);
        Assert.Equal("Hidden", State(hidden.GetComponent<Animator>(), "Hidden"));
        var animator = bubble.GetComponent<Animator>();
        Assert.Equal("Show", State(animator, "Show"));

        // Calling ShowHint while the bubble is shown first hides it. Within 0.6 s it shows again,
        // with the child TextMesh set to HintString.
        bubble.ShowHint();
        Assert.Equal("Hide", State(animator, "Hide"));
        Scenes.Run(0.6f);
        Assert.Equal("Show", State(animator, "Show"));
        Assert.Equal(bubble.HintString, bubble.GetComponentInChildren<TextMesh>().text);
        Scenes.Run(5.8f);
        // State returns the first listed name that matches, so listing both checks the state and
        // reports which one it is. At 6.4 s after ShowHint the hint is still shown, and by 6.7 s
        // it has hidden.
        Assert.Equal("Show", State(animator, "Show", "Hide"));
        Scenes.Run(0.3f);
        Assert.Equal("Hide", State(animator, "Show", "Hide"));
    }

    [Fact]
    public void DoubleTap_MakesTheMenuBallReact_AndRestartsALevel_ButNotLevelSelectionNorWhilePaused() {
        Host.AddScene("LevelSelection", LevelSelection);
        Boot("MainMenu");
        // Waits 0.3 s, then makes two press and release pairs at (0, 9), each step taking one
        // frame, plus one more frame for the result.
        void DoubleTap() {
            Scenes.Run(0.3f);
            Press(0, 9);
            Release();
            Press(0, 9);
            Release();
            Host.Frame(Scenes.FrameLength);
        }
        DoubleTap();
        // On the main menu the ball reacts with either the Happy or the Angry state.
        Assert.NotNull(State(Find<Animator>("PlayerFireBall"), "Happy", "Angry"));

        // A double tap restarts Level1_1, replacing the object found before it. It does nothing on
        // LevelSelection, and nothing in Level1_1 while the pause menu is open.
        foreach (var (scene, pause, restarts) in new[] { ("Level1_1", false, true), ("LevelSelection", false, false), ("Level1_1", true, false) }) {
            GameManager.Instance.LoadLevel(scene);
            Scenes.Run(0.04f);
            var before = GameObject.Find(scene == "Level1_1" ? "Sola" : "Swipe");
            if (pause) {
                Escape();
                Scenes.Run(0.4f);
            }
            DoubleTap();
            // The scene name stays the same in every case, so only whether the object found
            // earlier was destroyed shows a restart.
            Assert.Equal(scene, Application.loadedLevelName);
            Assert.Equal(restarts, before == null);
        }
    }

    /// <summary>
    /// Builds a hint bubble with the parts the hint tests read: an Animator, a child TextMesh named
    /// Text, a tag and the hint string.
    /// </summary>
    internal static LevelHintBubble Bubble(bool showOnStart) {
        var go = new GameObject("Hint");
        go.tag = "Dialogue";
        go.AddComponent<Animator>();
        Scenes.Child(go, "Text").AddComponent<TextMesh>();
        var bubble = go.AddComponent<LevelHintBubble>();
        bubble.HintString = "Aim further from Sola";
        bubble.ShowOnStart = showOnStart;
        return bubble;
    }
}
