// Does the engine's part: loads the scenes, runs the frames, passes typed lines to the scripts and,
// as the renderer's plain stand-in, prints what is on screen whenever it changes.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static string shown = "";

    public static void Main()
    {
        Scenes.Start();
        Engine.RunUntilIdle(Render);
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Act(line.Trim());
            Engine.RunUntilIdle(Render);
        }
    }

    // "escape" presses the Escape key; "NAME METHOD [ARGUMENT]" calls METHOD on the object NAME.
    static void Act(string line)
    {
        if (line == "escape")
        {
            Engine.Press(KeyCode.Escape);
            return;
        }
        string[] words = line.Split(' ', 3);
        GameObject target = GameObject.Find(words[0]);
        if (words.Length < 2 || !target)
            Debug.LogWarning("Type NAME METHOD [ARGUMENT] for an object on screen, or escape");
        else
            target.BroadcastMessage(words[1], words.Length > 2 ? words[2] : null);
    }

    static void Render()
    {
        StringBuilder screen = new StringBuilder("--- " + SceneManager.GetActiveScene().name + " ---\n");
        foreach (GameObject root in Engine.Roots)
            Describe(root, "", screen);
        if (screen.ToString() != shown)
            Console.Write(shown = screen.ToString());
    }

    static void Describe(GameObject shownObject, string indent, StringBuilder screen)
    {
        if (!shownObject.activeSelf)
            return;
        Text text = shownObject.GetComponent<Text>();
        Image image = shownObject.GetComponent<Image>();
        screen.Append(indent + shownObject.name + (text ? " \"" + text.text + "\"" : "") + (image && image.sprite ? " [" + image.sprite.name + "]" : "") + "\n");
        foreach (Transform child in shownObject.transform)
            Describe(child.gameObject, indent + "  ", screen);
    }
}
