/*
 * Checks the rules the jobs depend on: how landing points scale with distance from a platform's
 * centre, when a jump press is ignored, that a platform scores again only after the player leaves
 * it, and that the platform carrying the player is not recycled.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Theory]
    [InlineData(0.5f, 2f, 5)]
    [InlineData(0.6f, 1f, 1)]
    public void PointsFallWithTheDistanceFromTheCentreToOneAtTheEdge(float offset, float width, int points)
    {
        Start();
        Under(offset, width);
        JumpAndLand();
        Assert.Equal(points, Find<bl_ScoreManager>().Score);
    }

    [Fact]
    public void NoJumpInMidAirAfterTheEndOrDuringTheTutorial()
    {
        Start();
        Press();
        // Pressed 0.2 s after the jump, while still in the air, so the second press must not
        // count.
        Run(0.2f);
        Press();
        Assert.Equal(1, Player.JumpCount);

        Find<bl_GameManager>().GameOver();
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Player.GetComponent<Rigidbody>().isKinematic = true;
        Press();
        Assert.Equal(1, Player.JumpCount);

        Start(tutorialDone: false);
        // By 2.1 s the first tutorial hint has paused the game, and a press then is ignored.
        Run(2.1f);
        Press();
        Assert.Equal(0, Player.JumpCount);
    }

    [Fact]
    public void NoSecondScoreBeforeThePlayerLeaves()
    {
        Start();
        var platform = Under(0);
        JumpAndLand();
        var player = Player.GetComponent<Collider>();
        // Entering again without leaving adds nothing; only after OnTriggerExit does a new entry
        // score another 10.
        platform.gameObject.SendMessage("OnTriggerEnter", player);
        Run(0.2f);
        Assert.Equal(10, Find<bl_ScoreManager>().Score);
        platform.gameObject.SendMessage("OnTriggerExit", player);
        platform.gameObject.SendMessage("OnTriggerEnter", player);
        Run(0.2f);
        Assert.Equal(20, Find<bl_ScoreManager>().Score);
    }

    [Fact]
    public void ThePlatformThePlayerIsOnIsNotRecycled()
    {
        Start();
        var platform = Under(0);
        JumpAndLand();
        // Pushed past the dead zone while carrying the player, the platform must stay at x 9.
        platform.Transform.localPosition = new Vector3(9, 0, 0);
        Run(1 / 60f);
        Assert.Equal(9, platform.Transform.localPosition.x);
    }
}
