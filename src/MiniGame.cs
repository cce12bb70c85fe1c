/*
 * Asset holding one mini-game's display data; Play switches on Id, and InfoForSelectGame looks the
 * game up in GameManager.iGame by that Id.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MiniGame/default game", fileName = "NewMiniGame")]
public class MiniGame : ScriptableObject
{
    public int Id;
    public Sprite Icon;
    public string Name;
    public string Category;
    public Color CategoryColor;
    public Sprite Portait;

    [TextArea(5, 10)]
    public string Description;
}
