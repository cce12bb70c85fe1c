/*
 * Drives the detail panel for one brawler and performs upgrades. LoadBrawler fills the static
 * texts from the asset and picks an animator trigger from the lock and power 9 state. CheckState
 * then shows stats, power level, progress and upgrade price. Upgrade relies on lvl, nextLevel and
 * currentPts left by the last CheckState, so a brawler must be loaded first. After spending Coins
 * it redraws and invokes updateStats, which reaches the brawler counter and the list cards
 * subscribed to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShowBrawler : MonoBehaviour
{
    public GameManager GM;
    private int id, nextLevel, lvl, currentPts;
    public Brawler bInfo;

    [Header("Main")]
    public Text rarityTxt;
    public Image ratiryPanel;
    public Text Name;
    public Image Model;
    public Text powerTxt;
    public Animator myAnimator;

    [Header("Stats")]
    public Text Health;
    public Text Attack;
    public Text Super;

    [Header("Progress")]
    public Animator sliderAnim;
    public Slider progress;
    public Image sliderImg;
    public Text progressText;
    public Sprite uAvailable, sDefault;

    [Header("Button")]
    public Text upgToLvl;
    public Text priceUpg;
    public Image bttnImg;
    public Sprite upgAvailable, upgLocked;

    [Header("StarPower")]
    public Text starDescription;
    public Image starPowerImg;
    public Sprite starUnlocked, starLocked;
    public Text StarText;
    public Text StarDescription;
    public UnityEvent updateStats;


    private void Start()
    {
        UpdateBrawlerCount();
        updateStats.AddListener(UpdateBrawlerCount);
    }

    public void LoadBrawler(Brawler brawler)
    {
        bInfo = brawler;
        id = bInfo.BrawlerID;
        rarityTxt.text = bInfo.Rare.ToString();
        rarityTxt.color = bInfo.textColorRarity;
        ratiryPanel.color = bInfo.panelColorRarity;
        Name.text = bInfo.BrawlerName;
        Model.sprite = bInfo.Model;
        StarText.text = "STAR POWER: " + bInfo.starPowerName;
        StarDescription.text = bInfo.starPowerDescription;
        // For a locked brawler, CheckState below still fills stats and progress from its first
        // non-upgraded level.
        if(!GameManager.js.brawlers[id].Unlocked)
        {
            starPowerImg.sprite = starLocked;
            myAnimator.SetTrigger("Not");
        }
        else if(GameManager.js.brawlers[id].level[7] == BState.Upgraded)
        {
            myAnimator.SetTrigger("Unlocked");
        }
        else
        {
            myAnimator.SetTrigger("Locked");
        }
        CheckState();
    }

    private void CheckState()
    {
        // Power 9 and power 10 both show the stats of Levels[8], and the progress fields keep
        // their last values.
        if(GameManager.js.brawlers[id].level[7] == BState.Upgraded)
        {
            Health.text = bInfo.Levels[8].Health.ToString();
            Attack.text = bInfo.Levels[8].Attack.ToString();
            Super.text = bInfo.Levels[8].Super.ToString();
            if(GameManager.js.brawlers[id].level[8] == BState.Upgraded)
            {
                powerTxt.text = "POWER 10"; 
                starPowerImg.sprite = starUnlocked;
            }
            else if(GameManager.js.brawlers[id].level[7] == BState.Upgraded)
            {
                powerTxt.text = "POWER 9";
                starPowerImg.sprite = starLocked;
            }            
        }
        else
        {
            starPowerImg.sprite = starLocked;
            // Because level[7] is not Upgraded here, lvl is at most 7. The upgrade target lvl+2
            // therefore runs from power 2 to power 9.
            lvl = CheckLevel();
            Health.text = bInfo.Levels[lvl].Health.ToString();
            Attack.text = bInfo.Levels[lvl].Attack.ToString();
            Super.text = bInfo.Levels[lvl].Super.ToString();
            nextLevel = bInfo.Levels[lvl].CountToNextLevel;
            progress.maxValue = nextLevel;
            // Points are counted from the start of the level. For example, bPoints 150 with
            // Levels[lvl].CurrentPoints 100 gives currentPts 50, shown as 50/80 when
            // CountToNextLevel is 80.
            currentPts = GameManager.js.bPoints[id] - bInfo.Levels[lvl].CurrentPoints;
            progress.value = currentPts;
            powerTxt.text = "POWER " + (lvl+1);
            upgToLvl.text = "UPGRADE TO POWER LEVEL " + (lvl+2);
            priceUpg.text = bInfo.Levels[lvl].UpgradeNextLvlPrice.ToString();
            progressText.text = currentPts + "/" + nextLevel;
            if(nextLevel <= currentPts)
            {
                bttnImg.sprite = upgAvailable; 
                sliderImg.sprite = uAvailable;
                CheckEnough();
            }
            else
            {
                bttnImg.sprite = upgLocked; 
                sliderImg.sprite = sDefault;
                sliderAnim.SetTrigger("NotEnough");
            }
        }
    }

    /// <summary>
    /// Shows a message for whichever requirement fails first, points before coins, and upgrades
    /// only when both are met. At power 9 it does nothing.
    /// </summary>
    public void Upgrade()
    {
        GM.Click();
        // From power 9 on CheckState no longer sets the progress fields, and nothing is left to
        // upgrade.
        if(GameManager.js.brawlers[id].level[7] == BState.Upgraded) return;
        if(nextLevel > currentPts)
        {
            GM.View("Brawler does not have enough PowerPoints");
        }
        else if(bInfo.Levels[lvl].UpgradeNextLvlPrice > GameManager.js.Coins)
        {
            GM.View("You don't have enough Coins");
        }
        // Both conditions are tested again rather than chained to the messages, so the upgrade
        // runs only when no message was shown. With price 100 and Coins 250, level[lvl] is marked
        // Upgraded and Coins drop to 150.
        if(nextLevel <= currentPts && bInfo.Levels[lvl].UpgradeNextLvlPrice <= GameManager.js.Coins)
        {
            // Upgrading level 7 reaches power 9, which unlocks the star power, so it plays a
            // different animation.
            if(lvl < 7)
            {
                myAnimator.SetTrigger("Upgrade");
            }
            else if(lvl == 7)
            {
                myAnimator.SetTrigger("Unlock");
            }
            GameManager.js.brawlers[id].level[lvl] = BState.Upgraded;
            GameManager.js.Coins -= bInfo.Levels[lvl].UpgradeNextLvlPrice;
            // CheckState runs after the level is marked, so lvl and the progress fields move on
            // before the updateStats listeners redraw.
            CheckState();
            updateStats.Invoke();
        }
    }

    /// <summary>
    /// Colours the price with GM.Unlock or GM.Lock by whether Coins cover the price of upgrading
    /// lvl.
    /// </summary>
    private void CheckEnough()
    {
        if(bInfo.Levels[lvl].UpgradeNextLvlPrice <= GameManager.js.Coins)
        {
            priceUpg.color = GM.Unlock;
            sliderAnim.SetTrigger("Enough");
        }
        else
        {
            priceUpg.color = GM.Lock;
            sliderAnim.SetTrigger("NotEnough");
        }
    }

    private int CheckLevel()
    {
        for (int i = 0; i < 10; i++)
        {
            if(GameManager.js.brawlers[id].level[i] != BState.Upgraded)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Shows the count from RandomDrop.GetAllBrawlers against a fixed 24, coloured with a rich-text
    /// tag. Start calls it once and then subscribes it to updateStats.
    /// </summary>
    public void UpdateBrawlerCount()
    {
        int _count = RandomDrop.GetAllBrawlers();
        GM.BrawlerCountTxt.text = "BRAWLERS <color=#3FC8FD> " + _count + "/24</color>";
    }
}
