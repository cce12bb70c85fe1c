/*
 * Drives the shop screens through Play, which starts the game, sends click, type and wait commands
 * and returns a text dump of the canvas. Each test checks that dump together with the saved Data
 * in Play.js. The tests cover paid and ad boxes with their reward screens, how GetDrop caps or
 * spreads brawler points, the box counter, ads failing through the AndroidAppodealClient switches,
 * brawler upgrades, packs, bonuses and achievements. Chances set to 100 or 0 remove the
 * randomness, so each assertion has a single outcome.
 */
using System.Linq;
using AppodealAds.Unity.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 4 to 9: boxes and their reward screens, ads, brawlers, packs, bonuses and achievements.
/// </summary>
public class ShopTests
{
    [Fact]
    public void PaidBoxSpendsGemsSavesTheDropAndStepsThroughEveryScreen()
    {
        Play.Start();
        GameManager GM = Play.GM;
        GetDrop drop = GM.getDrop;
        Play.js.Gems = 100;
        Play.js.brawlers[1].Unlocked = true;
        Play.js.brawlers[1].level[7] = BState.Upgraded;
        // With these chances at 100 every reward kind appears once, so the screen order below is
        // fixed; brawler 1 with level 7 upgraded is the only star-power candidate.
        drop.chanceStarPower = 100;
        drop.chanceNewBrawler[2] = 100;
        GM.iBox[1].GemsChance = GM.iBox[1].TicketsChance = 100;
        string screen = Play.Do("click BigBox");
        Assert.Contains("Canvas/Rewards/Box (animator: Open)", screen);
        // The big box costs 30 gems: 100 minus 30, plus whatever gems the drop adds.
        Assert.Equal(70 + drop.Gems, Play.js.Gems);
        Assert.Equal(drop.Coins, Play.js.Coins);
        Assert.Equal(drop.Tickets, Play.js.Tickets);
        Assert.Equal(new[] { 1, 1 }, new[] { Play.js.BigBox, Play.js.AllBox });
        Assert.Equal(2, drop.points.Count);
        Assert.All(drop.points, p => Assert.Equal(p.value, Play.js.bPoints[p.idBrawler]));
        Assert.True(Play.js.brawlers[drop.newBrawler].Unlocked);
        Assert.Equal(BState.Upgraded, Play.js.brawlers[1].level[8]);
        // Brawler 0 from the first start, brawler 1 and the new brawler make 3 of 24.
        Assert.Equal("BRAWLERS <color=#3FC8FD> 3/24</color>", GM.BrawlerCountTxt.text);
        // Each Next shows one reward in this order: coins, both points entries, new brawler, star
        // power, gems, tickets, then the summary. The trailing newline stops a count like X1 from
        // matching X12.
        string[] steps = { "Coins/Count: X" + drop.Coins, "Points/Count: +" + drop.points[0].value, "Points/Count: +" + drop.points[1].value,
            "Brawler/Name: " + GM.iBrawler[drop.newBrawler].BrawlerName, "StarPower/Brawler: " + GM.iBrawler[1].BrawlerName,
            "Gems/Count: X" + drop.Gems, "Tickets/Count: X" + drop.Tickets, "Final (animator: Drop)" };
        foreach (string step in steps)
            Assert.Contains("Canvas/Rewards/" + step + "\n", Play.Do("click Next"));
        // Skip jumps straight to the summary, whose item panel holds five entries, and the Next
        // after it returns to the main menu.
        screen = Play.Do("click Skip");
        Assert.Contains("Canvas/Rewards/Final/Items/PointsItem(Clone)/Count: " + drop.points[1].value, screen);
        Assert.Contains("Canvas/Rewards/Final/BonusItems/TicketsItem(Clone)/Count: " + drop.Tickets, screen);
        Assert.Equal(5, GM.visualDrop.panelItems.transform.childCount);
        Assert.Contains("Canvas/Main/Box [button]", Play.Do("click Next"));

        // With only 10 gems the MegaBox is refused before anything changes: gems stay at 10 and
        // neither box counter moves.
        Play.js.Gems = 10;
        Assert.Contains("Canvas/Notification/Text: Not enough Gems", Play.Do("click MegaBox"));
        Assert.Equal(new[] { 10, 0, 1 }, new[] { Play.js.Gems, Play.js.MegaBox, Play.js.AllBox });
    }

    [Fact]
    public void DropPointsAreCappedSplitOrTurnedIntoResources()
    {
        Play.Start();
        GetDrop drop = Play.GM.getDrop;
        Box box = Play.GM.iBox[0];
        // An all-zero chanceNewBrawler and no star-power chance leave points as the only brawler
        // reward; brawler 0 at 1400 can take only 10 of the 45 before reaching 1410.
        drop.chanceNewBrawler = new int[25];
        drop.chanceStarPower = 0;
        box.MinPoints = box.MaxPoints = 45;
        Play.js.bPoints[0] = 1400;
        drop.CheckBox(box);
        Assert.Equal(10, drop.points.Single().value);
        Assert.Equal(1410, Play.js.bPoints[0]);

        box.MinCoins = box.MaxCoins = 20;
        box.MinGems = box.MaxGems = 2;
        box.MinTickets = box.MaxTickets = 3;
        box.GemsChance = box.TicketsChance = 100;
        // Once the only unlocked brawler is capped the points list is empty and the resources come
        // out at 60, 4 and 6 instead of the box's fixed 20, 2 and 3.
        drop.CheckBox(box);
        Assert.Empty(drop.points);
        Assert.Equal(new[] { 60, 4, 6 }, new[] { drop.Coins, drop.Gems, drop.Tickets });

        for (int i = 1; i <= 6; i++)
            Play.js.brawlers[i].Unlocked = true;
        // Brawler 0 is capped, so brawlers 1 to 6 are eligible; 300 points go to five distinct
        // brawlers, sum back to 300, and the resources stay at their fixed amounts.
        box.MinPoints = box.MaxPoints = 300;
        box.brawlerCount = 5;
        drop.CheckBox(box);
        Assert.Equal(5, drop.points.Select(p => p.idBrawler).Distinct().Count());
        Assert.Equal(300, drop.points.Sum(p => p.value));
        Assert.Equal(new[] { 20, 2, 3 }, new[] { drop.Coins, drop.Gems, drop.Tickets });
    }

    [Fact]
    public void AdsGiveTheAdBoxCoinsAndGems()
    {
        Play.Start();
        // The ad box opens with no gem cost, counts in AdBox, and its coins are the whole balance.
        Assert.Contains("Canvas/Rewards/Box (animator: Open)", Play.Do("click AdBox"));
        Assert.Equal(1, Play.js.AdBox);
        Assert.Equal(Play.GM.getDrop.Coins, Play.js.Coins);

        // A fresh start clears the ad box's coins so the shop ads' 400 coins and 50 gems can be
        // checked as exact totals, mirrored in CollectCoins and CollectGems.
        Play.Start();
        Play.Do("click Shop");
        Assert.Contains("Canvas/Notification/Text: 400 coins credited to your account", Play.Do("click AdCoins"));
        Assert.Contains("Canvas/Notification/Text: 50 gems credited to your account", Play.Do("click AdGems"));
        Assert.Equal(new[] { 400, 400, 50, 50 }, new[] { Play.js.Coins, Play.js.CollectCoins, Play.js.Gems, Play.js.CollectGems });
    }

    [Fact]
    public void InterstitialEveryFifteenthBoxAndAdsThatFail()
    {
        Play.Start();
        // The counter goes from 13 to 14 after one box and back to 0 on the next, the fifteenth.
        GetDrop.countBox = 13;
        Play.GM.getDrop.CheckBox(Play.GM.iBox[0]);
        Assert.Equal(14, GetDrop.countBox);
        Play.GM.getDrop.CheckBox(Play.GM.iBox[0]);
        Assert.Equal(0, GetDrop.countBox);

        Play.Start();
        Play.Do("click Shop");
        // NoFill makes loading fail and CloseEarly closes a rewarded ad before it finishes; in
        // both cases nothing is paid and the ads controller returns to none.
        AndroidAppodealClient.NoFill = true;
        Assert.Contains("Canvas/Notification/Text: An error occurred while trying to download ads", Play.Do("click AdCoins"));
        AndroidAppodealClient.NoFill = false;
        AndroidAppodealClient.CloseEarly = true;
        Assert.Contains("the gems will not be issue!", Play.Do("click AdGems"));
        Assert.Contains("the chest will not be issue!", Play.Do("click Shop/Back", "click AdBox"));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Play.js.Coins, Play.js.Gems, Play.js.AdBox });
        Assert.Equal(ADSController.AdState.none, Play.GM.ads.state);
    }

    [Fact]
    public void BrawlerTilesShowTheirStateAndUpgradeNeedsPointsAndCoins()
    {
        Play.Start();
        // Brawlers 2 and 3 get levels 0 to 7 upgraded and brawler 3 also level 8. Their tiles read
        // POWER 9 and POWER 10, so the power shown is one more than the upgraded levels.
        for (int level = 0; level < 8; level++)
            Play.js.brawlers[2].level[level] = Play.js.brawlers[3].level[level] = BState.Upgraded;
        Play.js.brawlers[2].Unlocked = Play.js.brawlers[3].Unlocked = true;
        Play.js.brawlers[3].level[8] = BState.Upgraded;
        // Rook is brawler 0; its first upgrade takes Coins from 30 to 10, and the 25 points then
        // fall short for the next level.
        Play.js.bPoints[0] = 25;
        Play.js.Coins = 30;
        Assert.Contains("BRAWLERS <color=#3FC8FD> 3/24</color>", Play.Restart());
        string screen = Play.Do("click Brawlers");
        Assert.Contains("Canvas/Brawlers/Pip/Locked: LOCKED", screen);
        Assert.Contains("Canvas/Brawlers/Rook/Progress/Text: UPGRADE", screen);
        Assert.Contains("Canvas/Brawlers/Marlo/Power/Level: POWER 9", screen);
        Assert.Contains("Canvas/Brawlers/Tansy/Power/Level: POWER 10", screen);
        Assert.Contains("Canvas/ShowBrawler/Upgrade/To: UPGRADE TO POWER LEVEL 2", Play.Do("click Rook"));
        screen = Play.Do("click Upgrade");
        Assert.Equal(BState.Upgraded, Play.js.brawlers[0].level[0]);
        Assert.Equal(10, Play.js.Coins);
        Assert.Contains("Canvas/ShowBrawler/Power: POWER 2", screen);
        Assert.Equal("POWER 2", Play.Get<Text>("Brawlers/Rook/Power/Level").text);
        Assert.Contains("Text: Brawler does not have enough PowerPoints", Play.Do("click Upgrade"));
        // With 50 points but only 10 coins the refusal is on coins, and level 1 stays No.
        Play.js.bPoints[0] = 50;
        Assert.Contains("Text: You don't have enough Coins", Play.Do("click ShowBrawler/Back", "click Rook", "click Upgrade"));
        Assert.Equal(BState.No, Play.js.brawlers[0].level[1]);
        // Marlo at POWER 9 shows no Upgrade button, and calling Upgrade directly on it leaves the
        // 100 coins untouched.
        Assert.DoesNotContain("Upgrade [button]", Play.Do("click ShowBrawler/Back", "click Marlo"));
        Play.js.Coins = 100;
        Play.Get<ShowBrawler>().Upgrade();
        Assert.Equal(100, Play.js.Coins);
    }

    [Fact]
    public void PacksAreBoughtThroughTheConfirmPanel()
    {
        Play.Start();
        // Gems pack: 1000 coins for 40 gems. Coins and tickets packs then leave 10 gems (40 - 20 -
        // 10). A second tickets pack spends the last 10, so a third one fails.
        Play.js.Coins = 1000;
        string screen = Play.Do("click Shop", "click GemsPack");
        Assert.Contains("Canvas/Shop/Confirm/Price: 1000", screen);
        screen = Play.Do("click Confirm");
        Assert.Contains("Canvas/Notification/Text: 40 gems are credited to your account", screen);
        Assert.DoesNotContain("Canvas/Shop/Confirm", screen);
        Play.Do("click CoinsPack", "click Confirm", "click TicketsPack", "click Confirm");
        Assert.Equal(new[] { 500, 10, 10, 40, 500, 10 }, new[] { Play.js.Coins, Play.js.Gems, Play.js.Tickets, Play.js.CollectGems, Play.js.CollectCoins, Play.js.CollectTickets });
        Play.Do("click TicketsPack", "click Confirm");
        // A refused purchase keeps the confirm panel open; the gems pack then fails on coins, 500
        // being below its 1000.
        screen = Play.Do("click TicketsPack", "click Confirm");
        Assert.Contains("Canvas/Notification/Text: Not enough Gems", screen);
        Assert.Contains("Canvas/Shop/Confirm/Confirm [button]", screen);
        Assert.Contains("Text: Not enough Coins", Play.Do("click GemsPack", "click Confirm"));
        Assert.Equal(new[] { 500, 0, 20 }, new[] { Play.js.Coins, Play.js.Gems, Play.js.Tickets });
        Assert.DoesNotContain("Canvas/Shop/Confirm", Play.Do("click Exit"));
    }

    [Fact]
    public void BonusOpensItsLinkPaysOnceAndShowsClaimedOnTheNextStart()
    {
        Play.Start();
        // Claiming opens the bonus link, pays, hides its Claim button and sets its bonuses entry
        // to 1; after a restart that entry shows as the Complete animation with no Claim button.
        string screen = Play.Do("click Shop", "click Bonus0/Claim");
        Assert.Equal("https://example.com/follow", Application.lastURL);
        Assert.Contains("Canvas/Notification/Text: Thanks for following us", screen);
        Assert.DoesNotContain("Bonus0/Claim", screen);
        Play.Do("click Bonus1/Claim");
        Assert.Equal(new[] { 50, 50, 500, 1, 1 }, new[] { Play.js.Gems, Play.js.CollectGems, Play.js.Coins, Play.js.bonuses[0], Play.js.bonuses[1] });
        Play.Restart();
        screen = Play.Do("click Shop");
        Assert.Contains("Canvas/Shop/Bonus0 (animator: Complete)", screen);
        Assert.DoesNotContain("Claim", screen);
    }

    [Fact]
    public void AchievementsCountProgressAndPayEachTierOnce()
    {
        Play.Start();
        foreach (int id in new[] { 3, 9, 14, 18, 21 })
            Play.js.brawlers[id].Unlocked = true;
        // Entries 6 to 13 of aValue follow the six unlocked brawlers and the box and collect
        // counters set here, in that order; the badge shows 7 tiers ready to claim.
        Play.js.Box = 3;
        Play.js.BigBox = 2;
        Play.js.MegaBox = 1;
        Play.js.AdBox = 4;
        Play.js.AllBox = 10;
        Play.js.CollectGems = 7;
        Play.js.CollectCoins = 9;
        Assert.Contains("Canvas/Main/Achievements/Badge/Count: 7", Play.Do("wait 0.1"));
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 6, 3, 2, 1, 4, 10, 7, 9 }, Play.js.aValue.Take(14));

        // The first tier of achievement 0 pays 5 gems, also added to CollectGems (7 to 12); with
        // one starting brawler open its progress reads 1/2.
        string screen = Play.Do("click Achievements", "click Achievement0/Claim");
        Assert.Equal(new[] { 5, 12 }, new[] { Play.js.Gems, Play.js.CollectGems });
        Assert.Equal(AState.Given, Play.js.achive[0].state[0]);
        Assert.Contains("Canvas/Achievements/Achievement0/Name: Unlock 2 Starting brawlers", screen);
        Assert.Contains("Canvas/Achievements/Achievement0/Progress/Text: 1/2", screen);
        Play.js.brawlers[1].Unlocked = Play.js.brawlers[2].Unlocked = true;
        // Each wait lets progress refresh before the next claim; the last two tiers pay 30 gems
        // together (5 to 35), and with all three Given the item shows Done, also after a restart.
        Play.Do("wait 0.1", "click Achievement0/Claim", "wait 0.1", "click Achievement0/Claim");
        Assert.Equal(35, Play.js.Gems);
        Assert.All(Play.js.achive[0].state, state => Assert.Equal(AState.Given, state));
        Assert.Equal("Done", Play.Get<Animator>("Achievement0").lastTrigger);
        Assert.Contains("Badge/Count: 6", Play.Do("click Achievements/Back"));
        Play.Restart();
        Assert.Equal("Done", Play.Get<Animator>("Achievement0").lastTrigger);
    }
}
