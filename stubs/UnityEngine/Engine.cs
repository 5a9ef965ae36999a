// Plain stand-in for the engine: the frame loop, time, input, screen, levels, saved settings and
// the ray and trigger checks. Engine is what the start and the tests drive it with: register a
// builder per level, load a level, run frames, set the mouse and keys, and print what is on screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Behaviour> behaviours = new();
        internal static readonly List<Routine> routines = new();
        internal static readonly List<(Object obj, float at)> destroying = new();
        internal static readonly List<string> gui = new(), log = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static readonly Dictionary<int, Action> levels = new();
        internal static int levelToLoad = -1;
        public static Vector3 mouse;
        public static bool button;
        internal static bool lastButton;
        public static readonly HashSet<KeyCode> keys = new();
        internal static HashSet<KeyCode> lastKeys = new();
        public static bool quit { get; internal set; }
        public static int errors { get; private set; }

        internal class Routine { public Component owner; public IEnumerator body; public bool endOfFrame; }

        public static void Register(int level, Action build) => levels[level] = build;

        // Back to a fresh start: no objects, time 0, nothing pressed, the same random sequence.
        public static void Reset()
        {
            Load(-1);
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Screen.fullScreen = button = lastButton = quit = false;
            keys.Clear();
            lastKeys.Clear();
            log.Clear();
            errors = 0;
            Random.generator = new System.Random(1);
        }

        // Every object goes, then the level's builder makes the new ones.
        public static void Load(int level)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) g.Kill();
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            destroying.Clear();
            Physics.touching.Clear();
            levelToLoad = -1;
            if (level < 0) return;
            Application.loadedLevel = level;
            levels[level]();
        }

        public static bool Frame()
        {
            // deltaTime is a fixed 0.02 s times timeScale in this stub, whereas Unity measures the
            // real time of each frame.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            for (int i = 0; i < behaviours.Count; i++)
                if (!behaviours[i].started && behaviours[i].Running) { behaviours[i].started = true; Send(behaviours[i], "Start"); }
            ResumeAll(false);
            Broadcast("Update");
            // Triggers are checked once a frame, after Update, in this stub; Unity sends trigger
            // messages from its physics step, which runs before Update.
            Physics.Triggers();
            gui.Clear();
            // OnGUI is called once a frame in this stub, unlike Unity, which calls it once per GUI
            // event, often several times a frame.
            Broadcast("OnGUI");
            ResumeAll(true);
            var due = destroying.FindAll(d => d.at <= Time.time);
            destroying.RemoveAll(d => d.at <= Time.time);
            foreach (var (obj, _) in due) if (obj is GameObject g && g) g.Kill(); else obj.destroyed = true;
            behaviours.RemoveAll(b => !b);
            lastButton = button;
            lastKeys = new HashSet<KeyCode>(keys);
            if (levelToLoad >= 0) Load(levelToLoad);
            return !quit;
        }

        public static bool Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++) if (!Frame()) return false;
            return !quit;
        }

        // The left button goes down at a screen pixel (origin bottom left) for one frame, up the next.
        public static bool Click(float x, float y)
        {
            mouse = new Vector3(x, y, 0);
            button = true;
            bool going = Frame();
            button = false;
            return going && Frame();
        }

        // The keys are held for one frame and released the next.
        public static bool Press(params KeyCode[] held)
        {
            keys.UnionWith(held);
            bool going = Frame();
            keys.Clear();
            return going && Frame();
        }

        internal static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToList()) if (b.started && b.Running) Send(b, message);
        }

        // Calls the named method if the behaviour has one; an IEnumerator it returns runs as a coroutine.
        internal static void Send(Component target, string message, object value = null)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null) return;
            try
            {
                var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine) Resume(new Routine { owner = target, body = routine });
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Resume(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext()) return;
                routine.endOfFrame = routine.body.Current is WaitForEndOfFrame;
                routines.Add(routine);
            }
            catch (Exception e) { Report(e); }
        }

        static void ResumeAll(bool endOfFrame)
        {
            foreach (var r in routines.Where(r => r.endOfFrame == endOfFrame).ToList())
                if (routines.Remove(r)) Resume(r);
        }

        static void Report(Exception e)
        {
            errors++;
            Console.Error.WriteLine(e);
        }

        internal static void Log(string line) => log.Add(line);
        internal static string Pixel(Vector3 world)
        {
            var p = Camera.main.WorldToScreenPoint(world);
            return $"({Mathf.RoundToInt(p.x)}, {Mathf.RoundToInt(p.y)})";
        }

        static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

        // What is on screen: the state line, what is seen, the GUI drawn, and what happened since the last print.
        public static string Show()
        {
            var text = new StringBuilder(FormattableString.Invariant($"time {Time.time:0.00} timeScale {Time.timeScale:0.##} level {Application.loadedLevel} fullScreen {Screen.fullScreen}\n"));
            foreach (var g in objects.Where(g => g.activeInHierarchy))
                foreach (var c in g.components)
                {
                    if (c is AudioSource a && a.isPlaying && a.enabled) text.Append($"music {a.clip.name} {(a.mute ? "muted" : "playing")}\n");
                    if (c is GUITexture t && t.enabled) text.Append(FormattableString.Invariant($"{Path(g)} {t.texture.name} alpha {t.color.a:0.00}\n"));
                    if (c is Renderer r && r.enabled)
                    {
                        var mesh = (TextMesh)g.GetComponent(typeof(TextMesh));
                        text.Append($"{Path(g)} {Pixel(g.transform.position)} {(mesh ? "\"" + mesh.text + "\"" : r.material?.mainTexture?.name)}\n");
                    }
                }
            foreach (var line in gui.Concat(log)) text.Append(line + "\n");
            log.Clear();
            return text.ToString();
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
        public static bool fullScreen;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mouse;
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key) && !Engine.lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.lastKeys.Contains(key) && !Engine.keys.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && Engine.button;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.lastButton && !Engine.button;
        /// <summary>
        /// Only "Fire1" answers here, and only to the left mouse button, unlike Unity, which reads
        /// any button name set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && Engine.button && !Engine.lastButton;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.levelToLoad = index;
        /// <summary>
        /// OpenURL only logs the address in this stub, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("url " + url);

        public static void Quit()
        {
            if (Engine.quit) return;
            Engine.Broadcast("OnApplicationQuit");
            Engine.quit = true;
        }
    }

    // Ints kept in a plain text file, key=value a line, so that they outlive the program. The file
    // is PLAYERPREFS_FILE, else playerprefs.txt in the working folder.
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values;

        public static void Open(string file)
        {
            path = file;
            values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
        }

        static Dictionary<string, int> Values
        {
            get { if (values == null) Open(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"); return values; }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// Each SetInt rewrites the whole file at once in this stub, while Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new();

        static List<Collider> Colliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        // The nearest enabled collider on an active object along the ray.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (var c in Colliders())
            {
                float d = c.Hit(ray);
                if (d >= 0 && d <= maxDistance) { maxDistance = d; hitInfo.collider = c; hitInfo.point = ray.origin + ray.direction * d; }
            }
            return hitInfo.collider != null;
        }

        // OnTriggerEnter goes to both objects when two colliders, one a trigger, start to overlap.
        internal static void Triggers()
        {
            // Unlike Unity, no Rigidbody is needed here: any newly overlapping pair with at least
            // one trigger gets OnTriggerEnter, and OnTriggerStay and OnTriggerExit are never sent.
            var all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j]) && now.Add((all[i], all[j])) && !touching.Contains((all[i], all[j])))
                    {
                        all[i].SendMessage("OnTriggerEnter", all[j], SendMessageOptions.DontRequireReceiver);
                        all[j].SendMessage("OnTriggerEnter", all[i], SendMessageOptions.DontRequireReceiver);
                    }
            touching = now;
        }
    }
}
