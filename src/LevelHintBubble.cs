/*
 * Shows and hides a text bubble through Animator triggers, checking state names on layer 0.
 * ShowHint sets the text and schedules an automatic hide; if it is called while the bubble is
 * visible, it triggers a hide first and retries half a second later.
 */
using UnityEngine;

public class LevelHintBubble : MonoBehaviour {

    public string HintString;
    public bool ShowOnStart = true;

    private TextMesh TextMeshRef;
    private Animator AnimRef;

    private void Start() {
        TextMeshRef = GetComponentInChildren<TextMesh>();
        AnimRef = GetComponent<Animator>();

        if (ShowOnStart) {
            AnimRef.SetTrigger("Show");
        }
        else {
            AnimRef.SetTrigger("Hidden");
        }
    }

    public void ShowHint() {
        // Does nothing until Start has found the Animator.
        if (AnimRef != null) {
            if (AnimRef.GetCurrentAnimatorStateInfo(0).IsName("Hidden") || AnimRef.GetCurrentAnimatorStateInfo(0).IsName("Hide")) {
                AnimRef.SetTrigger("Show");
                TextMeshRef.text = HintString;
                // Hides by itself after six seconds, dropping an earlier hint's pending hide.
                CancelInvoke("Hide");
                Invoke("Hide", 6.0f);
            }
            else {
                AnimRef.SetTrigger("Hide");
                // Keeps retrying until the animator is in Hidden or Hide, so a new hint replaces
                // the current bubble only after it leaves.
                Invoke("ShowHint", 0.5f);
            }
        }        
    }

    public void Hide() {

        // Hides only from Shown or Show, so a repeated Hide queues no stray trigger.
        if (AnimRef.GetCurrentAnimatorStateInfo(0).IsName("Shown") || AnimRef.GetCurrentAnimatorStateInfo(0).IsName("Show")) {
            AnimRef.SetTrigger("Hide");
        }
    }
}
