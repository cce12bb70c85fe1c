/*
 * Defines a brawler asset that can be created from the editor menu. It holds display texts,
 * sprites, rarity colours and a serialized table of per-level stats and upgrade costs, which the
 * brawler screens index by level.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Brawlers/default brawler", fileName = "NewBrawler")]
public class Brawler : ScriptableObject
{
    public int BrawlerID;
    public string BrawlerName;
    public Sprite BrawlerSprite;
    public Sprite Portrait;
    public Sprite Model;
    public string description;
    public string starPowerName;
    public string starPowerDescription;
    [SerializeField]
    private Level[] levels;
    /// <summary>
    /// The protected setter ignores its value, so setting Levels has no effect and the array comes
    /// only from the serialized field.
    /// </summary>
    public Level[] Levels { get { return levels; } protected set { } }
    public Rarity Rare;
    public Color panelColorRarity;
    public Color textColorRarity;

    [System.Serializable]
    public class Level
    {
        public int CountToNextLevel;
        public int CurrentPoints;
        public int UpgradeNextLvlPrice;
        public int Health;
        public int Attack;
        public int Super;
    }

    [System.Serializable]
    public enum Rarity
    {
        Starting,
        Rare,
        SuperRare,
        Epic,
        Mythic,
        Legendary
    }
}
