// The start: the host's part that Unity plays. It builds the scene (Scene.Build), runs the
// frames, takes typed commands from standard input and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Host.Load builds the scene and then runs Awake; the one frame after it runs Start and a
    /// first Update before the first screen is printed.
    /// </summary>
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.Load(Scene.Build);
        Host.Frame();
        Console.WriteLine(Screen());
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // The filtered clause must stay ahead of ArgumentException, which
            // ArgumentOutOfRangeException derives from. A missing word or count gives the usage
            // line, for example "hold" alone or "click" with no name. A name not on the screen
            // gives its message. Anything else goes to standard error, and the loop goes on.
            try { Command(line); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) { Console.WriteLine("? " + Usage); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            if (!Host.QuitRequested) Console.WriteLine(Screen());
        }
    }

    const string Usage = "hold KEY... N | wait N | click BUTTON | slide SLIDER VALUE | toggle TOGGLE";

    // One typed command: keys held for N frames, a wait, or a click, a slide or a toggle and one frame.
    public static void Command(string line)
    {
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        switch (word[0])
        {
            case "hold":
                // Every word between hold and the last one is a key, and the last word is the
                // frame count. "hold d space 30" holds d and space for 30 frames, then releases
                // all of them, with no extra frame.
                Host.Hold(word[1..^1]);
                Run(int.Parse(word[^1]));
                Host.Hold();
                return;
            case "wait":
                Run(int.Parse(word[1]));
                return;
            case "click":
                var button = Find<Button>(word[1]);
                // A button that is turned off gives a message instead of a click, and no frame
                // runs.
                if (!button.interactable) throw new ArgumentException(word[1] + " is not interactable");
                button.onClick.Invoke();
                break;
            case "slide":
                // This goes through the value setter so the slider's listeners run, with a dot as
                // the decimal point whatever the culture.
                Find<Slider>(word[1]).value = float.Parse(word[2], CultureInfo.InvariantCulture);
                break;
            case "toggle":
                // This always sends true; the scene's toggle-group listeners switch the other
                // toggle off.
                Find<Toggle>(word[1]).onValueChanged.Invoke(true);
                break;
            default:
                throw new FormatException();
        }
        // One frame lets the scripts react to a click, slide or toggle before the screen is
        // printed.
        Run(1);
    }

    static void Run(int frames)
    {
        // This stops early once quit is asked, so no frame runs after Application.Quit.
        for (int i = 0; i < frames && !Host.QuitRequested; i++) Host.Frame();
    }

    /// <summary>
    /// Gives the first shown component of that type whose object name matches exactly, for example
    /// SysButton[0].
    /// </summary>
    static T Find<T>(string name) where T : Component =>
        Shown<T>().FirstOrDefault(c => c.name == name) ?? throw new ArgumentException(name + " is not on the screen");

    static T[] Shown<T>() where T : Component => Host.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (var text in Shown<Text>().Where(t => t.text != "")) screen.AppendLine(text.name + ": " + text.text);
        screen.AppendLine("buttons: " + string.Join(" ", Shown<Button>().Select(b => b.interactable ? b.name : b.name + "(off)")));
        screen.AppendLine("sliders: " + string.Join(" ", Shown<Slider>().Select(s => s.name + "=" + Number(s.value))));
        var player = Playermove.I;
        // Alpha 0 prints hidden, and any other alpha below 1 adds translucent, as in "(2, -0.5)
        // translucent".
        screen.Append("player: " + (player.SpRe.color.a == 0 ? "hidden" : Place(player) + (player.SpRe.color.a < 1 ? " translucent" : "")) + " HP " + player.HP);
        // A shadow is printed only while its state is ShadowingTime.
        foreach (var shadow in Shown<ShadowMover>().Where(s => s.State == ShadowMover.GameState.ShadowingTime)) screen.Append("  shadow: " + Place(shadow));
        return screen.ToString();
    }

    static string Place(Component c) => "(" + Number(c.transform.position.x) + ", " + Number(c.transform.position.y) + ")";

    /// <summary>
    /// Prints at most two decimals with trailing zeros dropped: 2.50 prints 2.5, 3 prints 3 and
    /// 0.333 prints 0.33.
    /// </summary>
    static string Number(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
}
