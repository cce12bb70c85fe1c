/*
 * Copies the assigned MiniGame asset's name, category, category colour, icon and portrait into a
 * button's UI once at Start, so later edits to those asset fields are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MgButton : MonoBehaviour
{
    public MiniGame iGame;
    public Text gameName;
    public Text gameCategory;
    public Image gameIcon;
    public Image panel;
    public Image gamePortait;
    public void Start()
    {
        gameName.text = iGame.Name;
        gameCategory.text = iGame.Category;
        panel.color = iGame.CategoryColor;
        gameIcon.sprite = iGame.Icon;
        gamePortait.sprite = iGame.Portait;
    }
}
