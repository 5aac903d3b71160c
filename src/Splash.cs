/*
 * Moves to nextLevel after two seconds when isOk is set, or at once when this object's collider is
 * clicked.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

    public string nextLevel;
    public bool isOk = true;
    // Use this for initialization
    void Start() {
        if (isOk) {
            Invoke("NextLevel", 2.0f);
        }

    }
    public void NextLevel() {
        Application.LoadLevel(nextLevel);
    }

    void OnMouseDown() {
        Application.LoadLevel(nextLevel);
    }
}
