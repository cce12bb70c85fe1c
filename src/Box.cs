/*
 * Holds one box type's settings as an asset: the price, drop ranges and percent chances that
 * GetDrop uses. ID 0 is shown as free and ID 3 is opened through a rewarded ad.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewBox", menuName = "Box/default box")]
public class Box : ScriptableObject
{
    public int ID;
    public string Description;
    public Sprite IconDrop;
    public Sprite Icon;
    public int PriceBox;
    public int MinCoins;
    public int MaxCoins;
    public int MinGems; 
    public int MaxGems;
    public int GemsChance;
    public int MinTickets; 
    public int MaxTickets;
    public int TicketsChance;
    public int MinPoints; 
    public int MaxPoints;
    public int brawlerCount;
}
