/*
 * Checks that GameData reads defaults on a first start, reads back what its save and unlock
 * methods stored once EngineHost boots again on the same folder, and that each unlock clears one
 * lock. Scramble fills every field with a non-default value first, so the assertions prove
 * GameData.Init rewrote them rather than left them.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameDataTests
{
    readonly string folder = new HostRun().Folder;

    static void Scramble()
    {
        GameData.soundOn = false;
        GameData.vibrateOn = true;
        GameData.followCameraOn = true;
        GameData.ownCountry = GameData.oppCountry = GameData.gameLevel = 7;
        Array.Fill(GameData.locksNovice, false);
        Array.Fill(GameData.locksIntermediate, false);
        Array.Fill(GameData.locksHard, false);
    }

    [Fact]
    public void FirstStartReadsTheDefaults()
    {
        EngineHost.Boot(folder, false);
        Scramble();
        GameData.Init();
        Assert.True(GameData.soundOn);
        Assert.False(GameData.vibrateOn);
        Assert.False(GameData.followCameraOn);
        Assert.Equal(1, GameData.ownCountry);
        Assert.Equal(1, GameData.oppCountry);
        Assert.Equal(0, GameData.gameLevel);
        Assert.All(GameData.locksNovice, Assert.True);
        Assert.All(GameData.locksIntermediate, Assert.True);
        Assert.All(GameData.locksHard, Assert.True);
    }

    [Fact]
    public void SavedValuesAreReadBackOnANewStart()
    {
        EngineHost.Boot(folder, false);
        GameData.saveSound(false);
        GameData.saveVibrate(true);
        GameData.saveFollowCamera(true);
        GameData.saveownCountry(3);
        GameData.saveoppCountry(5);
        GameData.saveGameLevel(2);
        GameData.unlockLockNovice(2);
        GameData.unlockLockIntermediate(4);
        GameData.unlockLockHard(9);

        // Booting again on the same folder stands for a restart; only what was saved there can
        // bring the values back.
        EngineHost.Boot(folder, false);
        Scramble();
        GameData.Init();
        Assert.False(GameData.soundOn);
        Assert.True(GameData.vibrateOn);
        Assert.True(GameData.followCameraOn);
        Assert.Equal(3, GameData.ownCountry);
        Assert.Equal(5, GameData.oppCountry);
        Assert.Equal(2, GameData.gameLevel);
        Assert.False(GameData.locksNovice[1]);
        Assert.False(GameData.locksIntermediate[3]);
        Assert.False(GameData.locksHard[8]);
    }

    [Fact]
    public void UnlockOpensOnlyTheLockBeforeTheIndex()
    {
        EngineHost.Boot(folder, false);
        bool[] novice = (bool[])GameData.unlockLockNovice(3).Clone();
        bool[] intermediate = (bool[])GameData.unlockLockIntermediate(1).Clone();
        bool[] hard = (bool[])GameData.unlockLockHard(9).Clone();
        // Each unlock clears the entry one below its argument: 3 clears novice[2], 1 clears
        // intermediate[0], 9 clears hard[8], and the other entries stay true.
        for (int i = 0; i < 9; i++)
        {
            Assert.Equal(i != 2, novice[i]);
            Assert.Equal(i != 0, intermediate[i]);
            Assert.Equal(i != 8, hard[i]);
        }
    }
}
