/*
 * Drives the built game scene frame by frame and checks each behaviour a player sees: lines and
 * platforms laid out and sliding, jumping by key, click or touch, scoring on landing, recycling of
 * platforms and lines, game over, camera travel and shake, the tutorial, language switching, the
 * frame-time readout, gizmos and the game wrapper's calls. Each test starts from Start, changes
 * input or objects directly, advances time with Run, then reads positions, texts, panels and the
 * captured console log.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job the game offers.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void SceneStartLaysTheLinesAndPlatformsAndLabels()
    {
        Start();
        Assert.Contains("Game Wrapper Called", Log.ToString());
        var palette = Field<Color[]>(Find<bl_PlatformManager>(), "ColorPalette");
        var lines = Object.FindObjectsOfType<bl_PlatformLine>();
        for (int l = 0; l < lines.Length; l++)
        {
            Assert.Equal(0.75f - 3.5f * l, lines[l].transform.position.z, 3);
            bool right = l % 2 == 0;
            // Even-indexed lines are expected on the right side and odd ones on the left.
            Assert.Equal(right ? PlatformLineSide.Right : PlatformLineSide.Left, lines[l].m_Side);
            var platforms = lines[l].GetComponentsInChildren<bl_Platform>();
            for (int p = 0; p < platforms.Length; p++)
            {
                Near(right ? -7 + 1.7f * p : 7 - 1.7f * p, platforms[p].Transform.localPosition.x);
                Assert.InRange(platforms[p].transform.localScale.x, 0.7f, 1.5f);
                Assert.Contains(platforms[p].GetComponent<Renderer>().material.color, palette);
            }
        }
        Transform rightPlatform = lines[0].GetComponentsInChildren<bl_Platform>()[0].Transform, leftPlatform = lines[1].GetComponentsInChildren<bl_Platform>()[0].Transform;
        float rightX = rightPlatform.position.x, leftX = leftPlatform.position.x;
        Run(1);
        // After one second each platform has moved 1.5 units, toward +x on a right-side line and
        // toward -x on a left-side line.
        Near(rightX + 1.5f, rightPlatform.position.x, 0.001f);
        Near(leftX - 1.5f, leftPlatform.position.x, 0.001f);
        Assert.Equal("Tap to jump", Text("Start Panel Text"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SpaceOrClickJumpsAndStartsTheGame(bool click)
    {
        Start();
        Run(0.5f);
        Assert.False(bl_GameManager.GameStarted);
        // Either a left-button press or a Space press counts as the jump that starts the game.
        if (click) { Input.mouseButtonsDown.Add(0); }
        else { Input.keysDown.Add(KeyCode.Space); }
        Run(1 / 60f);
        Assert.True(bl_GameManager.GameStarted);
        Assert.False(Shown("Start Panel"));
        Run(0.5f);
        // Half a second into the jump the player is expected between z 2 and 3.
        Assert.InRange(Player.transform.position.z, 2, 3);
    }

    [Fact]
    public void PhoneTouchesOnTheLowerHalfJumpAtLeastAFifthOfASecondApart()
    {
        // Set before Start so the scene is built with mobile input in effect; Dispose turns it off
        // again.
        Application.isMobilePlatform = true;
        Start();
        // A touch at y 900 must not jump, while the touches at y 200 below do.
        Touch(900);
        Assert.Equal(0, Player.JumpCount);
        Touch(200);
        Assert.True(bl_GameManager.GameStarted);
        var body = Player.GetComponent<Rigidbody>();
        // Freezing the body keeps physics from moving the player between the touches that follow.
        body.velocity = Vector3.zero;
        body.isKinematic = true;
        Run(0.1f);
        // Run(0.1) is six frames and Touch adds one more, so successive touches here are seven
        // frames apart.
        Touch(200);
        Assert.Equal(1, Player.JumpCount);
        Run(0.1f);
        Touch(200);
        Assert.Equal(2, Player.JumpCount);
    }

    [Fact]
    public void LandingScoresRidesThePlatformAndDipsIt()
    {
        Start();
        var platform = Under(0);
        // A distinct colour makes it checkable that the pointer takes the colour of the platform
        // it marks.
        platform.platformColor = Color.green;
        JumpAndLand();
        Assert.Equal(platform.transform, Player.transform.parent);
        // The player becomes a child of the platform and sits at the landing line's z of 0.75.
        Assert.Equal(0.75f, Player.transform.position.z, 3);
        // A landing at the platform's centre is worth 10 points.
        Assert.Equal(10, Find<bl_ScoreManager>().Score);
        Assert.Equal("10", Text("Score"));
        Assert.Equal("+10", Text("Point"));
        var pointer = Find<bl_PlatformPointer>();
        Assert.Equal(platform.transform.position.x, pointer.transform.position.x);
        Assert.Equal(Color.green, pointer.GetComponent<Renderer>().material.color);
        float lowest = 0;
        // Thirty frames is half a second; Clamp with lowest as its upper bound keeps the deepest y
        // seen, never below -1.
        for (int i = 0; i < 30; i++)
        {
            Run(1 / 60f);
            lowest = Mathf.Clamp(platform.transform.localPosition.y, -1, lowest);
        }
        // The dip reaches about -0.2 and, by the end of the half second, the platform is back at
        // exactly 0.
        Near(-0.2f, lowest, 0.02f);
        Assert.Equal(0, platform.transform.localPosition.y);
    }

    [Fact]
    public void PlatformAtADeadZoneGoesBackToItsLinesEdge()
    {
        Start();
        var platform = Find<bl_Platform>();
        // x 9 lies past the line's far end.
        platform.Transform.localPosition = new Vector3(9, 0, 0);
        Run(1 / 60f);
        // The platform returns to -7, the start edge of a right-side line, and gets a new width
        // and a palette colour.
        Near(-7, platform.Transform.localPosition.x);
        Assert.InRange(platform.transform.localScale.x, 0.7f, 1.5f);
        Assert.Contains(platform.GetComponent<Renderer>().material.color, Field<Color[]>(Find<bl_PlatformManager>(), "ColorPalette"));
    }

    [Fact]
    public void LinesAtTheDeadZoneMoveBeyondTheLastTakingAlternateSides()
    {
        Start();
        var lines = Object.FindObjectsOfType<bl_PlatformLine>();
        var rig = Find<bl_CameraMovement>().transform;
        // Putting the camera rig 12 behind the first line's z pushes that line out of view.
        rig.position = new Vector3(0, 3, 0.75f - 12);
        Run(1 / 60f);
        Assert.Equal(0.75f - 3.5f * 6, lines[0].transform.position.z, 3);
        Assert.Equal(PlatformLineSide.Right, lines[0].m_Side);
        Near(-7, lines[0].GetComponentsInChildren<bl_Platform>()[0].Transform.localPosition.x);
        rig.position = new Vector3(0, 3, -2.75f - 12);
        Run(1 / 60f);
        Assert.Equal(0.75f - 3.5f * 7, lines[1].transform.position.z, 3);
        Assert.Equal(PlatformLineSide.Left, lines[1].m_Side);
    }

    [Fact]
    public void LeavingTheViewEndsTheGameOnce()
    {
        Start();
        Press();
        // y -20 is out of the camera's view.
        Player.transform.position = new Vector3(0, -20, 0);
        Run(1 / 60f);
        Assert.True(Shown("Game Over Panel"));
        Assert.False(bl_GameManager.GameStarted);
        Assert.Equal(1.5f, Find<bl_CameraMovement>().ShakeAmount);
        // The wrapper log line appears once at start and once more at game over.
        Assert.Equal(2, Regex.Matches(Log.ToString(), "Game Wrapper Called").Count);
        var rig = Find<bl_CameraMovement>().transform;
        float z = rig.position.z;
        Run(1);
        // The camera rig stops moving after game over.
        Assert.Equal(z, rig.position.z);

        // Bringing the player back into view and out again must not end the game a second time.
        Player.GetComponent<Rigidbody>().isKinematic = true;
        Player.transform.position = rig.position;
        Run(1 / 60f);
        Player.transform.position = new Vector3(0, -20, 0);
        Run(1 / 60f);
        Assert.Equal(2, Regex.Matches(Log.ToString(), "Game Wrapper Called").Count);
    }

    [Fact]
    public void CameraMovesOnceStartedAndShakesBackToRest()
    {
        Start();
        var camera = Find<bl_CameraMovement>();
        var shaken = Find<Camera>().transform;
        // Gives the jump a platform to land on.
        Under(0);
        Press();
        float z = camera.transform.position.z;
        Run(1);
        // Once started, the camera rig moves 2 units per second toward -z.
        Near(z - 2, camera.transform.position.z, 0.001f);
        camera.Shake();
        Run(0.2f);
        // The shake moves the child camera, not the rig, and it has settled back to zero offset
        // and rotation by 0.6 seconds.
        Assert.NotEqual(Vector3.zero, shaken.localPosition);
        Run(0.4f);
        Assert.Equal(Vector3.zero, shaken.localPosition);
        Assert.Equal(Vector3.zero, shaken.localEulerAngles);
    }

    [Fact]
    public void TutorialPausesStepsThroughItsHintsAndIsRemembered()
    {
        Start(tutorialDone: false);
        // The first hint pauses time at two seconds: still running at 1.9, stopped by 2.1.
        Run(1.9f);
        Assert.Equal(1, Time.timeScale);
        Run(0.2f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Hint 1"));
        var tutorial = Find<bl_Tutorial>();
        // Each SetDone hides the current hint and shows the next; after the last one time resumes
        // and completion is stored.
        tutorial.SetDone();
        Assert.False(Shown("Hint 1"));
        Assert.True(Shown("Hint 2"));
        tutorial.SetDone();
        Assert.False(Shown("Hint 2"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(TutorialRemembered);

        // Rebuilding with completion stored, no hint appears and time is never paused.
        GameScene.Build();
        Run(3);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Hint 1"));
        // ResetTutorial clears the stored completion.
        Find<bl_Tutorial>().gameObject.SendMessage("ResetTutorial");
        Assert.False(TutorialRemembered);
    }

    [Fact]
    public void PickingALanguageRelabelsEveryLabel()
    {
        Start();
        var ui = Find<UIResolver>();
        // Opening the language picker slows time to 0.1; choosing a language restores 1 and closes
        // it.
        ui.LanguageButton();
        Assert.True(Shown("Language Picker"));
        Assert.Equal(0.1f, Time.timeScale);
        ui.SelectLanguage("German");
        Assert.Equal("Spiel vorbei", Text("Game Over Panel Text"));
        Assert.Equal("Sprache", Text("Language Button"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Language Picker"));

        ui.LanguageButton();
        // An unknown language name leaves the labels as they were but still closes the picker.
        ui.SelectLanguage("Klingon");
        Assert.Equal("Sprache", Text("Language Button"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Language Picker"));

        var labels = Object.FindObjectsOfType<LangText>(true);
        foreach (string language in new[] { "English", "Dutch", "German", "Spanish", "Italian", "Brazilian" })
        {
            // Blanking every label first proves each language fills in every label, inactive ones
            // included.
            foreach (var label in labels) { label.GetComponent<TextMeshProUGUI>().text = ""; }
            ui.SelectLanguage(language);
            Assert.All(labels, label => Assert.NotEmpty(label.GetComponent<TextMeshProUGUI>().text));
        }
    }

    [Fact]
    public void FpsReadoutShowsTheUnscaledFrameTime()
    {
        Start();
        // The readout ignores timeScale: each frame is 1/60 s, shown as 16.7 ms and 60 fps.
        Time.timeScale = 0.1f;
        Run(3);
        Assert.Equal("16.7 ms (60 fps)", GUI.lastText);
        Assert.Equal(21, GUI.lastStyle.fontSize);
    }

    [Fact]
    public void GizmosDrawTheCollidersBounds()
    {
        Start();
        var gizmo = Find<bl_ColliderGizmos>();
        gizmo.gameObject.SendMessage("OnDrawGizmos");
        // The gizmo is drawn in green as a cube matching the collider's bounds.
        Assert.Equal(Color.green, Gizmos.color);
        Assert.Equal(gizmo.GetComponent<Collider>().bounds, Gizmos.lastCube);
    }

    [Fact]
    public void GameWrapperRunsItsCallbackOnceAndLogsItsCalls()
    {
        Start();
        var wrapper = GameWrapperHelper.Instance;
        int runs = 0;
        wrapper.GameWrapper("TEST", new GameDetails(), () => runs++);
        // Invoking the stored callback runs the passed action exactly once.
        wrapper.Callback();
        Assert.Equal(1, runs);
        // The reported battle game time is 60.
        Assert.Equal(60, wrapper.GetBattleGameTime());
        wrapper.RedirectToBattleResult();
        wrapper.LoadNormetixAds();
        Assert.Contains("RedirectToBattleResult called", Log.ToString());
        Assert.Contains("LoadNormetixAds called", Log.ToString());
    }
}
