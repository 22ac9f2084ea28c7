/*
 * Runs the program from the logo scene on a scripted input file and checks that it reaches scene 2
 * with the player aboard and home left.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartFlowTests
{
    [Fact]
    public void TheProgramRunsFromTheLogoToAStoryGameOnItsOwnInput()
    {
        World.Start(0);
        Assert.NotNull(World.Find<EvrazoLogo>("EvrazoLogo"));
        // The whole file is read first and handed to RunScript as a text reader.
        Program.RunScript(new StringReader(File.ReadAllText(World.RepoFile("example", "story.txt"))));
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        PlayerScript player = World.Find<PlayerScript>("Player0");
        Assert.True(player.onBoat > 0);
        Assert.True(GameState.leftHome);
        Assert.True(GameState.circularWaveTurnedOn);
        Assert.Empty(Host.exceptions);
    }
}
