// The host's commands: what the engine, the player's taps and the phone would have done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using AppAdvisory.Ads;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Keeps the output writer and two pointer states, hovered and pressed, from one command to the
    /// next. Find and Path are static and are also used by the scene builders.
    /// </summary>
    public class Game
    {
        readonly TextWriter output;

        /// <summary>A fresh start of the game with the save in that file: the scenes registered, _MainMenu loaded.</summary>
        public Game(string prefsFile, TextWriter output, int screenWidth = 1080, int screenHeight = 1920)
        {
            this.output = output;
            UnityEngine.Screen.width = screenWidth;
            UnityEngine.Screen.height = screenHeight;
            // Debug lines go to the same writer, mixed in with the command echoes.
            Debug.output = line => output.WriteLine(line);
            Engine.Reset();
            // Resets the game's statics first, so any statics the following lines set keep those
            // values.
            ResetStatics(typeof(Cup).Assembly);
            AdsManager.ready = AdsManager.rewardedWatched = Advertisement.ready = true;
            Advertisement.result = ShowResult.Finished;
            // A fixed seed, so the same script replays the same random values.
            UnityEngine.Random.InitState(1);
            // The save file is opened before any scene loads, so the first scene can read it.
            PlayerPrefs.Open(prefsFile);
            Scenes.RegisterAll();
            SceneManager.LoadNow("_MainMenu");
        }

        // The game's static fields start from their defaults, as in a new process.
        static void ResetStatics(Assembly assembly)
        {
            // Open generic type definitions are skipped because their static fields cannot be set
            // through reflection without type arguments.
            foreach (Type t in assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            // Both sound flags are switched back on after the reset, which would have left them
            // false.
            SoundMaster.bgmOn = SoundMaster.sfxOn = true;
        }

        /// <summary>Runs one command line.</summary>
        public void Run(string line)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo.
            if (line.Length == 0 || line.StartsWith("#")) return;
            output.WriteLine("> " + line);
            // A null separator splits on any whitespace and drops empty entries, so "wait   1.5"
            // gives ["wait", "1.5"].
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Execute(w);
            }
            catch (Exception e)
            {
                // Any exception, such as a missing argument word or a number that does not parse,
                // is printed, and the script goes on with the next line.
                output.WriteLine("Exception: " + e);
            }
        }

        void Execute(string[] w)
        {
            // The first word selects the command. Most commands act, then call Engine.Step once,
            // so the game reacts before the next line runs.
            switch (w[0])
            {
                case "load": SceneManager.LoadNow(w[1]); break;
                case "wait": Engine.Run(Float(w[1])); break;
                case "send": Send(w); break;
                case "click": Click(w[1]); break;
                case "mouse": Mouse(w[1], Float(w[2]), Float(w[3])); break;
                // The key name is parsed without regard to case, so "space" and "Space" name the
                // same KeyCode.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Step(); break;
                case "tilt": Input.acceleration = new Vector3(Float(w[1]), Float(w[2]), 0); Engine.Step(); break;
                case "swipe": Swipe(Float(w[1])); break;
                // The contact phase defaults to "enter" when no fourth word is given.
                case "contact": Contact(w[1], w[2], w.Length > 3 ? w[3] : "enter"); break;
                case "ads": Ads(w[1]); break;
                // Only the exact word "on" sends true; any other word sends false.
                case "pause": Engine.Broadcast("OnApplicationPause", w[1] == "on"); Engine.Step(); break;
                case "screen": Screen(); break;
                case "show": Show(w[1]); break;
                // Prints each stored key with its value minus the first two characters.
                case "prefs": foreach (KeyValuePair<string, string> kv in PlayerPrefs.All()) output.WriteLine(kv.Key + " = " + kv.Value.Substring(2)); break;
                default: output.WriteLine("unknown command " + w[0]); break;
            }
        }

        /// <summary>
        /// Parsed with the invariant culture, so "1.5" reads the same under any locale.
        /// </summary>
        static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>An object by its path in the scene (Root/Child), inactive objects too (active ones first); PATH#N is the Nth such object (the food clones share a name).</summary>
        public static GameObject Find(string path)
        {
            // For "Food/Sugar#3", n becomes 3 and the search path becomes "Food/Sugar".
            int n = 1, hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n)) path = path.Substring(0, hash);
            // Splits only at the first slash: the root name, then the rest, which is handed to
            // Transform.Find.
            string[] parts = path.Split(new[] { '/' }, 2);
            // OrderBy is stable and sorts false before true, so objects active in the hierarchy
            // are counted before inactive ones.
            foreach (GameObject go in Engine.Objects().OrderBy(g => !g.activeInHierarchy))
            {
                if (go.transform.parent != null || go.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                // The count runs across all matching roots. If two roots are named "Sugar", then
                // "Sugar#2" returns the second one in this order.
                if (t != null && --n == 0) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Prints "no object" and returns null; each caller then returns without stepping the
        /// engine.
        /// </summary>
        GameObject Need(string path)
        {
            GameObject go = Find(path);
            if (go == null) output.WriteLine("no object " + path);
            return go;
        }

        /// <summary>
        /// Syntax is send PATH METHOD [words]. The words from the fourth onward are joined with
        /// spaces and converted to the parameter type of the matching method. Booleans are true
        /// only for "true" or "1"; paths are resolved with Find. With no words, the message carries
        /// null.
        /// </summary>
        void Send(string[] w)
        {
            GameObject go = Need(w[1]);
            if (go == null) return;
            object arg = null;
            if (w.Length > 3)
            {
                string text = string.Join(" ", w.Skip(3));
                Type type = ParameterType(go, w[2]);
                // When no method matches (type is null), the raw text is passed as a string.
                if (type == null || type == typeof(string) || type == typeof(object)) arg = text;
                else if (type == typeof(bool)) arg = text == "true" || text == "1";
                else if (type.IsEnum) arg = Enum.Parse(type, text, true);
                else if (type == typeof(GameObject)) arg = Find(text);
                else if (type == typeof(Transform)) arg = Find(text) != null ? Find(text).transform : null;
                else arg = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            go.SendMessage(w[2], arg, SendMessageOptions.RequireReceiver);
            Engine.Step();
        }

        /// <summary>
        /// Checks each MonoBehaviour and its base classes up to MonoBehaviour. The first method
        /// with that name and exactly one parameter decides the type; later overloads are not
        /// considered.
        /// </summary>
        static Type ParameterType(GameObject go, string method)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == method && m.GetParameters().Length == 1) return m.GetParameters()[0].ParameterType;
            return null;
        }

        /// <summary>
        /// The object that last got OnMouseEnter. Click and Mouse both move it, so hover state
        /// carries over between commands.
        /// </summary>
        GameObject hovered;

        // The pointer moving onto another object: OnMouseExit and OnMouseEnter.
        void Hover(GameObject go)
        {
            // Hovering the same object again sends neither message.
            if (go == hovered) return;
            Engine.Send(hovered, "OnMouseExit");
            hovered = go;
            Engine.Send(go, "OnMouseEnter");
        }

        /// <summary>
        /// A full tap in this order: OnMouseDown and OnPress(true), a step, then OnMouseUp,
        /// OnPress(false) and OnClick, then another step. The game therefore sees the press one
        /// frame before the release.
        /// </summary>
        void Click(string path)
        {
            GameObject go = Need(path);
            if (go == null) return;
            Hover(go);
            Engine.Send(go, "OnMouseDown");
            Engine.Send(go, "OnPress", true);
            Engine.Step();
            Engine.Send(go, "OnMouseUp");
            Engine.Send(go, "OnPress", false);
            Engine.Send(go, "OnClick");
            Engine.Step();
        }

        /// <summary>
        /// The object under the pointer at "mouse down". Later drags and the release go to it,
        /// whatever is under the pointer by then, until "up" clears it.
        /// </summary>
        GameObject pressed;

        // The pointer, and the engine's mouse messages to the collider under it.
        void Mouse(string what, float x, float y)
        {
            Vector3 p = new Vector3(x, y, 0);
            if (what == "down")
            {
                Input.SetMouseButton(0, true, p);
                pressed = Under(p);
                Hover(pressed);
                Engine.Send(pressed, "OnMouseDown");
            }
            else if (what == "up")
            {
                Input.SetMouseButton(0, false, p);
                Engine.Send(pressed, "OnMouseUp");
                pressed = null;
            }
            else
            {
                // A move only updates the pointer position. OnMouseDrag goes to pressed, which is
                // null when no button is down.
                Input.mousePosition = p;
                Engine.Send(pressed, "OnMouseDrag");
            }
            Engine.Step();
        }

        /// <summary>The nearest object whose box or circle collider holds the screen point.</summary>
        static GameObject Under(Vector3 screen)
        {
            // Returns null when there is no main camera.
            Camera cam = Camera.main;
            if (cam == null) return null;
            Vector3 p = cam.ScreenToWorldPoint(screen);
            GameObject best = null;
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                Vector3 c = go.transform.position, s = go.transform.lossyScale;
                bool hit = false;
                BoxCollider box = go.GetComponent<BoxCollider>();
                BoxCollider2D box2 = go.GetComponent<BoxCollider2D>();
                CircleCollider2D circle = go.GetComponent<CircleCollider2D>();
                // Only the first enabled collider, checked in the order BoxCollider,
                // BoxCollider2D, CircleCollider2D, is tested, using position and lossyScale only.
                // A box of size 2 at scale 3 centred on the object covers x within ±3 of it.
                if (box != null && box.enabled)
                    hit = Mathf.Abs(p.x - c.x - box.center.x * s.x) <= Mathf.Abs(box.size.x * s.x) / 2 && Mathf.Abs(p.y - c.y - box.center.y * s.y) <= Mathf.Abs(box.size.y * s.y) / 2;
                else if (box2 != null && box2.enabled)
                    hit = Mathf.Abs(p.x - c.x - box2.offset.x * s.x) <= Mathf.Abs(box2.size.x * s.x) / 2 && Mathf.Abs(p.y - c.y - box2.offset.y * s.y) <= Mathf.Abs(box2.size.y * s.y) / 2;
                else if (circle != null && circle.enabled)
                    hit = Vector2.Distance(p, c) <= circle.radius * Mathf.Abs(s.x);
                // The hit with the lowest z wins; on equal z the object found later wins, because
                // the test is <=.
                if (hit && (best == null || c.z <= best.transform.position.z)) best = go;
            }
            return best;
        }

        static void Swipe(float dx)
        {
            // Starts at the screen centre: on 1080 by 1920 with dx 300, the touch moves from (540,
            // 960) to (840, 960).
            Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            Input.AddTouch(new Touch { position = start, phase = TouchPhase.Began });
            Engine.Step();
            Input.AddTouch(new Touch { position = start + new Vector2(dx, 0), deltaPosition = new Vector2(dx, 0), phase = TouchPhase.Moved });
            Engine.Step();
            Input.AddTouch(new Touch { position = start + new Vector2(dx, 0), deltaPosition = new Vector2(dx, 0), phase = TouchPhase.Ended });
            // Began, Moved and Ended are each followed by a step, so each touch phase lands in its
            // own frame.
            Engine.Step();
        }

        void Contact(string pathA, string pathB, string phase)
        {
            GameObject a = Need(pathA), b = Need(pathB);
            if (a == null || b == null) return;
            // Only enabled colliders touch; an object can carry a trigger and a solid one (the food does).
            Collider2D[] ca = a.GetComponents<Collider2D>().Where(c => c.enabled).ToArray(), cb = b.GetComponents<Collider2D>().Where(c => c.enabled).ToArray();
            if (ca.Length == 0 || cb.Length == 0)
            {
                output.WriteLine("no enabled 2D collider on " + (ca.Length == 0 ? pathA : pathB));
                return;
            }
            // "stay" maps to Stay2D, "exit" to Exit2D, and any other word to Enter2D.
            string suffix = phase == "stay" ? "Stay2D" : phase == "exit" ? "Exit2D" : "Enter2D";
            // If either side has a trigger, each object gets the other's first enabled collider,
            // which may be its solid one.
            if (ca.Concat(cb).Any(c => c.isTrigger))
            {
                Engine.Send(a, "OnTrigger" + suffix, cb[0]);
                Engine.Send(b, "OnTrigger" + suffix, ca[0]);
            }
            Collider2D sa = ca.FirstOrDefault(c => !c.isTrigger), sb = cb.FirstOrDefault(c => !c.isTrigger);
            // Collision messages go out only when both sides have a non-trigger collider, so one
            // contact can send both kinds. Each Collision2D names the other side's collider as
            // collider and the receiver's own as otherCollider.
            if (sa != null && sb != null)
            {
                Engine.Send(a, "OnCollision" + suffix, new Collision2D { collider = sb, otherCollider = sa });
                Engine.Send(b, "OnCollision" + suffix, new Collision2D { collider = sa, otherCollider = sb });
            }
            Engine.Step();
        }

        static void Ads(string what)
        {
            // Only "notready" makes ads unavailable, and only "ready" marks the reward as watched.
            // "ads fail" leaves ads ready, the reward unwatched, and the result Failed.
            AdsManager.ready = Advertisement.ready = what != "notready";
            AdsManager.rewardedWatched = what == "ready";
            Advertisement.result = what == "skip" ? ShowResult.Skipped : what == "fail" ? ShowResult.Failed : ShowResult.Finished;
        }

        /// <summary>
        /// Lists the non-empty text of every enabled UILabel, UI Text or TextMeshPro on an active
        /// object, in Engine.Objects order.
        /// </summary>
        void Screen()
        {
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.GetComponents<Component>())
                {
                    string text = c is UILabel ? ((UILabel)c).text : c is UnityEngine.UI.Text ? ((UnityEngine.UI.Text)c).text : c is TMPro.TextMeshPro ? ((TMPro.TextMeshPro)c).text : null;
                    if (!string.IsNullOrEmpty(text) && ((Behaviour)c).enabled) output.WriteLine(Path(go) + ": " + text);
                }
            }
        }

        /// <summary>
        /// Builds root/.../name, the form Find accepts; objects with the same name share a path,
        /// which is what #N tells apart.
        /// </summary>
        public static string Path(GameObject go)
        {
            string p = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
            return p;
        }

        void Show(string path)
        {
            GameObject go = Need(path);
            if (go == null) return;
            Transform t = go.transform;
            // Shows world position, the z angle to one decimal, and local scale.
            output.WriteLine(Path(go) + (go.activeSelf ? "" : " (inactive)") + " tag " + go.tag + " at " + t.position + " turned " + t.eulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture) + " scale " + t.localScale);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Transform) continue;
                output.WriteLine("  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : ""));
                // Public instance fields include inherited ones. Properties are limited to those
                // declared on the component's own class, readable, without index parameters and
                // not of a UnityEngine.Object type.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    output.WriteLine("    " + f.Name + " = " + Text(f.GetValue(c)));
                foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (p.CanRead && p.GetIndexParameters().Length == 0 && !typeof(Object).IsAssignableFrom(p.PropertyType))
                        output.WriteLine("    " + p.Name + " = " + Text(p.GetValue(c)));
            }
        }

        static string Text(object v)
        {
            // A UnityEngine.Object that compares equal to null prints as "null".
            if (v == null || (v is Object && (Object)v == null)) return "null";
            if (v is GameObject) return Path((GameObject)v);
            if (v is Component) return Path(((Component)v).gameObject) + " (" + v.GetType().Name + ")";
            if (v is Object) return ((Object)v).name;
            // Strings are checked before IEnumerable so they print quoted rather than as a list of
            // characters.
            if (v is string) return "\"" + v + "\"";
            if (v is IEnumerable)
            {
                List<string> items = new List<string>();
                // Elements are formatted recursively, so nested arrays print as nested brackets.
                foreach (object o in (IEnumerable)v) items.Add(Text(o));
                return "[" + string.Join(", ", items) + "]";
            }
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}
