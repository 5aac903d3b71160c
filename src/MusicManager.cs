/*
 * Crossfades background music: Play only records a new clip index and starts a fade-out, and
 * Update then lowers the volume, swaps the clip once it reaches 0.1 and raises it back toward
 * MaxVolume.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {

    public List<AudioClip> ClipsList;

    private int index = -1;
    private bool fadingout;
    private bool fadingin;

    public float MaxVolume = 1.0f;

    // Use this for initialization
    void Start() {

    }

    public void Play(int _index) {

        // Asking for the track already chosen does nothing, so scenes sharing music keep it
        // playing.
        if (index != _index) {
            index = _index;
            fadingout = true;
        }
    }
    
    // Update is called once per frame
    void Update() {
        // With MaxVolume at 0.1 or below, no fading or clip change happens at all.
        if (MaxVolume > 0.1f) {
            if (fadingout && !fadingin) {
                fadeOut();
            }

            if (GetComponent<AudioSource>().volume <= 0.1) {

                fadingout = false;
                GetComponent<AudioSource>().clip = ClipsList[index];
                GetComponent<AudioSource>().Play();
                fadingin = true;
            }

            if (fadingin) {
                fadeIn();
            }
        }
    }

    private void fadeIn() {
        if (GetComponent<AudioSource>().volume < MaxVolume) {
            GetComponent<AudioSource>().volume += 0.3F * Time.deltaTime;
        }
        else {
            fadingin = false;
        }
    }

    private void fadeOut() {
        // At 0.3 per second, fading from 1.0 down to 0.1 takes about three seconds.
        GetComponent<AudioSource>().volume -= 0.3F * Time.deltaTime;
    }
}
