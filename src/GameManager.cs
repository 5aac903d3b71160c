/*
 * Keeps one persistent manager across scene loads that owns sound, music and the scene fader, and
 * relays pause and play through static events. The first instance loads saved settings in Awake;
 * later copies that arrive with new scenes destroy themselves. Level changes go through LoadLevel,
 * which records the scene being left for BackButton and picks a music track from the first six
 * characters of the new name. A double click replays the current level.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public delegate void PauseAction();
    public delegate void PlayAction();
    /// <summary>
    /// Static, so GameController and DoubleClick subscribe without needing a reference to the
    /// manager.
    /// </summary>
    public static event PauseAction OnPause;
    public static event PlayAction OnPlay;
    public static GameManager Instance;
    public SoundManager SoundManager;
    public MusicManager MusicManager;
    public DoneSceneFadeInOut Fader;

    public DoubleClick DoubleClick;
    
    private string CurrentLevelName;
    
    private void Awake() {

        // Copies created when a scene holding this object loads again fail this test and destroy
        // themselves, so the first instance and its audio survive.
        if (!Instance) {
            Instance = this;
            SoundManager = GetComponentInChildren<SoundManager>();
            MusicManager = GetComponentInChildren<MusicManager>();
            Instance.MusicManager.Play(0);
            DontDestroyOnLoad(gameObject);

            GameController.AdvancedControls = PlayerPrefs.GetInt("AdvancedControls", 0) == 1;

            // Options saves the volumes as floats; -1 means none saved.
            float fMusicVolume = PlayerPrefs.GetFloat("MusicVolume", -1);
            // With nothing saved the music volume is 1; MaxVolume copies the result so fade-ins
            // stop at the chosen volume.
            MusicManager.GetComponent<AudioSource>().volume = ((fMusicVolume == -1) ? 1.0f : fMusicVolume);
            MusicManager.MaxVolume = MusicManager.GetComponent<AudioSource>().volume;

            float fSFXVolume = PlayerPrefs.GetFloat("SFXVolume", -1);
            // With nothing saved the effects volume defaults to 0.25.
            SoundManager.GetComponent<AudioSource>().volume = ((fSFXVolume == -1) ? 0.25f : fSFXVolume);
        }
        else {
            Destroy(gameObject);
        }
    }
    
    // Use this for initialization
    void Start() {
        DoubleClick = GetComponent<DoubleClick>();
        DoubleClick.OnDoubleClick += ReplayLevel;
    }
    
    // Update is called once per frame
    void Update() {      
    }
    
    private void OnDestroy() {
    }
    
    private void OnLevelWasLoaded() {

        // Acts only when the scene name changed; reloading the same scene, as ReplayLevel does,
        // skips the fader and the re-subscription.
        if (Application.loadedLevelName != CurrentLevelName) {
            CurrentLevelName = Application.loadedLevelName;
            DoubleClick = GetComponent<DoubleClick>();
            // Removing before adding leaves exactly one ReplayLevel handler however many times
            // this runs.
            DoubleClick.OnDoubleClick -= ReplayLevel;
            DoubleClick.OnDoubleClick += ReplayLevel;
            StartScene();
        }
    }

    public void LoadLevel(string _levelName) {
        CurrentLevelName = Application.loadedLevelName;
        BackButton.LastLevelName = CurrentLevelName;

        Application.LoadLevel(_levelName);

        // Example: "Level2_3" cuts to "Level2" and plays track 1, and "Options" cuts to "Option"
        // and keeps the current track; a name under six characters is compared whole and falls to
        // the default.
        switch (cutString(_levelName, 6)) {
            case "MainMe":
            case "LevelS":
            case "Achiev":
            case "Credit":
                Instance.MusicManager.Play(0);
                break;
            case "Level1":
            case "Level2":
            case "Level3":
            case "Level4":
            case "G1Intr":
            case "G2Intr":
            case "G3Intr":
                Instance.MusicManager.Play(1);
                break;
            case "G3Outr":
                Instance.MusicManager.Play(2);
                break;
            case "Option":
                break;
            default:
                Instance.MusicManager.Play(0);
                break;
        }
    }

    public static void PauseGame() {
        if (OnPause != null) {
            OnPause();
        }
    }

    public static void ResumeGame() {
        // Restores normal time scale before the listeners bring back their own state.
        Time.timeScale = 1.0f;

        if (OnPlay != null) {
            OnPlay();
        }
    }

    public static void ReplayLevel() {
        // Reloads the current scene by index only when its name starts with Level and is not
        // LevelSelection, so menus ignore double clicks and hit limits.
        if (Instance.cutString(Application.loadedLevelName, 5) == "Level" && Application.loadedLevelName != "LevelSelection") {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    public static void ResetGame() {
        // Wipes all saved progress and settings, then unlocks Level1_1 again.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Level1_1", 1);
    }

    private string cutString(string _String, int _Count) {
        // Returns the whole string when it is shorter than _Count; a null string throws.
        if (_String.Length >= _Count) {
            return _String.Substring(0, _Count);        
        }
        return _String;
    }

    private void StartScene() {
        Fader.StartScene();
    }

    private void EndScene() {
        Fader.EndScene();
    }
}
