/*
 * Maintains achievement progress values and the unclaimed-reward badge. Every frame, Update
 * rewrites GameManager.js.aValue slots 0 to 13, which AchievementController reads by achievement
 * ID. It also shows the badge with the number of tiers reported by NotifyUser and not yet cleared
 * by HideNotify.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour
{
    public GameManager GM;
    public GameObject notifyGM;
    public Text countAchive;
    int notify;

    private void Update()
    {   
        if(notify > 0){
            notifyGM.SetActive(true);
            countAchive.text = notify.ToString();
        }
        else{
            notifyGM.SetActive(false);
        }

        //Unlocked Brawlers
        GameManager.js.aValue[0] = CheckBrawlers(Brawler.Rarity.Starting, false);
        GameManager.js.aValue[1] = CheckBrawlers(Brawler.Rarity.Rare, false);
        GameManager.js.aValue[2] = CheckBrawlers(Brawler.Rarity.SuperRare, false);
        GameManager.js.aValue[3] = CheckBrawlers(Brawler.Rarity.Epic, false);
        GameManager.js.aValue[4] = CheckBrawlers(Brawler.Rarity.Mythic, false);
        GameManager.js.aValue[5] = CheckBrawlers(Brawler.Rarity.Legendary, false);
        // With all set to true, the rarity argument is ignored and every unlocked brawler counts.
        GameManager.js.aValue[6] = CheckBrawlers(Brawler.Rarity.Starting, true);
        //Opening Boxes
        GameManager.js.aValue[7] = GameManager.js.Box;
        GameManager.js.aValue[8] = GameManager.js.BigBox;
        GameManager.js.aValue[9] = GameManager.js.MegaBox;
        GameManager.js.aValue[10] = GameManager.js.AdBox;
        GameManager.js.aValue[11] = GameManager.js.AllBox;
        //Collect resource
        GameManager.js.aValue[12] = GameManager.js.CollectGems;
        GameManager.js.aValue[13] = GameManager.js.CollectCoins;
    }

    public int CheckBrawlers(Brawler.Rarity rare, bool all)
    {
        int count = 0;
        // GM.iBrawler and GameManager.js.brawlers are read as parallel lists, using the same index
        // for each brawler.
        for(int i = 0; i < GM.iBrawler.Length; i++){
            if(GameManager.js.brawlers[i].Unlocked){
                if(!all){
                    if(rare == GM.iBrawler[i].Rare)
                        count++;
                }
                else
                    count++;
            }
        }
        return count;
    }

    public void NotifyUser(string achiveDescription)
    {
        // The description is unused; only the pending count changes.
        notify++;
    }
    public void HideNotify()
    {
        notify--;
    }
}
