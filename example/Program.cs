// The start: plays the engine's part. Loads MainMenu, then reads one command a line (see README)
// and feeds the scripts the taps, keys, touches and time that a player and the engine would.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// show prints only those of these names whose GetBool is true, in this order; no other
    /// parameter of an animator is ever listed.
    /// </summary>
    static readonly string[] AnimatorParameters = { "Win", "PlatformEngaged", "BarEnabled" };

    static void Main()
    {
        // This must come before Scenes.Start, so that scripts reading PlayerPrefs while the first
        // scene wakes see the values saved by earlier runs.
        Host.PrefsFile = "PlayerPrefs.txt";
        Scenes.Start(Scenes.MainMenu);
        string line;
        // ReadLine gives null at the end of input, so a piped file of commands plays through and
        // then the program exits.
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, and a blank line gives none at all, so it is
            // skipped.
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                continue;
            if (!Command(w))
                Console.WriteLine("unknown command or object: " + line);
        }
    }

    /// <summary>
    /// Returns false when the first word, the word count or a number fits no case, or when Host
    /// finds no active object of a given name. Main then reports the line.
    /// </summary>
    static bool Command(string[] w)
    {
        switch (w[0])
        {
            case "click" when w.Length == 3:
                return Host.Click(w[1], w[2]);
            // If the fourth word is not an integer, no case matches and the command counts as
            // unknown.
            case "click" when w.Length == 4 && int.TryParse(w[3], out int arg):
                return Host.Click(w[1], w[2], arg);
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
                Host.Press(key);
                return true;
            case "collide" when w.Length == 3:
                return Host.Collide(w[1], w[2]);
            case "trigger" when w.Length == 3:
                return Host.Trigger(w[1], w[2]);
            // With the invariant culture, "0.5" parses the same under any locale. "wait 1" runs 50
            // frames of Host.FrameLength.
            case "wait" when w.Length == 2 && double.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds):
                Host.Run(seconds);
                return true;
            case "show" when w.Length == 1:
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale);
                // Only root objects start a walk, in the order they were made; Show reaches their
                // children.
                foreach (var go in Host.Objects.Where(o => o.transform.parent == null).ToList())
                    Show(go, "  ");
                return true;
            case "prefs" when w.Length == 1:
                foreach (var pref in Host.Prefs)
                    Console.WriteLine("  " + pref.Key + " = " + pref.Value);
                return true;
        }
        return false;
    }

    // An active object and what it shows, then its active children, indented.
    static void Show(GameObject go, string indent)
    {
        // Returning here hides the whole subtree, even children that are active themselves.
        if (!go.activeSelf)
            return;
        var line = indent + go.name;
        var text = go.GetComponent<Text>();
        if (text)
            line += " \"" + text.text + "\"";
        var image = go.GetComponent<Image>();
        if (image)
            line += " fill " + image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture) + (image.sprite ? " " + image.sprite.name : "");
        var slider = go.GetComponent<Slider>();
        if (slider)
            line += " value " + slider.value.ToString("0.###", CultureInfo.InvariantCulture);
        var button = go.GetComponent<Button>();
        if (button && !button.interactable)
            line += " (not interactable)";
        var animator = go.GetComponent<Animator>();
        if (animator)
            line += " animator " + (animator.enabled ? "on" : "off")
                + string.Concat(AnimatorParameters.Where(animator.GetBool).Select(p => " " + p));
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
            Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
