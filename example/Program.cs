/*
 * Drives the game from text. It takes the screen size from the first argument and builds the
 * scene, then reads standard input line by line, turning each line into pointer input, engine
 * steps, a button tap or a printout of the scene. Time advances only on wait and click, so input
 * set by down, move and up is read at the next step run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then runs the loop on commands read from standard input, one a line.
/// </summary>
internal static class Program
{
    private const string Usage = "commands: down X Y | move X Y | up | click NAME | wait S | show";

    private static int Main(string[] args)
    {
        // 1080x or 1080 alone fails the check and exits with code 2; zero or negative sides are
        // refused, so the camera's screen mapping never divides by zero.
        string[] size = (args.Length > 0 ? args[0] : "1080x1920").Split('x');
        if (size.Length != 2 || !int.TryParse(size[0], out int width) || !int.TryParse(size[1], out int height) || width <= 0 || height <= 0)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- [WIDTHxHEIGHT]");
            return 2;
        }
        Console.OutputEncoding = Encoding.UTF8;
        // Set before any step runs, as Camera.ScreenToWorldPoint reads it on every call.
        UnityEngine.Screen.currentResolution = new Resolution { width = width, height = height };
        Application.persistentDataPath = Directory.GetCurrentDirectory();
        GameScene.Build();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines are skipped silently; a line Run rejects is echoed after a ? together
            // with the usage.
            if (words.Length > 0 && !Run(words))
            {
                Console.WriteLine("? " + line.Trim() + " (" + Usage + ")");
            }
        }
        return 0;
    }

    /// <summary>
    /// Carries out one command; false when it is not one or its arguments are wrong.
    /// </summary>
    private static bool Run(string[] words)
    {
        // Words after the command are parsed as invariant-culture floats, except for click, whose
        // name leaves a zeroed slot; the count still goes into the switch key, so down 1 2 3
        // becomes down 3 and is rejected.
        float[] numbers = new float[words.Length - 1];
        for (int i = 1; i < words.Length; i++)
        {
            if (words[0] != "click" && !float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]))
            {
                return false;
            }
        }
        switch (words[0] + " " + numbers.Length)
        {
            case "down 2":
                Input.Press(numbers[0], numbers[1]);
                return true;
            case "move 2":
                Input.Move(numbers[0], numbers[1]);
                return true;
            case "up 0":
                Input.Lift();
                return true;
            case "wait 1":
                // Engine.Run takes round(S / 0.02) steps: wait 1 runs 50, wait 0.01 rounds 0.5 to
                // even and runs none, and a negative wait runs none.
                Engine.Run(numbers[0]);
                return true;
            case "show 0":
                Show();
                return true;
            case "click 1":
                Button button = GameScene.Button(words[1]);
                // A tap runs two engine steps; an unknown name or a button under a hidden panel
                // only prints a message and still counts as a valid command.
                if (button == null || !Engine.Click(button))
                {
                    Console.WriteLine("no button " + words[1] + " to press here");
                }
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Prints each active object with its position, its scale where not 1, and what it shows or plays.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("-- frame " + Engine.Frame);
        foreach (GameObject root in Engine.Scene)
        {
            Show(root.transform, root.name);
        }
    }

    private static void Show(Transform transform, string path)
    {
        GameObject item = transform.gameObject;
        // Returning here also skips all of the object's children.
        if (!item.activeSelf)
        {
            return;
        }
        StringBuilder line = new StringBuilder(path + " " + transform.position);
        if (transform.localScale.x != 1 || transform.localScale.y != 1 || transform.localScale.z != 1)
        {
            line.Append(" scale " + transform.localScale);
        }
        foreach (Text text in item.GetComponents<Text>())
        {
            line.Append(string.Format(CultureInfo.InvariantCulture, " text \"{0}\" alpha {1:F2}", text.text, text.color.a));
        }
        foreach (CanvasGroup group in item.GetComponents<CanvasGroup>())
        {
            line.Append(string.Format(CultureInfo.InvariantCulture, " panel alpha {0:F2}", group.alpha));
        }
        foreach (Image image in item.GetComponents<Image>())
        {
            line.Append(" sprite " + (image.sprite == null ? "none" : image.sprite.name));
        }
        foreach (AudioSource source in item.GetComponents<AudioSource>())
        {
            line.Append(source.isPlaying ? " playing" : " silent");
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), path + "/" + transform.GetChild(i).gameObject.name);
        }
    }
}
