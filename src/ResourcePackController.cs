/*
 * Shows one ResourcePack on a shop button and hands it to the confirmation panel when pressed. No
 * balance changes until ConfirmPurchase.Confirm succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcePackController : MonoBehaviour
{
    public ResourcePack iPack;
    public Text pricePack, countPack;
    public Image spritePack, spritePrice;

    public ConfirmPurchase confirmPur;

    private void Start()
    {
        pricePack.text = iPack.price.ToString();
        countPack.text = iPack.count.ToString();
        spritePack.sprite = iPack.icon;
        spritePrice.sprite = iPack.iconPrice;
        countPack.color = iPack.colorPrice;
    }

    /// <summary>
    /// Forwards the pack whatever its item type; the price check happens in ConfirmPurchase.
    /// </summary>
    public void BuyGemsPack()
    {
        confirmPur.OpenPanel(iPack);
    }
}
