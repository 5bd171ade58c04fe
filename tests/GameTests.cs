/*
 * Plays the game scene through its buttons and the texts and images it shows: the deal and blinds,
 * your turn's choices, the bots' timing, the betting rounds, the showdown and next hand, winning
 * or losing the game, and the help, shop and exit menus. Play.Start's fixed seed repeats each
 * deal, Play.Wait moves the host's clock, and Play.Showdown cuts the table to chosen hands on your
 * turn. A null from Play.Shown means the object is absent or its image shows no sprite.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The table's jobs, played from the game scene as the program builds it.
/// </summary>
public class GameTests
{
    [Fact]
    public void AHandIsDealt()
    {
        Play.Start("game");
        Play.Wait(5);
        GameController game = GameController.instance;
        PlayersController playersController = game.playersController;

        Assert.InRange(playersController.curPlayers.Count, 5, 8);
        Assert.Equal("You", Play.Shown("Seat0Name"));
        // Your own second card shows its face, the sprite name of the card you hold, while each
        // bot's first card shows the back.
        Assert.Equal(playersController.players[0].cards[1].sprite.name, Play.Shown("Seat0Card2"));
        foreach (Player bot in playersController.players.Skip(1))
        {
            Assert.NotEmpty(Play.Shown(bot.gameObject.name + "Name"));
            Assert.NotNull(Play.Shown(bot.gameObject.name + "Avatar"));
            Assert.Equal("back", Play.Shown(bot.gameObject.name + "Card1"));
            Assert.Equal(2, bot.cards.Count);
        }
        int dealer = playersController.curDillerId;
        Assert.Equal(playersController.curPlayers[dealer].transform.position.x, Host.Find("Dealer").transform.position.x);
        int count = playersController.curPlayers.Count;
        // Blinds go to the two seats after the dealer, wrapping round: with 6 seats and the dealer
        // at 5, seat 0 posts 10 and seat 1 posts 20.
        Assert.Equal(10, playersController.curPlayers[(dealer + 1) % count].betMoney);
        Assert.Equal(20, playersController.curPlayers[(dealer + 2) % count].betMoney);
    }

    [Fact]
    public void YourRaiseTakesTheFastBetAndPassesThePlay()
    {
        Play.Start("game");
        Play.WaitForMyTurn();
        GameController game = GameController.instance;
        Player you = game.playersController.players[0];
        Assert.Equal("your turn", game.audioController.audioSource.lastPlayedClip.name);
        // A found GameObject converts to true, so the XOR passes only when exactly one of Check
        // and Call is there.
        Assert.True(Host.Find("Check") ^ Host.Find("Call"));
        Assert.NotNull(Host.Find("RaisePanel"));
        Assert.Null(Host.Find("AllIn"));

        Play.Click("FastBets");
        // The least raise is the highest bet plus a big blind, 20 + 20 = 40 when the big blind is
        // the highest bet; the three fast bets must sit above it and below your stack.
        int min = game.curHighestBet + game.bigBlind;
        int[] fastBets = { int.Parse(Play.Shown("Bet25")), int.Parse(Play.Shown("Bet50")), int.Parse(Play.Shown("Bet75")) };
        Assert.True(min < fastBets[0] && fastBets[0] < fastBets[1] && fastBets[1] < fastBets[2] && fastBets[2] < you.allMoney);
        Play.Click("Bet50");
        Assert.Equal(Play.Shown("Bet50"), Play.Shown("RaiseAmount"));

        int bet = you.betMoney;
        Play.Click("Raise");
        // A raise adds the chosen amount to what you already had in: 10 in plus a Bet50 of 200
        // makes 210.
        Assert.Equal(bet + fastBets[1], you.betMoney);
        Assert.Equal(you.betMoney, game.curHighestBet);
        Assert.Null(Host.Find("Controls"));
        Assert.NotSame(you, game.playersController.curPlayers[game.playersController.curActivePlayerId]);
    }

    [Fact]
    public void AShortStackIsOfferedAllInAndGoesAllIn()
    {
        Play.Start("game");
        Play.Wait(4.5f);
        Player you = GameController.instance.playersController.players[0];
        // Five chips is less than the 20 big blind, and the turn then offers all in but no raise.
        you.allMoney = 5;
        Play.WaitForMyTurn();
        Assert.Null(Host.Find("Raise"));
        Assert.Null(Host.Find("RaisePanel"));

        Play.Click("AllIn");
        Assert.True(you.isPlayerAllIn);
        Assert.Equal(0, you.allMoney);
    }

    [Fact]
    public void CallOrCheckMatchesTheBetAndFoldLeavesTheHand()
    {
        Play.Start("game");
        Play.WaitForMyTurn();
        GameController game = GameController.instance;
        Player you = game.playersController.players[0];
        Play.Click(Host.Find("Call") ? "Call" : "Check");
        Assert.Equal(game.curHighestBet, you.betMoney);
        Assert.Null(Host.Find("Controls"));

        Play.WaitForMyTurn();
        Play.Click("Fold");
        Assert.True(you.isPlayerFold);
        // Folding takes you out of curPlayers while players still holds your seat.
        Assert.DoesNotContain(you, game.playersController.curPlayers);
    }

    [Fact]
    public void BotsActByTheirStyleAfterTheirDelay()
    {
        Play.Start("game");
        PlayersController playersController = GameController.instance.playersController;
        // The id check comes first so a -1 is never used as an index; GetComponent<Bot> is false
        // for a seat without a Bot.
        while (playersController.curActivePlayerId < 0 || !playersController.curPlayers[playersController.curActivePlayerId].GetComponent<Bot>())
        {
            Play.Wait(0.1f);
        }
        Player first = playersController.curPlayers[playersController.curActivePlayerId];
        Bot bot = first.GetComponent<Bot>();
        Assert.Equal(bot.botType.ToString(), Play.Shown(first.gameObject.name + "Type"));
        // A bot's foldDangerLevel and maxDelay are copied from botsInfos.botParams at the index of
        // its botType.
        Assert.Equal(playersController.botsInfos.botParams[(int)bot.botType].foldDangerLevel, bot.foldDangerLevel);
        Assert.Equal(playersController.botsInfos.botParams[(int)bot.botType].maxDelay, bot.maxDelay);

        int bet = first.betMoney;
        float waited = 0;
        while (waited < 10 && first == playersController.curPlayers[playersController.curActivePlayerId])
        {
            Play.Wait(0.1f);
            waited += 0.1f;
        }
        // No bot answers in under two seconds; the extra 0.1 over maxDelay covers the polling
        // step, which can overshoot the moment the turn passes by one step.
        Assert.InRange(waited, 2, bot.maxDelay + 0.1f);
        // A raise shows as the bet; the other steps show their name.
        Assert.True(first.betMoney > bet || new[] { "Call", "Check", "Fold", "All in" }.Contains(Play.Shown(first.gameObject.name + "Name")));
    }

    [Fact]
    public void EachRoundEndsWhenBetsMatchAndTheNextStreetComes()
    {
        Play.Start("game");
        GameController game = GameController.instance;
        int chips = game.playersController.players.Sum(player => player.allMoney + player.betMoney);
        for (int stage = 1; stage <= 3; stage++)
        {
            while (game.curStageId < stage)
            {
                Play.WaitForMyTurn();
                // Checked again since the stage may have moved on while waiting; then no step is
                // taken, so the asserts see the new street before you act.
                if (game.curStageId < stage)
                {
                    Play.Click(Host.Find("Call") ? "Call" : "Check");
                }
            }

            Assert.All(game.playersController.players, player => Assert.Equal(0, player.betMoney));
            // Once bets are gathered, stacks plus the first bank must still equal the chips
            // counted at the start.
            Assert.Equal(chips, game.playersController.players.Sum(player => player.allMoney) + game.deck.banks[0].bankMoney);
            Assert.Equal(game.deck.banks[0].bankMoney.ToString(), Play.Shown("Bank0"));
            Play.Wait(0.5f);
            // Stage 1 shows board cards up to Board3 but not Board4, stage 2 up to Board4, stage 3
            // up to Board5.
            Assert.NotNull(Play.Shown("Board" + (stage + 2)));
            Assert.Null(Play.Shown("Board" + (stage + 3)));
        }
    }

    [Fact]
    public void TheBestHandTakesThePotAndTheNextHandFollows()
    {
        Play.Start("game");
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to find the ad's line, then restored right after the
        // showdown.
        Console.SetOut(output);
        // With four hands already counted, this hand's end brings the ad; the last-seat test,
        // without it, sees none.
        PlayerData.instance.countPlayedCards = 4;
        // Your 4 and 9 of hearts make a flush with the board's three hearts, beating the pair of
        // aces and the kings' three of a kind.
        int[] won = Play.Showdown("K Hearts c7 Hearts c2 Hearts J Spades c3 Clubs", "c4 Hearts c9 Hearts", "a Spades a Clubs", "K Spades K Clubs");
        Console.SetOut(console);
        GameController game = GameController.instance;

        Assert.True(won[0] > 0);
        Assert.Equal(0, won[1]);
        Assert.Equal(0, won[2]);
        Assert.Equal(1, PlayerData.instance.winFlush);
        Assert.Contains("Ad shown", output.ToString());
        Assert.NotNull(Play.Shown("Seat1Card1"));
        Assert.NotEqual("back", Play.Shown("Seat1Card1"));
        Assert.NotNull(Host.Find("Winner(Clone)"));

        int dealer = game.playersController.curDillerId;
        // The next hand starts between 4.9 and 5.1 seconds after the showdown, with the dealer one
        // seat on.
        Play.Wait(4.9f);
        Assert.True(game.isGameEnd);
        Play.Wait(0.2f);
        Assert.False(game.isGameEnd);
        Assert.Equal((dealer + 1) % game.playersController.curPlayers.Count, game.playersController.curDillerId);
    }

    [Fact]
    public void WithoutPlayerDataTheTableNamesEveryBot()
    {
        Play.Start("game");
        // As a scene started directly, with no PlayerData made.
        UnityEngine.Object.Destroy(PlayerData.instance.gameObject);
        PlayerData.instance = null;
        UnityEngine.SceneManagement.SceneManager.LoadScene("game");
        // LoadScene only records the scene, which the host loads at the end of a frame, so the new
        // table exists only after a short run.
        Play.Wait(0.04f);
        foreach (Player bot in GameController.instance.playersController.players.Skip(1))
        {
            Assert.NotEmpty(Play.Shown(bot.gameObject.name + "Name"));
        }
    }

    [Fact]
    public void WhenYourTimeRunsOutYouFold()
    {
        Play.Start("game");
        Play.WaitForMyTurn();
        Player you = GameController.instance.playersController.players[0];
        // The time-out falls after 179 and by 180.5 seconds into the wait, bracketing the turn's
        // limit.
        Play.Wait(179);
        Assert.False(you.isPlayerFold);
        Play.Wait(1.5f);
        Assert.True(you.isPlayerFold);
    }

    [Fact]
    public void HigherTablesGiveYouLessTimeAndTheirOwnImages()
    {
        Play.Start("menu");
        PlayerData.instance.selectedLocation = 1;
        PlayerData.instance.selectedTable = 2;
        UnityEngine.SceneManagement.SceneManager.LoadScene("game");
        Play.Wait(0.04f);

        Assert.Equal(180 / (2 * 6), GameController.instance.playerStepTime);
        Assert.Equal(2000, GameController.instance.bigBlind);
        Assert.Equal("background 2", Play.Shown("Background"));
        Assert.Equal("table 3", Play.Shown("TableImage"));
    }

    [Fact]
    public void TheLastSeatWithChipsWinsTheGameAndRestartTakesTheBuyIn()
    {
        Play.Start("game");
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Play.Showdown("K Hearts c7 Hearts c2 Hearts J Spades c3 Clubs", "c4 Hearts c9 Hearts", "a Spades a Clubs");
        Console.SetOut(console);
        // Here countPlayedCards starts fresh, so no ad follows the hand.
        Assert.DoesNotContain("Ad shown", output.ToString());
        GameController game = GameController.instance;
        foreach (Player bot in game.playersController.players.Skip(1))
        {
            // Only your stack stays, so when the hand's end comes after about five seconds the
            // game is won.
            bot.allMoney = 0;
        }
        int gold = PlayerData.instance.gold;
        int chips = game.playersController.players[0].allMoney;
        Play.Wait(5.1f);

        Assert.NotNull(Play.Shown("WinMenu"));
        Assert.Null(Host.Find("LoseMenu"));
        Assert.Equal(gold + chips, PlayerData.instance.gold);
        Assert.Equal(1, PlayerData.instance.winGames);

        Play.Click("Restart");
        Play.Wait(0.04f);
        Assert.NotSame(game, GameController.instance);
        // Restarting takes a buy-in of 1000 from gold and writes the new total to the progress
        // file.
        Assert.Equal(gold + chips - 1000, PlayerData.instance.gold);
        Assert.Contains("gold=" + (gold + chips - 1000), File.ReadAllText(Play.prefsPath));
    }

    [Fact]
    public void WithNoChipsLeftYouLoseAndMenuGoesToTheMenu()
    {
        Play.Start("game");
        // Your clubs and spades leave you no flush, so the pair of aces takes this hand.
        Play.Showdown("K Hearts c7 Hearts c2 Hearts J Spades c3 Clubs", "c4 Clubs c9 Spades", "a Spades a Clubs");
        GameController game = GameController.instance;
        for (int i = 0; i < game.playersController.players.Count; i++)
        {
            // players index 1 keeps 5000 chips and every other seat, yours too, has none.
            game.playersController.players[i].allMoney = i == 1 ? 5000 : 0;
        }
        Play.Wait(5.1f);

        Assert.NotNull(Play.Shown("LoseMenu"));
        Assert.Null(Host.Find("WinMenu"));
        Assert.Equal(0, PlayerData.instance.winGames);
        // A lost game still counts in countGames, and the menu button keeps that count in the
        // file.
        Assert.Equal(1, PlayerData.instance.countGames);

        Play.Click("Menu");
        Play.Wait(0.04f);
        Assert.NotNull(Host.Find("Menu"));
        Assert.Contains("countGames=1", File.ReadAllText(Play.prefsPath));
    }

    [Fact]
    public void HelpAndExitPauseTheGameAndShopOpensForASeat()
    {
        Play.Start("game");
        Play.Wait(4.5f);
        PlayersController playersController = GameController.instance.playersController;
        int active = playersController.curActivePlayerId;

        Play.Click("Help");
        Assert.NotNull(Play.Shown("HelpMenu"));
        // Thirty seconds on, the same seat is active, so Help holds the play.
        Play.Wait(30);
        Assert.Equal(active, playersController.curActivePlayerId);
        Play.Click("HelpClose");
        Assert.Null(Host.Find("HelpMenu"));
        Assert.Equal(1, Time.timeScale);

        Play.Click("Seat3Gift");
        Assert.NotNull(Play.Shown("ShopPanel"));
        // A seat's gift button opens the shop for that seat's index in players.
        Assert.Equal(playersController.players.IndexOf(Host.Find("Seat3").GetComponent<Player>()), GameController.instance.shopMenu.forPlayerId);
        Play.Click("ShopClose");
        Play.Click("Shop");
        Assert.NotNull(Play.Shown("ShopPanel"));

        Play.Click("Exit");
        Assert.Equal(0, Time.timeScale);
        Play.Click("ExitCancel");
        Assert.Equal(1, Time.timeScale);
        Play.Click("Exit");
        Play.Click("ExitOk");
        Play.Wait(0.04f);
        Assert.NotNull(Host.Find("Menu"));
    }
}
