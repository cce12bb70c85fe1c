/*
 * Drives the game through Play, which runs text commands such as clicks, typing, waits and pause,
 * and returns a text of the screen in which each line is an object path with its text, an animator
 * state or a button mark. Each test checks that text, components fetched with Play.Get and fields
 * of Play.js. Some tests set those fields directly to put the game into a state before acting. The
 * save tests read Save.json from Play.Folder with the JsonUtility stub, and the last one calls
 * Play.Start on that folder again to check that the save loads.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 10 to 15: profile, settings, the mini-games and the save on pause and quit.
/// </summary>
public class GameTests
{
    [Fact]
    public void ProfileRenamesChoosesAnIconAndCountsStatsUp()
    {
        Play.Start();
        string screen = Play.Do("click Profile", "type NameInput Bo", "click Apply");
        Assert.Contains("Canvas/Profile/Name: Bo\n", screen);
        Assert.Equal("Bo", Play.Get<Text>("Main/Profile/Name").text);
        Assert.Equal("Bo", Play.js.PlayerName);
        // An empty name is typed and applied, and the earlier name is expected to stay, so a blank
        // name must be refused.
        Play.Do("type NameInput ", "click Apply");
        Assert.Equal("Bo", Play.js.PlayerName);
        Play.Do("click Icons", "click Icon2");
        Assert.Equal(2, Play.js.IconID);
        // Every image in DefaultIcon must hold the very sprite object at index 2 of profileIcons,
        // the icon just chosen.
        Assert.All(Play.Get<ProfileChange>().DefaultIcon, icon => Assert.Same(Play.GM.profileIcons[2], icon.sprite));
        Play.js.AllBox = 100;
        Play.js.CollectCoins = 2500;
        // The new stats are expected on screen only after going back and waiting half a second.
        screen = Play.Do("click Icons/Back", "wait 0.5");
        Assert.Contains("Canvas/Profile/Stats/AllBox: 100\n", screen);
        Assert.Contains("Canvas/Profile/Stats/CollectCoins: 2500\n", screen);
    }

    [Fact]
    public void SettingsSwitchSoundOpenTheLinkAndDeleteAll()
    {
        Play.Start();
        string screen = Play.Do("click Settings", "click Music");
        Assert.Contains("Canvas/Settings (animator: In)", screen);
        Assert.Contains("Canvas/Settings/Music/Label: OFF", screen);
        // Switching music off is expected to set the mixer's soundMusic parameter to -80.
        Play.Get<SettingController>().mixer.GetFloat("soundMusic", out float music);
        Assert.Equal(-80, music);
        Assert.Contains("Canvas/Settings/Music/Label: ON", Play.Do("click Music", "click SFX"));
        // After one more Music click and one SFX click, music is expected on again and SFX off, in
        // that order in the array.
        Assert.Equal(new[] { true, false }, new[] { Play.js.Music, Play.js.SFx });
        Play.Do("click Link");
        Assert.Equal("https://example.com/community", Application.lastURL);
        Assert.DoesNotContain("Canvas/Settings", Play.Do("click Settings/Back"));
        Assert.Equal("Out", Play.Get<Animator>("Canvas/Settings").lastTrigger);

        // The SFX choice made before Restart must survive it, both on the mixer and on the label.
        Play.Restart();
        Play.Get<SettingController>().mixer.GetFloat("soundSFx", out float sfx);
        Assert.Equal(-80, sfx);
        Assert.Equal("OFF", Play.Get<Text>("SFX/Label").text);
        // Old data is planted in PlayerPrefs and on Play.js so that the test can see DeleteAll
        // clear both.
        PlayerPrefs.SetString("JSSave", "old");
        Play.js.Coins = 99;
        Play.js.PlayerName = "Ada";
        GameManager before = Play.GM;
        Play.Do("click Settings", "click DeleteAll");
        // DeleteAll must yield a new Play.GM object, then the name panel after a short wait, an
        // empty JSSave key and a Save.json holding no coins.
        Assert.NotSame(before, Play.GM);
        Assert.Contains("Canvas/NamePanel (animator: In)", Play.Do("wait 0.1"));
        Assert.Equal("", PlayerPrefs.GetString("JSSave"));
        Data saved = JsonUtility.FromJson<Data>(File.ReadAllText(Path.Combine(Play.Folder, "Save.json")));
        Assert.Equal(new[] { 0, 0 }, new[] { saved.Coins, Play.js.Coins });
        Assert.True(Play.js.brawlers[0].Unlocked);
    }

    [Fact]
    public void MiniGamesMenuSelectsAGameWalksTheStakeAndNeedsTickets()
    {
        Assert.Contains("Canvas/Main/Game/Name: Gem Tapper", Play.Start());
        string screen = Play.Do("click Game", "click Game1");
        Assert.Contains("Canvas/Main/Game/Name: Lucky Wheel", screen);
        Assert.Contains("Canvas/Main/Game/Category: Roulette", screen);
        // Each of the eight Plus clicks reads the stake from Play/Tickets: 2 to 5, then 10, 15 and
        // 20, and after 20 it wraps to 1. The query is lazy, so the clicks only happen when
        // Assert.Equal enumerates it, and enumerating it again would click again.
        var stakes = Enumerable.Range(0, 8).Select(i => Play.Do("click Plus")).Select(s => Play.Get<Text>("Play/Tickets").text);
        Assert.Equal(new[] { "2", "3", "4", "5", "10", "15", "20", "1" }, stakes);
        // Minus from the stake of 1 is expected to wrap to the top stake, 20.
        Assert.Contains("Canvas/Main/Play/Tickets: 20\n", Play.Do("click Minus"));
        screen = Play.Do("click Info");
        Assert.Contains("Canvas/GameInfo/Name: Lucky Wheel", screen);
        Assert.Contains("Canvas/GameInfo/Text: " + Play.GM.iGame[1].Description, screen);
        // 19 tickets is one short of the stake of 20, so Play must show the notice, take no
        // tickets and leave the wheel hidden.
        Play.js.Tickets = 19;
        screen = Play.Do("click GameInfo/Close", "click Play");
        Assert.Contains("Canvas/Notification/Text: Not enough tickets", screen);
        Assert.Equal(19, Play.js.Tickets);
        Assert.False(Play.Get<Roullete>().RoulleteGame.activeSelf);
    }

    [Fact]
    public void ClickerBanksEachDropUntilTimeRunsOut()
    {
        Play.Start();
        Play.js.Tickets = 5;
        // With the first stake of 1, Play is expected to take one of the 5 tickets.
        Play.Do("click Play");
        Assert.Equal(4, Play.js.Tickets);
        GameClicker clicker = Play.Get<GameClicker>();
        Transform field = clicker.Parent.transform;
        int total = 0;
        // Each pass clicks the first drop in the field and expects coins plus gems plus the points
        // at bPoints[0] to grow by the number shown on that drop, with exactly one drop left
        // afterwards.
        for (int i = 0; i < 6; i++)
        {
            GameObject drop = field.GetChild(0).gameObject;
            int before = Play.js.Coins + Play.js.Gems + Play.js.bPoints[0];
            int count = int.Parse(drop.GetComponent<DropElement>().Count.text);
            Play.Do("click " + drop.name);
            Assert.Equal(before + count, Play.js.Coins + Play.js.Gems + Play.js.bPoints[0]);
            Assert.Equal(1, field.childCount);
            total += count;
        }
        // The end panel must not be up after 14.7 seconds of waiting but must be up half a second
        // later.
        Assert.DoesNotContain("Canvas/Clicker/End", Play.Do("wait 14.7"));
        string screen = Play.Do("wait 0.5");
        Assert.Contains("Canvas/Clicker/End (animator: In)", screen);
        // The Points, Coins and Gems shown on the end panel must add up to the counts of all six
        // drops clicked.
        Assert.Equal(total, new[] { "Points", "Coins", "Gems" }.Sum(name => int.Parse(Play.Get<Text>("End/" + name).text)));
        screen = Play.Do("click Close");
        Assert.DoesNotContain("Canvas/Clicker", screen);
        Assert.Contains("Canvas/Main/Play [button]", screen);
    }

    [Fact]
    public void RouletteStopsAndPaysThePrizeUnderTheMarker()
    {
        Play.Start();
        // Every brawler unlocked and full, and no gems: only coin prizes are left to draw.
        for (int i = 0; i < 24; i++)
        {
            Play.js.brawlers[i].Unlocked = true;
            Play.js.bPoints[i] = 1410;
        }
        Play.Get<Roullete>().Chance[1] = 0;
        Play.js.Tickets = 5;
        Play.Do("click Game", "click Game1", "click Play");
        Assert.Equal(4, Play.js.Tickets);
        Transform strip = Play.Get<Roullete>().Roull.transform;
        // The strip is expected to hold 45 elements once the wheel starts.
        Assert.Equal(45, strip.childCount);
        string screen = Play.Do("wait 12");
        Transform marker = Play.Get<Roullete>().strip;
        // After 12 seconds the wheel has stopped; the prize is the one element whose x lies within
        // 50 of the marker's x, and Single fails if no element matches or more than one does.
        RoulleteElement prize = Enumerable.Range(0, 45).Select(i => strip.GetChild(i).GetComponent<RoulleteElement>())
            .Single(e => e.transform.position.x - 50 <= marker.position.x && marker.position.x <= e.transform.position.x + 50);
        // Equating the coins with the prize's Count assumes that the coins start at 0 here.
        Assert.Equal(prize.Count, Play.js.Coins);
        Assert.Contains("Canvas/Rewards/Coins/Count: X" + prize.Count + "\n", screen);
        Assert.Contains("Canvas/Main/Play [button]", Play.Do("click Next"));
    }

    [Fact]
    public void PauseAndQuitSaveAndTheNextStartLoads()
    {
        Play.Start();
        Play.js.Coins = 123;
        Play.Do("pause");
        // Pause alone must write Save.json with the coins set just before it.
        Assert.Equal(123, JsonUtility.FromJson<Data>(File.ReadAllText(Path.Combine(Play.Folder, "Save.json"))).Coins);
        Play.js.Gems = 9;
        // Quit is sent straight through PlayerLoop; starting again on the same folder must then
        // load both values, and the top bar must show the coins after a second.
        PlayerLoop.Quit();
        Play.Start(Play.Folder);
        Assert.Equal(new[] { 123, 9 }, new[] { Play.js.Coins, Play.js.Gems });
        Assert.Contains("Canvas/TopBar/Coins: 123\n", Play.Do("wait 1"));
    }
}
