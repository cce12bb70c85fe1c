using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A moving background strip that rises at speed units per second and destroys itself once it has
/// risen past y 900.
/// </summary>
public class BgElement : MonoBehaviour
{
    public Image[] elImage = new Image[10];
    public float speed;

    /// <summary>
    /// Only the first ten children fit the fixed array; with fewer children the slots left over
    /// stay empty and ChangeColorSprite skips them.
    /// </summary>
    private void Start() {
        for(int i = 0; i < transform.childCount; i++){
            elImage[i] = transform.GetChild(i).GetComponent<Image>();
        }
    }
    private void Update()
    {
        gameObject.transform.Translate(new Vector2(0,speed)*Time.deltaTime);
        if(gameObject.transform.localPosition.y > 900f){
            Destroy(gameObject);
        }
    }
    public void ChangeColorSprite(Sprite sprite, Color color)
    {
        for(int i = 0; i < elImage.Length; i++){
            if(elImage[i] == null) continue;
            elImage[i].sprite = sprite;
            elImage[i].color = color;
        }
    }
}
