/*
 * Owns the saved player data as the static js, which Awake loads from Save.json in persistent
 * storage and which is written back on pause, quit and Reset. The other scripts read and change
 * balances through it. The class also holds shared scene references, plays the three UI sounds and
 * shows notifications. Each frame it eases the coin, gem and ticket labels toward the stored
 * balances. Data and its nested save classes define the JSON layout, with fixed-size arrays
 * indexed by brawler or achievement.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Brawler[] iBrawler;
    public Box[] iBox;
    public MiniGame[] iGame;
    private string path;


    /// <summary>
    /// Static, so other scripts reach it as GameManager.js; Awake replaces it when a save file
    /// exists.
    /// </summary>
    public static Data js = new Data();

    public MainController mainController;
    public GeneratorBgElements bgController;
    public AchievementManager achievementManager;
    public ADSController ads;
    public ShowBrawler showBrawler;
    public GetDrop getDrop;
    public VisualDrop visualDrop;


    [Header("Audio")]
    public AudioSource sfxSource;
    public AudioClip menuClick, goBack, dismiss;

    [Header("Profile")]
    public Sprite[] profileIcons;

    [Header("Money")]
    public Text TicketTxt; //text
    [Header("Money")]
    public Text CoinTxt; //text
    [Header("Money")]
    public Text GemTxt; //text

    [Header("Brawlers")]
    public Text BrawlerCountTxt; //text

    [Header("Notification")]
    public Animator myAnimator;
    public Text notificationText;
    [Header("ResourcesController")]
    int countCoins, countGems, countTickets;
    float t_coins, t_gems, t_tickets;

    [Header("Colors")]
    public Color Lock;
    public Color Unlock;

    [Header("Sprite")]
    public Sprite bttnGreen;
    public Sprite bttnRed;
    public Sprite bttnBlue;


    public void Exit()
    {
        // Stopping first lets a new press restart the sound even if the clip is still playing.
        sfxSource.Stop();
        sfxSource.clip = dismiss;
        sfxSource.Play();
    }

    public void GoBack()
    {
        sfxSource.Stop();
        sfxSource.clip = goBack;
        sfxSource.Play();
    }
    public void Click()
    {
        sfxSource.Stop();
        sfxSource.clip = menuClick;
        sfxSource.Play();
    }

    void Awake()
    {
        path = Path.Combine(Application.persistentDataPath, "Save.json");

        if (File.Exists(path))
        {
            js = JsonUtility.FromJson<Data>(File.ReadAllText(path));
        }

        // A fresh Data has version 0, so this runs on first launch or with an older file. Writing
        // and reading back turns the null entries of the preset lists into instances, since
        // JsonUtility stores a null serializable class as a default object. Only after that can
        // brawlers[0] be set. The unlock and version reach the file at the next pause or quit.
        if (js.version < 1)
        {

            File.WriteAllText(path, JsonUtility.ToJson(js));
            js = JsonUtility.FromJson<Data>(File.ReadAllText(path));
            js.brawlers[0].Unlocked = true;
            js.version = 1;
        }
    }
    void Update()
    {
        // When a balance is zero the text is set directly and the counter drops to zero, so a
        // later gain counts up from zero.
        if (js.Coins != 0)
        {
            if (countCoins != js.Coins)
            {
                // Lerps from the shown count toward the balance by t_coins, which grows 0.05 a
                // frame: from 0 to 100 the label shows 0, then 5, then 14, and snaps to the
                // balance once t passes 1. t is reset only there, so a later change carries on
                // from the current t.
                countCoins = (int)Mathf.Lerp(countCoins, js.Coins, t_coins);
                t_coins += 0.05f;
                if (t_coins > 1)
                {
                    countCoins = js.Coins;
                    t_coins = 0;
                }
                CoinTxt.text = countCoins.ToString();
            }
        }
        else
        {
            CoinTxt.text = js.Coins.ToString();
            countCoins = 0;
        }
        if (js.Gems != 0)
        {
            if (countGems != js.Gems)
            {
                // Same easing as the coin label, with its own t.
                countGems = (int)Mathf.Lerp(countGems, js.Gems, t_gems);
                t_gems += 0.05f;
                if (t_gems > 1)
                {
                    countGems = js.Gems;
                    t_gems = 0;
                }
                GemTxt.text = countGems.ToString();
            }
        }
        else
        {
            GemTxt.text = js.Gems.ToString();
            countGems = 0;
        }
        if (js.Tickets != 0)
        {
            if (countTickets != js.Tickets)
            {
                countTickets = (int)Mathf.Lerp(countTickets, js.Tickets, t_tickets);
                t_tickets += 0.05f;
                if (t_tickets > 1)
                {
                    countTickets = js.Tickets;
                    t_tickets = 0;
                }
                TicketTxt.text = countTickets.ToString();
            }
        }
        else
        {
            TicketTxt.text = js.Tickets.ToString();
            countTickets = 0;
        }
    }
    void LoadData()
    {
        // Uses a PlayerPrefs key, a store separate from the Save.json file used by Awake and the
        // save handlers.
        js = JsonUtility.FromJson<Data>(PlayerPrefs.GetString("JSSave"));
    }

    void SaveData()
    {
        PlayerPrefs.SetString("JSSave", JsonUtility.ToJson(js));
    }

    public void Reset()
    {
        // The round trip fills the null list entries as in Awake. Version stays 0, so the next
        // Awake unlocks brawler 0 again and sets version 1.
        js = new Data();
        File.WriteAllText(path, JsonUtility.ToJson(js));
        js = JsonUtility.FromJson<Data>(File.ReadAllText(path));
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Saves only when pausing; resuming does not reload the file.
            File.WriteAllText(path, JsonUtility.ToJson(js));
        }
    }

    private void OnApplicationQuit()
    {
        File.WriteAllText(path, JsonUtility.ToJson(js));
    }

    public void View(string txt)
    {
        notificationText.text = txt;
        // The view trigger plays the notification animation with the new text.
        myAnimator.SetTrigger("view");
    }
}
[System.Serializable]
public class Data
{
    public int version;
    public string PlayerName;
    public int Coins;
    public int Gems;
    public int Tickets;
    public int IconID;

    public int AllBox;
    public int Box;
    public int BigBox;
    public int MegaBox;
    public int AdBox;

    public int CollectCoins;
    public int CollectGems;
    public int CollectTickets;

    public bool Music = true, SFx = true;

    /// <summary>
    /// Built from arrays of nulls so the lists start with fixed lengths; the entries become objects
    /// only after a JSON round trip.
    /// </summary>
    public List<AchiveSave> achive = new List<AchiveSave>(new AchiveSave[20]);
    public int[] aValue = new int[20];
    public int[] bonuses = new int[21];
    public int[] bPoints = new int[24];
    public List<BrawlerSave> brawlers = new List<BrawlerSave>(new BrawlerSave[24]);
}
[System.Serializable]
public class AchiveSave
{
    public List<AState> state = new List<AState>(new AState[3]);
}
[System.Serializable]
public class BrawlerSave
{
    public bool Unlocked;
    /// <summary>
    /// Nine upgrade slots; the roulette star power drop sets index 8.
    /// </summary>
    public List<BState> level = new List<BState>(new BState[9]);
}
public enum BState {No, Upgraded};
public enum AState {None, Done, Given};
