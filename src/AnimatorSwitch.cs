/*
 * Two public calls: one disables this object's Animator, the other has GameManager.Instance load
 * Level.
 */
using UnityEngine;

public class AnimatorSwitch : MonoBehaviour {
    public string Level = "Level1_1";

    public void TurnOffAnimator() {
        GetComponent<Animator>().enabled = false;
    }

    public void LoadLevel() {
        GameManager.Instance.LoadLevel(Level);
    }
}
