// The player's commands (see README): the engine stand-in's input in place of a touch screen.
// Tests drive the game through this same class.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace UnityPlayer
{
    public class CommandRunner
    {
        readonly TextWriter output;

        public bool Ended { get; private set; }

        public CommandRunner(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>A clean engine, then the game's start.</summary>
        public void Boot()
        {
            Engine.Out = output;
            Engine.Reset();
            Engine.Boot(Assembly.Load("Game"));
        }

        /// <summary>Runs each line of a script.</summary>
        public void Run(string script)
        {
            foreach (string line in script.Split('\n'))
            {
                if (Ended) return;
                Execute(line);
            }
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            try
            {
                Dispatch(words);
            }
            catch (FormatException)
            {
                output.WriteLine("bad arguments: " + line.Trim());
            }
            catch (IndexOutOfRangeException)
            {
                output.WriteLine("missing arguments: " + line.Trim());
            }
            if (Engine.QuitRequested) Ended = true;
        }

        void Dispatch(string[] words)
        {
            switch (words[0])
            {
                case "wait":
                    Wait(Number(words[1]));
                    break;
                case "click":
                    Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    break;
                case "type":
                    Type(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "slide":
                    Slide(words[1], Number(words[2]));
                    break;
                case "down":
                    Input.SimulateMouse(true, new Vector2(Number(words[1]), Number(words[2])));
                    Frame();
                    break;
                case "move":
                    Input.SimulateMouse(true, new Vector2(Number(words[1]), Number(words[2])));
                    Frame();
                    break;
                case "up":
                    Input.SimulateMouse(false, Input.mousePosition);
                    Frame();
                    break;
                case "key":
                    Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    Frame();
                    break;
                case "show":
                    Show();
                    break;
                case "look":
                    Look(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    break;
                case "quit":
                    Ended = true;
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

        /// <summary>Runs the game for that many seconds of simulated time, 30 frames a second.</summary>
        public void Wait(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Engine.FrameDuration);
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
        }

        void Frame()
        {
            if (!Engine.QuitRequested) Engine.Step();
        }

        static T Nth<T>(string name, int n, Func<T, bool> usable) where T : Component
        {
            return Engine.AllInHierarchyOrder()
                .Where(g => g.name == name && g.activeInHierarchy)
                .Select(g => g.GetComponent<T>())
                .Where(c => c != null && usable(c))
                .Skip(n - 1).FirstOrDefault();
        }

        void Click(string name, int n)
        {
            Button button = Nth<Button>(name, n, b => b.enabled && b.IsInteractable());
            if (button == null)
            {
                output.WriteLine("no active button named " + name + (n > 1 ? " (" + n + ")" : ""));
                return;
            }
            try
            {
                button.Press();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            Frame();
        }

        void Type(string name, string text)
        {
            InputField field = Nth<InputField>(name, 1, f => true);
            if (field == null)
            {
                output.WriteLine("no active input field named " + name);
                return;
            }
            field.text = text;
            Frame();
        }

        void Slide(string name, float value)
        {
            Slider slider = Nth<Slider>(name, 1, s => true);
            if (slider == null)
            {
                output.WriteLine("no active slider named " + name);
                return;
            }
            try
            {
                slider.value = value;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            Frame();
        }

        /// <summary>The active UI under each canvas, one object a line.</summary>
        public void Show()
        {
            var text = new StringBuilder();
            foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            {
                foreach (Transform child in canvas.transform) List(child, 0, text);
            }
            output.Write(text.ToString());
        }

        static void List(Transform t, int depth, StringBuilder text)
        {
            if (!t.gameObject.activeSelf) return;
            text.Append(new string(' ', depth * 2)).Append(t.name);
            if (t.GetComponent<Button>() != null) text.Append(" [button]");
            Text label = t.GetComponent<Text>();
            if (label != null && label.text.Length > 0) text.Append(" ").Append(label.text.Replace("\n", " "));
            text.AppendLine();
            foreach (Transform child in t) List(child, depth + 1, text);
        }

        void Look(string name, int n)
        {
            GameObject go = Engine.AllInHierarchyOrder().Where(g => g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
            Camera camera = Camera.main;
            if (go == null || camera == null)
            {
                output.WriteLine(go == null ? "nothing active named " + name : "no main camera");
                return;
            }
            Canvas.PlaceAll();
            Vector3 p = camera.WorldToScreenPoint(go.transform.position);
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1:0} {2:0} distance {3:0.0}", name, p.x, p.y,
                Vector3.Distance(camera.transform.position, go.transform.position)));
        }
    }
}
