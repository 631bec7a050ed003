/*
 * Runs one game without a display and drives it from a script read line by line. Main starts the
 * named game, then dispatches on each line's first word to the Host calls for pointer, key and
 * time. After most commands it advances one fixed frame. Show lists the text on screen by walking
 * each Text's transform chain up to, but not including, the root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// `dotnet run --project example -- GAME`: starts one game and reads commands from standard input,
/// one a line, running one frame after each: click, rclick, hover, leave NAME; key KEY;
/// wait SECONDS; show; quit.
/// </summary>
public static class Program
{
    /// <summary>
    /// A thirtieth of a second: every command that reaches the end of the loop body advances time
    /// by exactly this much.
    /// </summary>
    const float Frame = 1f / 30;

    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- GAME");
            // Exit code 2 means a wrong argument count; quitting and reaching the end of input
            // both return 0.
            return 2;
        }
        Start.Game(args[0]);
        string line;
        while (!Application.QuitCalled && (line = Console.ReadLine()) != null)
        {
            // A split count of 2 keeps everything after the first space as one argument, so a name
            // with spaces survives: "leave Close Btn" gives arg "Close Btn".
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "":
                    // A blank line runs no frame, because continue skips Host.Frame.
                    continue;
                case "quit":
                    return 0;
                case "click":
                case "rclick":
                case "hover":
                case "leave":
                    GameObject target = Host.Find(arg);
                    if (target == null)
                    {
                        // A missing target only prints a message; break still reaches Host.Frame,
                        // so a frame passes anyway.
                        Console.WriteLine("no active object " + arg);
                        break;
                    }
                    if (words[0] == "hover") Host.Enter(target);
                    else if (words[0] == "leave") Host.Exit(target);
                    else Host.Click(target, words[0] == "click" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right);
                    break;
                case "key":
                    // The argument must be a KeyCode member name as written in the enum, e.g. "key
                    // Space".
                    Host.PressKey(Enum.Parse<KeyCode>(arg));
                    break;
                case "wait":
                    // InvariantCulture makes "0.5" parse the same under any system locale;
                    // continue then skips the fixed frame the other commands add.
                    Host.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    continue;
                case "show":
                    foreach (string text in Show())
                    {
                        Console.WriteLine(text);
                    }
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
            Host.Frame(Frame);
        }
        return 0;
    }

    /// <summary>
    /// Every active Text as `path: text`, the path from below the scene's root.
    /// </summary>
    public static List<string> Show()
    {
        var lines = new List<string>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            string path = text.name;
            // The loop stops at the ancestor whose parent is null, leaving the root's name out: a
            // Text "Timer" under Scene/Canvas/DC1 prints as "Canvas/DC1/Timer: ...".
            for (Transform t = text.transform.parent; t != null && t.parent != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            lines.Add(path + ": " + text.text);
        }
        return lines;
    }
}
