// Stand-in for the Unity engine: the UI elements as plain state, the event system, and scene management.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {

    public class Text : Behaviour {
        public string text;
        public Color color = Color.white;
    }

    public class Button : Behaviour {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Host: adds to and invokes what a click does.</summary>
        public class ButtonClickedEvent {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) { calls.Add(call); }
            public void Invoke() { calls.ForEach(call => call()); }
        }
    }

    public class Slider : Behaviour {
        public float value;
    }

    public class Toggle : Behaviour {
        public bool isOn;
    }

    public class Scrollbar : Behaviour {
        float position;
        public float value { get { return position; } set { position = Math.Clamp(value, 0, 1); } }
    }

    /// <summary>The full-screen overlay that the fader colours.</summary>
    public class Image : Behaviour {
        public Color color;
    }
}

namespace UnityEngine.EventSystems {

    public class EventSystem : Behaviour {
        GameObject selected;

        /// <summary>The enabled event system in the scene.</summary>
        public static EventSystem current {
            get { return GameObject.Active<EventSystem>().FirstOrDefault(e => e.enabled); }
        }

        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
    }
}

namespace UnityEngine.SceneManagement {

    /// <summary>Only here so that the namespace a script names exists.</summary>
    public static class SceneManager { }
}
