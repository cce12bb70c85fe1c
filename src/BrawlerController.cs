/*
 * Keeps one brawler's card in the collection list in step with saved progress in GameManager.js.
 * The card shows one of three views: locked, a progress bar toward the next power level, or power
 * 9/10 with the star power. Start subscribes CheckState to the ShowBrawler panel's updateStats
 * event, so the card redraws after that panel upgrades a brawler. Show opens this brawler in that
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrawlerController : MonoBehaviour
{
    /// <summary>
    /// id indexes both GameManager.js.brawlers and bPoints. The other three hold the last progress
    /// pass of CheckState.
    /// </summary>
    private int id, nextLevel, lvl, currentPts;

    public GameManager GM;
    public Brawler info;
    public ShowBrawler sb;

    [Header("Lock")]
    public GameObject lockPanel;
    public Image portrait;
    public Color lockColor;
    public Color unlockColor;

    [Header("Progress")]
    public GameObject progressPanel;
    public Slider progress;
    public Image sliderImg;
    public Text progressText;
    public Sprite uAvailable, sDefault;

    [Header("Power")]
    public GameObject powerPanel;
    public Text powerLevel;
    public Animator upgradeAnim,sliderAnim;

    [Header("StarPower")]
    public GameObject starPanel;
    public Image starPowerImg;
    public Sprite starAvailable, starLocked;
    public Image starImg,effect;
    public Color effectLocked, effectUnlocked, starImgLocked, starImgUnlocked;
    
    public void Start()
    {
        id = info.BrawlerID;
        portrait.sprite = info.BrawlerSprite;
        sb.updateStats.AddListener(CheckState);
        CheckState();
    }

    public void CheckState()
    {
        if(!GameManager.js.brawlers[id].Unlocked)
        {
            lockPanel.SetActive(true);
            starPanel.SetActive(false);
            progressPanel.SetActive(false);
            powerPanel.SetActive(false);
            portrait.color = lockColor;
        }
        else if(GameManager.js.brawlers[id].level[7] == BState.Upgraded)
        {
            // An Upgraded level[7] means power 9 is reached, and the star power panel replaces the
            // progress bar.
            portrait.color = unlockColor;
            upgradeAnim.SetTrigger("Hide");
            starPanel.SetActive(true);
            powerPanel.SetActive(true);
            progressPanel.SetActive(false);
            lockPanel.SetActive(false);
            // An Upgraded level[8] means power 10 with the star power lit. Otherwise the card
            // stays at power 9 with the star power dimmed.
            if(GameManager.js.brawlers[id].level[8] == BState.Upgraded)
            {
                powerLevel.text = "POWER 10";
                effect.color = effectUnlocked;
                starImg.color = starImgUnlocked;
                starPowerImg.sprite = starAvailable;
            }
            else if(GameManager.js.brawlers[id].level[7] == BState.Upgraded)
            {
                powerLevel.text = "POWER 9";
                effect.color = effectLocked;
                starImg.color = starImgLocked;
                starPowerImg.sprite = starLocked;
            }
        }
        else
        {
            portrait.color = unlockColor;
            powerPanel.SetActive(true);
            progressPanel.SetActive(true);
            starPanel.SetActive(false);
            lockPanel.SetActive(false);
            // lvl is the first level not yet upgraded and is shown as lvl+1. This branch runs only
            // while level[7] is not Upgraded, so lvl is at most 7 and the -1 from CheckLevel never
            // reaches Levels.
            lvl = CheckLevel();
            nextLevel = info.Levels[lvl].CountToNextLevel;
            progress.maxValue = nextLevel;
            // Points are counted from the start of the current level. With bPoints 150,
            // Levels[lvl].CurrentPoints 100 and CountToNextLevel 80, the bar shows 50/80.
            currentPts = GameManager.js.bPoints[id] - info.Levels[lvl].CurrentPoints;
            progress.value = currentPts;
            powerLevel.text = "POWER " + (lvl+1);
            // Enough points turns the bar into an upgrade prompt. CheckEnough then picks animator
            // triggers by whether Coins cover the price.
            if(nextLevel <= currentPts)
            {
                sliderImg.sprite = uAvailable;
                progressText.text = "UPGRADE";
                CheckEnough();
            }
            else
            {
                sliderImg.sprite = sDefault; 
                progressText.text = currentPts + "/" + nextLevel;
                upgradeAnim.SetTrigger("Hide");
                sliderAnim.SetTrigger("NotEnough");
            }    
        }
    }

    private void CheckEnough()
    {
        
        if(info.Levels[lvl].UpgradeNextLvlPrice <= GameManager.js.Coins)
        {
            upgradeAnim.SetTrigger("Enough");
            sliderAnim.SetTrigger("Enough");
        }
        else
        {
            upgradeAnim.SetTrigger("NotEnough");
            sliderAnim.SetTrigger("NotEnough");
        }
    }

    /// <summary>
    /// Scans the first ten levels and returns the index of the first one not Upgraded, or -1 when
    /// all ten are.
    /// </summary>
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


    public void Show()
    {
        GM.Click();
        sb.LoadBrawler(info);
    }
}
