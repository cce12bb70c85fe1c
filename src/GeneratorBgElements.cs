/*
 * Animates a scrolling background. A coroutine started in Start spawns an element prefab every
 * 6.25 seconds, alternating between two spawn points. Each cycle also reapplies the backdrop
 * sprite and colour chosen by whatBG to the panel image and to every child element. A change to
 * whatBG takes effect on the next cycle, or immediately if ChangeBackground is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GeneratorBgElements : MonoBehaviour
{
    public BG whatBG;
    [System.Serializable]
    public enum BG {Default, Shop, Box, Coins, Tickets, Gems};
    public GameObject prefab;
    public Transform pos1, pos2;
    public GameObject genPanel;
    public Image bgImg;
    [Header("Default")]
    public Sprite bgDefault;
    public Color bgDefaultColor;
    public Sprite elDefault;
    public Color elDefaultColor;
    [Header("Shop")]
    public Sprite bgShop;
    public Color bgShopColor;
    public Sprite elShop;
    public Color elShopColor;
    [Header("Box")]
    public Sprite bgBox;
    public Color bgBoxColor;
    public Sprite elBox;
    public Color elBoxColor;
    [Header("Coins")]
    public Sprite bgCoins;
    public Color bgCoinsColor;
    public Sprite elCoins;
    public Color elCoinsColor;
    [Header("Tickets")]
    public Sprite bgTickets;
    public Color bgTicketsColor;
    public Sprite elTickets;
    public Color elTicketsColor;
    [Header("Gems")]
    public Sprite bgGems;
    public Color bgGemsColor;
    public Sprite elGems;
    public Color elGemsColor;
    public bool isPos;

    private void Start() {
        StartCoroutine(Generation());
    }

    void ObjGeneration()
    {
        Transform pos;
        // isPos flips on every call, so spawns alternate pos1, pos2, pos1 and so on.
        if(isPos){
            pos = pos1;
            isPos = false;
        }
        else{
            pos = pos2;
            isPos = true;
        }
        GameObject obj = Instantiate(prefab, new Vector2(0, 0), pos.rotation);
        obj.transform.position = pos.position;
        // SetParent keeps the world scale by default, which changes localScale under a scaled
        // canvas, so the scale is set back to one afterwards.
        obj.transform.SetParent(genPanel.transform);
        obj.transform.localScale = new Vector2(1,1);
    }

    public void ChangeBackground()
    {
        // Each case sets the backdrop and passes the matching element sprite and colour on; a
        // value outside the enum changes nothing.
        switch (whatBG)
        {
            case BG.Default:
            {
                bgImg.sprite = bgDefault;
                bgImg.color = bgDefaultColor;
                SortElements(elDefault, elDefaultColor);
            }
            break;
            case BG.Shop:
            {
                bgImg.sprite = bgShop;
                bgImg.color = bgShopColor;
                SortElements(elShop, elShopColor);
            }
            break;
            case BG.Box:
            {
                bgImg.sprite = bgBox;
                bgImg.color = bgBoxColor;
                SortElements(elBox, elBoxColor);
            }
            break;
            case BG.Coins:
            {
                bgImg.sprite = bgCoins;
                bgImg.color = bgCoinsColor;
                SortElements(elCoins, elCoinsColor);
            }
            break;
            case BG.Tickets:
            {
                bgImg.sprite = bgTickets;
                bgImg.color = bgTicketsColor;
                SortElements(elTickets, elTicketsColor);
            }
            break;
            case BG.Gems:
            {
                bgImg.sprite = bgGems;
                bgImg.color = bgGemsColor;
                SortElements(elGems, elGemsColor);
            }
            break;
        }
    }

    void SortElements(Sprite sprite, Color color)
    {
        // Every child of this object must have a BgElement, otherwise GetComponent returns null
        // and the call fails.
        for(int i = 0; i < transform.childCount; i++){
            transform.GetChild(i).GetComponent<BgElement>().ChangeColorSprite(sprite, color);
        }
    }

    IEnumerator Generation()
    {
        // Runs as long as the object is active and stops when the object is disabled or destroyed.
        while (true)
        {
            ObjGeneration();
            // Recolouring happens 0.25 seconds after the spawn and is followed by a 6 second wait,
            // so one cycle takes 6.25 seconds.
            yield return new WaitForSeconds(0.25f);
            ChangeBackground();
            yield return new WaitForSeconds(6);
        }
    }
}
