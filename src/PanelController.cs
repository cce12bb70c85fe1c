/*
 * Plays a panel's Animator: FadeIn calls GM.Click and fires In, and FadeOut calls GM.Exit and
 * fires Out.
 */
using UnityEngine;

public class PanelController : MonoBehaviour
{
    public GameManager GM;
    private Animator myAnimator;

	/// <summary>
	/// The Animator must be on the same GameObject. It is fetched once here, before any fade call
	/// can use it.
	/// </summary>
	public void Awake ()
    {
        myAnimator = GetComponent<Animator>();
    }
	
	public void FadeIn()
    {
        GM.Click();
        myAnimator.SetTrigger("In");
    }

    public void FadeOut()
    {
        GM.Exit();
        myAnimator.SetTrigger("Out");
    }
}
