using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen fader: fades the Image on this object in at a scene's start, to black at its end and
/// to half-dark while paused.
/// </summary>
public class DoneSceneFadeInOut : MonoBehaviour {

    public float fadeSpeed = 1.5f;

    private faderState state = faderState.doNothing;
    private Image image;
    private float fromAlpha;
    private float toAlpha;
    private float progress;

    void Awake() {
        image = GetComponent<Image>();
    }

    void Update() {
        if (state != faderState.doNothing) {
            // Each fade takes 1 / fadeSpeed seconds; the pause fade then holds at half-dark.
            progress += fadeSpeed * Time.deltaTime;
            image.color = new Color(0f, 0f, 0f, Mathf.Lerp(fromAlpha, toAlpha, progress));

            if (state == faderState.startScene && progress >= 1f) {
                state = faderState.doNothing;
            }
        }
    }

    public void StartScene() {
        Fade(faderState.startScene, 1f, 0f);
    }

    public void EndScene() {
        Fade(faderState.endScene, image.color.a, 1f);
    }

    public void PauseScene() {
        Fade(faderState.pauseScene, image.color.a, 0.5f);
    }

    private void Fade(faderState _state, float _fromAlpha, float _toAlpha) {
        state = _state;
        fromAlpha = _fromAlpha;
        toAlpha = _toAlpha;
        progress = 0f;
    }
}
