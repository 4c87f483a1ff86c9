using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>The game's scene as its Unity scene holds it, with the values an inspector would hold, built in code.</summary>
public static class GameScene
{
    public static void Build()
    {
        EngineLoop.NewScene();
        var rig = Add<bl_CameraMovement>("Camera Rig", null, new Vector3(0, 3, 2));
        // Placed at the rig's own position, so its local position is zero; the shake test expects
        // it to settle back to exactly that zero.
        var camera = Add<Camera>("Main Camera", rig.transform, rig.transform.position);
        Set(rig, "ShakeCamera", camera.transform);
        Add<FPSDisplay>("FPS Display", null, Vector3.zero);
        // Dead zones that move with the camera: behind it, and at both ends of the lines.
        Respawn(rig.transform, new Vector3(0, 0, 12), new Vector3(40, 10, 1));
        // The side zones span x 9 to 10 and -10 to -9, just past the ends of the 14-wide lines (x
        // ±7), so a platform drifting off its line meets one while the line's own box does not. In
        // z they run from 30 before to 10 after the rig.
        Respawn(rig.transform, new Vector3(9.5f, 0, -10), new Vector3(1, 10, 40));
        Respawn(rig.transform, new Vector3(-9.5f, 0, -10), new Vector3(1, 10, 40));

        var canvas = new GameObject("Canvas").transform;
        var startPanel = Panel("Start Panel", canvas, true, "start_hint");
        var gameOverPanel = Panel("Game Over Panel", canvas, false, "game_over");
        var gameManager = Add<bl_GameManager>("Game Manager", null, Vector3.zero);
        Set(gameManager, "StartPanel", startPanel);
        Set(gameManager, "GameOverPanel", gameOverPanel);
        // Score and Point get no identifier and so no LangText, so a language change leaves their
        // text alone.
        Set(Add<bl_ScoreManager>("Score Manager", null, Vector3.zero), "ScoreText", Label("Score", canvas, "0", null));
        // Empty until points are scored; the player's report leaves out empty labels.
        Set(Add<bl_UIManager>("UI Manager", null, Vector3.zero), "PointText", Label("Point", canvas, "", null));
        var pointer = Add<bl_PlatformPointer>("Platform Pointer", null, new Vector3(0, -10, 0));
        // Tests read the pointer's colour from its Renderer's material, so it needs a Renderer.
        pointer.gameObject.AddComponent<Renderer>();
        pointer.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

        var wrapper = Add<GameWrapperHelper>("Game Wrapper Helper", null, Vector3.zero);
        Set(wrapper, "defaultGameFormat", "normal");
        Set(wrapper, "defaultLanguage", "English");
        // JobTests expects GetBattleGameTime() to return this 60.
        Set(wrapper, "defaultGameTime", 60);
        Set(wrapper, "isBattleDirectPlay", "false");
        var language = Add<LangResolver>("Language", null, Vector3.zero);
        Set(language.gameObject.AddComponent<UIResolver>(), "languageSelector", Panel("Language Picker", canvas, false, null));
        Label("Language Button", canvas, "Language", "language");
        var tutorial = Add<bl_Tutorial>("Tutorial", null, Vector3.zero);
        tutorial.AllIndications = new List<GameObject> { Panel("Hint 1", canvas, false, "tutorial_1"), Panel("Hint 2", canvas, false, "tutorial_2") };

        var platforms = Add<bl_PlatformManager>("Platform Manager", null, Vector3.zero);
        // Tests check that every platform's colour is one of these four.
        Set(platforms, "ColorPalette", new[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.2f) });
        for (int l = 0; l < 6; l++)
        {
            var line = Add<bl_PlatformLine>("Platform Line", platforms.transform, Vector3.zero);
            // At 1.5 units a second, one second of play moves a platform 1.5 along x.
            line.MoveSpeed = 1.5f;
            // 14 wide, x -7 to 7, the span its nine platforms are laid on.
            Box(line.gameObject, new Vector3(14, 0.5f, 1), Vector3.zero, true);
            for (int p = 0; p < 9; p++)
            {
                var platform = Add<bl_Platform>("Platform", line.transform, Vector3.zero);
                platform.platformColor = Color.white;
                // Solid top, y -0.3 to 0 in the platform's space. It is added first, so
                // GetComponent<Collider>() finds this one, and the gizmo test compares against it.
                Box(platform.gameObject, new Vector3(1, 0.3f, 1), new Vector3(0, -0.15f, 0), false);
                // Trigger from y -0.4 to 0.2, reaching 0.2 above the solid top before scaling.
                Box(platform.gameObject, new Vector3(1, 0.6f, 1), new Vector3(0, -0.1f, 0), true);
                platform.gameObject.AddComponent<Renderer>();
                platform.gameObject.AddComponent<bl_ColliderGizmos>();
            }
        }

        // Centred at z 4.25 with its top at y 0, right under the player.
        Box(new GameObject("Start Block"), new Vector3(2, 0.3f, 1), new Vector3(0, -0.15f, 4.25f), false);
        var player = Add<bl_PlayerMovement>("Player", null, new Vector3(0, 0.25f, 4.25f));
        player.gameObject.tag = "Player";
        player.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        player.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        player.gameObject.AddComponent<Collider>();
        player.gameObject.AddComponent<Renderer>();
        // Flies about a second and lands 3.5 ahead, on the next line.
        Set(player, "JumpForce", new Vector3(0, 250, -171.5f));
    }

    /// <summary>
    /// position is in world space: the parent is set first and the position after.
    /// </summary>
    static T Add<T>(string name, Transform parent, Vector3 position) where T : Component, new()
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.position = position;
        return o.AddComponent<T>();
    }

    /// <summary>
    /// Writes a field by name, private ones included. The name must match a field declared on the
    /// component's own class, and value must fit the field's type, or this throws.
    /// </summary>
    static void Set(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }

    static void Box(GameObject o, Vector3 size, Vector3 center, bool isTrigger)
    {
        // Each call adds another collider, so objects with two boxes keep them in call order.
        var box = o.AddComponent<Collider>();
        box.size = size;
        box.center = center;
        box.isTrigger = isTrigger;
    }

    static void Respawn(Transform rig, Vector3 localPosition, Vector3 size)
    {
        var zone = new GameObject("Dead Zone");
        zone.tag = "Respawn";
        // Parented to the rig with a local position, so the zone moves with the camera.
        zone.transform.parent = rig;
        zone.transform.localPosition = localPosition;
        Box(zone, size, Vector3.zero, true);
    }

    static TextMeshProUGUI Label(string name, Transform parent, string text, string identifier)
    {
        var label = Add<TextMeshProUGUI>(name, parent, Vector3.zero);
        label.text = text;
        // Labels without an identifier keep their given text through language changes.
        if (identifier != null)
        {
            label.gameObject.AddComponent<LangText>().Identifier = identifier;
        }
        return label;
    }

    static GameObject Panel(string name, Transform parent, bool shown, string identifier)
    {
        var panel = new GameObject(name);
        panel.transform.parent = parent;
        // The panel is hidden before its label is added. The label stays active itself but counts
        // as inactive while the panel is hidden, so plain FindObjectsOfType misses it.
        panel.SetActive(shown);
        if (identifier != null)
        {
            // Named after the panel, for example "Start Panel Text", which is the name the tests
            // look it up by.
            Label(name + " Text", panel.transform, "", identifier);
        }
        return panel;
    }
}
