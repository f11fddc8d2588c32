using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands, one a line: "&lt;object&gt; &lt;method&gt; [value]" (SendMessage, as a UI button
/// or event trigger would; "SetActive" calls the object's own SetActive, as a button can),
/// "wait &lt;seconds&gt;", "tilt &lt;x&gt;", "mouse &lt;x&gt; &lt;y&gt;", "show" and "# comment".
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait": Wait(Number(words[1])); return;
            case "tilt": Input.acceleration = new Vector3(Number(words[1]), 0f, 0f); return;
            case "mouse":
                string[] xy = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Input.mousePosition = new Vector3(Number(xy[1]), Number(xy[2]), 0f);
                return;
            case "show": Console.Write(Show()); return;
        }
        if (words.Length < 2) { Console.WriteLine("Which method of " + words[0] + "?"); return; }
        Engine.Step(() =>
        {
            GameObject target = GameObject.Find(words[0]);
            if (target == null) Console.WriteLine("No active object named " + words[0]);
            else if (words[1] == "SetActive") target.SetActive(words.Length < 3 || bool.Parse(words[2]));
            else if (words.Length == 2) target.SendMessage(words[1]);
            else target.SendMessage(words[1], Value(words[2]));
        });
        Engine.Step();
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Read as int, float, bool or text, in that order.</summary>
    public static object Value(string s)
    {
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(s, out bool b)) return b;
        return s;
    }

    /// <summary>Runs frames of Time.frameLength (1/30 s) for the given real seconds, or until the game quits.</summary>
    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / Time.frameLength);
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
    }

    /// <summary>Each active object of the loaded scenes, indented by hierarchy, with the text of its Text.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots) Show(root.transform, 0, sb);
        return sb.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        sb.Append(' ', depth * 2).Append(t.name);
        if (text != null && text.enabled) sb.Append(": \"").Append(text.text).Append('"');
        sb.AppendLine();
        foreach (Transform child in t) Show(child, depth + 1, sb);
    }
}
