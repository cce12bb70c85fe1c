/*
 * Drives the Main scene from text commands and prints what is on screen after each one. Start
 * registers MainScene.Build under the name Main, loads the scene and runs one frame. Do carries
 * out one command, always runs one more frame, and returns any message followed by Screen. Shown
 * walks the active scene's roots depth first, pruning any object that is inactive or scaled to
 * zero on x or y. Find and Screen both work from that list, so only visible objects can be
 * clicked, typed into or printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the Main scene, reads one command a line from standard input (click
/// NAME, type NAME TEXT, wait SECONDS, pause, quit), runs a frame and prints the screen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.Write(Start());
        string line;
        // Stops at end of input or at a line that is exactly quit once trimmed; quit followed by
        // more words goes to Do instead.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(Do(line));
        PlayerLoop.Quit();
    }

    /// <summary>
    /// Loads Main (again, when it is already loaded) and runs its first frame.
    /// </summary>
    public static string Start()
    {
        SceneManager.AddScene("Main", MainScene.Build);
        SceneManager.LoadScene("Main");
        PlayerLoop.RunFrame();
        return Screen();
    }

    public static string Do(string line)
    {
        // Splits at the first space only, so everything after the command word, spaces included,
        // is one argument; an empty line yields an empty command and the unknown-command message.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        string said = "";
        switch (words[0])
        {
            case "click":
                Button button = Find<Button>(argument, ref said);
                if (button != null)
                    button.onClick.Invoke();
                break;
            case "type":
                // The field name ends at the first space and the rest is the text, so "type
                // NameInput Red Fox" sets Red Fox; with no text the field is emptied.
                string[] parts = argument.Split(' ', 2);
                InputField field = Find<InputField>(parts[0], ref said);
                if (field != null)
                    field.text = parts.Length > 1 ? parts[1] : "";
                break;
            case "wait":
                // Runs one frame short of round(seconds / deltaTime) because the frame after the
                // switch completes the count: with deltaTime 0.02, wait 1 gives 50, runs 49 frames
                // here and 50 in all. An argument that is not a number throws from float.Parse.
                for (int i = 1; i < (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / Time.deltaTime); i++)
                    PlayerLoop.RunFrame();
                break;
            case "pause":
                PlayerLoop.Pause(true);
                PlayerLoop.Pause(false);
                break;
            default:
                said = "> unknown command: " + words[0] + "\n";
                break;
        }
        // Every command, even an unknown or failed one, advances one frame before the screen is
        // printed.
        PlayerLoop.RunFrame();
        return said + Screen();
    }

    static IEnumerable<KeyValuePair<string, GameObject>> Shown(GameObject go, string path)
    {
        Vector3 scale = go.transform.localScale;
        // An inactive or flattened object hides its whole subtree, whatever the children's own
        // state.
        if (!go.activeSelf || scale.x == 0 || scale.y == 0)
            yield break;
        yield return new KeyValuePair<string, GameObject>(path, go);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            foreach (KeyValuePair<string, GameObject> shown in Shown(child, path + "/" + child.name))
                yield return shown;
        }
    }

    /// <summary>
    /// Every object on screen, by its path: active and not scaled to zero, nor any parent.
    /// </summary>
    public static List<KeyValuePair<string, GameObject>> Shown()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(root => Shown(root, root.name)).ToList();
    }

    static T Find<T>(string name, ref string said) where T : Component
    {
        // A leading slash makes the name match whole path segments: Back matches Canvas/Shop/Back
        // but not a path ending in FeedBack, and a root name matches its own path.
        var found = Shown().Where(s => ("/" + s.Key).EndsWith("/" + name) && s.Value.GetComponent<T>() != null).ToList();
        if (found.Count == 1)
            return found[0].Value.GetComponent<T>();
        said = found.Count == 0 ? "> nothing to " + typeof(T).Name + " named " + name + "\n"
            : "> " + name + " is ambiguous: " + string.Join(", ", found.Select(s => s.Key)) + "\n";
        return null;
    }

    public static string Screen()
    {
        var screen = new StringBuilder("----\n");
        foreach (KeyValuePair<string, GameObject> shown in Shown())
        {
            foreach (Component c in shown.Value.GetComponents<Component>())
            {
                if (c is Text text)
                    screen.Append(shown.Key + ": " + text.text + "\n");
                else if (c is InputField input)
                    screen.Append(shown.Key + " [input: " + input.text + "]\n");
                else if (c is Slider slider)
                    screen.Append(shown.Key + " [slider: " + slider.value + "/" + slider.maxValue + "]\n");
                else if (c is Button)
                    screen.Append(shown.Key + " [button]\n");
                else if (c is Animator animator && animator.lastTrigger != null)
                    screen.Append(shown.Key + " (animator: " + animator.lastTrigger + ")\n");
            }
        }
        return screen.ToString();
    }
}
