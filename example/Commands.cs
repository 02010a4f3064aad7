// The start's commands (see README): frames, input, clicks, typing and `show`, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        public static void Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            Console.WriteLine("> " + line);
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = w.Length > 2 ? string.Join(" ", w.Skip(2)) : "";
            try
            {
                switch (w[0])
                {
                    case "frames": for (int i = int.Parse(w[1]); i > 0; i--) EngineHost.Frame(); break;
                    case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); break;
                    case "load": EngineHost.LoadScene(w[1]); break;
                    case "key": EngineHost.Press(Key(w[1])); break;
                    case "hold": EngineHost.Hold(Key(w[1])); break;
                    case "release": EngineHost.Release(Key(w[1])); break;
                    case "axis": EngineHost.SetAxis(w[1], Num(w[2])); break;
                    case "mouse": EngineHost.SetMouse(Num(w[1]), Num(w[2])); break;
                    case "down": EngineHost.MouseDown(w.Length > 1 ? int.Parse(w[1]) : 0); break;
                    case "up": EngineHost.MouseUp(w.Length > 1 ? int.Parse(w[1]) : 0); break;
                    case "focus": EngineHost.Focus(bool.Parse(w[1])); break;
                    case "click": Click(w[1]); break;
                    case "type":
                        var field = Find(w[1]).GetComponent<InputField>();
                        field.text = rest;
                        field.ActivateInputField();
                        break;
                    case "slider": Find(w[1]).GetComponent<Slider>().value = Num(w[2]); break;
                    case "dropdown": Find(w[1]).GetComponent<Dropdown>().value = int.Parse(w[2]); break;
                    case "show": if (w.Length > 1) ShowTag(w[1]); else Show(); break;
                    default: Console.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException
                                      || e is NullReferenceException || e is OverflowException)
            {
                Console.WriteLine("cannot run `" + line + "`: " + e.Message);
            }
        }

        static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static GameObject Find(string path) =>
            GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);

        // Clicks the first interactable button or toggle that the path names, as a pointer would.
        static void Click(string path)
        {
            var hit = UnityEngine.Object.FindObjectsOfType<Selectable>().FirstOrDefault(s => s.interactable
                && (s.name == path || Path(s.transform) == path || Path(s.transform).EndsWith("/" + path)));
            if (hit is Toggle toggle)
                toggle.isOn = !toggle.isOn;
            else if (hit is Button button)
                button.onClick.Invoke();
            else
                Console.WriteLine("nothing to click at " + path);
        }

        static string Path(Transform t) => t.parent ? Path(t.parent) + "/" + t.name : t.name;

        static void Show()
        {
            Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
                Console.WriteLine(Path(text.transform) + ": " + text.text.Replace("\n", " / "));
            foreach (var mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
                Console.WriteLine(Path(mesh.transform) + ": " + mesh.text.Replace("\n", " / "));
        }

        static void ShowTag(string tag)
        {
            foreach (var go in GameObject.FindGameObjectsWithTag(tag))
            {
                Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
                Console.WriteLine(Path(go.transform) + " at " + (int)p.x + ", " + (int)p.y);
            }
        }
    }
}
