// The Unity player's part: builds the game's scene and plays it from commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

// Only --phone sets the mobile flag. It is set before the scene is built.
Application.isMobilePlatform = args.Contains("--phone");
GameScene.Build();
Run(1);
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0)
        continue;
    try
    {
        switch (word[0])
        {
            // Seconds are turned into frames at 60 a second and rounded: "wait 0.5" plays 30
            // frames, and "wait 0.005" or a negative time plays none.
            case "wait": Run((int)Math.Round(Number(word[1]) * 60)); break;
            case "space": Input.keysDown.Add(KeyCode.Space); Run(1); break;
            case "click": Input.mouseButtonsDown.Add(0); Run(1); break;
            case "touch":
                Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(Number(word[1]), Number(word[2])) });
                Run(1);
                break;
            case "language": Object.FindObjectOfType<UIResolver>().LanguageButton(); Run(1); break;
            case "select": Object.FindObjectOfType<UIResolver>().SelectLanguage(word[1]); Run(1); break;
            case "next": Object.FindObjectOfType<bl_Tutorial>().SetDone(); Run(1); break;
            // Plays no frame, so the report shows the state right after the message.
            case "reset-tutorial": Object.FindObjectOfType<bl_Tutorial>().gameObject.SendMessage("ResetTutorial"); break;
            case "gizmos":
                foreach (var gizmo in Object.FindObjectsOfType<bl_ColliderGizmos>())
                {
                    gizmo.gameObject.SendMessage("OnDrawGizmos");
                    // Gizmos keeps only the last colour and cube, so each is printed straight
                    // after its own draw.
                    Console.WriteLine($"gizmo {Gizmos.color}: cube at {Gizmos.lastCube.center} size {Gizmos.lastCube.size}");
                }
                break;
            // continue skips the report for an unknown command.
            default: Console.WriteLine("unknown command: " + line); continue;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("missing or bad argument: " + line);
        continue;
    }
    Show();
}

// Invariant culture, so "0.5" reads the same whatever the machine's locale.
static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

static void Run(int frames)
{
    for (int i = 0; i < frames; i++)
        EngineLoop.Frame(1 / 60f);
}

static void Show()
{
    // Labels with empty text are left out, and so are those under hidden panels.
    var labels = Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text != "").Select(t => $"{t.name}: \"{t.text}\"");
    // Expects a score manager, a player and a camera in the scene; without one this throws.
    Console.WriteLine($"{string.Join(" | ", labels)} | fps: {GUI.lastText} | score: {bl_ScoreManager.Instance.Score} | timeScale: {Time.timeScale}"
        + $" | player: {Object.FindObjectOfType<bl_PlayerMovement>().transform.position} | camera: {Camera.main.transform.position}");
}
