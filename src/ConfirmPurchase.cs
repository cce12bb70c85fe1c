/*
 * Confirmation panel for buying a ResourcePack with the other currency. OpenPanel stores the pack,
 * copies its icons, count and price into the panel and fires In. Confirm reads that stored pack,
 * so it must come after OpenPanel. Gem packs cost coins, while coin and ticket packs cost gems. On
 * success the count is added to the item's balance and its collected total, the price is deducted,
 * and Exit closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPurchase : MonoBehaviour
{
    public GameManager GM;
    public Animator myAnimator;

    [Header("Pack")]
    public Image iconPack;
    public Text countPack;
    public Image iconCountPack;

    [Header("Price")]
    public Text price;
    public Image spritePrice;

    /// <summary>
    /// Assigned only in OpenPanel and kept until the next OpenPanel, so Confirm always works on the
    /// most recently opened pack.
    /// </summary>
    private ResourcePack iPack;




    public void Confirm()
    {
        int iPrice = iPack.price;
        int iCount = iPack.count;
        switch (iPack.item)
        {
            case ResourcePack.PackItem.Gems:
                {
                    // An equal balance is enough: with 50 coins and a price of 50, the purchase
                    // goes through and leaves 0 coins.
                    if (GameManager.js.Coins >= iPrice)
                    {
                        // The message is built from iCount before any balance changes, so it shows
                        // the pack size rather than a new total.
                        GM.View(iCount + " gems are credited to your account");
                        GameManager.js.Gems = GameManager.js.Gems + iCount;
                        GameManager.js.CollectGems = GameManager.js.CollectGems + iCount;
                        GameManager.js.Coins = GameManager.js.Coins - iPrice;
                        Exit();
                    }
                    else
                    {
                        // On failure GM.Click is called instead of Exit, so the panel stays open
                        // and no balance changes.
                        GM.Click();
                        GM.View("Not enough Coins");
                    }
                    break;
                }
            case ResourcePack.PackItem.Coins:
                {
                    // Coin packs are paid in gems, the reverse of the gem case above.
                    if (GameManager.js.Gems >= iPrice)
                    {
                        GM.View(iCount + " coins are credited to your account");
                        GameManager.js.Coins = GameManager.js.Coins + iCount;
                        GameManager.js.CollectCoins = GameManager.js.CollectCoins + iCount;
                        GameManager.js.Gems = GameManager.js.Gems - iPrice;
                        Exit();
                    }
                    else
                    {
                        GM.Click();
                        GM.View("Not enough Gems");
                    }
                    break;
                }
            // Ticket packs are also paid in gems and update the Tickets balance and
            // CollectTickets.
            case ResourcePack.PackItem.Tickets:
                {
                    if (GameManager.js.Gems >= iPrice)
                    {
                        GM.View(iCount + " tickets are credited to your account");
                        GameManager.js.Tickets = GameManager.js.Tickets + iCount;
                        GameManager.js.CollectTickets = GameManager.js.CollectTickets + iCount;
                        GameManager.js.Gems = GameManager.js.Gems - iPrice;
                        Exit();
                    }
                    else
                    {
                        GM.Click();
                        GM.View("Not enough Gems");
                    }
                    break;
                }
        }
    }

    public void OpenPanel(ResourcePack pack)
    {
        GM.Click();
        iPack = pack;
        UploadInfo();
        myAnimator.SetTrigger("In");
    }
    
    private void UploadInfo()
    {
        iconPack.sprite = iPack.icon;
        countPack.text = iPack.count.ToString();
        // The count text takes the pack's colorPrice, matching the shop button drawn by
        // ResourcePackController.
        countPack.color = iPack.colorPrice;
        iconCountPack.sprite = iPack.iconCount;
        price.text = iPack.price.ToString();
        spritePrice.sprite = iPack.iconPrice;
    }

    /// <summary>
    /// Confirm also calls this after each successful purchase, so GM.Exit runs before Out fires in
    /// that path too.
    /// </summary>
    public void Exit()
    {
        GM.Exit();
        myAnimator.SetTrigger("Out");
    }
}
