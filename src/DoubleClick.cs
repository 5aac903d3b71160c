/*
 * Tracks pause state through GameManager's static OnPause and OnPlay events, subscribing in Start
 * and unsubscribing in OnDestroy so the static events hold no destroyed listener. Each frame it
 * compares the time of a Fire1 release with the previous release.
 */
using UnityEngine;

/// <summary>
/// Raises OnDoubleClick when two releases come within catchTime of each other, except while paused.
/// </summary>
public class DoubleClick : MonoBehaviour {

    public delegate void DoubleClickAction();
    public event DoubleClickAction OnDoubleClick;

    private bool isPaused;
    private float lastClickTime = 0.0f;
    private float catchTime = 0.25f;

    private void Start() {
        GameManager.OnPause += Paused;
        GameManager.OnPlay += Played;
    }

    private void Paused() {
        isPaused = true;
    }

    private void Played() {
        isPaused = false;
    }
    
    private void OnDestroy() {
        GameManager.OnPause -= Paused;
        GameManager.OnPlay -= Played;
    }

    private void Update() {

        if (!isPaused && Input.GetButtonUp("Fire1")) {
            // lastClickTime moves on every release, so three quick releases fire twice, and a
            // release within 0.25 seconds of startup fires against the initial zero.
            if ((Time.time - lastClickTime) < catchTime && OnDoubleClick != null) {
                OnDoubleClick();
            }
            lastClickTime = Time.time;
        }
    }
}
