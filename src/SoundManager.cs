/*
 * Plays clips from ClipsList as one-shots on this object's AudioSource, so several effects can
 * overlap.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]
public class SoundManager : MonoBehaviour {

    public List<AudioClip> ClipsList;

    // Use this for initialization
    void Start() {

    }

    public void Play(int index) {

        // An index outside ClipsList throws.
        GetComponent<AudioSource>().PlayOneShot(ClipsList[index]);
    }
}
