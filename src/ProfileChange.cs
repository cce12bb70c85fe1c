/*
 * Manages the player's name and icon and animates the profile stats. On Start, an empty saved name
 * opens the first-run panel; otherwise the name and icon are copied to every listed label and
 * image. Enter and ApplyName store a nonempty typed name, and SetIcon stores an icon index. Update
 * runs every frame and counts each shown stat toward its value in GameManager.js, using this
 * object's private display values and easing factors.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileChange : MonoBehaviour
{
    public GameManager GM;

    /// <summary>
    /// Every Text that shows the player name. ApplyName writes indices 0 and 1 directly, so the
    /// array needs at least two entries.
    /// </summary>
    public Text[] DefaultName;
    public Image[] DefaultIcon;

    public InputField inputName;

    [Header("FirstRun")]
    public InputField firstInput;
    public Animator PanelAnimator;

    //STATS
    [Header("Stats")] public Text AllBox;
    [Header("Stats")] public Text Box, BigBox, MegaBox, CollectGems, CollectCoins;
    /// <summary>
    /// Numbers currently on screen for each stat. They start at 0 and are eased toward the saved
    /// values by Update.
    /// </summary>
    private int cAllBox, cBox, cBigBox, cMegaBox, cCollectedGems, cCollectedCoins;
    /// <summary>
    /// Easing factor for each stat. It rises by 0.15 on each frame the stat is still moving and
    /// resets to 0 once it passes 1.
    /// </summary>
    private float t_AllBox, t_Box, t_BigBox, t_MegaBox, t_CollectGems, t_CollectCoins;


    private void Start()
    {
        // An empty name marks the first run. In that case UpdateInformation is deferred until
        // Enter accepts a name.
        if (GameManager.js.PlayerName == "")
        {
            PanelAnimator.SetTrigger("In");
        }
        else
        {
            UpdateInformation();
        }
    }

    public void UpdateInformation()
    {
        for (int i = 0; i < DefaultName.Length; i++)
        {
            DefaultName[i].text = GameManager.js.PlayerName;
        }

        for (int i = 0; i < DefaultIcon.Length; i++)
        {
            // IconID indexes GM.profileIcons, so it must lie within that array's bounds.
            DefaultIcon[i].sprite = GM.profileIcons[GameManager.js.IconID];
        }
    }

    public void SetIcon(int id)
    {
        GM.Click();
        // The id is stored without a range check, and UpdateInformation then uses it as a
        // profileIcons index.
        GameManager.js.IconID = id;
        UpdateInformation();
    }

    public void ApplyName()
    {
        GM.Click();
        string newName = inputName.text;
        // An empty field leaves the name unchanged. Only the first two name labels are rewritten
        // here, not the whole array, and the icon is not refreshed.
        if (newName != "")
        {
            DefaultName[0].text = newName;
            DefaultName[1].text = newName;
            GameManager.js.PlayerName = newName;
        }
    }

    public void Enter()
    {
        GM.Click();
        string newName = firstInput.text;
        // The first-run panel stays open until a nonempty name is entered.
        if (newName != "")
        {
            GameManager.js.PlayerName = newName;
            PanelAnimator.SetTrigger("Out");
            UpdateInformation();
        }
    }

    private void Update()
    {
        #region Stats

        //AllBox
        if (GameManager.js.AllBox != 0)
        {
            // With cAllBox 0 and a target of 100, t starts at 0, so the first frame gives 0 and t
            // becomes 0.15. Later frames give 15, 40, 67, 86, 96 and 99 after the int cast
            // truncates. On the seventh frame t passes 1, and the value snaps to 100 with t reset.
            if (cAllBox != GameManager.js.AllBox)
            {
                cAllBox = (int)Mathf.Lerp(cAllBox, GameManager.js.AllBox, t_AllBox);
                // t is kept across frames and across targets. If the saved value changes
                // mid-count, easing resumes from the current t, not from 0.
                t_AllBox = t_AllBox + 0.15f;

                if (t_AllBox > 1)
                {
                    cAllBox = GameManager.js.AllBox;
                    t_AllBox = 0;
                }
                AllBox.text = cAllBox.ToString();
            }
        }
        else
        {
            // A zero stat is written straight to the label, but cAllBox keeps its old number. If
            // the stat later becomes nonzero again, counting starts from that old number.
            AllBox.text = GameManager.js.AllBox.ToString();
        }


        //Box
        if (GameManager.js.Box != 0)
        {
            // Same easing as AllBox, with this stat's own display value and factor.
            if (cBox != GameManager.js.Box)
            {
                cBox = (int)Mathf.Lerp(cBox, GameManager.js.Box, t_Box);
                t_Box = t_Box + 0.15f;

                if (t_Box > 1)
                {
                    cBox = GameManager.js.Box;
                    t_Box = 0;
                }
                Box.text = cBox.ToString();
            }
        }
        else
        {
            Box.text = GameManager.js.Box.ToString();
        }


        //BigBox
        if (GameManager.js.BigBox != 0)
        {
            // Same easing as AllBox, with this stat's own display value and factor.
            if (cBigBox != GameManager.js.BigBox)
            {
                cBigBox = (int)Mathf.Lerp(cBigBox, GameManager.js.BigBox, t_BigBox);
                t_BigBox = t_BigBox + 0.15f;

                if (t_BigBox > 1)
                {
                    cBigBox = GameManager.js.BigBox;
                    t_BigBox = 0;
                }

                BigBox.text = cBigBox.ToString();
            }
        }
        else
        {
            BigBox.text = GameManager.js.BigBox.ToString();
        }

        //MegaBox
        if (GameManager.js.MegaBox != 0)
        {
            // Same easing as AllBox, with this stat's own display value and factor.
            if (cMegaBox != GameManager.js.MegaBox)
            {
                cMegaBox = (int)Mathf.Lerp(cMegaBox, GameManager.js.MegaBox, t_MegaBox);
                t_MegaBox = t_MegaBox + 0.15f;

                if (t_MegaBox > 1)
                {
                    cMegaBox = GameManager.js.MegaBox;
                    t_MegaBox = 0;
                }

                MegaBox.text = cMegaBox.ToString();
            }
        }
        else
        {
            MegaBox.text = GameManager.js.MegaBox.ToString();
        }

        //CollectGems
        if (GameManager.js.CollectGems != 0)
        {
            // CollectGems and CollectCoins are the running totals that ConfirmPurchase and
            // BonusController add to, and they are eased the same way.
            if (cCollectedGems != GameManager.js.CollectGems)
            {
                cCollectedGems = (int)Mathf.Lerp(cCollectedGems, GameManager.js.CollectGems, t_CollectGems);
                t_CollectGems = t_CollectGems + 0.15f;

                if (t_CollectGems > 1)
                {
                    cCollectedGems = GameManager.js.CollectGems;
                    t_CollectGems = 0;
                }

                CollectGems.text = cCollectedGems.ToString();
            }
        }
        else
        {
            CollectGems.text = GameManager.js.CollectGems.ToString();
        }

        //CollectCoins
        if (GameManager.js.CollectCoins != 0)
        {
            if (cCollectedCoins != GameManager.js.CollectCoins)
            {
                cCollectedCoins = (int)Mathf.Lerp(cCollectedCoins, GameManager.js.CollectCoins, t_CollectCoins);
                t_CollectCoins = t_CollectCoins + 0.15f;

                if (t_CollectCoins > 1)
                {
                    cCollectedCoins = GameManager.js.CollectCoins;
                    t_CollectCoins = 0;
                }

                CollectCoins.text = cCollectedCoins.ToString();
            }
        }
        else
        {
            CollectCoins.text = GameManager.js.CollectCoins.ToString();
        }
        #endregion
    }
}
