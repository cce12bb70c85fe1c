/*
 * Asset data for one shop pack: the item and count received, its price, its icons, and a color for
 * the count text.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Shop/default ResourcePack", fileName = "NewResourcePack")]
public class ResourcePack : ScriptableObject
{
    public Sprite icon;

    /// <summary>
    /// ConfirmPurchase charges this in coins for Gems packs and in gems for Coins and Tickets
    /// packs.
    /// </summary>
    public int price;
    public int count;

    public Sprite iconCount;
    public Sprite iconPrice;

    [System.Serializable]
    public enum PackItem { Gems, Coins, Tickets };
    public PackItem item;

    public Color colorPrice;
}
