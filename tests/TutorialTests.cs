using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Plays a level from the scene by following its hints, and checks that the hand reaches its
    /// end with the board dealt, the hands opened and the level's last hint shown.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { "Raise", "Check", "Call", "Check" }, "Hint4", 64)]
    [InlineData(1, new[] { "Call", "Check", "Call", "Raise" }, "Hint4", 100)]
    [InlineData(2, new[] { "Check", "Check", "Call", "Check" }, "Hint2", 60)]
    [InlineData(3, new[] { "Call", "Raise", "Check", "Check" }, "Hint2", 140)]
    public void LevelPlaysToTheEndOfTheHand(int level, string[] steps, string lastHint, int bank)
    {
        Play.Start("tutorial", level);
        TutorialController tutorial = TutorialController.instance;
        PlayersController playersController = tutorial.playersController;
        int step = 0;
        for (int i = 0; i < 300 && !tutorial.isGameEnd; i++)
        {
            Play.Wait(0.5f);
            if (!tutorial.isGameEnd && playersController.curActivePlayerId >= 0 && playersController.curPlayers[playersController.curActivePlayerId] == playersController.players[0])
            {
                Play.Click(steps[step++]);
            }
        }

        Assert.True(tutorial.isGameEnd);
        Assert.Equal(steps.Length, step);
        Play.Wait(1);
        for (int i = 1; i <= 5; i++)
        {
            Assert.NotNull(Play.Shown("Board" + i));
        }
        foreach (Player player in playersController.curPlayers)
        {
            Assert.Equal(player.cards[0].sprite.name, Play.Shown(player.gameObject.name + "Card1"));
        }
        Assert.Equal(bank.ToString(), Play.Shown("Bank0"));
        Assert.NotNull(Play.Shown(lastHint));
    }
}
