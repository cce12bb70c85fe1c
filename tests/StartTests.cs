/*
 * Covers the first start: the save file, top-bar balances and the brawler count, the rising
 * background strips, and the name prompt that stays until a name is entered. It also walks every
 * menu's open and Back path and checks the background colour, which changes for the shop and
 * returns to default on Main.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1 to 3: the start, the first run's name and the menus.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartMakesTheSaveAndShowsBalancesCountAndMovingStrips()
    {
        // With no save present, the start writes Save.json and shows 0 coins and 1 of 24 brawlers.
        string screen = Play.Start();
        Assert.True(File.Exists(Path.Combine(Play.Folder, "Save.json")));
        Assert.Contains("Canvas/TopBar/Coins: 0\n", screen);
        Assert.Contains("Canvas/Main/Brawlers/Count: BRAWLERS <color=#3FC8FD> 1/24</color>", screen);
        Play.js.Coins = 50;
        // The top bar picks up a direct change to Coins within a one-second wait.
        Assert.Contains("Canvas/TopBar/Coins: 50\n", Play.Do("wait 1"));
        GeneratorBgElements bg = Play.GM.bgController;
        BgElement strip = Play.Get<BgElement>("Background/Strip(Clone)");
        float y = strip.transform.position.y;
        Play.Do("wait 1");
        // A strip rises 120 units in one second, compared to one decimal place, and keeps the
        // default colours.
        Assert.Equal(y + 120, strip.transform.position.y, 1);
        Assert.All(strip.elImage, image => Assert.Equal(bg.elDefaultColor, image.color));
        Assert.Equal(bg.bgDefaultColor, bg.bgImg.color);
    }

    [Fact]
    public void FirstRunAsksForANameUntilOneIsEntered()
    {
        Assert.Contains("Canvas/NamePanel (animator: In)", Play.Start());
        // Enter with no name typed leaves the panel showing.
        Assert.Contains("Canvas/NamePanel (animator: In)", Play.Do("click Enter"));
        string screen = Play.Do("type FirstName Ada", "click Enter");
        Assert.DoesNotContain("Canvas/NamePanel", screen);
        Assert.Contains("Canvas/Main/Profile/Name: Ada", screen);
        Assert.Equal("Ada", Play.js.PlayerName);
    }

    [Fact]
    public void EachMenuOpensAndBackReturns()
    {
        Play.Start();
        foreach (string menu in new[] { "Brawlers", "Shop", "Settings", "Profile", "Achievements", "MiniGames" })
        {
            // The mini games menu opens from the Game button; every other menu opens from a button
            // with its own name.
            string button = menu == "MiniGames" ? "Game" : menu;
            Assert.Contains("Canvas/" + menu + "/Back [button]", Play.Do("click " + button));
            if (menu == "Shop")
                Assert.Equal(Play.GM.bgController.bgShopColor, Play.GM.bgController.bgImg.color);
            string screen = Play.Do("click Canvas/" + menu + "/Back");
            Assert.DoesNotContain("Canvas/" + menu + "/Back", screen);
            Assert.Contains("Canvas/Main/Shop [button]", screen);
            Assert.Equal(Play.GM.bgController.bgDefaultColor, Play.GM.bgController.bgImg.color);
        }
        // Icons and ShowBrawler go back to their parent menu, Profile and Brawlers, not to Main.
        Assert.Contains("Canvas/Icons/Icon3 [button]", Play.Do("click Profile", "click Icons"));
        Assert.Contains("Canvas/Profile/Apply [button]", Play.Do("click Icons/Back"));
        Assert.Contains("Canvas/ShowBrawler/Name: Rook", Play.Do("click Profile/Back", "click Brawlers", "click Rook"));
        Assert.Contains("Canvas/Brawlers/Rook [button]", Play.Do("click ShowBrawler/Back"));
        Assert.Contains("Canvas/Main/Shop [button]", Play.Do("click Brawlers/Back"));
    }
}
