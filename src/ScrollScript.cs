/*
 * Moves this object sideways each frame at roll.scrollSpeed units per second.
 */
using UnityEngine;

public class ScrollScript : MonoBehaviour
{
    public Roullete roll;
	
	void Update ()
    {
        transform.Translate(new Vector2(roll.scrollSpeed, 0) * Time.deltaTime);
	}
}
