/*
 * Runs the game scene in fixed 1/60 s frames for the tests built on it, with helpers for key
 * presses, touches, finding objects and texts, reading private fields and placing a platform under
 * the jump. Console output goes into Log for each test instance, and the tutorial's stored
 * completion is read when the test is constructed and written back in Dispose. Start must come
 * first: it stores the tutorial state, builds the scene and runs one frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's scene, time and input are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the start's scene frame by frame; puts PlayerPrefs back as it found them.</summary>
public abstract class SceneTest : IDisposable
{
    const string TutorialKey = "jumpbox.nornerio.tutorial";
    /// <summary>
    /// Read when the test is constructed, before any test changes the stored flag, so Dispose can
    /// restore it.
    /// </summary>
    readonly bool m_TutorialDone = bl_Utils.PlayerPrefsX.GetBool(TutorialKey);
    protected readonly StringWriter Log = new StringWriter();

    protected SceneTest()
    {
        // Console writes from the scene land in this instance's Log, which the tests search for
        // expected log lines.
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Application.isMobilePlatform = false;
        Remember(m_TutorialDone);
    }

    static void Remember(bool tutorialDone)
    {
        // A false flag is stored by deleting the key.
        if (tutorialDone) { bl_Utils.PlayerPrefsX.SetBool(TutorialKey, true); }
        else { PlayerPrefs.DeleteKey(TutorialKey); }
    }

    protected static bool TutorialRemembered => bl_Utils.PlayerPrefsX.GetBool(TutorialKey);

    protected static void Start(bool tutorialDone = true)
    {
        Remember(tutorialDone);
        GameScene.Build();
        Run(1 / 60f);
    }

    protected static void Run(float seconds)
    {
        // Frames are seconds times 60, rounded: 1.2 gives 72 frames, 1/60 gives one, and 0 gives
        // none.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            EngineLoop.Frame(1 / 60f);
        }
    }

    protected static void Press()
    {
        // Space is only read in the frame that follows, so one frame is run here.
        Input.keysDown.Add(KeyCode.Space);
        Run(1 / 60f);
    }

    protected static void Touch(float y)
    {
        // Every touch is at x 100 and starts in the Began phase; y picks the screen height.
        Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(100, y) });
        Run(1 / 60f);
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static bl_PlayerMovement Player => Find<bl_PlayerMovement>();

    /// <summary>
    /// Searches inactive objects too and throws if no label has that name.
    /// </summary>
    protected static string Text(string label) => Object.FindObjectsOfType<TextMeshProUGUI>(true).First(t => t.name == label).text;

    protected static bool Shown(string name) => GameObject.all.First(g => g.name == name).activeInHierarchy;

    protected static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    protected static void Near(float expected, float actual, float tolerance = 0.03f) =>
        Assert.InRange(actual, expected - tolerance, expected + tolerance);

    /// <summary>Stops the first line and leaves one platform of that width at x on it, under the player's jump.</summary>
    protected static bl_Platform Under(float x, float width = 1)
    {
        var line = Find<bl_PlatformLine>();
        line.MoveSpeed = 0;
        var platforms = line.GetComponentsInChildren<bl_Platform>();
        foreach (var p in platforms)
        {
            // All platforms go to -7 so that only the first sits under the jump.
            p.Transform.localPosition = new Vector3(-7, 0, 0);
        }
        platforms[0].Transform.localPosition = new Vector3(x, 0, 0);
        platforms[0].transform.localScale = new Vector3(width, 1, 1);
        return platforms[0];
    }

    /// <summary>Jumps and waits until the player has landed on the next line.</summary>
    protected static void JumpAndLand()
    {
        Press();
        // 1.2 s is 72 frames, long enough for the jump to land.
        Run(1.2f);
    }
}
