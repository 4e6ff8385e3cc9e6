using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game from standard input at 0.02 s a frame. Each line is a number of frames and what
/// is held meanwhile: button and key names (Hide, Crouch, Sprint, R, Escape) and axis values
/// (Horizontal=-1, Vertical=1). The words attack, fade, reload and resize stand for the scene's
/// events that call the scripts' public members, once after the line's first frame. After each
/// line, one status line. The first argument is the scene to start in.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Level.Register();
        SceneManager.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Play(line);
                Console.WriteLine(Status());
            }
        }
    }

    /// <summary>Plays one input line.</summary>
    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Input.Hold(words.Skip(1).Where(w => !w.Contains('=')),
            words.Where(w => w.Contains('=')).ToDictionary(w => w.Split('=')[0], w => float.Parse(w.Split('=')[1])));
        int frames = int.Parse(words[0]);
        for (int frame = 0; frame < frames; frame++)
        {
            PlayerLoop.Frame(0.02f);
            if (frame == 0 && SceneManager.loadedIndex == 1)
            {
                Events(words);
            }
        }
    }

    static void Events(string[] words)
    {
        foreach (string word in words)
        {
            switch (word)
            {
                case "attack":
                    Level.wolves.ForEach(wolf => wolf.attackSheep(Level.body.transform));
                    break;
                case "fade":
                    Level.sceneManager.FadeToBlack = true;
                    break;
                case "reload":
                    Level.sceneManager.reloadScene();
                    break;
                case "resize":
                    Level.sceneManager.setFaderDimensions();
                    break;
            }
        }
    }

    public static string Status()
    {
        string status = $"t={Time.time:F2} scene={SceneManager.loadedIndex}";
        if (SceneManager.loadedIndex != 1)
        {
            return status;
        }
        Color bar = Level.stamFill.color;
        string colour = bar == Color.green ? "green" : bar == Color.yellow ? "yellow" : bar == Color.red ? "red" : "none";
        return status + $" sheep={Level.body.transform.position} {Level.player.playerState} tag={Level.body.tag}"
            + $" stamina={Level.player.curStamina:F1} bar={Level.stamFill.fillAmount:F2} {colour}"
            + $" fader={Level.fader.color.a:F2} size={Level.fader.rectTransform.sizeDelta.x}x{Level.fader.rectTransform.sizeDelta.y}"
            + $" camera={Level.playerCamera.transform.position}"
            + string.Concat(Level.wolves.Select(wolf => $" {wolf.name}={wolf.transform.position}"))
            + $" thorns={(Level.thorns.GetComponent<BoxCollider>().enabled ? "closed" : "open")}"
            + $" box={Level.box.transform.position} hover={Level.hover.transform.position.y:F2}";
    }
}
