// Stand-in for the Unity player on a phone (the host player): it runs frames and does the person's part,
// reading typed commands from standard input or a script file; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>Typed commands that plug-in stand-ins add (gestures, trackers), and the path lookup they share.</summary>
    public static partial class PlayerCommands
    {
        public static readonly Dictionary<string, Func<string[], bool>> Handlers = new Dictionary<string, Func<string[], bool>>();

        /// <summary>A hierarchy path from a root ("Canvas/Panel/Button") or an object's unique name; NAME#N in either
        /// names the Nth (from 1) of same-named siblings, or of the active objects so named.</summary>
        public static GameObject Resolve(string path)
        {
            var live = Engine.LiveObjects().Where(g => !g.m_isPrefab || g.transform.parent != null).Where(g => !IsPrefabChild(g)).ToList();
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var found = parts.Length == 0 ? null : Walk(live.Where(g => g.transform.parent == null).Select(g => g.transform), parts, 0);
            if (found != null) return found;
            var (only, nth) = Nth(path);
            if (nth > 0) return InHierarchyOrder(live).Where(g => g.name == only && g.activeInHierarchy).ElementAtOrDefault(nth - 1);
            var named = live.Where(g => g.name == path).ToList();
            var active = named.Where(g => g.activeInHierarchy).ToList();
            return active.Count == 1 ? active[0] : named.Count == 1 ? named[0] : null;
        }
        static GameObject Walk(IEnumerable<Transform> level, string[] parts, int i)
        {
            var (name, n) = Nth(parts[i]);
            var same = level.Where(t => t.gameObject.name == name).ToList();
            if (n > 0) same = same.Skip(n - 1).Take(1).ToList();
            foreach (var t in same)
            {
                var found = i == parts.Length - 1 ? t.gameObject : Walk(t.m_children, parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }
        static (string, int) Nth(string part)
        {
            int i = part.LastIndexOf('#');
            return i > 0 && int.TryParse(part.Substring(i + 1), out var n) ? (part.Substring(0, i), n) : (part, 0);
        }
        static IEnumerable<GameObject> InHierarchyOrder(List<GameObject> live)
        {
            var stack = new Stack<Transform>(live.Where(g => g.transform.parent == null).Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.m_children.Count - 1; i >= 0; i--) stack.Push(t.m_children[i]);
            }
        }
        static bool IsPrefabChild(GameObject g) { return g.transform.root.gameObject.m_isPrefab; }
    }

    public static class Player
    {
        /// <summary>Frames run after each command: a fifth of a second of game time.</summary>
        public const int FramesPerCommand = 10;

        /// <summary>Starts the game: [RuntimeInitializeOnLoadMethod] methods, then the first scene, then frames.</summary>
        public static void Start(string firstScene)
        {
            RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
            SceneManager.LoadScene(firstScene);
            Engine.Frame();
            RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
            Engine.RunFrames(FramesPerCommand);
        }

        static void RunInitializers(RuntimeInitializeLoadType when)
        {
            var entry = Assembly.GetEntryAssembly();
            if (entry != null) foreach (var r in entry.GetReferencedAssemblies()) Assembly.Load(r);
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine")))
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a != null && a.loadType == when && m.GetParameters().Length == 0) m.Invoke(null, null);
                    }
            }
        }

        /// <summary>Reads commands one a line until quit or the end of input.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!Application.isQuitting && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                try { Execute(line); }
                catch (Exception e) { Console.WriteLine("! " + e.Message); }
            }
        }

        /// <summary>Does one typed command, then lets the game run on for a few frames.</summary>
        public static void Execute(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            string cmd = parts[0].ToLowerInvariant(), rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (cmd)
            {
                case "click": Click(Find(rest)); break;
                case "type":
                    {
                        var (path, text) = SplitPath(rest);
                        var input = Find(path).GetComponent<InputField>() ?? throw new Exception(path + " has no InputField");
                        input.text = text;
                        input.onEndEdit.Invoke(text);
                        break;
                    }
                case "key":
                    if (rest.ToLowerInvariant() != "escape") throw new Exception("only 'key escape' is known");
                    Input.PressKey(KeyCode.Escape);
                    break;
                case "send":
                    {
                        var p = rest.Split(new[] { ' ' }, 3);
                        var go = GameObject.Find(p[0]) ?? PlayerCommands.Resolve(p[0]) ?? throw new Exception("no object " + p[0]);
                        if (p[1] == "receivemessage") lock (AndroidJavaObject.WebMessages) AndroidJavaObject.WebMessages.Enqueue(p.Length > 2 ? p[2] : "");
                        go.SendMessage(p[1], p.Length > 2 ? p[2] : "");
                        break;
                    }
                case "wait":
                    {
                        // the person waits: the phone's own threads (a download queue) get that time too
                        float start = Time.realtimeSinceStartup, end = start + float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture);
                        var clock = System.Diagnostics.Stopwatch.StartNew();
                        while (Time.realtimeSinceStartup < end && !Application.isQuitting)
                        {
                            Engine.Frame();
                            int ahead = (int)((Time.realtimeSinceStartup - start - clock.Elapsed.TotalSeconds) * 1000);
                            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
                        }
                        return;
                    }
                case "press":
                    {
                        // a long press: pointer down, held for SECONDS, then up (and the click a release makes)
                        var (path, seconds) = SplitPath(rest);
                        var go = Find(path);
                        var data = new PointerEventData(EventSystem.current) { pointerPress = go };
                        foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
                        float end = Time.realtimeSinceStartup + float.Parse(seconds, System.Globalization.CultureInfo.InvariantCulture);
                        while (Time.realtimeSinceStartup < end && !Application.isQuitting) Engine.Frame();
                        foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
                        foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
                        break;
                    }
                case "touch":
                    {
                        // one finger moved across the screen by DX DY for a frame: the touch and the Mouse X/Y axes
                        var d = rest.Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                        Input.SetTouches(new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(d[0], d[1]), tapCount = 1 } });
                        Input.SetAxes(d[0], d[1]);
                        Engine.Frame();
                        Input.SetTouches(new Touch[0]);
                        Input.SetAxes(0, 0);
                        break;
                    }
                case "network": Environment.SetEnvironmentVariable("ELRANIX_NETWORK", rest); break; // the phone's connection changes: wifi, mobile or none
                case "scene": SceneManager.LoadScene(rest); break;
                case "dump": Console.Write(Dump(rest == "" ? null : Find(rest))); return;
                case "quit": Application.Quit(); return;
                default:
                    if (!PlayerCommands.Handlers.TryGetValue(cmd, out var handler)) throw new Exception("unknown command " + cmd);
                    handler(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    break;
            }
            Engine.RunFrames(FramesPerCommand);
        }

        static (string, string) SplitPath(string rest)
        {
            // the path is the longest prefix that names an object; the rest is the text
            var words = rest.Split(' ');
            for (int n = words.Length; n > 0; n--)
            {
                var path = string.Join(" ", words.Take(n));
                if (PlayerCommands.Resolve(path) != null) return (path, string.Join(" ", words.Skip(n)));
            }
            throw new Exception("no object in '" + rest + "'");
        }

        static GameObject Find(string path) { return PlayerCommands.Resolve(path) ?? throw new Exception("no object " + path); }

        /// <summary>
        /// Unlike Unity's EventSystem, which raycasts to find what lies under the pointer and
        /// passes a click up to the nearest parent that handles it, this click goes only to the
        /// named object's own components, and nothing covering the object can stop it.
        /// </summary>
        public static void Click(GameObject go)
        {
            if (!go.activeInHierarchy) throw new Exception(go.name + " is not active");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) { if (toggle.interactable) toggle.isOn = !toggle.isOn; return; }
            var button = go.GetComponent<Button>();
            if (button != null) { if (button.interactable) button.onClick.Invoke(); return; }
            var data = new PointerEventData(EventSystem.current) { pointerPress = go };
            var handlers = go.GetComponents<IPointerClickHandler>();
            if (handlers.Length == 0) throw new Exception(go.name + " takes no click");
            foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (var h in handlers) h.OnPointerClick(data);
        }

        /// <summary>The active hierarchy: names, texts, input texts, toggles and sprite names.</summary>
        public static string Dump(GameObject from = null)
        {
            var sb = new StringBuilder();
            var roots = from != null ? new[] { from } : Engine.LiveObjects().Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray();
            foreach (var r in roots) Dump(r, 0, sb);
            return sb.ToString();
        }

        static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            var input = go.GetComponent<InputField>();
            if (input != null) sb.Append(" [input: \"").Append(input.text).Append("\"]");
            else { var text = go.GetComponent<Text>(); if (text != null) sb.Append(" \"").Append(text.text).Append('"'); }
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? " [x]" : " [ ]");
            var image = go.GetComponent<Image>();
            if (image != null && image.sprite != null) sb.Append(" <").Append(image.sprite.name).Append('>');
            // a 3D object away from its origin shows where it stands, and how it is turned
            Vector3 p = go.transform.localPosition, e = go.transform.localRotation.eulerAngles;
            if (!(go.transform is RectTransform))
            {
                if (p != Vector3.zero) sb.Append(FormattableString.Invariant($" (at {p.x:0.##},{p.y:0.##},{p.z:0.##})"));
                if (e != Vector3.zero) sb.Append(FormattableString.Invariant($" (turned {e.x:0.#},{e.y:0.#},{e.z:0.#})"));
            }
            sb.Append('\n');
            if (input != null) return;
            foreach (Transform child in go.transform) Dump(child.gameObject, depth + 1, sb);
        }
    }
}
