/*
 * Runs a line-driven console that builds the world and then reads commands until input ends or
 * "quit" arrives. Each command either prints a text dump of active objects or drives the game
 * through Host (running time, tapping an object, damaging one). After a tap or damage that
 * succeeds, Host.Step is called once. Execute splits each line into a command word and the rest.
 * Show and Describe render a subtree depth-first, indenting two spaces per level and adding a
 * short tag for each enabled component of interest.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts the game and reads the player's commands from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // UTF-8 output lets the Chinese label text written by Show reach the console intact.
            Console.OutputEncoding = Encoding.UTF8;
            World.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // The line is trimmed before matching, so "quit " still quits; a false result is
                // the only way out of the loop short of end of input.
                if (!Execute(line.Trim(), Console.Out)) break;
            }
            Application.Quit();
        }

        /// <summary>
        /// Runs one command; false when the command ends the program.
        /// </summary>
        public static bool Execute(string line, System.IO.TextWriter output)
        {
            if (line.Length == 0) return true;
            // The split is at the first space and yields at most two parts, so the argument keeps
            // its inner spaces: "damage Enemy Tank 25" gives "damage" and "Enemy Tank 25".
            string[] parts = line.Split(new[] { ' ' }, 2);
            string argument = parts.Length > 1 ? parts[1].Trim() : null;
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "show":
                    output.Write(Show(argument));
                    return true;
                case "wait":
                    float seconds;
                    // InvariantCulture makes "0.5" parse with a dot on any machine locale; a
                    // missing or non-numeric argument only prints the usage line, and no time
                    // passes.
                    if (argument == null || !float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        output.WriteLine("wait needs a number of seconds");
                    }
                    else
                    {
                        Host.Run(seconds);
                    }
                    return true;
                case "tap":
                    // A missing argument or a false result from Host.Tap only prints a message; a
                    // tap that succeeds is followed by exactly one Host.Step.
                    if (argument == null || !Host.Tap(argument)) output.WriteLine("No active object at " + argument);
                    else Host.Step();
                    return true;
                case "damage":
                    Damage(argument, output);
                    return true;
                default:
                    output.WriteLine("Unknown command: " + parts[0]);
                    return true;
            }
        }

        /// <summary>
        /// The player's shot at the object at the path: its Health takes the damage.
        /// </summary>
        private static void Damage(string argument, System.IO.TextWriter output)
        {
            // The last space separates path from amount, so the path may contain spaces: "Enemy
            // Tank 25" gives path "Enemy Tank" and amount 25; no space at all gives -1 and the
            // usage message.
            int split = argument == null ? -1 : argument.LastIndexOf(' ');
            float amount = 0f;
            if (split < 0 || !float.TryParse(argument.Substring(split + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
            {
                output.WriteLine("damage needs a path and an amount");
                return;
            }
            GameObject target = Host.Find(argument.Substring(0, split));
            // A path that finds nothing and an object without Health both produce the same
            // message.
            Health health = target == null ? null : target.GetComponent<Health>();
            if (health == null)
            {
                output.WriteLine("No object with Health at " + argument.Substring(0, split));
                return;
            }
            // The damage is applied first, then one Host.Step runs, as after a tap.
            health.Damage(amount);
            Host.Step();
        }

        public static string Show(string path = null)
        {
            StringBuilder text = new StringBuilder();
            // With no path, every root from Host.Roots is dumped; otherwise only the subtree at
            // the path is dumped, starting at depth 0.
            if (path == null)
            {
                foreach (GameObject root in Host.Roots()) Describe(root, 0, text);
            }
            else
            {
                GameObject go = Host.Find(path);
                // An unknown or inactive path returns a message line rather than empty text, so
                // the caller always has something to print.
                if (go == null) return "No active object at " + path + Environment.NewLine;
                Describe(go, 0, text);
            }
            return text.ToString();
        }

        private static void Describe(GameObject go, int depth, StringBuilder text)
        {
            // Skipping an object that is inactive in the hierarchy also skips its whole subtree,
            // since its children can't be active in the hierarchy either.
            if (!go.activeInHierarchy) return;
            text.Append(' ', depth * 2).Append(go.name);
            foreach (Component component in go.GetComponents<Component>())
            {
                if (component is Behaviour && !((Behaviour)component).enabled) continue;
                // Disabled behaviours add nothing. The else-if chain adds at most one tag per
                // component, first match winning. "0.##" keeps up to two decimals: a fill of 0.333
                // prints "fill=0.33", and 1 prints "fill=1".
                if (component is Text) text.Append(" \"").Append(((Text)component).text).Append('"');
                else if (component is Image && ((Image)component).type == Image.Type.Filled) text.Append(" fill=").Append(((Image)component).fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                else if (component is Slider) text.Append(" value=").Append(((Slider)component).value.ToString("0.##", CultureInfo.InvariantCulture));
                else if (component is Toggle) text.Append(((Toggle)component).isOn ? " [on]" : " [off]");
                else if (component is Selectable && !((Selectable)component).interactable) text.Append(" (off)");
                // This test sits outside the chain, so a UIButton can get "[selected]" in addition
                // to any tag the chain gave it.
                if (component is WelbeVel.UI.UIButton && ((WelbeVel.UI.UIButton)component).Selected) text.Append(" [selected]");
            }
            text.AppendLine();
            // Children are visited in transform order, each one level deeper, which adds two more
            // spaces of indent.
            for (int i = 0; i < go.transform.childCount; i++) Describe(go.transform.GetChild(i).gameObject, depth + 1, text);
        }
    }
}
