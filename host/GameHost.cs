// Plays the engine's part: lays the scenes' root objects, runs the frame loop, and turns typed lines into
// touches (click, press, release, drag, swipe), waits, looks at the screen and opens the log viewer. Tests run
// the game through it too.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public class GameHost
    {
        public const string MenuScene = "MainMenuScene";

        private readonly TextWriter _out;

        public GameHost(TextWriter output)
        {
            _out = output;
        }

        public bool Finished => Application.HasQuit;

        public void Start()
        {
            Engine.Reset();
            Engine.Levels.Clear();
            Engine.Levels.AddRange(new[] { MenuScene, "SmallIsland" });
            Engine.SceneBuilder = Scenes.Lay;
            Engine.StartScene(MenuScene);
            Engine.Run(1);
        }

        public void Stop()
        {
            PlayerPrefs.Save();
        }

        // Runs one typed line; every command ends with a frame, so what it started has settled.
        public void Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return;
            }
            switch (parts[0])
            {
                case "click":
                    Touch(parts, 2, go => UICamera.Click(go));
                    break;
                case "press":
                    Touch(parts, 2, go => UICamera.Notify(go, "OnPress", true));
                    break;
                case "release":
                    Touch(parts, 2, go => UICamera.Notify(go, "OnPress", false));
                    break;
                case "drag":
                    var to = parts.Length == 3 ? Find(parts[2]) : null;
                    if (to != null || parts.Length != 3)
                    {
                        Touch(parts, 3, from => UICamera.DragAndDrop(from, to));
                    }
                    break;
                case "wait":
                    var seconds = Numbers(parts);
                    if (seconds.Length == 1 && !float.IsNaN(seconds[0]))
                    {
                        Engine.Run(seconds[0]);
                    }
                    else
                    {
                        _out.WriteLine("usage: wait SECONDS");
                    }
                    break;
                case "swipe":
                    Swipe(parts);
                    break;
                case "screen":
                    foreach (var text in Screen())
                    {
                        _out.WriteLine(text);
                    }
                    break;
                case "log":
                    Log();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    _out.WriteLine("unknown command: " + parts[0] + " (click, press, release, drag, swipe, wait, screen, log, quit)");
                    break;
            }
            Engine.Step();
        }

        private void Touch(string[] parts, int count, Action<GameObject> touch)
        {
            if (parts.Length != count)
            {
                _out.WriteLine("usage: " + parts[0] + (count == 2 ? " NAME" : " FROM TO"));
                return;
            }
            var go = Find(parts[1]);
            if (go != null)
            {
                touch(go);
            }
        }

        // A finger on the screen (pixels from the bottom left): down at X1 Y1, the next frame at X2 Y2, held
        // there for SECONDS, then lifted; a frame for each of its Input.touches.
        private void Swipe(string[] parts)
        {
            var n = Numbers(parts);
            if (n.Length != 5 || n.Any(float.IsNaN))
            {
                _out.WriteLine("usage: swipe X1 Y1 X2 Y2 SECONDS");
                return;
            }
            var from = new Vector2(n[0], n[1]);
            var to = new Vector2(n[2], n[3]);
            Finger(TouchPhase.Began, from, Vector2.zero);
            Finger(TouchPhase.Moved, to, to - from);
            for (var i = (int)Math.Round(n[4] / Engine.FrameStep); i > 0; i--)
            {
                Finger(TouchPhase.Stationary, to, Vector2.zero);
            }
            Finger(TouchPhase.Ended, to, Vector2.zero);
            Input.touches = new Touch[0];
        }

        // The numbers after the command word; one that doesn't read as a number is NaN.
        private static float[] Numbers(string[] parts) =>
            parts.Skip(1).Select(p => float.TryParse(p, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();

        private static void Finger(TouchPhase phase, Vector2 at, Vector2 delta)
        {
            Input.touches = new[] { new Touch { phase = phase, position = at, deltaPosition = delta } };
            Engine.Step();
        }

        // A name, or a path of names from any visible object ("InventoryPanel/Slot3"), among what is shown;
        // NAME#N is the N-th shown object of that name ("SettingsScrollBar#2/HightButton").
        public GameObject Find(string name)
        {
            var parts = name.Split('/');
            var first = parts[0].Split('#');
            var nth = first.Length == 2 && int.TryParse(first[1], out var n) ? n : 1;
            var found = Object.FindObjectsOfType<Transform>()
                .Where(t => t.name == first[0] && t.gameObject.activeInHierarchy)
                .Skip(nth - 1)
                .Select(t => parts.Length == 1 ? t : t.Find(string.Join("/", parts.Skip(1))))
                .FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy);
            if (found == null)
            {
                _out.WriteLine("nothing shown is called " + name);
            }
            return found?.gameObject;
        }

        // The gesture that opens the log viewer: it draws its window, and the last lines it shows are printed.
        private void Log()
        {
            var reporter = Object.FindObjectOfType<Reporter>();
            reporter.SendMessage("OnGUI");
            _out.WriteLine("Log viewer (" + reporter.Shown.Count + " lines):");
            foreach (var text in reporter.Shown.TakeLast(20))
            {
                _out.WriteLine(text);
            }
        }

        // The texts of the labels that show: active, enabled and not faded out.
        public string[] Screen() =>
            Object.FindObjectsOfType<UILabel>()
                .Where(l => l.isVisible && !string.IsNullOrWhiteSpace(l.text))
                .Select(l => (l.transform.parent != null ? l.transform.parent.name + "/" : "") + l.name + ": " + l.text)
                .ToArray();
    }
}
