/*
 * Turns one typed line into a command word plus space-separated arguments, runs the matching
 * action on the game, and returns any text to print. Actions find objects by name through Need,
 * which wraps Host.Find. They act on those objects directly or through Unity messages, then
 * advance the game with Host.Frame or Host.Run. Errors come back as printed text rather than as
 * exceptions: Need and Key throw CommandException, and an argument that is not there shows up as
 * an IndexOutOfRangeException from indexing w. All numbers are parsed and printed with the
 * invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The typed commands: each does what a person does to the game and
    /// runs frames after it; the text a command prints is returned.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Invariant culture, so "0.5" parses the same on every machine locale; F, the int parse in
        /// Convert and Describe all use it.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Only the command word is lowercased; arguments keep their case because object names and
        /// message names are passed on unchanged.
        /// </summary>
        public static string Run(string line)
        {
            line = line.Trim();
            // Blank lines and lines starting with '#' print nothing, so scripts can hold comment
            // lines.
            if (line.Length == 0 || line.StartsWith("#")) return "";
            // Runs of spaces collapse, so "move  Ball 1 2 3" still gives five words; names with
            // spaces survive only where Rest rejoins the tail.
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string cmd = w[0].ToLowerInvariant();
            try
            {
                switch (cmd)
                {
                    case "click": return Click(Rest(w, 1));
                    case "key":
                        // A single press, followed by two frames.
                        Host.PressKey(Key(w[1]));
                        Host.Frame();
                        Host.Frame();
                        return "";
                    case "hold":
                        // The key stays down for the time read from the third word, is released,
                        // and then one more frame runs after the release.
                        Host.SetKey(Key(w[1]), true);
                        Host.Run(F(w[2]));
                        Host.SetKey(Key(w[1]), false);
                        Host.Frame();
                        return "";
                    case "slide":
                        {
                            UISlider slider = Need(w[1]).GetComponent<UISlider>();
                            // A missing object throws from Need, but an object without the
                            // component is reported as text.
                            if (slider == null) return "no slider on " + w[1] + "\n";
                            slider.Set(F(w[2]));
                            Host.Frame();
                            return "";
                        }
                    case "type":
                        {
                            UIInput input = Need(w[1]).GetComponent<UIInput>();
                            if (input == null) return "no input field on " + w[1] + "\n";
                            input.Submit(Rest(w, 2));
                            Host.Frame();
                            return "";
                        }
                    case "move":
                        // Needs three numbers, e.g. "move Ball 1 2.5 0"; the world position is set
                        // directly, then one frame runs.
                        Need(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
                        Host.Frame();
                        return "";
                    // Every word after the message name is rejoined into one argument; with none,
                    // arg is null and Send uses the no-argument SendMessage.
                    case "send": return Send(Need(w[1]), w[2], w.Length > 3 ? Rest(w, 3) : null);
                    case "wait":
                        Host.Run(F(w[1]));
                        return "";
                    case "show": return Show();
                    // The whole tail is the object name, so "inspect Play Button" looks up "Play
                    // Button".
                    case "inspect": return Inspect(Need(Rest(w, 1)));
                    case "quit":
                        // Application.Quit has no effect when running inside the Unity editor.
                        Application.Quit();
                        return "";
                    default: return "unknown command: " + cmd + "\n";
                }
            }
            catch (CommandException e)
            {
                // The message of a CommandException (from Need, Key or Convert) becomes the
                // printed output.
                return e.Message + "\n";
            }
            catch (IndexOutOfRangeException)
            {
                // For example, "key" alone fails at w[1] and prints "missing argument: key".
                return "missing argument: " + line + "\n";
            }
        }

        /// <summary>
        /// Carries a message meant for the user; only Run catches it.
        /// </summary>
        class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }

        static string Rest(string[] w, int from)
        {
            // Joins the words from index from to the end; when from equals w.Length the result is
            // "".
            return string.Join(" ", w, from, w.Length - from);
        }

        static float F(string s)
        {
            // Throws FormatException on text that is not a number.
            return float.Parse(s, Inv);
        }

        static KeyCode Key(string s)
        {
            KeyCode k;
            // Matching ignores case, so "space" and "Space" give the same KeyCode; Enum.TryParse
            // also accepts numeric text.
            if (!Enum.TryParse(s, true, out k)) throw new CommandException("unknown key: " + s);
            return k;
        }

        static GameObject Need(string name)
        {
            GameObject go = Host.Find(name);
            if (go == null) throw new CommandException("nothing active named " + name);
            return go;
        }

        /// <summary>What NGUI's UICamera does for a tap on an object.</summary>
        static string Click(string name)
        {
            // After each message the object is tested again, because a handler can destroy it and
            // a destroyed GameObject is false.
            GameObject go = Need(name);
            // A tap goes through the UI camera's ray, which a disabled collider does not stop.
            if (go.collider != null && !go.collider.enabled) return name + " cannot be tapped\n";
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // The scene name is read before the frame so a change caused by the tap can be
            // detected after it.
            string scene = Host.SceneName;
            Host.Frame();
            // A tap that opened another screen: one more frame, so that screen has started when shown.
            if (Host.SceneName != scene) Host.Frame();
            return "";
        }

        /// <summary>Sends a message as a UI forwarder does; the argument is read as the receiver's
        /// parameter type (an object name for a GameObject or component parameter).</summary>
        static string Send(GameObject go, string message, string arg)
        {
            // Finds the receiver's parameter type by searching each component's class and its base
            // classes for a method named message with one parameter, public or not, because
            // SendMessage reaches both kinds. Once one is found, the loop condition stops any
            // further search, so the first match wins. With no match, the argument is passed as a
            // string.
            Type paramType = null;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                for (Type t = mb.GetType(); t != null && paramType == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == 1) { paramType = m.GetParameters()[0].ParameterType; break; }
                    }
                }
            }
            // RequireReceiver makes Unity log an error when no component has the method.
            if (arg == null) go.SendMessage(message, SendMessageOptions.RequireReceiver);
            else go.SendMessage(message, Convert(arg, paramType ?? typeof(string)), SendMessageOptions.RequireReceiver);
            Host.Frame();
            return "";
        }

        /// <summary>
        /// For example, an int parameter turns "3" into 3, a GameObject parameter turns "Door" into
        /// Need("Door"), and a component parameter gets that object's component of the type, which
        /// can be null.
        /// </summary>
        static object Convert(string arg, Type type)
        {
            if (type == typeof(bool)) return bool.Parse(arg);
            if (type == typeof(int)) return int.Parse(arg, Inv);
            if (type == typeof(float)) return F(arg);
            if (type == typeof(GameObject)) return Need(arg);
            if (typeof(Component).IsAssignableFrom(type)) return Need(arg).GetComponent(type);
            return arg;
        }

        /// <summary>The scene name and every active object that shows a label or a sprite.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("scene: ").Append(Host.SceneName).Append('\n');
            foreach (GameObject go in Host.Objects.ToArray())
            {
                // Destroyed objects test false and are skipped along with inactive ones; so are
                // disabled widgets and widgets that are neither labels nor sprites.
                if (!go || !go.activeInHierarchy) continue;
                foreach (UIWidget w in go.GetComponents<UIWidget>())
                {
                    if (!w.enabled) continue;
                    UILabel label = w as UILabel;
                    UISprite sprite = w as UISprite;
                    if (label != null) sb.Append(Host.PathOf(go)).Append(": \"").Append(label.text).Append("\"\n");
                    else if (sprite != null) sb.Append(Host.PathOf(go)).Append(": [").Append(sprite.spriteName).Append("]\n");
                }
            }
            return sb.ToString();
        }

        /// <summary>The public fields of each component of an object.</summary>
        static string Inspect(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            // One header line, then each component's type name indented two spaces and each of its
            // public instance fields indented four; properties are not listed.
            sb.Append(Host.PathOf(go)).Append(" at ").Append(go.transform.position).Append('\n');
            foreach (Component c in go.GetComponents<Component>())
            {
                sb.Append("  ").Append(c.GetType().Name).Append('\n');
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object v = f.GetValue(c);
                    sb.Append("    ").Append(f.Name).Append(" = ").Append(Describe(v)).Append('\n');
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Renders a field value as one line of text; arrays are rendered element by element,
        /// recursively.
        /// </summary>
        static string Describe(object v)
        {
            if (v == null) return "null";
            UnityEngine.Object o = v as UnityEngine.Object;
            // Unity's overloaded == treats a destroyed object as null, so ReferenceEquals tells a
            // real null from a destroyed object, which is printed as "null (destroyed)".
            if (!ReferenceEquals(o, null)) return o ? o.name : "null (destroyed)";
            Array a = v as Array;
            if (a != null)
            {
                List<string> parts = new List<string>();
                // Recursive, so new int[] { 1, 2 } prints "[1, 2]".
                foreach (object e in a) parts.Add(Describe(e));
                return "[" + string.Join(", ", parts) + "]";
            }
            return System.Convert.ToString(v, Inv);
        }
    }
}
