/*
 * Runs the example program end to end, expecting one finished round: result screen shown, menu
 * state, top score one.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheExamplePlaysOneRoundToTheResultScreen()
    {
        Program.Main();

        Assert.True(Object.FindObjectOfType<ResultScreen>().gameObject.activeSelf);
        Assert.Equal(GamePlay.State.InMenu, GamePlay.state);
        Assert.Equal(1, PlayerProfile.instance.TopScore);
    }
}
