using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part. Builds the scene and runs its frames; reads standard input a
/// line at a time and, after each, prints what changed on screen and a status line.
/// </summary>
public static class Program
{
    const int framesPerSecond = 20;
    static Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static string consoleText = "";

    public static void Main()
    {
        Scene.Build();
        Run(0.1f);
        Print();
        for (string line; (line = Console.ReadLine()) != null; )
        {
            Input(line);
            Run(10);
            Print();
        }
    }

    /// <summary>Runs that many seconds of frames.</summary>
    public static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds * framesPerSecond); i > 0; i--)
            Engine.Frame(1f / framesPerSecond);
    }

    /// <summary>
    /// "/label" presses the shown button or toggle whose name or label starts with label,
    /// "/Name number" sets the shown slider of that name, any other line is typed into the console.
    /// </summary>
    public static void Input(string line)
    {
        if (line.StartsWith("/"))
        {
            string label = line.Substring(1);
            int space = label.LastIndexOf(' ');
            Slider slider = Shown<Slider>().FirstOrDefault(s => space > 0 && s.name == label.Substring(0, space));
            Button button = Shown<Button>().FirstOrDefault(b => Labelled(b, label));
            Toggle toggle = Shown<Toggle>().FirstOrDefault(t => Labelled(t, label));
            if (slider != null && float.TryParse(label.Substring(space + 1), out float value))
                slider.value = value;
            else if (button != null)
                button.onClick.Invoke();
            else if (toggle != null)
                toggle.isOn = true;
            else
                Console.WriteLine("Nothing shown is labelled " + label);
            return;
        }
        if (line.Trim().Length == 0)
            return;
        InputField field = Shown<InputField>().FirstOrDefault();
        if (field == null)
        {
            Console.WriteLine("The console is not shown");
            return;
        }
        field.text = line;
        field.onEndEdit.Invoke(line);
    }

    static IEnumerable<T> Shown<T>() where T : Behaviour
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(b => b.isActiveAndEnabled);
    }

    static bool Labelled(Component c, string label)
    {
        Text text = c.GetComponentInChildren<Text>();
        return c.name.StartsWith(label, StringComparison.OrdinalIgnoreCase)
            || text != null && text.text.StartsWith(label, StringComparison.OrdinalIgnoreCase);
    }

    static string Plain(string text)
    {
        return Regex.Replace(text, "<.*?>", "");
    }

    /// <summary>
    /// Prints the shown texts that changed (of the console, its new lines only), then the view and
    /// the active drone.
    /// </summary>
    static void Print()
    {
        Dictionary<Text, string> now = new Dictionary<Text, string>();
        foreach (Text text in Shown<Text>())
        {
            now[text] = text.text;
            if (text == OutputController.instance.textField)
            {
                string[] was = consoleText.Split('\n'), lines = text.text.Split('\n');
                // The new lines follow the longest run of old last lines that the console starts with.
                int kept = Math.Min(was.Length, lines.Length);
                while (kept > 0 && !was.Skip(was.Length - kept).SequenceEqual(lines.Take(kept)))
                    kept--;
                foreach (string l in lines.Skip(kept))
                    Console.WriteLine("> " + Plain(l));
                consoleText = text.text;
            }
            else if (!shown.TryGetValue(text, out string was) || was != text.text)
                Console.WriteLine(Plain(text.text));
        }
        shown = now;

        DroneController dc = DroneController.active;
        string status = "[" + Game.instance.currentView + "]";
        if (dc != null)
        {
            Vector3 p = dc.transform.position;
            status += " " + dc.name + " in " + dc.world.name + " at (" + Mathf.RoundToInt(p.x) % 100 + ", " + Mathf.RoundToInt(p.z) +
                "), heading " + Mathf.RoundToInt(dc.transform.rotation.eulerAngles.y) % 360 + ", " + dc.joules + "/" + dc.jouleCapacity + " kJ";
        }
        Console.WriteLine(status);
    }
}
