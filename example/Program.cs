// The host's part, as the engine's player would do it: registers the game's scenes, loads the one
// named by the first argument (default MainMenu) and plays it from commands on standard input,
// one a line: wait SECONDS, mouse X Y, click X Y, key NAME, button NAME, show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        string scene = args.Length > 0 ? args[0] : "MainMenu";
        if (!Host.HasScene(scene))
        {
            Console.WriteLine("no scene " + scene);
            return 1;
        }
        Host.Load(scene);
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            if (!Command(line.Trim().Split(' ', 2)))
            {
                Console.WriteLine("cannot read: " + line);
            }
        }
        return 0;
    }

    static bool Command(string[] words)
    {
        string rest = words.Length > 1 ? words[1].Trim() : "";
        float[] numbers = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        bool point = numbers.Length == 2 && !numbers.Any(float.IsNaN);
        switch (words[0])
        {
            case "":
                return true;
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                Host.Wait(numbers[0]);
                return true;
            case "mouse" when point:
                Host.Mouse(numbers[0], numbers[1]);
                return true;
            case "click" when point:
                Host.Click(numbers[0], numbers[1]);
                return true;
            case "key" when Enum.TryParse(rest, out KeyCode key):
                Host.Key(key);
                return true;
            case "button":
                return Host.Button(rest);
            case "show":
                Show();
                return true;
        }
        return false;
    }

    // The screen: the scene and time scale, then each active object and what it shows.
    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}");
        foreach (GameObject g in Host.Active())
        {
            Vector3 p = g.transform.position;
            var parts = new List<string> { string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0.##}, {2:0.##}) {3} layer {4}", g.name, p.x, p.y, g.tag, g.layer) };
            if (g.GetComponent<SpriteRenderer>()?.sprite is Sprite sprite)
            {
                parts.Add("sprite " + sprite.name);
            }
            if (g.GetComponent<Image>() is Image image)
            {
                parts.Add((image.sprite != null ? "sprite " + image.sprite.name + ", " : "") + string.Format(CultureInfo.InvariantCulture, "fill {0:0.##}", image.fillAmount) + (image.color.r < 1 ? " darkened" : ""));
            }
            if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text)
            {
                parts.Add("text \"" + text.text + "\"");
            }
            if (g.GetComponent<Button>() is Button button)
            {
                parts.Add(button.interactable ? "button" : "button locked");
            }
            if (g.GetComponent<Animator>() is Animator animator && animator.parameters.Any(b => b.Value))
            {
                parts.Add("animator " + string.Join(",", animator.parameters.Where(b => b.Value).Select(b => b.Key)));
            }
            Console.WriteLine(string.Join(", ", parts));
        }
    }
}
