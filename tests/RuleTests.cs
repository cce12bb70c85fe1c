/*
 * Checks game rules that run without a scene. The tests cover GameManager's first start on an
 * empty save folder, loading an existing save unchanged, and RandomDrop's weighted picks, brawler
 * lists and star-power choice. The save tests point Play.Folder and PERSISTENT_DATA_PATH at a
 * fresh temporary folder before a GameManager is created, so no earlier save is found. The
 * RandomDrop tests replace the static GameManager.js directly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that need no scene: the save's first start and load, and RandomDrop.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Must run before the GameManager component is added, because AddComponent runs Awake at once
    /// and Awake reads the folder set here; the blank Data replaces anything an earlier test left
    /// in the static GameManager.js.
    /// </summary>
    static void NewSave()
    {
        Play.Folder = Directory.CreateTempSubdirectory().FullName;
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Play.Folder);
        GameManager.js = new Data();
    }

    [Fact]
    public void AwakeOnAnEmptyFolderWritesTheSaveAndUnlocksBrawlerZero()
    {
        NewSave();
        new GameObject("GameManager").AddComponent<GameManager>();
        Assert.True(File.Exists(Path.Combine(Play.Folder, "Save.json")));
        Assert.Equal(1, GameManager.js.version);
        Assert.Equal("", GameManager.js.PlayerName);
        // Lists the unlocked indices among 0 to 23, so exactly brawler 0 must be open; any second
        // unlocked brawler n would give {0, n} and fail.
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 24).Where(i => GameManager.js.brawlers[i].Unlocked));
        Assert.All(GameManager.js.brawlers, b => Assert.Equal(9, b.level.Count));
        Assert.Equal(20, GameManager.js.achive.Count);
        Assert.All(GameManager.js.achive, a => Assert.Equal(new[] { AState.None, AState.None, AState.None }, a.state));
    }

    [Fact]
    public void AwakeLoadsAnExistingSaveAsItIs()
    {
        NewSave();
        // A JSON round trip gives a Data shaped like a loaded file; the asserts show Awake keeps
        // Coins 7 and brawler 3 and does not unlock brawler 0 as a first start would.
        var saved = JsonUtility.FromJson<Data>(JsonUtility.ToJson(new Data()));
        saved.version = 1;
        saved.Coins = 7;
        saved.brawlers[3].Unlocked = true;
        File.WriteAllText(Path.Combine(Play.Folder, "Save.json"), JsonUtility.ToJson(saved));
        new GameObject("GameManager").AddComponent<GameManager>();
        Assert.Equal(7, GameManager.js.Coins);
        Assert.True(GameManager.js.brawlers[3].Unlocked);
        Assert.False(GameManager.js.brawlers[0].Unlocked);
    }

    [Fact]
    public void RandomRarityAndChanceFollowTheirWeights()
    {
        // Only index 2 has weight in {0,0,5,0}, so all 200 draws give 2; for {50,30,20} over 2000
        // draws the expected counts are 1000 and 400, allowed to drift by 150 and 100.
        Assert.All(Enumerable.Range(0, 200), i => Assert.Equal(2, RandomDrop.GetRandomRarity(new float[] { 0, 0, 5, 0 })));
        var picks = Enumerable.Range(0, 2000).Select(i => RandomDrop.GetRandomRarity(new float[] { 50, 30, 20 })).ToList();
        Assert.InRange(picks.Count(p => p == 0), 850, 1150);
        Assert.InRange(picks.Count(p => p == 2), 300, 500);
        Assert.All(Enumerable.Range(0, 500), i => Assert.True(RandomDrop.GetRandom(100)));
        Assert.All(Enumerable.Range(0, 500), i => Assert.False(RandomDrop.GetRandom(0)));
    }

    [Fact]
    public void BrawlerListsAndStarPowerFollowTheSave()
    {
        GameManager.js = JsonUtility.FromJson<Data>(JsonUtility.ToJson(new Data()));
        GameManager.js.brawlers[0].Unlocked = GameManager.js.brawlers[1].Unlocked = GameManager.js.brawlers[2].Unlocked = true;
        // Brawler 1 at 1410 drops out of GetBrawlers(false) while brawler 2 at 1409 stays, so 1410
        // is the cap; GetBrawlers(true) lists the locked ids 3 to 23.
        GameManager.js.bPoints[1] = 1410;
        GameManager.js.bPoints[2] = 1409;
        Assert.Equal(new[] { 0, 2 }, RandomDrop.GetBrawlers(false));
        Assert.Equal(Enumerable.Range(3, 21), RandomDrop.GetBrawlers(true));
        // No brawler qualifies yet, giving -1; then only brawler 1 has level 7 upgraded with level
        // 8 still open, since brawler 2 has both, so it is chosen.
        Assert.Equal(-1, RandomDrop.GetStarPower());
        GameManager.js.brawlers[1].level[7] = BState.Upgraded;
        GameManager.js.brawlers[2].level[7] = GameManager.js.brawlers[2].level[8] = BState.Upgraded;
        Assert.Equal(1, RandomDrop.GetStarPower());
    }
}
