/*
 * Settings panel for music and sound-effect toggles, resetting progress and opening links. Start
 * finds the PanelController on the same object and applies the saved GameManager.js.Music and SFx
 * flags to the mixer and buttons. Each Change method flips one flag and updates the mixer volume,
 * label and sprite to match.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{
    public GameManager GM;
    public AudioMixer mixer;
    public Sprite spriteOn, spriteOff;
    public Image buttonMusic, buttonSFx;
    public Text textMusic, textSFx;
    /// <summary>
    /// Index 0 is the on label and index 1 the off label.
    /// </summary>
    private string[] txt = { "ON", "OFF" };

    /// <summary>
    /// Holds the PanelController, not an Animator; OpenSetting and CloseSetting go through its fade
    /// methods.
    /// </summary>
    private PanelController MyAnimator;

    private void Start ()
    {
        // This must run before OpenSetting or CloseSetting, since both use MyAnimator.
        MyAnimator = GetComponent<PanelController>();
        CheckSetting();
	}

    public void OpenSetting()
    {
        MyAnimator.FadeIn();
    }

    public void CloseSetting()
    {
        MyAnimator.FadeOut();
    }

    public void ChangeMusic()
    {
        GM.Click();

        if (GameManager.js.Music == false)
        {
            // 0 dB plays the group at its mixed level, and -80 dB, the lowest AudioMixer
            // attenuation, silences it. The names must match parameters exposed in the mixer
            // asset.
            mixer.SetFloat("soundMusic", 0);
            textMusic.text = txt[0];
            buttonMusic.sprite = spriteOn;
            GameManager.js.Music = true;
        }
        else
        {
            mixer.SetFloat("soundMusic", -80);
            textMusic.text = txt[1];
            buttonMusic.sprite = spriteOff;
            GameManager.js.Music = false;
        }
        
    }

    public void ChangeSFx()
    {
        GM.Click();

        if (GameManager.js.SFx == false)
        {
            mixer.SetFloat("soundSFx", 0);
            textSFx.text = txt[0];
            buttonSFx.sprite = spriteOn;
            GameManager.js.SFx = true;
        }
        else
        {
            mixer.SetFloat("soundSFx", -80);
            textSFx.text = txt[1];
            buttonSFx.sprite = spriteOff;
            GameManager.js.SFx = false;
        }
    }

    public void DeleteAll()
    {
        // GM.Reset runs before PlayerPrefs.DeleteAll, and then the Main scene is loaded
        // asynchronously.
        GM.Click();
        GM.Reset();
        PlayerPrefs.DeleteAll();


        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Main");
    }

    /// <summary>
    /// Unlike the Change methods, this only applies the saved flags; it neither flips them nor
    /// calls GM.Click.
    /// </summary>
    private void CheckSetting()
    {
        if (GameManager.js.Music == false)
        {
            mixer.SetFloat("soundMusic", -80);
            textMusic.text = txt[1];
            buttonMusic.sprite = spriteOff;
        }
        else
        {
            mixer.SetFloat("soundMusic", 0);
            textMusic.text = txt[0];
            buttonMusic.sprite = spriteOn;
        }

        if (GameManager.js.SFx == false)
        {
            mixer.SetFloat("soundSFx", -80);
            textSFx.text = txt[1];
            buttonSFx.sprite = spriteOff;
        }
        else
        {
            mixer.SetFloat("soundSFx", 0);
            textSFx.text = txt[0];
            buttonSFx.sprite = spriteOn;
        }
    }

    /// <summary>
    /// Used for external links from the settings panel; the URL is passed straight to
    /// Application.OpenURL.
    /// </summary>
    public void OpenURL(string url)
    {
        GM.Click();
        Application.OpenURL(url);
    }
}
