using UnityEngine;

/// <summary>
/// Reaching this scene marks it as cleared under its own name.
/// </summary>
public class LevelCleared : MonoBehaviour {

    // Use this for initialization
    void Start() {
        PlayerPrefs.SetInt(Application.loadedLevelName, 1);
    }
}
