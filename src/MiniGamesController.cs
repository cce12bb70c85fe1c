/*
 * Drives the mini-game menu. The player picks a game and steps through ticket tiers that wrap
 * around at both ends. Play spends the chosen tier's tickets and starts the clicker or the
 * roulette with that count. The selected game and tier live in iGame and state, and the labels are
 * refreshed after every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGamesController : MonoBehaviour
{
    public GameManager GM;
    int state;

    /// <summary>
    /// Ticket tiers. state indexes this array, and each Play spends count[state] tickets, which
    /// also scale the rewards.
    /// </summary>
    int[] count = { 1, 2, 3, 4, 5, 10, 15, 20 };
    int countTicket;
    MiniGame iGame;
    [Header("ButtonChange")]
    public Animator buttonAnimator;
    public Text gameName;
    public Text gameCategory;
    public Image gameIcon;

    [Header("PlayButton")]
    public Text ticketTxt;
    public Text rewardTxt;

    [Header("Mini-Game")]
    public PanelController iPanel;
    public Image iIcon;
    public Text iText;
    public Text iName;

    [Header("Games")]
    public GameClicker gameClicker;
    public Roullete gameRoullete;
    private void Start()
    {
        SelectGame(0);
        UpdateButton();
    }
    public void UpdateState()
    {

        gameName.text = iGame.Name;
        gameCategory.text = iGame.Category;
        gameCategory.color = iGame.CategoryColor;
        gameIcon.sprite = iGame.Icon;
    }
    public void SelectGame(int id)
    {
        // Reselecting the current game only returns to the main menu and skips the change
        // animation.
        if (iGame == GM.iGame[id])
        {
            GM.mainController.Open(0);
            return;
        }
        iGame = GM.iGame[id];
        buttonAnimator.SetTrigger("Change");

        UpdateState();
        GM.mainController.Open(0);
    }


    public void Play()
    {
        // With 4 tickets and the tier of 5, the notification appears and nothing is spent; tickets
        // are removed only for Id 0 and 1.
        if (count[state] <= GameManager.js.Tickets)
        {
            switch (iGame.Id)
            {
                case 0:
                    GameManager.js.Tickets -= count[state];
                    gameClicker.StartGame(count[state]);
                    break;

                case 1:
                    GameManager.js.Tickets -= count[state];
                    gameRoullete.Open(count[state]);
                    break;

                default:
                    break;
            }
        }
        else
        {
            GM.View("Not enough tickets");
        }
    }

    public void PlusTickets()
    {
        // Wraps from the last tier (20) to the first (1); MinusTickets wraps the other way.
        if (state == count.Length - 1)
        {
            state = 0;
        }
        else
        {
            state++;
        }
        UpdateButton();
    }

    public void MinusTickets()
    {
        if (state == 0)
        {
            state = count.Length - 1;
        }
        else
        {
            state--;
        }
        UpdateButton();
    }
    void UpdateButton()
    {
        ticketTxt.text = count[state].ToString();
        rewardTxt.text = "Rewards x" + count[state].ToString();
    }
    public void InfoMG(int id)
    {
        iPanel.FadeIn();
        iIcon.sprite = GM.iGame[id].Icon;
        iText.text = GM.iGame[id].Description;
        iName.text = GM.iGame[id].Name;
    }
    public void InfoForSelectGame()
    {
        // Uses the selected game's Id as an index into GM.iGame.
        InfoMG(iGame.Id);
    }
}
