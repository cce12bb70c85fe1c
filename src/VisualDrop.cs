/*
 * Plays the reward reveal for GM.getDrop one step at a time. CalculatingShow fills every panel and
 * the remaining-count counters, switches the background, and either starts the box opening or
 * moves straight on. Each call of Next, keyed on state, hides the current panel and shows the next
 * reward the drop contains, calling itself again to pass any step with nothing to show. Skip sends
 * a Skip trigger to the animator of the current step. Box drops end on a summary panel built by
 * FinalDrop, while other drops close after the tickets step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VisualDrop : MonoBehaviour
{
    public GameManager GM;
    
    [Header("Visual")]
    public VisualState state;
    public Animator BoxAnimator;
    public GameObject boxPanel;
    public Image boxImg;

    [Header("Coins")]
    public Animator coinsAnimator;
    public GameObject coinsPanel;
    public Text coins;
    public Image coinsImg;
    public Sprite[] coinsSprite;

    [Header("Gems")]
    public Animator gemsAnimator;
    public GameObject gemsPanel;
    public Text gems;
    public Image gemsImg;
    public Sprite[] gemsSprite;

    [Header("Tickets")]
    public Animator ticketsAnimator;
    public GameObject ticketsPanel;
    public Text tickets;
    public Image ticketsImg;
    public Sprite[] ticketsSprite;

    [Header("Points")]
    public GameObject poinsPanel;
    /// <summary>
    /// Index of the next entry of GM.getDrop.points to show; the coins step resets it.
    /// </summary>
    public int pts;
    public PointsController ptsController;

    [Header("Brawler")]
    public Animator brawlerAnimator;
    public GameObject brawlerPanel;
    public Color effectColor;
    public Image bgImage;
    public Image bgEffectImage;
    public Transform effectBrawler;
    public Image brawlerSprite;
    public Text brawlerName;
    public Text rarity;
    public Text brawlerDescription;
    private Brawler ibrawler;

    [Header("StarPower")]
    public Animator spAnimator;
    public GameObject spPanel;
    public Text spBrawlerName;
    public Text spName;
    public Image spBrawlerSprite;
    public Text spDescription;
    public Transform effectStarPower;
    private Brawler iSP;

    [Header("Count")]
    public GameObject countPanel;
    public Text count;
    public Image countImg;
    public Color item;
    public Color bonus;
    public string itemTxt = "ITEMS REMAINING:";
    public string bonusTxt = "BONUSES REMAINING:";
    public Text countName;
    /// <summary>
    /// Counters shown by CheckState: reward items (point entries, new brawler, star power) and
    /// bonuses (gems, tickets) still to come.
    /// </summary>
    private int countItem;
    private int countBonus;

    [Header("FinalDrop")]
    public GameObject FinalDropPanel;
    public Animator FinalDropAnimator;
    public GameObject CoinsPrefab;
    public GameObject GemsPrefab;
    public GameObject TicketsPrefab;
    public GameObject BrawlerPointsPrefab;
    public GameObject BrawlerPrefab;
    public GameObject StartPowerPrefab;
    public GameObject panelItems;
    public GameObject panelBonuses;
    public GameObject BONUSES;
    public Transform effectFinal;
    /// <summary>
    /// Set once the summary needs no more skipping. The next Next call then closes the reveal
    /// instead of skipping.
    /// </summary>
    public bool finalSkip = false;

    private bool isBox;
    /// <summary>
    /// Spins the three glow effects by one degree around z each frame, so their speed follows the
    /// frame rate.
    /// </summary>
    void Update()
    {
        effectBrawler.Rotate(new Vector3(0,0,1));
        effectStarPower.Rotate(new Vector3(0,0,1));
        effectFinal.Rotate(new Vector3(0,0,1));
    }

    public void CalculatingShow(bool box)
    {
        isBox = box;
        countItem = 0;
        countBonus = 0;
        finalSkip = false;
        int _coins = GM.getDrop.Coins;
        int _gems = GM.getDrop.Gems;
        int _tickets = GM.getDrop.Tickets;

        coins.text = "X" + _coins;
        gems.text = "X" + _gems;
        tickets.text = "X" + _tickets;
        // Coins count towards neither counter. Gems and tickets each add one bonus when non-zero.
        if(_gems != 0) countBonus ++;
        if(_tickets != 0) countBonus ++;
        // Small amounts use the first sprite of each pair: coins under 150, gems or tickets under
        // 3. Anything else, including a negative value, uses the second.
        if(_coins >= 0 && _coins < 150) coinsImg.sprite = coinsSprite[0];
        else coinsImg.sprite = coinsSprite[1];
        if(_gems >= 0 && _gems < 3) gemsImg.sprite = gemsSprite[0];
        else gemsImg.sprite = gemsSprite[1];
        if(_tickets >= 0 && _tickets < 3) ticketsImg.sprite = ticketsSprite[0];
        else ticketsImg.sprite = ticketsSprite[1];

        countItem = GM.getDrop.points.Count;

        if(GM.getDrop.newBrawler != -1)
        {
            ibrawler = GM.iBrawler[GM.getDrop.newBrawler];
            bgImage.color = ibrawler.panelColorRarity;
            bgEffectImage.color = ibrawler.panelColorRarity;
            // Keeps the rarity panel colour for the effect but takes its alpha from effectColor.
            bgEffectImage.color = new Color(bgEffectImage.color.r, bgEffectImage.color.g, bgEffectImage.color.b, effectColor.a);
            brawlerName.text = ibrawler.BrawlerName;
            brawlerSprite.sprite = ibrawler.Model;
            brawlerDescription.text = ibrawler.description;
            // Reads as unlocked/total for the new brawler's rarity, such as "1/3 Epic brawlers"
            // when one of three Epic brawlers is unlocked.
            rarity.text = CheckBrawlers(ibrawler.Rare,true) + "/" + CheckBrawlers(ibrawler.Rare,false) + " " + System.Enum.GetName(typeof(Brawler.Rarity),ibrawler.Rare) +" brawlers";
            rarity.color = ibrawler.textColorRarity;
            countItem ++;
        }

        if(GM.getDrop.starPower != -1)
        {
            iSP = GM.iBrawler[GM.getDrop.starPower];
            spBrawlerName.text = iSP.BrawlerName;
            spName.text = iSP.starPowerName;
            spBrawlerSprite.sprite = iSP.Portrait;
            spDescription.text = iSP.starPowerDescription;
            countItem ++;
        }

        GM.mainController.Open(-1);
        GM.bgController.whatBG = GeneratorBgElements.BG.Box;
        GM.bgController.ChangeBackground();
        if(isBox) //box drop
        {
            boxImg.sprite = GM.getDrop.iBox.IconDrop;
            boxPanel.SetActive(true);
            BoxAnimator.SetTrigger("Open");
            state = VisualState.box;
        }
        else
        {
            // Non-box drops skip the opening animation: setting state to box and calling Next goes
            // straight on to the coins step.
            state = VisualState.box;
            Next();
        }
        
    }

    /// <summary>
    /// Box drops only. Updates the counter for the step being shown and leaves it showing how many
    /// rewards come after that step; once no items remain and bonuses exist, it switches to the
    /// bonus count. Example with coins, 2 point entries and gems only: countItem 2 and countBonus 1
    /// show items 2 at coins, items 1 at the first points entry, bonuses 1 at the second, then
    /// bonuses 0 at gems.
    /// </summary>
    private void CheckState()
    {
        if(isBox)
        {
            countPanel.SetActive(true);
            // With no items left but bonuses pending, this pushes countItem to -1, so this call
            // and later ones show the bonus count.
            if(countBonus > 0 && countItem == 0) countItem--;
            if(countItem != -1)
            {
                count.text = countItem.ToString();
                countImg.color = item;
                countName.text = itemTxt;
                countItem--;
            }
            else if(countBonus >= 0)
            {
                count.text = countBonus.ToString();
                countImg.color = bonus;
                countName.text = bonusTxt;
                countBonus--;
            }
            else
            {
                countPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The cases for box, coins, brawler, starpower and gems move state forward before anything
    /// else. So when the drop lacks the next reward, the recursive Next call handles the step after
    /// it at once.
    /// </summary>
    public void Next()
    {
        switch (state)
        {
            #region BoxOpen
            case VisualState.box:
            state = VisualState.coins;
            boxPanel.SetActive(false);
            if(GM.getDrop.Coins != 0) 
            {
                CheckState();
                coinsPanel.SetActive(true);
                GM.bgController.whatBG = GeneratorBgElements.BG.Coins;
                GM.bgController.ChangeBackground();
                coinsAnimator.SetTrigger("Drop");
            }
            else
            {
                Next();
            }
            break;
            #endregion
            #region Coins
            case VisualState.coins:
            state = VisualState.points;
            coinsPanel.SetActive(false);
            // Resets the entry index and recurses, so the first point entry appears on this same
            // call.
            pts = 0;
            Next();
            break;
            #endregion
            #region Points
            case VisualState.points:
            // Shows one point entry per Next call and stays in the points step until pts reaches
            // the entry count.
            if(GM.getDrop.points.Count > pts)
            {
                CheckState();
                ptsController.UpdateState(GM.iBrawler[GM.getDrop.points[pts].idBrawler],GM.getDrop.points[pts].value);
                poinsPanel.SetActive(true);
                ptsController.myAnimator.SetTrigger("Drop");
                pts ++;
            }
            else
            {
                state = VisualState.brawler;
                poinsPanel.SetActive(false);
                if(GM.getDrop.newBrawler != -1) 
                {
                    CheckState();
                    brawlerPanel.SetActive(true);
                    brawlerAnimator.SetTrigger("Drop");
                }
                else
                {
                    Next();
                }
            }
            break;
            #endregion
            #region Brawler
            case VisualState.brawler:
            state = VisualState.starpower;
            brawlerPanel.SetActive(false);
            if(GM.getDrop.starPower != -1) 
            {
                CheckState();
                spPanel.SetActive(true);
                spAnimator.SetTrigger("Drop");
            }
            else
            {
                Next();
            }
            break;
            #endregion
            #region StarPower
            case VisualState.starpower:
            state = VisualState.gems;
            spPanel.SetActive(false);
            if(GM.getDrop.Gems != 0) 
            {
                CheckState();
                GM.bgController.whatBG = GeneratorBgElements.BG.Gems;
                GM.bgController.ChangeBackground();
                gemsPanel.SetActive(true);
                gemsAnimator.SetTrigger("Drop");
            }
            else
            {
                Next();
            }
            break;
            #endregion
            #region Gems
            case VisualState.gems:
            state = VisualState.tickets;
            gemsPanel.SetActive(false);
            if(GM.getDrop.Tickets != 0) 
            {
                CheckState();
                GM.bgController.whatBG = GeneratorBgElements.BG.Tickets;
                GM.bgController.ChangeBackground();
                ticketsPanel.SetActive(true);
                ticketsAnimator.SetTrigger("Drop");
            }
            else
            {
                Next();
            }
            break;
            #endregion
            #region Tickets
            case VisualState.tickets:
            // The summary panel is used only for box drops. Other drops hide the tickets panel and
            // close straight after it.
            if(isBox)
            {
                state = VisualState.final;
                ticketsPanel.SetActive(false);
                FinalDrop();
                FinalDropPanel.SetActive(true);
                FinalDropAnimator.SetTrigger("Drop");
            }
            else 
            {
               ticketsPanel.SetActive(false);
               Close();
            }
            break;
            #endregion
            #region FinalDrop
            // The first Next on the summary skips its animations. Once finalSkip is set, by Skip
            // or by DropBonuses after the last bonus tile, the next call closes.
            case VisualState.final:
            if(finalSkip) Close();
            else Skip();
            break;
            #endregion
        }
    }

    /// <summary>
    /// Sends a Skip trigger to the animator of the current step without changing state; moving on
    /// is left to Next.
    /// </summary>
    public void Skip()
    {
        switch (state)
        {
            case VisualState.box:
            BoxAnimator.SetTrigger("Skip");
            break;
            case VisualState.coins:
            coinsAnimator.SetTrigger("Skip");
            break;
            case VisualState.points:
            ptsController.myAnimator.SetTrigger("Skip");
            break;
            case VisualState.brawler:
            brawlerAnimator.SetTrigger("Skip");
            break;
            case VisualState.starpower:
            spAnimator.SetTrigger("Skip");
            break;
            case VisualState.gems:
            gemsAnimator.SetTrigger("Skip");
            break;
            case VisualState.tickets:
            ticketsAnimator.SetTrigger("Skip");
            break;
            case VisualState.final:
                // On the summary, skips every tile in both panels and sets finalSkip so the
                // following Next closes.
                StopCoroutine(DropItems());
                StopCoroutine(DropBonuses());
                for (int i = 0; i < panelItems.transform.childCount; i++)
                {
                    panelItems.transform.GetChild(i).GetComponent<Animator>().SetTrigger("Skip");
                }
                for (int i = 0; i < panelBonuses.transform.childCount; i++)
                {
                    panelBonuses.transform.GetChild(i).GetComponent<Animator>().SetTrigger("Skip");
                }
                finalSkip = true;
            break;
        }
    }

    /// <summary>
    /// Returns to the main view and destroys the summary tiles so the next FinalDrop starts with
    /// empty panels. Indexing up to childCount works because Destroy takes effect at the end of the
    /// frame, so childCount does not shrink while the loops run.
    /// </summary>
    private void Close()
    {
        GM.mainController.Open(0);
        countPanel.SetActive(false);
        BONUSES.SetActive(false);
        FinalDropPanel.SetActive(false);
        for (int i = 0; i < panelItems.transform.childCount; i++)
        {
            Destroy(panelItems.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < panelBonuses.transform.childCount; i++)
        {
            Destroy(panelBonuses.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Triggers Drop on each item tile in child order, 0.05 seconds apart.
    /// </summary>
    public IEnumerator DropItems()
    {
        for (int i = 0; i < panelItems.transform.childCount; i++)
        {
            panelItems.transform.GetChild(i).GetComponent<Animator>().SetTrigger("Drop");
            yield return new WaitForSeconds(0.05f);
        }
    }
    /// <summary>
    /// Does the same as DropItems for bonus tiles, then sets finalSkip after the last tile's delay.
    /// With no bonus tiles it never sets it.
    /// </summary>
    public IEnumerator DropBonuses()
    {
        for (int i = 0; i < panelBonuses.transform.childCount; i++)
        {
            panelBonuses.transform.GetChild(i).GetComponent<Animator>().SetTrigger("Drop");
            yield return new WaitForSeconds(0.05f);
            if(i+1 == panelBonuses.transform.childCount)
            {
                finalSkip = true;
            }
        }
    }

    /// <summary>
    /// Builds the summary tiles from GM.getDrop. Coins, point entries, new brawler and star power
    /// go to panelItems in that order, then tickets and gems to panelBonuses. Each tile is created
    /// at the origin, parented, then given local position zero and zero scale.
    /// </summary>
    private void FinalDrop()
    {
        int _coins = GM.getDrop.Coins;
        int _gems = GM.getDrop.Gems;
        int _tickets = GM.getDrop.Tickets;
        Vector2 _pos = new Vector2(0,0);

        // The BONUSES header appears only when a gem or ticket tile will be made.
        if(_gems != 0 || _tickets != 0)
        {
            BONUSES.SetActive(true);
        }

        // Coins need a positive amount here, while the coins step of Next shows any non-zero
        // amount.
        if(_coins > 0)
        {
            GameObject oItem = Instantiate(CoinsPrefab, _pos, Quaternion.identity);
            oItem.GetComponent<DropElement>().Resource(_coins);
            oItem.transform.SetParent(panelItems.transform);
            // Set after SetParent because SetParent keeps the world position by default; this
            // places the tile at the panel's origin.
            oItem.transform.localPosition = _pos;
            oItem.transform.localScale = new Vector2(0,0);
        }

        // Runs countBrawlers times and reads points[i], so countBrawlers must not exceed
        // points.Count.
        for (int i = 0; i < GM.getDrop.countBrawlers; i++)
        {
            GameObject oItem = Instantiate(BrawlerPointsPrefab, _pos, Quaternion.identity);
            oItem.GetComponent<DropElement>().BrawlerPoints(GM.getDrop.points[i].value,GM.iBrawler[GM.getDrop.points[i].idBrawler].Portrait);
            oItem.transform.SetParent(panelItems.transform);
            oItem.transform.localPosition = _pos;
            oItem.transform.localScale = new Vector2(0,0);
        }

        if(GM.getDrop.newBrawler != -1)
        {
            GameObject oItem = Instantiate(BrawlerPrefab, _pos, Quaternion.identity);
            oItem.GetComponent<DropElement>().UnlockBrawler(GM.iBrawler[GM.getDrop.newBrawler].Portrait,GM.iBrawler[GM.getDrop.newBrawler].BrawlerName);
            oItem.transform.SetParent(panelItems.transform);
            oItem.transform.localPosition = _pos;
            oItem.transform.localScale = new Vector2(0,0);
        }

        if(GM.getDrop.starPower != -1)
        {
            GameObject oItem = Instantiate(StartPowerPrefab, _pos, Quaternion.identity);
            oItem.GetComponent<DropElement>().UnlockStarPower(GM.iBrawler[GM.getDrop.starPower].Portrait);
            oItem.transform.SetParent(panelItems.transform);
            oItem.transform.localPosition = _pos;
            oItem.transform.localScale = new Vector2(0,0);
        }

        if(_tickets != 0)
        {
            GameObject oItem = Instantiate(TicketsPrefab, _pos, Quaternion.identity);
            oItem.GetComponent<DropElement>().Resource(_tickets);
            oItem.transform.SetParent(panelBonuses.transform);
            oItem.transform.localPosition = _pos;
            oItem.transform.localScale = new Vector2(0,0);
        }

        if(_gems != 0)
        {
            GameObject oItem = Instantiate(GemsPrefab, _pos, Quaternion.identity);
            oItem.GetComponent<DropElement>().Resource(_gems);
            oItem.transform.SetParent(panelBonuses.transform);
            oItem.transform.localPosition = _pos;
            oItem.transform.localScale = new Vector2(0,0);
        }
    }

    /// <summary>
    /// Counts brawlers of one rarity, counting only unlocked ones when isUnlocked is true. The same
    /// index i reads GM.iBrawler and GameManager.js.brawlers, so both lists must be in the same
    /// order and js.brawlers must be at least as long.
    /// </summary>
    private int CheckBrawlers(Brawler.Rarity rare, bool isUnlocked)
    {
        int _count = 0;
        for (int i = 0; i < GM.iBrawler.Length; i++)
        {
            if(isUnlocked)
            {
                if(GameManager.js.brawlers[i].Unlocked && rare == GM.iBrawler[i].Rare)
                {
                    _count ++;
                }
            }
            else
            {
                if(rare == GM.iBrawler[i].Rare)
                {
                    _count ++;
                }
            }
        }
        return _count;
    }

}
/// <summary>
/// Reveal steps in the order Next walks them.
/// </summary>
public enum VisualState {box, coins, points, brawler, starpower, gems, tickets, final};
