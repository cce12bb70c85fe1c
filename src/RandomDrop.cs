/*
 * Static helpers for box drops that read GameManager.js: weighted and percent rolls, plus lists or
 * counts of brawlers by unlock state, by the 1410-point cap or by star-power eligibility.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomDrop : MonoBehaviour
{
    public static int GetRandomRarity(float[] chances)
    {
        float chanceSum = 0;
        for (int i = 0; i < chances.Length; i++)
            chanceSum += chances[i];
        // The float overload includes both ends; with weights 50, 30 and 20, a roll of 65 passes
        // 50, stops at 80 and gives index 1.
        float randValue = Random.Range(0, chanceSum);
        float current = 0;
        for (int i = 0; i < chances.Length; i++)
        {
            current += chances[i];
            if (randValue <= current)
                return i;
        }
        return -1;
    }

    public static bool GetRandom(float chance)
    {
        float randomChance = Random.Range(0f, 100f);
        float current = 0;
        // A chance of 30 gives a band of 0 to 30 for true and 30 to 100 for false; a chance of 100
        // or more always returns true.
        float[] chanceList = new float[2] { chance, 100 - chance };
        for (int i = 0; i < chanceList.Length; i++)
        {
            current += chanceList[i];
            if (randomChance <= current)
            {
                if (i == 0)
                    return true;
                if (i == 1)
                    return false;
            }
        }
        return false;

    }
    public static List<int> GetBrawlers(bool isLocked)
    {
        List<int> checkList = new List<int> { };
        for (int i = 0; i < GameManager.js.brawlers.Count; i++)
        {
            if (isLocked)
            {
                if (!GameManager.js.brawlers[i].Unlocked)
                    checkList.Add(i);
            }
            else
            {
                // Unlocked brawlers below the 1410-point cap that GetDrop.GetPoints also enforces.
                if (GameManager.js.brawlers[i].Unlocked && GameManager.js.bPoints[i] < 1410)
                    checkList.Add(i);
            }
        }
        return checkList;
    }

    public static int GetAllBrawlers()
    {
        int count = 0;
        for (int i = 0; i < GameManager.js.brawlers.Count; i++)
        {
            if (GameManager.js.brawlers[i].Unlocked)
                count++;
        }
        return count;
    }

    public static int LockedBrawlers()
    {
        int count = 0;
        for (int i = 0; i < GameManager.js.brawlers.Count; i++)
        {
            if (!GameManager.js.brawlers[i].Unlocked)
                count++;
        }
        return count;
    }

    public static int GetStarPower()
    {
        List<int> checkList = new List<int> { };
        for (int i = 0; i < GameManager.js.brawlers.Count; i++)
        {
            // Eligible brawlers have level 7 Upgraded and the star power at index 8 still No.
            if (GameManager.js.brawlers[i].level[7] == BState.Upgraded && GameManager.js.brawlers[i].level[8] == BState.No)
                checkList.Add(i);
        }
 
        // Returns -1 when no brawler qualifies; SaveDrop treats -1 as no star power.
        if (checkList.Count > 0)
            return checkList[Random.Range(0, checkList.Count)];
        else
            return -1;
    }
}
