/*
 * Drives the menu scene through its buttons and shown texts and images: your details and the lucky
 * bonus countdown, the VIP panel, the rating stars, and the gallery and quit buttons. Each test
 * begins from Play.Start's fresh progress file, so it sees a new player's values.
 */
using TalroDor.VSRATE;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene's jobs, from the scene as the program builds it.
/// </summary>
public class MenuTests
{
    [Fact]
    public void TheMenuShowsYourInfoAndTheLuckyBonusCountsDown()
    {
        Play.Start("menu");
        Assert.Equal("avatar 1", Play.Shown("Avatar"));
        Assert.Equal("1 lvl", Play.Shown("Level"));
        Assert.Equal("5000", Play.Shown("Gold"));

        Play.Wait(60);
        Assert.Equal("2:59", Play.Shown("LuckyBonusTimer"));
        // Host.Click reports whether a press landed, so false means the bonus isn't ready yet;
        // Play.Click would fail the test instead.
        Assert.False(Host.Click("LuckyBonus"));
        Play.Wait(180);
        Assert.Equal("READY", Play.Shown("LuckyBonusTimer"));
        Assert.True(Host.Click("LuckyBonus"));
    }

    [Fact]
    public void TheVIPCentreShowsEachTierAndYourPointsEachTimeItOpens()
    {
        Play.Start("menu");
        Play.Click("VIP");
        Assert.Equal("Silver", Play.Shown("VIP2Name"));
        Assert.Equal("vip Silver", Play.Shown("VIP2Image"));
        Assert.Equal("+10%", Play.Shown("VIP3ChipsBonus"));
        Assert.Equal("+50%", Play.Shown("VIP4LuckyBonus"));
        Assert.Equal("0/100", Play.Shown("VIP1Points"));
        Assert.NotNull(Play.Shown("VIP1Check"));

        Play.Click("VIPClose");
        // playerVIPLevel counts from 0 while rows count from 1: level 1 puts the points and the
        // check on VIP2, and the panel shows this only after reopening.
        PlayerData.instance.playerVIPLevel = 1;
        PlayerData.instance.playerVIPLevelPoint = 150;
        Play.Click("VIP");
        Assert.Null(Play.Shown("VIP1Points"));
        Assert.Equal("150/500", Play.Shown("VIP2Points"));
        Assert.Null(Play.Shown("VIP1Check"));
        Assert.NotNull(Play.Shown("VIP2Check"));
    }

    [Fact]
    public void StarsLightUpToTheOneClicked()
    {
        Play.Start("menu");
        int rating = -1;
        StarsManager.OnNewratingEventHandler handler = index => rating = index;
        // The event is static, so the handler is removed once the clicks are done.
        StarsManager.onNewratingEvent += handler;
        Play.Click("Star4");
        Play.Click("Star2");
        StarsManager.onNewratingEvent -= handler;

        // Star2 reports index 1, and clicking it after Star4 dims the two above it.
        Assert.Equal(1, rating);
        Assert.NotNull(Play.Shown("Star1"));
        Assert.NotNull(Play.Shown("Star2"));
        Assert.Null(Play.Shown("Star3"));
        Assert.Null(Play.Shown("Star4"));
    }

    [Fact]
    public void TheGalleryPicksANewAvatarAndQuitEndsTheProgram()
    {
        Play.Start("menu");
        int avatars = PlayerData.instance.avatars.Count;
        Play.Click("Gallery");
        Assert.Equal(avatars + 1, PlayerData.instance.avatars.Count);
        Assert.Equal(PlayerData.instance.avatars[avatars].avatar.name, Play.Shown("Frame"));

        Play.Click("Quit");
        Assert.True(EngineHost.isQuit);
    }
}
