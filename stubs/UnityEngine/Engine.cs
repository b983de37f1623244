// Stand-in for Unity's player loop (stand-in extra): the frame, the typed commands and the text picture of the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        // Every line the game prints goes here.
        public static TextWriter Output = Console.Out;

        internal const float Epsilon = 1e-4f;
        internal static int s_Frame;
        internal static bool s_Deferring;    // a scene builder is running: Awake/OnEnable wait until it returns
        internal static bool s_Quit;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();        // creation order
        internal static readonly List<Component> s_Components = new List<Component>();       // creation order
        internal static readonly List<Component> s_PendingStart = new List<Component>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Timed> s_Invokes = new List<Timed>();
        internal static readonly List<Timed> s_After = new List<Timed>();

        internal sealed class Timed
        {
            internal readonly float due;
            internal readonly Object owner;
            internal readonly Action action;

            internal Timed(float due, Object owner, Action action)
            {
                this.due = due;
                this.owner = owner;
                this.action = action;
            }
        }

        // Runs action after `seconds` of game time, skipped if owner has been destroyed by then.
        public static void After(float seconds, Object owner, Action action)
        {
            s_After.Add(new Timed(Time.time + seconds, owner, action));
        }

        // Destroys every object at once (kept ones too) and forgets scenes, handlers, assets, input and pending work.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null) Object.DestroyNow(go);
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_After.Clear();
            s_Frame = 0;
            s_Deferring = false;
            s_Quit = false;
            SceneManager.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
        }

        // Loads startScene (null: build index 0), runs one frame, then executes each input line until
        // the end of input or Application.Quit.
        public static void Run(TextReader input, string startScene)
        {
            int index = startScene == null ? 0 : SceneManager.IndexOf(startScene);
            if (index < 0)
            {
                Debug.LogError("Scene '" + startScene + "' is not in the build list");
                return;
            }
            s_Quit = false;
            LoadScene(index);
            Frame();
            string line;
            while (!s_Quit && (line = input.ReadLine()) != null) Execute(line);
        }

        // ---- The frame ----

        public static void Frame()
        {
            RunFrame(null);
        }

        // Input, Start, Update, Invoke, coroutines, After actions, then Destroy and a scene load.
        static void RunFrame(Action input)
        {
            if (input != null) Guard(input);
            LifeCycle.RunStarts();
            LifeCycle.RunUpdates();
            RunDue(s_Invokes);
            Coroutines.Tick();
            RunDue(s_After);
            DestroyPending();
            if (SceneManager.LoadPending()) DestroyPending();
            Input.NextFrame();
            // Game time is s_Frame / 30 and moves only here, one frame per call, so time passes
            // only while commands run, unlike Unity's player loop, which keeps running on real
            // time.
            s_Frame++;
        }

        static void LoadScene(int index)
        {
            SceneManager.LoadNow(index);
            DestroyPending();
        }

        static void RunDue(List<Timed> list)
        {
            foreach (Timed t in list.ToArray())
            {
                if (t.due > Time.time + Epsilon) continue;
                list.Remove(t);
                if ((object)t.owner != null && t.owner.m_Destroyed) continue;
                Guard(t.action);
            }
        }

        static void DestroyPending()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in batch) Object.DestroyNow(obj);
            }
            Compact();
        }

        internal static void Compact()
        {
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // One line: "Exception: <type>: <message> at <Type.Method>" (the first frame outside the .NET library).
        internal static void Report(Exception e)
        {
            // Unity logs an uncaught exception with its whole stack trace; here it is cut to one
            // line, and a TargetInvocationException is first unwrapped so that the inner exception
            // is named.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            StackFrame[] frames = new StackTrace(e, false).GetFrames();
            MethodBase where = frames.Select(f => f.GetMethod()).FirstOrDefault(m => m != null && !(m.DeclaringType?.Namespace ?? "").StartsWith("System"))
                ?? frames.Select(f => f.GetMethod()).FirstOrDefault();
            Output.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " at " + Describe(where));
        }

        // Iterators and lambdas by the method that holds them: "RandomGrid.Setup", not "<Setup>d__12.MoveNext".
        static string Describe(MethodBase method)
        {
            if (method == null) return "?";
            string name = method.Name;
            Type type = method.DeclaringType;
            while (type != null && type.Name.StartsWith("<"))
            {
                if (name == "MoveNext") name = type.Name;
                type = type.DeclaringType;
            }
            if (name.StartsWith("<")) name = name.Substring(1, name.IndexOf('>') - 1);
            return (type == null ? "" : type.Name + ".") + name;
        }

        // ---- Commands ----

        // Echoes "> line", runs the command; every command is followed by at least one frame.
        public static void Execute(string line)
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#")) return;
            Output.WriteLine("> " + text);
            int space = text.IndexOf(' ');
            string command = space < 0 ? text : text.Substring(0, space);
            string rest = space < 0 ? "" : text.Substring(space + 1).Trim();
            switch (command)
            {
                case "click":
                    Click(rest);
                    break;
                case "key":
                    if (rest.Length > 0 && char.IsLetter(rest[0]) && Enum.TryParse(rest, true, out KeyCode key)) Input.s_Keys.Add(key);
                    else Output.WriteLine("Unknown key " + rest);
                    Frame();
                    break;
                case "drag":
                    Drag(rest);
                    break;
                case "wait":
                    float seconds;
                    float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
                    int frames = Math.Max(1, (int)Math.Round(seconds * 30f, MidpointRounding.AwayFromZero));
                    for (int i = 0; i < frames && !s_Quit; i++) Frame();
                    break;
                case "screen":
                    Output.WriteLine(DescribeScreen());
                    Frame();
                    break;
                default:
                    Output.WriteLine("Unknown command " + command);
                    Frame();
                    break;
            }
        }

        // OnDown and OnUp messages, then the Button's onClick if the Button is enabled.
        static void Click(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Output.WriteLine("No active object " + name);
                Frame();
                return;
            }
            RunFrame(() =>
            {
                go.SendMessageIfAny("OnDown", null);
                go.SendMessageIfAny("OnUp", null);
                Button button = go.GetComponent<Button>();
                // Only enabled is checked here; Unity's Button also ignores a press when it is not
                // interactable.
                if (button != null && button.enabled) Guard(() => button.onClick.Invoke());
            });
        }

        // World points: down at the first, moves of at most 0.1 a frame through the others, up at the last.
        static void Drag(string args)
        {
            string[] parts = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float[] v = new float[parts.Length];
            bool ok = parts.Length >= 2 && parts.Length % 2 == 0;
            for (int i = 0; i < parts.Length && ok; i++) ok = float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
            if (!ok)
            {
                Output.WriteLine("Usage: drag X1 Y1 X2 Y2 ...");
                Frame();
                return;
            }
            Vector3 from = new Vector3(v[0], v[1], 0f);
            SetMouse(from);
            Input.s_MouseDown = Input.s_MouseHeld = true;
            Frame();
            for (int i = 2; i < v.Length && !s_Quit; i += 2)
            {
                Vector3 to = new Vector3(v[i], v[i + 1], 0f);
                float dx = to.x - from.x, dy = to.y - from.y;
                int steps = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy) / 0.1 - Epsilon));
                for (int s = 1; s <= steps && !s_Quit; s++)
                {
                    SetMouse(new Vector3(from.x + dx * s / steps, from.y + dy * s / steps, 0f));
                    Input.s_MouseHeld = true;
                    Frame();
                }
                from = to;
            }
            if (s_Quit) return;
            SetMouse(from);
            Input.s_MouseUp = true;
            Frame();
        }

        static void SetMouse(Vector3 world)
        {
            Camera cam = Camera.main;
            Input.s_MousePosition = cam != null ? cam.WorldToScreenPoint(world) : world;
        }

        // ---- The screen as text ----

        static readonly Regex s_Hidden = new Regex("<color=#[0-9a-fA-F]{6}00>.*?</color>", RegexOptions.Singleline);
        static readonly Regex s_Tags = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        // What Camera.main sees (4 columns, 2 rows a world unit; a cell holds [x, x+0.25) x [y, y+0.5)),
        // then each active UI Text, Image with a sprite, and Button, in hierarchy order.
        public static string DescribeScreen()
        {
            StringBuilder sb = new StringBuilder();
            Camera cam = Camera.main;
            if (cam == null) sb.AppendLine("No main camera");
            else DrawPicture(cam, sb);
            List<GameObject> shown = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && go.transform.parent == null) go.CollectTree(shown, true);
            }
            foreach (GameObject go in shown)
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is Text text && text.enabled)
                    {
                        string content = s_Tags.Replace(s_Hidden.Replace(text.text ?? "", ""), "");
                        sb.AppendLine("Text " + go.name + ": " + content.Replace("\r", "").Replace("\n", "\\n"));
                    }
                    else if (c is Image image && image.enabled && image.sprite != null)
                    {
                        sb.AppendLine("Image " + go.name + ": " + image.sprite.name);
                    }
                    else if (c is Button button && button.enabled)
                    {
                        sb.AppendLine("Button " + go.name);
                    }
                }
            }
            return sb.ToString().TrimEnd('\n', '\r');
        }

        static void DrawPicture(Camera cam, StringBuilder sb)
        {
            const int margin = 6;
            Vector3 centre = cam.transform.position;
            float halfHeight = cam.orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            int col0 = (int)Math.Floor((centre.x - halfWidth) * 4f + Epsilon);
            int col1 = (int)Math.Ceiling((centre.x + halfWidth) * 4f - Epsilon) - 1;
            int rowTop = (int)Math.Ceiling((centre.y + halfHeight) * 2f - Epsilon) - 1;
            int rowBottom = (int)Math.Floor((centre.y - halfHeight) * 2f + Epsilon);
            int width = col1 - col0 + 1, height = rowTop - rowBottom + 1;
            char[][] rows = new char[height][];
            for (int r = 0; r < height; r++) rows[r] = Enumerable.Repeat(' ', width).ToArray();

            List<SpriteRenderer> sprites = new List<SpriteRenderer>();
            foreach (Component c in s_Components)
            {
                if (c is SpriteRenderer sr && !sr.m_Destroyed && sr.enabled && sr.sprite != null && sr.gameObject.activeInHierarchy) sprites.Add(sr);
            }
            foreach (SpriteRenderer sr in sprites.OrderBy(s => s.sortingOrder))   // stable: later ones on top at equal order
            {
                Vector3 p = sr.transform.position;
                int col = (int)Math.Floor(p.x * 4f + Epsilon) - col0;
                int row = rowTop - (int)Math.Floor(p.y * 2f + Epsilon);
                string spriteName = sr.sprite.name;
                if (col >= 0 && col < width && row >= 0 && row < height) rows[row][col] = string.IsNullOrEmpty(spriteName) ? '?' : spriteName[0];
            }

            char[] header = Enumerable.Repeat(' ', width).ToArray();
            for (int k = col0; k <= col1; k++)
            {
                string label = (k / 4).ToString(CultureInfo.InvariantCulture);
                if (k % 4 != 0 || k - col0 + label.Length > width) continue;
                label.CopyTo(0, header, k - col0, label.Length);
            }
            sb.Append(' ', margin + 1).AppendLine(new string(header).TrimEnd());
            for (int r = 0; r < height; r++)
            {
                string y = ((rowTop - r) * 0.5f).ToString("0.0", CultureInfo.InvariantCulture);
                sb.Append(y.PadLeft(margin)).Append(' ').AppendLine(new string(rows[r]).TrimEnd());
            }
        }
    }
}
