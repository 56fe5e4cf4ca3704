// Stand-in for the Unity engine (Unity cannot be had here): UI components, events and scene
// loading, with what the game's scripts and the example call. LoadScene hands the scene's name
// to the host, which loads it once the current frame's work is done, as Unity does.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { this.listeners.Add(call); }

        public void Invoke() {
            foreach (UnityAction call in this.listeners.ToArray()) {
                call();
            }
        }
    }

    public class UnityEvent<T0> {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { this.listeners.Add(call); }

        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in this.listeners.ToArray()) {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI {

    public class Text : Behaviour {
        public string text = "";
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool value;

        /// <summary>Setting a new value tells the listeners, as a tap on the toggle does.</summary>
        public bool isOn {
            get { return this.value; }
            set {
                if (this.value != value) {
                    this.value = value;
                    this.onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class ScrollRect : Behaviour {
        public Vector2 normalizedPosition;
    }

    /// <summary>Typing puts the text into its Text component.</summary>
    public class InputField : Behaviour {
        public Text textComponent;

        public string text {
            get { return this.textComponent.text; }
            set { this.textComponent.text = value; }
        }
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {
        /// <summary>The scene asked for and not loaded yet; the host loads it and clears this.</summary>
        public static string requestedScene;

        public static void LoadScene(string sceneName) {
            requestedScene = sceneName;
        }
    }
}
