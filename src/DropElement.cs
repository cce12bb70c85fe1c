/*
 * Fills one reward tile on the drop screen: a count for resources, an icon and points for brawler
 * points, an icon and a name for a new brawler, or just an icon for a star power.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropElement : MonoBehaviour
{
    public Image SpriteBrawler;
    public Text Count;

    public void Resource(int count)
    {
        Count.text = count.ToString();
    }

    public void BrawlerPoints(int pts, Sprite icon)
    {
        SpriteBrawler.sprite = icon;
        Count.text = pts.ToString();
    }

        public void UnlockBrawler(Sprite icon, string name)
    {
        SpriteBrawler.sprite = icon;
        Count.text = name;
    }
    public void UnlockStarPower(Sprite icon)
    {
        SpriteBrawler.sprite = icon;
    }

}
