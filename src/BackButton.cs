using UnityEngine;

public class BackButton : MonoBehaviour {

    /// <summary>
    /// Set by GameManager.LoadLevel and cleared once escape goes back to it; empty means escape goes
    /// to MainMenu.
    /// </summary>
    public static string LastLevelName;

    private void Update() {

        if (Input.GetKeyUp(KeyCode.Escape)) {

            if (Application.loadedLevelName == "MainMenu") {
                Application.Quit();
            }
            else if (string.IsNullOrEmpty(BackButton.LastLevelName)) {
                Application.LoadLevel("MainMenu");
            }
            else {
                Application.LoadLevel(BackButton.LastLevelName);
                BackButton.LastLevelName = null;
            }
        }
    }
}
