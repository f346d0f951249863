/*
 * Tests AdsControl's ads by counting shown tags through Level.Shown. StartLevel loads a fresh
 * level with a player that has Health and an ad control with its timer text. Unless null is
 * passed, it also adds a MissionManager in the given mode, then sends the start messages.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    static Health StartLevel(bool? missionMode)
    {
        Level.Load();
        var health = Level.Child("player", null, typeof(Player), typeof(Health)).GetComponent<Health>();
        Level.Make<AdsControl>("ads").timer = Level.Make<Text>("timer");
        if (missionMode != null) Level.Make<MissionManager>("missions").missionMode = missionMode.Value;
        EngineLoop.StartLevel();
        return health;
    }

    [Fact]
    public void EverySecondDeathAcrossLevelsShowsOneLoseAd()
    {
        // Zeroes the count kept in PlayerPrefs, which loading a level leaves alone, so the second
        // death is the one expected to show the ad.
        PlayerPrefs.SetInt("countWinLose", 0);
        StartLevel(null).ApplyDamage(1000, true, true);
        Assert.Equal(0, Level.Shown("lose"));

        var health = StartLevel(null);
        Assert.True(health.ApplyDamage(1000, true, true));
        // Health is already 0, so there is no second Death and no second ad.
        Assert.False(health.ApplyDamage(1000, true, true));
        Assert.Equal(1, Level.Shown("lose"));
    }

    [Fact]
    public void ARecentHitHoldsTheDamageFreeAdUntilTenSecondsPass()
    {
        var health = StartLevel(false);
        Level.Run(175, 1);
        health.ApplyDamage(1, true, true);
        Level.Run(8, 1);
        Assert.Equal(0, Level.Shown("missiontrigger1"));
        Level.Run(3, 1);
        Assert.Equal(1, Level.Shown("missiontrigger1"));
    }

    [Fact]
    public void MissionModeSwitchesTheDamageFreeAdOffForGood()
    {
        StartLevel(true);
        Level.Run(1, 1);
        MissionManager.Instance.missionMode = false;
        Level.Run(200, 1);
        Assert.Equal(0, Level.Shown("missiontrigger1"));
    }
}
