// Builds scene objects in code the way the engine's editor would: objects under parents, components with
// their fields set, UI controls, and buttons wired to the methods an inspector would point them at.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host {
    /// <summary>
    /// Every helper returns what it made, so calls can be nested inside one another, and each
    /// object is given its parent before it is deactivated or given components.
    /// </summary>
    public static class Kit {
        /// <summary>
        /// Obj and Ui differ only in the flag passed to the GameObject constructor. SetParent with
        /// false keeps the object's local position, rotation and scale rather than its world ones,
        /// and a null parent leaves it at the scene root.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, bool active = true) {
            GameObject go = new GameObject(name, false);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static GameObject Ui(string name, Transform parent, bool active = true) {
            GameObject go = new GameObject(name, true);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The setup action runs right after AddComponent and before the component is returned, so
        /// it can already use the component's transform and fields. A null setup is skipped.
        /// </summary>
        public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component {
            T c = go.AddComponent<T>();
            setup?.Invoke(c);
            return c;
        }

        /// <summary>
        /// Ui is chosen only when the component's namespace starts with UnityEngine.UI; for
        /// example, Make&lt;EventSystem&gt; gets a plain Obj because its namespace is
        /// UnityEngine.EventSystems.
        /// </summary>
        public static T Make<T>(string name, Transform parent = null, Action<T> setup = null) where T : Component =>
            Add(typeof(T).Namespace != null && typeof(T).Namespace.StartsWith("UnityEngine.UI") ? Ui(name, parent) : Obj(name, parent), setup);

        public static Text Label(string name, Transform parent, string text = "") =>
            Add<Text>(Ui(name, parent), t => t.text = text);

        public static Image Picture(string name, Transform parent) => Add<Image>(Ui(name, parent));

        // A picture showing a sprite of that name.
        public static GameObject Icon(string name, Transform parent, string sprite) {
            Image icon = Picture(name, parent);
            icon.sprite = Sprite(sprite);
            return icon.gameObject;
        }

        // A button's caption, so that `show` lists the button.
        public static Button Caption(Button b, string text, string name = "Label") {
            Label(name, b.transform, text);
            return b;
        }

        // A button whose onClick calls target.method(argument), as set in an inspector.
        public static Button Btn(string name, Transform parent, UnityEngine.Object target = null, string method = null, string argument = null) {
            GameObject go = Ui(name, parent);
            Image img = Add<Image>(go);
            // The button's own Image is its target graphic. A listener is added only when a target
            // is given, so Btn without one returns a button with no onClick listener.
            Button b = Add<Button>(go, x => x.targetGraphic = img);
            if (target != null) b.onClick.AddPersistentListener(target, method, argument);
            return b;
        }

        public static void Wire(UnityEventBase e, UnityEngine.Object target, string method, string argument = null) =>
            e.AddPersistentListener(target, method, argument);

        public static Slider Bar(string name, Transform parent, float min = 0, float max = 1) =>
            Add<Slider>(Ui(name, parent), s => { s.minValue = min; s.maxValue = max; });

        public static Toggle Tick(string name, Transform parent, bool isOn = false) {
            Toggle t = Add<Toggle>(Ui(name, parent));
            t.Set(isOn, false);
            return t;
        }

        public static AudioClip Clip(string name, float length = 2) => AudioClip.Create(name, length);
        public static Sprite Sprite(string name) => new Sprite { name = name };

        /// <summary>
        /// Walks up the parents recursively: Resume under PauseMenu under a root Canvas gives
        /// Canvas/PauseMenu/Resume, and a root object gives just its name.
        /// </summary>
        public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
