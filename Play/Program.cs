/*
 * Drives the game from standard input in place of the Unity player. Main sends Engine output to
 * the console, registers the scene builders from Scenes and loads titleScene. It then turns each
 * input line into one Engine call. Look prints the scene name and what the active, visible objects
 * show.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: plays the part of the Unity player. It loads the title scene, then reads a command a line:
// wait S, key NAME [S], touch [NAME [S]], type TEXT, look. End of input quits.
public static class Program
{
    public static void Main()
    {
        Engine.Output = Console.WriteLine;
        Scenes.Register();
        Engine.LoadScene("titleScene");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting drops empty entries, so extra spaces between words do not count as words.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // The third word is the hold time for key and touch: "key Jump 0.5" holds Jump for 0.5
            // s, and a missing or unparsable third word gives 0.1 s.
            float seconds = words.Length > 2 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : 0.1f;
            switch (words[0])
            {
                // A wait with no number, or one that does not parse, matches no case and prints
                // the command list.
                case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var wait): Engine.Run(wait); break;
                case "key" when words.Length > 1: Engine.Key(words[1], seconds); break;
                case "touch" when words.Length == 1: Engine.Key("mouse 0", 0.1f); break;
                case "touch":
                    // Names match case-insensitively, and the first active object with that name
                    // is the one touched.
                    var target = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && string.Equals(o.name, words[1], StringComparison.OrdinalIgnoreCase));
                    if (target) Engine.Touch(target, seconds); else Console.WriteLine("nothing named " + words[1] + " on screen");
                    break;
                // Substring(4) cuts the word type from the trimmed line, so "type  a b" types "a
                // b" with its inner spaces kept.
                case "type": Engine.Type(line.Trim().Substring(4).Trim()); break;
                case "look": Look(); break;
                default: Console.WriteLine("commands: wait S | key NAME [S] | touch [NAME [S]] | type TEXT | look"); break;
            }
        }
    }

    // What the screen shows now: each visible text, image and sprite.
    static void Look()
    {
        Console.WriteLine("scene " + Engine.SceneName);
        // An object with an x scale of zero counts as hidden.
        foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy && o.transform.localScale.x != 0))
        {
            var canvasRenderer = go.GetComponent<CanvasRenderer>();
            // A fully transparent CanvasRenderer hides every component of its object.
            if (canvasRenderer != null && canvasRenderer.GetAlpha() == 0) continue;
            var text = go.GetComponent<Text>();
            if (text && text.enabled && text.text != "") Console.WriteLine($"  text {go.name}: {text.text.Replace("\r", " ").Replace("\n", " ")}");
            var image = go.GetComponent<Image>();
            if (image && image.enabled && image.sprite && image.color.a > 0)
                Console.WriteLine($"  image {go.name}: {image.sprite.name}" + (image.fillAmount < 1 ? $" (fill {image.fillAmount:0.##})" : ""));
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite && sprite.enabled && sprite.sprite)
                Console.WriteLine($"  sprite {go.name}: {sprite.sprite.name} at ({go.transform.position.x:0.00}, {go.transform.position.y:0.00})");
            var input = go.GetComponent<InputField>();
            if (input) Console.WriteLine($"  input {go.name}: {input.text}");
        }
    }
}
