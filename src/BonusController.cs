/*
 * Shows one Bonus asset in the shop and pays it out when opened. Start fills the labels and icons
 * from the asset and plays the completed animation if GameManager.js.bonuses already marks its id.
 * Open opens the bonus link and credits count to the matching currency and to its collected total.
 * It then sets the id's flag, fires the Done trigger and shows a thank-you message.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusController : MonoBehaviour
{
    public GameManager GM;
    public Bonus iBonus;
    public Text countMoney, nameBonus;
    public Image spriteMoney, spriteIcon;
    public Animator myAnimator;
    public Sprite[] moneySprite;

    private void Start()
    {
        countMoney.text = iBonus.count.ToString();
        nameBonus.text = iBonus.description;
        spriteIcon.sprite = iBonus.icon;

        // moneySprite[0] is used for coin bonuses and moneySprite[1] for gem bonuses, so the array
        // needs at least two entries.
        if (iBonus.price == Bonus.Price.Coins)
        {
            spriteMoney.sprite = moneySprite[0];
        }
        else
        {
            spriteMoney.sprite = moneySprite[1];
        }

        // Any nonzero flag counts as claimed; Open writes 1. The id must be a valid index into
        // bonuses.
        if (GameManager.js.bonuses[iBonus.id] != 0)
        {
            myAnimator.Play("Complete");
        }
    }

    public void Open()
    {
        GM.Click();
        int count = iBonus.count;

        Application.OpenURL(iBonus.url);
        if (iBonus.price == Bonus.Price.Coins)
        {
            // The collected total rises along with the balance; ProfileChange animates that total
            // in its stats.
            GameManager.js.Coins = GameManager.js.Coins + count;
            GameManager.js.CollectCoins = GameManager.js.CollectCoins + count;
        }
        else
        {
            GameManager.js.Gems = GameManager.js.Gems + count;
            GameManager.js.CollectGems = GameManager.js.CollectGems + count;
        }

        GameManager.js.bonuses[iBonus.id] = 1;
        myAnimator.SetTrigger("Done");
        GM.View("Thanks for " + iBonus.description);
    }
}
