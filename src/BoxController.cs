/*
 * Shows one box offer and passes taps to GetDrop.CheckBox. The label text depends on the box ID,
 * and its tint shows whether the player's gems cover the price.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxController : MonoBehaviour
{
    public GameManager GM;

    [Header("Default")]
    public Box iBox;
    public Image icon;
    public Text description;

    private void Start() {
        icon.sprite = iBox.Icon;
        if(iBox.ID == 0){
            description.text = "FREE";
        }
        else if(iBox.ID == 3){
            description.text = "WATCH THE VIDEO ADS";
        }
        else{
            description.text = iBox.PriceBox.ToString();
        }

    }
    private void Update() {
        // Checked every frame, so the tint follows changes in gems at once.
        if(iBox.PriceBox <= GameManager.js.Gems)
            description.color = GM.Unlock;
        else
            description.color = GM.Lock;
    }
    public void Open()
    {
        GM.Click();
        GM.getDrop.CheckBox(iBox);
    }
}
