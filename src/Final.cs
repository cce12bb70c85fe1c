/*
 * Lets callers start VisualDrop's item and bonus coroutines, which then run on this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Final : MonoBehaviour
{
    public VisualDrop GM;
    public void GetItem()
    {
        StartCoroutine(GM.DropItems());
    }

    public void GetBonuses()
    {
        StartCoroutine(GM.DropBonuses());
    }
}
