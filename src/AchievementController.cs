/*
 * Drives one achievement panel. Start reads the asset, then LoadAchive restores the current tier
 * from the saved per-tier states. Each frame, Update compares the progress value that
 * AchievementManager writes into GameManager.js.aValue against the current tier's goal, marks the
 * tier Done and shows the claim button. GetReward pays that tier's rewards. UpgradeLevelAchive
 * then marks the tier Given and moves to the next one, or puts the panel into its finished look
 * after the last tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour
{
    public GameManager GM;
    public Slider progress;
    public GameObject progressGM;
    public Text achiveName;
    public Text progressText;
    public Image iconAchive;
    public Achievement achiveSO;
    public Animator[] points;
    public GameObject[] pointsGM;
    public GameObject bttnGM;
    [Header("Price")]
    public GameObject gemsObject;
    public GameObject coinsObject;
    public Text coinsText;
    public Text gemsText;
    [Header("Panel")]
    public Image panelImg;
    public Sprite availableSprite;
    public Sprite defaultSprite;

    private Animator myAnimator;
    private int achiveID;
    private int lastAch;
    private int currAch;
    private int currValue;
    private bool notify;
    
    private void Start()
    {
        myAnimator = GetComponent<Animator>();
        iconAchive.sprite = achiveSO.icon;
        achiveID = achiveSO.ID;
        // Index of the last tier; with three tiers this is 2.
        lastAch = achiveSO.Info.Length-1;
        LoadAchive();
    }
    private void Update()
    {
        currValue = GameManager.js.aValue[achiveID];
        progress.value = currValue;

        // Once the value passes the last tier's goal, the numerator is clamped: with goals 10, 50
        // and 100 and a value of 120 on the last tier, the text reads 100/100.
        if (currValue < achiveSO.Info[lastAch].MaxValue){
            progressText.text = currValue + "/" + achiveSO.Info[currAch].MaxValue;
        }
        else{
            progressText.text = achiveSO.Info[lastAch].MaxValue + "/" + achiveSO.Info[currAch].MaxValue;
        }
            
        // A Given tier is never set back to Done, so each tier pays out only once.
        if(currValue >= achiveSO.Info[currAch].MaxValue && GameManager.js.achive[achiveID].state[currAch] != AState.Given)
            GameManager.js.achive[achiveID].state[currAch] = AState.Done;
            
        
        if(GameManager.js.achive[achiveID].state[currAch] == AState.Done){
            bttnGM.SetActive(true);
            progressGM.SetActive(false);
            // notify makes the manager's counter rise once per reachable tier rather than once per
            // frame; GetReward clears it.
            if(!notify){
                GM.achievementManager.NotifyUser(achiveSO.Info[currAch].Description);
                notify = true;
                panelImg.sprite = availableSprite;
            }
        }
        else
            bttnGM.SetActive(false);
    }

    private void GetAchive()
    {
        progress.maxValue = achiveSO.Info[currAch].MaxValue;

        coinsText.text = achiveSO.Info[currAch].CoinsReward.ToString();
        gemsText.text = achiveSO.Info[currAch].GemsReward.ToString();
        
        achiveName.text = achiveSO.Info[currAch].Description;

        if(achiveSO.Info[currAch].GemsReward <= 0)
            gemsObject.SetActive(false);
        else
            gemsObject.SetActive(true);

        if(achiveSO.Info[currAch].CoinsReward <= 0)
            coinsObject.SetActive(false);
        else
            coinsObject.SetActive(true);
    }

    private void LoadAchive()
    {
        for(int i = 0; i <= lastAch; i++){
            pointsGM[i].SetActive(true);
        }

        // Scans a fixed three tiers regardless of how many Info holds, so each saved state array
        // needs at least three entries. Each Given tier before the first unclaimed one plays its
        // Complete animation.
        for(int i = 0; i < 3; i++){
            if(GameManager.js.achive[achiveID].state[i] != AState.Given){
                currAch = i;
                break;
            }
            
            points[i].SetTrigger("Complete");
        }

        // When every tier has been claimed, currAch points at the last tier so later lookups stay
        // in range.
        if(GameManager.js.achive[achiveID].state[lastAch] == AState.Given){
                myAnimator.SetTrigger("Done");
                bttnGM.SetActive(false);
                progressGM.SetActive(false);
                currAch = lastAch;
        }

        GetAchive();
    }

    private void UpgradeLevelAchive()
    {   
        GameManager.js.achive[achiveID].state[currAch] = AState.Given;
        points[currAch].SetTrigger("Complete");
        if(GameManager.js.achive[achiveID].state[lastAch] == AState.Given){
            myAnimator.SetTrigger("Done");
            bttnGM.SetActive(false);
            progressGM.SetActive(false);
            currAch = lastAch;
        }
        else{
            // Goes to the next tier only while a later one is left, so currAch never runs past
            // lastAch.
            currAch++;
            GetAchive();
            progressGM.SetActive(true);
            bttnGM.SetActive(false);
        }
    }

    public void GetReward()
    {
        GM.Click();
        notify = false;
        GM.achievementManager.HideNotify();
        panelImg.sprite = defaultSprite;
        // Rewards go to both the spendable and the lifetime totals; the lifetime totals feed
        // aValue slots 12 and 13 in AchievementManager.
        GameManager.js.Gems += achiveSO.Info[currAch].GemsReward;
        GameManager.js.Coins += achiveSO.Info[currAch].CoinsReward;
        GameManager.js.CollectGems += achiveSO.Info[currAch].GemsReward;
        GameManager.js.CollectCoins += achiveSO.Info[currAch].CoinsReward;

        // Must run after the payout, because it advances currAch and the payout reads the current
        // tier.
        UpgradeLevelAchive();
    }
}
