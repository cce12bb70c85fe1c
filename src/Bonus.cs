/*
 * Asset data for one shop bonus: a link, a reward amount and its currency, plus an id that indexes
 * the saved bonus flags.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Shop/default bonus", fileName = "NewBonus")]
public class Bonus : ScriptableObject
{
    public int id;
    public string description;
    public Sprite icon;
    public string url;

    public int count;

    [System.Serializable]
    public enum Price { Gems, Coins };
    public Price price;
}
