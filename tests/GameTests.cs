using System.Linq;
using UnityEngine;
using Xunit;

// GameManager.instance and PlayerAnimationManager.instance are static, so one scene runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void StartShowsTheStageWithItsBubbles()
    {
        var scene = new GameScene();
        scene.Run("click Start");
        scene.Run("wait 6");

        Assert.True(scene.gameManager.gameCanvas.activeSelf);
        Assert.Equal(6, scene.gameManager.playerData.player_Bubbles.Count);
        Assert.All(scene.gameManager.playerData.player_Bubbles, bubble => Assert.InRange(bubble.GetComponent<Bubble>().number, 1, 4));
    }
}
