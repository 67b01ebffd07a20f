// Starts the game as the engine would: registers the scenes, loads the first one and runs the frames,
// driven by the commands (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Source.DataControl.Profile;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host {
    /// <summary>
    /// Plays the hosted game from text commands. Each command writes synthetic input into the
    /// static Input state and steps frames through EngineHost. Scene changes and what is on screen
    /// are reported to the given writer.
    /// </summary>
    public class Game {
        readonly TextWriter output;
        /// <summary>
        /// Objects pressed and not yet released, in press order. Pointer adds to it on down and
        /// removes on up, and Touches turns each entry into one held touch, so a press can span
        /// many frames and presses can overlap.
        /// </summary>
        readonly List<GameObject> held = new List<GameObject>();

        public Game(TextWriter output) {
            this.output = output;
            // The host is reset before any asset is made, and every scene is registered before the
            // first load, so the start scene builds against fresh assets; garage and menu share
            // one builder.
            EngineHost.Reset();
            GameAssets.Create();
            EngineHost.RegisterScene("start", StartScene.Build);
            EngineHost.RegisterScene("garage", GarageScene.Build);
            EngineHost.RegisterScene("menu", GarageScene.Build);
            EngineHost.RegisterScene("race", RaceScene.Build);
            EngineHost.LoadScene("start");
        }

        public bool Quit => EngineHost.quitRequested;

        /// <summary>
        /// The scene last reported; it starts empty, so the first frame after loading always prints
        /// the scene's name.
        /// </summary>
        string scene = "";

        public void Frame() {
            EngineHost.Step();
            if (EngineHost.ActiveScene != scene) output.WriteLine("[scene " + (scene = EngineHost.ActiveScene) + "]");
            // The down and up sets and the mouse edges are cleared after the step, so each lasts
            // exactly one frame, while held keys (Input.keys) and the held mouse stay until a
            // command changes them.
            Input.keysDown.Clear();
            Input.keysUp.Clear();
            Input.mouseDown = Input.mouseUp = false;
        }

        public void Wait(float seconds) {
            // The frame count is seconds divided by frame time, rounded: with a frame time of
            // 0.02, wait 1 runs 50 frames and wait 0.005 runs none. The loop stops early once a
            // quit is requested.
            for (int i = 0, n = Mathf.RoundToInt(seconds / EngineHost.FrameTime); i < n && !Quit; i++) Frame();
        }

        // Runs one command; false when it is not understood.
        public bool Run(string line) {
            // A null separator array splits on any whitespace, and empty entries are dropped, so
            // repeated spaces don't shift the arguments.
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # count as understood.
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            // Numbers are parsed with the invariant culture, so 0.5 reads the same on every
            // machine; a missing or malformed argument throws out of Run instead of returning
            // false.
            float Num(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            switch (w[0]) {
                case "wait": Wait(Num(1)); return true;
                // An optional third word picks the nth object of that name, truncated to an int.
                case "tap": return Pointer(w[1], true, true, w.Length > 2 ? (int)Num(2) : 0);
                case "press": return Pointer(w[1], true, false);
                case "release": return Pointer(w[1], false, true);
                case "key":
                    // Key names match case-insensitively. The key is held and down for one frame,
                    // then released with an up event on a second frame.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                    Input.keys.Add(key); Input.keysDown.Add(key);
                    Frame();
                    Input.keys.Remove(key); Input.keysUp.Add(key);
                    Frame();
                    return true;
                // Only the x axis is set, and it stays until the next tilt.
                case "tilt": Input.acceleration = new Vector3(Num(1), 0, 0); return true;
                case "swipe": Swipe(Num(1), Num(2)); return true;
                case "show": Show(); return true;
                case "quit": EngineHost.quitRequested = true; return true;
                case "look": RaceView.Print(output); return true;
            }
            output.WriteLine("unknown command: " + line);
            return false;
        }

        // The last active object so named (one that takes pointer events first), or the nth of them
        // in creation order when nth is given (1 = the first).
        GameObject Find(string name, int nth = 0) {
            // With nth, active objects of that name are counted in liveObjects order; an nth past
            // their number yields null, which Pointer reports as missing.
            if (nth > 0) return EngineHost.liveObjects.Where(g => g.name == name && g.activeInHierarchy).ElementAtOrDefault(nth - 1);
            // Without nth, the last active object carrying any event handler wins, so a button
            // beats a same-named label; failing that, the last active object of that name.
            return EngineHost.liveObjects.LastOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<IEventSystemHandler>() != null)
                ?? EngineHost.liveObjects.LastOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        // Pointer down and/or up (with a click when both) on the active object of that name; a held
        // object that has a touch region is also touched there.
        bool Pointer(string name, bool down, bool up, int nth = 0) {
            // A press always searches afresh; a release first takes the earliest held object of
            // that name, skipping destroyed ones through Unity's bool conversion, so it lets go of
            // what was pressed.
            GameObject go = down ? Find(name, nth) : held.FirstOrDefault(g => g && g.name == name) ?? Find(name);
            if (go == null) { output.WriteLine("no active object named " + name); return false; }
            var data = new PointerEventData(EventSystem.current) { pointerPress = go };
            if (down) {
                foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
                held.Add(go);
                Touches();
                // For a tap, one frame runs between down and up, so per-frame code sees the press.
                if (up) Frame();
            }
            if (up) {
                // The object leaves held and touches are rebuilt before the up handlers run; the
                // click follows only when the down happened in the same call.
                held.Remove(go);
                Touches();
                foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
                if (down) foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
                Frame();
            }
            return true;
        }

        void Touches() {
            // Rebuilt from scratch each time, fingerIds numbered from 0 in held order; a held
            // object with no ClickableRegion below it, active or not, gives no touch.
            Input.touches.Clear();
            foreach (GameObject g in held.Where(g => g)) {
                var region = g.GetComponentInChildren<Assets.Source.InputSystem.Components.ClickableRegion>(true);
                if (region == null) continue;
                var corners = new Vector3[4];
                ((RectTransform)region.transform).GetWorldCorners(corners);
                // Corners 0 and 2 are bottom-left and top-right, so their midpoint is the centre
                // of the region's rectangle.
                Input.touches.Add(new Touch { fingerId = Input.touches.Count, position = (corners[0] + corners[2]) / 2, phase = TouchPhase.Stationary });
            }
        }

        void Swipe(float dx, float dy) {
            // Width and height are halved as integers.
            Vector3 start = new Vector3(Screen.width / 2, Screen.height / 2);
            Input.mouseHeld = Input.mouseDown = true;
            Input.mousePosition = start;
            Frame();
            // Five move frames, each a fifth further: swipe 100 0 moves to 20, 40, 60, 80 and 100
            // pixels right of centre; with the press frame before and the release frame after,
            // seven frames in all.
            for (int i = 1; i <= 5; i++) {
                Input.mousePosition = start + new Vector3(dx, dy) * (i / 5f);
                Frame();
            }
            Input.mouseHeld = false;
            Input.mouseUp = true;
            Frame();
        }

        public void Show() {
            output.WriteLine("--- " + EngineHost.ActiveScene + " ---");
            // A snapshot, so objects created or destroyed during the listing don't disturb the
            // loop.
            foreach (GameObject go in EngineHost.liveObjects.Where(g => g.activeInHierarchy).ToList()) {
                string path = Kit.PathOf(go.transform);
                foreach (Component c in go.GetComponents<Component>()) {
                    // Sliders print value of max with up to two decimals, such as 0.5 of 1;
                    // disabled texts and images without a sprite are left out.
                    if (c is Text t && t.enabled) output.WriteLine(path + ": " + t.text);
                    else if (c is Slider s) output.WriteLine(path + ": " + s.value.ToString("0.##", CultureInfo.InvariantCulture) + " of " + s.maxValue.ToString("0.##", CultureInfo.InvariantCulture));
                    else if (c is Image img && img.enabled && img.sprite != null) output.WriteLine(path + ": [" + img.sprite.name + "]");
                    else if (c is Toggle tg) output.WriteLine(path + ": " + (tg.isOn ? "[x]" : "[ ]"));
                }
            }
            // Balances and the current car are printed only when their container instances exist.
            if (ProfileDataContainer.instance != null)
                output.WriteLine("cash " + ProfileDataContainer.instance.getUserCash() + ", diamonds " + ProfileDataContainer.instance.getUserDiamonds());
            var car = Assets.Source.DataControl.VehiclesData.CarsResourcesContainer.instance?.vehicleCreator;
            if (car != null)
                output.WriteLine("car " + car.bodyResourceName + ", " + car.wheelResourceName + ", " + car.paintResourceName + ", speed " + car.speed + ", handling " + car.handling + ", braking " + car.braking);
        }
    }
}
