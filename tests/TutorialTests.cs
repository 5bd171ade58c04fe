/*
 * Tests that start the tutorial scene at a level, poll every half second until the hand ends, and
 * click a button whenever the first seat is the active player. The first test checks the hint
 * shown before each click, then the board, the revealed cards and the bank; the second checks that
 * a short stack ends all-in.
 */
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Plays a level from the scene by following its hints, hints holding the hint shown on each
    /// of your turns, and checks that the hand reaches its end with the board dealt and the hands
    /// opened.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { "Raise", "Check", "Call", "Check" }, "2344", 64)]
    [InlineData(1, new[] { "Call", "Check", "Call", "Raise" }, "1234", 100)]
    [InlineData(2, new[] { "Check", "Check", "Call", "Check" }, "1122", 60)]
    [InlineData(3, new[] { "Call", "Raise", "Check", "Check" }, "1222", 140)]
    public void LevelPlaysToTheEndOfTheHand(int level, string[] steps, string hints, int bank)
    {
        Play.Start("tutorial", level);
        TutorialController tutorial = TutorialController.instance;
        PlayersController playersController = tutorial.playersController;
        int step = 0;
        // At most 300 polls of half a second, about 150 seconds, before the end checks run.
        for (int i = 0; i < 300 && !tutorial.isGameEnd; i++)
        {
            Play.Wait(0.5f);
            // Your turn is found by matching the active seat against players[0], and only when an
            // active id is set.
            if (!tutorial.isGameEnd && playersController.curActivePlayerId >= 0 && playersController.curPlayers[playersController.curActivePlayerId] == playersController.players[0])
            {
                // hints holds one digit per turn; in level 0 the first turn must show Hint2 before
                // Raise is clicked.
                Assert.NotNull(Play.Shown("Hint" + hints[step]));
                Play.Click(steps[step++]);
            }
        }

        Assert.True(tutorial.isGameEnd);
        // Fewer turns than steps fails here; more turns would overrun hints and steps.
        Assert.Equal(steps.Length, step);
        Play.Wait(1);
        for (int i = 1; i <= 5; i++)
        {
            Assert.NotNull(Play.Shown("Board" + i));
        }
        foreach (Player player in playersController.curPlayers)
        {
            // Each player's first card sprite name must match the text shown under that player's
            // Card1.
            Assert.Equal(player.cards[0].sprite.name, Play.Shown(player.gameObject.name + "Card1"));
        }
        Assert.Equal(bank.ToString(), Play.Shown("Bank0"));
    }

    [Fact]
    public void YourLastChipsGoAllInAndTheHandPlaysOn()
    {
        Play.Start("tutorial", 1);
        TutorialController tutorial = TutorialController.instance;
        PlayersController playersController = tutorial.playersController;
        Player you = playersController.players[0];
        // With 3 chips the first Call is expected to use everything, ending at 0 and all-in.
        you.allMoney = 3;
        for (int i = 0; i < 300 && !tutorial.isGameEnd; i++)
        {
            Play.Wait(0.5f);
            if (!tutorial.isGameEnd && playersController.curActivePlayerId >= 0 && playersController.curPlayers[playersController.curActivePlayerId] == you)
            {
                Play.Click("Call");
            }
        }

        Assert.True(you.isPlayerAllIn);
        Assert.Equal(0, you.allMoney);
        Assert.True(tutorial.isGameEnd);
    }
}
