/*
 * Rolls and applies the contents of a box. CheckBox charges gems or, for the ad box, hands over to
 * ADSController, whose reward callback returns through GetAdBox; both paths lead to
 * CalculatingDrop. That method counts the opening, clears the previous drop, and rolls coins,
 * gems, tickets and a pool of power points. GetPoints splits the pool among distinct unlocked
 * brawlers, and a star power and a new brawler may be added. SaveDrop then writes everything to
 * GameManager.js before the stats and drop screens are updated. The public fields keep the last
 * drop for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetDrop : MonoBehaviour
{
    public GameManager GM;
    /// <summary>
    /// Shared count of paid or free openings since the last interstitial was shown; ADSController
    /// resets it.
    /// </summary>
    public static int countBox;
    [Header("Chances")]
    public int[] chanceNewBrawler;
    public float chanceStarPower;
    public float[] chanceRarity;
    [Header("Drop")]
    private int PowerPoints;
    public int Coins;
    public int Gems;
    public int Tickets;
    public int countBrawlers;
    private List<int> unlockBrawlers = new List<int>();
    public List<PointsDrop> points = new List<PointsDrop>();
    public int starPower = -1;
    public int newBrawler = -1;
    public Box iBox;

    public void CheckBox(Box ibox)
    {
        iBox = ibox;
        if(iBox.ID != 3){
            if(iBox.PriceBox <= GameManager.js.Gems){
                countBox++;
                // From the fifteenth opening on, each opening tries an interstitial until one is
                // shown and the count resets.
                if(countBox >= 15)
                    GM.ads.GetAds();
                GameManager.js.Gems -= iBox.PriceBox;
                CalculatingDrop();
            }
            else{
                GM.View("Not enough Gems");
            }
        }
        else{
            // State must be set before WatchADS so that the finished-video callback knows to call
            // GetAdBox.
            GM.ads.state = ADSController.AdState.box;
            GM.ads.WatchADS();
        }
    }

    public void GetAdBox()
    {
        CalculatingDrop();
    }
    public void ResetDrop()
    {
        points.Clear();
        unlockBrawlers.Clear();
        starPower = -1;
        newBrawler = -1;
        Coins = 0;
        Gems = 0;
        Tickets = 0;
    }
    void CalculatingDrop()
    {
        switch (iBox.ID)
        {
            case 0:
               GameManager.js.Box++;
               GameManager.js.AllBox++;
            break;
            case 1:
               GameManager.js.BigBox++;
               GameManager.js.AllBox++;
            break;
            case 2:
               GameManager.js.MegaBox++;
               GameManager.js.AllBox++;
            break;
            case 3:
               GameManager.js.AdBox++;
               GameManager.js.AllBox++;
            break;
        }

        // Clears the previous drop before rolling, so points starts empty and the GetPoints
        // indexes line up with its entries.
        ResetDrop();
        // The integer overload of Random.Range excludes the upper bound, so MinCoins 10 and
        // MaxCoins 20 give 10 to 19.
        Coins = Random.Range(iBox.MinCoins, iBox.MaxCoins);
        Gems = RandomDrop.GetRandom(iBox.GemsChance) ? Random.Range(iBox.MinGems, iBox.MaxGems): 0;
        Tickets = RandomDrop.GetRandom(iBox.TicketsChance) ? Random.Range(iBox.MinTickets, iBox.MaxTickets): 0;
        PowerPoints = Random.Range(iBox.MinPoints, iBox.MaxPoints);

        unlockBrawlers = RandomDrop.GetBrawlers(false);
        // Never picks more brawlers than can still take points, so GetPoints always finds one to
        // pick.
        if(unlockBrawlers.Count > iBox.brawlerCount)
            countBrawlers = iBox.brawlerCount;
        else
            countBrawlers = unlockBrawlers.Count;

        switch (countBrawlers)
        {
            case 0:
            {
                // With no brawler to receive points, the pool is dropped and the currencies are
                // boosted instead.
                Coins *= 3;
                Gems *= 2;
                Tickets *= 2;
            }
            break;
            case 1:
            {
                // Each pair is a percent range of the pool for one slot; the last slot, marked 0
                // and 0, takes whatever remains.
                GetPoints(0, new float[]{100, 100});
            }
            break;
            case 2:
            {
                GetPoints(0, new float[]{40, 50});
                GetPoints(1, new float[]{0, 0});
            }
            break;
            case 3:
            {
                GetPoints(0, new float[]{20, 30});
                GetPoints(1, new float[]{30, 40});
                GetPoints(2, new float[]{0, 0});
            }
            break;
            case 4:
            {
                GetPoints(0, new float[]{10, 20});
                GetPoints(1, new float[]{20, 25});
                GetPoints(2, new float[]{25, 30});
                GetPoints(3, new float[]{0, 0});
            }
            break;
            case 5:
            {
                GetPoints(0, new float[]{5, 10});
                GetPoints(1, new float[]{10, 15});
                GetPoints(2, new float[]{15, 20});
                GetPoints(3, new float[]{20, 25});
                GetPoints(4, new float[]{0, 0});
            }
            break;
        }

        if(RandomDrop.GetRandom(chanceStarPower))
            starPower = RandomDrop.GetStarPower();  

        // chanceNewBrawler is indexed by the number of unlocked brawlers, so it needs one more
        // entry than the number of brawlers.
        if(RandomDrop.GetRandom(chanceNewBrawler[RandomDrop.GetAllBrawlers()]))
            newBrawler = GetRandomBrawler();
            
        // Saving happens before the update callbacks so that they read the new totals.
        SaveDrop();
        GM.showBrawler.updateStats.Invoke();
        GM.visualDrop.CalculatingShow(true);
    }
    void GetPoints(int ptsID, float[] chances)
    {
        points.Add(new PointsDrop());

        int index = 0;
        int brawlerID = 0;
        int sumPts = 0;
        bool resultPts = false;
        // Converts the percent range to a fraction: 20 to 30 gives 0.2 to 0.3.
        float random = Random.Range(chances[0], chances[1])/100;

        if(chances[0] == 0 && chances[1] == 0)
            resultPts = true;
        else
            resultPts = false;

        if(!resultPts)
            points[ptsID].value = (int)Mathf.Round(random * PowerPoints);
        else{
            // The remainder slot sums every entry, including its own, which is still 0: with a
            // pool of 100 and earlier slots of 25 and 35, it gets 40.
            for(int i = 0; i < points.Count; i++){
                sumPts+= points[i].value;
            }
            points[ptsID].value = PowerPoints - sumPts;
        }

        // A lone brawler's full share is cut to a third: a pool of 100 gives 33.
        if(chances[0] == 100)
            points[ptsID].value = points[ptsID].value/3;

        index = Random.Range(0, unlockBrawlers.Count);
        brawlerID = unlockBrawlers[index];
        // Removing the pick keeps the brawlers distinct within one drop.
        unlockBrawlers.Remove(brawlerID);

        int pointsMax = 1410 - GameManager.js.bPoints[brawlerID];

        // Caps a brawler at 1410 total points: with 1400 already held, a roll of 25 becomes 10.
        if(GameManager.js.bPoints[brawlerID] + points[ptsID].value > 1410)
            points[ptsID].value = pointsMax;


        points[ptsID].idBrawler  = brawlerID;
    }

    public int GetRandomBrawler()
    {
        float[] chance = chanceRarity;
        int rando = -1;
        List<int> checkList = new List<int>();
        Brawler.Rarity rare = Brawler.Rarity.Starting;
            // Draws a rarity by weight, zeroing that rarity's weight and retrying until it finds a
            // rarity with a locked brawler; returns -1 when no brawlers are locked.
            if(RandomDrop.LockedBrawlers() > 0){

                while (true)
                {
                    rando = RandomDrop.GetRandomRarity(chance);
                    switch (rando)
                    {
                        case 0:
                            rare = Brawler.Rarity.Starting;
                            break;
                        case 1:
                            rare = Brawler.Rarity.Rare;
                            break;
                        case 2:
                            rare = Brawler.Rarity.SuperRare;
                            break;
                        case 3:
                            rare = Brawler.Rarity.Epic;
                            break;
                        case 4:
                            rare = Brawler.Rarity.Mythic;
                            break;
                        case 5:
                            rare = Brawler.Rarity.Legendary;
                            break;                     
                    }
                    checkList = CheckBrawlers(rare);
                    if(checkList.Count > 0)
                        break;
                    else
                        chance[rando] = 0;
                }
            }

        if(checkList.Count > 0)
            return checkList[Random.Range(0, checkList.Count)];
        else
            return -1;
    }

    private List<int> CheckBrawlers(Brawler.Rarity rare)
    {
        List<int> notUnlocked = new List<int>();
        for(int i = 0; i < GM.iBrawler.Length; i++){
            if(!GameManager.js.brawlers[i].Unlocked && rare == GM.iBrawler[i].Rare)
                notUnlocked.Add(i);
        }
        return notUnlocked;
    }

    void SaveDrop()
    {
        GameManager.js.Coins += Coins;
        GameManager.js.Gems += Gems;
        GameManager.js.Tickets += Tickets;
        GameManager.js.CollectCoins += Coins;
        GameManager.js.CollectGems += Gems;
        GameManager.js.CollectTickets += Tickets;

        for(int i = 0; i < points.Count; i++)
            GameManager.js.bPoints[points[i].idBrawler] += points[i].value;

        if(starPower != -1)
            GameManager.js.brawlers[starPower].level[8] = BState.Upgraded;

        if(newBrawler != -1)
            GameManager.js.brawlers[newBrawler].Unlocked = true;
    }
}
[System.Serializable]
public class PointsDrop
{
    public int value;
    public int idBrawler;
}
