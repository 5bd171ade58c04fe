/*
 * Checks that a StepTimer raises OnTimerEnd once per run, that setting isNeedStopTimer mid-run
 * cancels that run for good, and that PlayerData progress saved with SaveData comes back when the
 * menu starts again.
 */
using UnityEngine;
using Xunit;

public class StepTimerTests
{
    [Fact]
    public void EndsOnceAndNotWhenStopped()
    {
        Play.Start("basics");
        StepTimer stepTimer = new GameObject("Timer").AddComponent<StepTimer>();
        int ends = 0;
        stepTimer.OnTimerEnd += () => ends++;

        stepTimer.StartTimer(1);
        Play.Wait(0.9f);
        Assert.Equal(0, ends);
        Play.Wait(3);
        Assert.Equal(1, ends);

        stepTimer.StartTimer(1);
        stepTimer.isNeedStopTimer = true;
        Play.Wait(0.5f);
        stepTimer.isNeedStopTimer = false;
        Play.Wait(3);
        Assert.Equal(1, ends);
    }
}

public class PlayerDataTests
{
    [Fact]
    public void ProgressIsSavedAndLoadedByANewPlayerData()
    {
        Play.Start("menu");
        PlayerData.instance.gold = 1234;
        PlayerData.instance.winFlush = 3;
        PlayerData.instance.playerVIPLevelPoint = 77;
        PlayerData.instance.SaveData();

        // Host.Start rather than Play.Start, so the progress file is kept instead of being
        // replaced by a fresh one.
        Host.Start("menu", 0);
        Assert.Equal(1234, PlayerData.instance.gold);
        Assert.Equal(3, PlayerData.instance.winFlush);
        Assert.Equal(77, PlayerData.instance.playerVIPLevelPoint);
    }
}
