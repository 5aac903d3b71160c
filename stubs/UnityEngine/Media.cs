// Stand-in for the Unity engine: sound, animation, particles, lines, text meshes and saved preferences.
// Nothing is drawn or heard: each keeps its state for the scripts and the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>A blank placeholder for a sound file.</summary>
    public class AudioClip : Object {
        /// <summary>Host: a clip with that name.</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour {
        float level = 1;
        public AudioClip clip;
        /// <summary>Host reads: every clip played, in order.</summary>
        public List<AudioClip> played = new List<AudioClip>();

        public float volume { get { return level; } set { level = Math.Clamp(value, 0, 1); } }
        public void Play() { played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class Animator : Behaviour {
        string state = "";
        // With no controller asset, a trigger leads straight to the state of its own name.
        public void SetTrigger(string name) { state = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    public class ParticleSystem : Component {
        public Color startColor;
        public float startSize;
    }

    public class LineRenderer : Component {
        Color startColor, endColor;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TextMesh : Component {
        public string text;
    }

    /// <summary>In memory; a key holds an int or a float, and asking for the other type gets the default.</summary>
    public static class PlayerPrefs {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }
}
