/*
 * Checks the rules beneath the table: the rank of a hand and of what one more card could make, who
 * takes a showdown's pot, side pots for an all-in, when a hand or a round ends, and bots' choices.
 * Rank tests put a controller on a bare GameObject; the rest start the game scene, wait for your
 * turn and reshape the live table before driving GameController, a player or a bot directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the table's jobs rest on: hand ranks, tie-breaks and pots at the end of a hand, the
/// end of a betting round and the bots' choices.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// Ranks run 0 to 9: high card, pair, two pair, three of a kind, straight, flush, full house,
    /// four of a kind, straight flush, and the ace-high straight flush at 9. Among the rows, ace to
    /// five counts as a straight, a flush outranks a straight in the same seven cards, and two
    /// threes of a kind make a full house.
    /// </summary>
    [Theory]
    [InlineData("a Spades K Hearts", "c9 Clubs c7 Diamonds c4 Spades c3 Hearts c2 Clubs", 0)]
    [InlineData("a Spades a Hearts", "c9 Clubs c7 Diamonds c4 Spades c3 Hearts J Clubs", 1)]
    [InlineData("a Spades c9 Hearts", "c9 Clubs c7 Diamonds a Diamonds c3 Hearts J Clubs", 2)]
    [InlineData("c9 Spades c9 Hearts", "c9 Clubs c7 Diamonds a Diamonds c3 Hearts J Clubs", 3)]
    [InlineData("c5 Spades c6 Hearts", "c7 Clubs c8 Diamonds c9 Diamonds K Hearts c2 Clubs", 4)]
    [InlineData("a Spades c2 Hearts", "c3 Clubs c4 Diamonds c5 Diamonds K Hearts J Clubs", 4)]
    [InlineData("a Hearts c3 Hearts", "c7 Hearts c9 Hearts J Hearts K Spades c2 Clubs", 5)]
    [InlineData("TEN Clubs K Hearts", "c9 Hearts J Hearts Q Spades c2 Hearts c4 Hearts", 5)]
    [InlineData("a Spades K Hearts", "Q Hearts J Hearts TEN Clubs c2 Hearts c4 Hearts", 5)]
    [InlineData("c9 Spades c9 Hearts", "c9 Clubs c7 Diamonds c7 Hearts c3 Hearts J Clubs", 6)]
    [InlineData("c9 Spades c9 Hearts", "c9 Clubs c7 Diamonds c7 Hearts c7 Spades J Clubs", 6)]
    [InlineData("c9 Spades c9 Hearts", "c9 Clubs c9 Diamonds c7 Hearts c3 Hearts J Clubs", 7)]
    [InlineData("c6 Hearts c7 Hearts", "c8 Hearts c9 Hearts TEN Hearts K Spades c2 Clubs", 8)]
    [InlineData("a Hearts K Hearts", "Q Hearts J Hearts TEN Hearts c2 Spades c2 Clubs", 9)]
    public void EachHandGetsItsRank(string hand, string board, int range)
    {
        CombinationsController combinationsController = new GameObject("Ranks").AddComponent<CombinationsController>();
        combinationsController.CheckCombinations(Play.Cards(hand), Play.Cards(board));
        Assert.Equal(range, combinationsController.curCombinationRange);
    }

    /// <summary>
    /// The bots' estimate of what one more card can make: four of a suit a flush, four values
    /// within five in a row a straight.
    /// </summary>
    [Theory]
    [InlineData("TEN Clubs c9 Diamonds", "c7 Hearts c6 Spades c2 Hearts c3 Hearts K Hearts", 5)]
    [InlineData("c9 Spades c8 Hearts", "c7 Clubs c6 Diamonds c5 Spades K Hearts c2 Clubs", 4)]
    [InlineData("c9 Hearts c8 Hearts", "c8 Clubs c6 Hearts c5 Hearts K Spades c2 Clubs", 8)]
    [InlineData("a Hearts K Hearts", "Q Hearts TEN Hearts c9 Clubs c8 Diamonds c2 Spades", 9)]
    public void EachPossibleHandGetsItsRank(string hand, string board, int range)
    {
        PossibleCombinationsController possibleCombinationsController = new GameObject("Possible").AddComponent<PossibleCombinationsController>();
        possibleCombinationsController.CheckCombinations(Play.Cards(hand), Play.Cards(board));
        // In the first row four hearts and four values within five in a row both wait on one card,
        // and the flush, 5, is the rank given; in the third the 9, 8, 6 and 5 of hearts miss only
        // the 7 of hearts, giving a straight flush, 8.
        Assert.Equal(range, possibleCombinationsController.curCombinationRange);
    }

    /// <summary>
    /// winner is 0 or 1 for the hand that takes the pot, -1 for a split.
    /// </summary>
    [Theory]
    [InlineData("K Hearts c7 Spades c4 Diamonds c2 Clubs J Spades", "a Hearts K Spades", "K Diamonds Q Clubs", 0)]
    [InlineData("K Hearts K Spades c7 Diamonds c2 Clubs c3 Spades", "c3 Hearts a Clubs", "c7 Hearts c9 Clubs", 1)]
    [InlineData("c2 Hearts c3 Spades c4 Diamonds c5 Clubs K Spades", "a Hearts J Clubs", "c6 Hearts J Diamonds", 1)]
    [InlineData("a Hearts c9 Hearts c4 Hearts c2 Clubs c3 Spades", "K Hearts c5 Hearts", "Q Hearts J Hearts", 0)]
    [InlineData("K Hearts K Spades c7 Diamonds c7 Clubs c2 Spades", "c7 Hearts a Clubs", "K Clubs c3 Hearts", 1)]
    [InlineData("c5 Hearts c6 Spades c7 Diamonds c8 Clubs K Spades", "c9 Hearts c2 Clubs", "c9 Spades c3 Diamonds", -1)]
    [InlineData("c5 Hearts c5 Spades K Diamonds c8 Clubs c2 Spades", "K Hearts c8 Hearts", "Q Clubs Q Spades", 0)]
    public void TheBestHandTakesThePotAndEqualHandsSplitIt(string board, string first, string second, int winner)
    {
        // The rows turn on tie-breaks: a kicker, the second pair, a six-high straight over ace to
        // five, the second card of a flush, three kings over three sevens in two full houses, and
        // kings and eights over queens and fives; both nines make the same straight, a split.
        Play.Start("game");
        int[] won = Play.Showdown(board, first, second);
        if (winner < 0)
        {
            // A split pays both seats the same amount, above zero.
            Assert.True(won[0] > 0);
            Assert.Equal(won[0], won[1]);
        }
        else
        {
            Assert.True(won[winner] > 0);
            Assert.Equal(0, won[1 - winner]);
        }
    }

    [Fact]
    public void AnAllInWinsOnlyThePotItPaidInto()
    {
        Play.Start("game");
        Play.WaitForMyTurn();
        GameController game = GameController.instance;
        PlayersController playersController = game.playersController;
        playersController.GetAllBets();
        playersController.curPlayers.RemoveRange(3, playersController.curPlayers.Count - 3);
        Player you = playersController.curPlayers[0], second = playersController.curPlayers[1], third = playersController.curPlayers[2];
        // You go all in for 100 and the others put 300 each: 100 from each of the three, 300, goes
        // to your aces, and the other 200 from each of the two, 400, to the kings.
        you.allMoney = 100;
        you.AllIn();
        second.SetBet(300);
        third.SetBet(300);
        you.cards = Play.Cards("a Spades a Clubs");
        second.cards = Play.Cards("K Spades K Clubs");
        third.cards = Play.Cards("Q Spades J Clubs");
        game.deck.cards = Play.Cards("c9 Hearts c7 Spades c4 Diamonds c2 Clubs c3 Spades");
        int secondMoney = second.allMoney;
        game.curStageId = 3;
        game.GoToNextStage();

        Assert.Equal(300, you.allMoney);
        Assert.Equal(secondMoney + 400, second.allMoney);
    }

    [Fact]
    public void WhenAllOthersFoldTheHandEndsAtOnce()
    {
        Play.Start("game");
        Play.WaitForMyTurn();
        GameController game = GameController.instance;
        PlayersController playersController = game.playersController;
        playersController.curPlayers.RemoveRange(2, playersController.curPlayers.Count - 2);
        // Moving the dealer starts the round afresh, with nobody having acted in it.
        playersController.SetDillerById(1);
        Player last = playersController.curPlayers[1];
        // The pot is summed over players, not curPlayers, so bets of the seats trimmed away still
        // go to the one left.
        int pot = playersController.players.Sum(player => player.betMoney);
        int money = last.allMoney;

        Play.Click("Fold");
        Assert.True(game.isGameEnd);
        Assert.Equal(money + pot, last.allMoney);
    }

    [Fact]
    public void ARoundGoesOnUntilEverySeatHasMatchedTheBet()
    {
        Play.Start("game");
        Play.WaitForMyTurn();
        GameController game = GameController.instance;
        PlayersController playersController = game.playersController;
        playersController.GetAllBets();
        game.curHighestBet = 0;
        playersController.curPlayers.RemoveRange(3, playersController.curPlayers.Count - 3);
        playersController.lastRaiseId = 1;
        Player shortStack = playersController.curPlayers[2];
        shortStack.allMoney = 300;
        shortStack.AllIn();
        // Your control panel is set up for the bets made above, so Call is there to click.
        playersController.SetControlPanel();
        int stage = game.curStageId;

        // You call the all-in; the last raiser, with less in, still has to answer it.
        Play.Click("Call");
        Assert.Equal(stage, game.curStageId);
        Assert.Equal(1, playersController.curActivePlayerId);
    }

    /// <summary>
    /// owed is what the bot has to add to match the highest bet.
    /// </summary>
    [Theory]
    [InlineData(0.9f, 20, 1000, "Fold")]
    [InlineData(0.9f, 0, 1000, "Check")]
    [InlineData(0.5f, 20, 1000, "Call")]
    [InlineData(0.1f, 20, 1000, "Raise")]
    [InlineData(-0.5f, 20, 30, "All in")]
    [InlineData(0.1f, 20, 30, "Call")]
    public void BotsChooseByTheirDangerLevel(float dangerLevel, int owed, int money, string step)
    {
        // Lower danger plays bolder: at 0.9 a bot folds when it owes chips and checks when it owes
        // none, at 0.5 it calls, at 0.1 it raises, and with 30 chips against 20 owed, 0.1 only
        // calls while -0.5 goes all in.
        Play.Start("game");
        Play.WaitForMyTurn();
        GameController game = GameController.instance;
        PlayersController playersController = game.playersController;
        playersController.curActivePlayerId = 1;
        Player player = playersController.curPlayers[1];
        Bot bot = player.GetComponent<Bot>();
        // The bet is cleared, then set again so the bot owes exactly owed: with a highest bet of
        // 20 and owed 20, the new bet is 0.
        player.GetBetToBank();
        player.allMoney = money;
        player.SetBet(game.curHighestBet - owed);
        bot.dangerLevel = dangerLevel;
        int highestBet = game.curHighestBet;

        // BotStep is invoked with no delay, and the short wait lets the host run it.
        bot.Invoke("BotStep", 0);
        Play.Wait(0.02f);
        if (step == "Raise")
        {
            Assert.True(player.betMoney > highestBet);
        }
        else
        {
            Assert.Equal(step, Play.Shown(player.gameObject.name + "Name"));
        }
    }
}
