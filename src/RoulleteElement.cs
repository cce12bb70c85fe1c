/*
 * Displays one roulette reward. Visualise writes either the amount or the brawler name to the text
 * and, for brawler-linked drops, sets the icon from brawlerSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoulleteElement : MonoBehaviour
{
    public int ID, Count;
    public string brawlerName;
    public Sprite brawlerSprite;
    public Drop state;
    [Header("UI")]
    public Image icon;
    public Text txt;

    public enum Drop{coins, gems, points, brawler, starpower};

    public void Visualise()
    {
        switch (state)
        {
            // Coin and gem drops keep the sprite already on the Image; only the count is written.
            case Drop.coins:
                txt.text = Count.ToString();
                break;

            case Drop.gems:
                txt.text = Count.ToString();
                break;

            case Drop.points:
                icon.sprite = brawlerSprite;
                txt.text = Count.ToString();
                break;

            // A brawler drop shows the name instead of Count.
            case Drop.brawler:
                icon.sprite = brawlerSprite;
                txt.text = brawlerName;
                break;

            // A starpower drop sets only the icon, so the text keeps whatever it already held.
            case Drop.starpower:
                icon.sprite = brawlerSprite;
                break;
        }
    }
}
