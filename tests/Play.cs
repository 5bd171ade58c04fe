using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects in static lists, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the program does, with a fresh progress file and a fixed random seed.
/// </summary>
static class Play
{
    public static string prefsPath;

    public static void Start(string scene, int level = 0, int seed = 1)
    {
        if (prefsPath != null)
        {
            File.Delete(prefsPath);
        }
        prefsPath = Path.Combine(Path.GetTempPath(), "poker-tests-" + Guid.NewGuid() + ".txt");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        UnityEngine.Random.InitState(seed);
        Host.Start(scene, level);
    }

    public static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    public static void Click(string name)
    {
        Assert.True(Host.Click(name), "no active button " + name);
    }

    public static string Shown(string name)
    {
        GameObject gameObject = Host.Find(name);
        if (!gameObject)
        {
            return null;
        }
        UnityEngine.UI.Text text = gameObject.GetComponent<UnityEngine.UI.Text>();
        if (text != null)
        {
            return text.text;
        }
        UnityEngine.UI.Image image = gameObject.GetComponent<UnityEngine.UI.Image>();
        return image.sprite && image.color.a > 0 ? image.sprite.name : null;
    }

    /// <summary>
    /// Runs the game until the control panel is shown for you.
    /// </summary>
    public static void WaitForMyTurn()
    {
        for (int i = 0; i < 400 && !Host.Find("Controls"); i++)
        {
            Wait(0.5f);
        }
        Assert.True(Host.Find("Controls"), "your turn never came");
    }

    /// <summary>
    /// Cards named as their sprites are, value then suit, such as "TEN Hearts".
    /// </summary>
    public static List<Card> Cards(string names)
    {
        List<Card> cards = new List<Card>();
        string[] words = names.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i += 2)
        {
            cards.Add(new Card(Enum.Parse<Suit>(words[i + 1]), Enum.Parse<CardValue>(words[i]), new Sprite(words[i] + " of " + words[i + 1])));
        }
        return cards;
    }

    /// <summary>
    /// On your turn, keeps you and the next seats, one a hand, gives them their cards and the
    /// board, and plays the end of the river. Returns what each of them won.
    /// </summary>
    public static int[] Showdown(string board, params string[] hands)
    {
        WaitForMyTurn();
        GameController game = GameController.instance;
        List<Player> curPlayers = game.playersController.curPlayers;
        curPlayers.RemoveRange(hands.Length, curPlayers.Count - hands.Length);
        int[] won = new int[hands.Length];
        for (int i = 0; i < hands.Length; i++)
        {
            curPlayers[i].cards = Cards(hands[i]);
            won[i] = -curPlayers[i].allMoney;
        }
        game.deck.cards = Cards(board);
        game.curStageId = 3;
        game.GoToNextStage();
        for (int i = 0; i < hands.Length; i++)
        {
            won[i] += curPlayers[i].allMoney;
        }
        return won;
    }
}
