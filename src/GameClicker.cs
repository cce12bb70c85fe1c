/*
 * Runs a timed tap mini-game. StartGame spends the ticket count into the round, clears old drops
 * and spawns one drop. Each tap on that drop banks its reward through GetReward, which spawns the
 * next drop before destroying the tapped one. Update counts timeLeft down from 15 seconds and
 * refreshes the totals, then calls EndGame at zero, which stops play and shows the end panel with
 * the round's totals. Only one drop exists at a time, and its kind, value and brawler sit in
 * shared fields that GetReward reads. Rewards go both to round counters and straight into
 * GameManager.js.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameClicker : MonoBehaviour
{
    public GameManager GM;

    public GameObject game;
    public GameObject Parent;
    public PanelController endPanel;

    public Slider Timer;

    public Text TimerTxt;

    public Text TotalPts;
    public Text TotalCoins;
    public Text TotalGems;

    public Text CollectPts;
    public Text CollectCoins;
    public Text CollectGems;

    float timeLeft;
    /// <summary>
    /// CountTicket is the tickets spent on the round and scales every drop's value. CurrBrawler,
    /// GivenValue and state describe the drop now on screen. Pts, Gems and Coins total the round.
    /// </summary>
    int CountTicket, CurrBrawler, GivenValue, Pts, Gems, Coins;

    [Space]
    public GameObject prefabPts;
    public GameObject prefabCoints;
    public GameObject prefabGems;
    float boarder;
    Vector3 screenSize;

    Resource state;

    private void Start()
    {
        RectTransform canvasRect = Parent.GetComponent<RectTransform>();
        // World-space extent of the canvas size; SpawnDrop places each drop at random within half
        // of it on each side of the origin.
        screenSize = Camera.main.ScreenToWorldPoint(new Vector3(canvasRect.sizeDelta.x, canvasRect.sizeDelta.y, 0));
    }

    List<int> unlockBrawl;
    /// <summary>
    /// Latest spawned drop. The click listener reads this field when tapped, and that is the
    /// current drop because only one exists at a time.
    /// </summary>
    GameObject obj;
    private void Update()
    {
        if (isPlay)
        {
            TotalPts.text = "TOTAL : " + Pts;
            TotalCoins.text = "TOTAL : " + Coins;
            TotalGems.text = "TOTAL : " + Gems;

            // Written as "0:" plus whole seconds in two digits, so the display assumes a round
            // lasts under a minute.
            TimerTxt.text = "0:" + ((int)timeLeft).ToString("00");
            Timer.value = timeLeft;
            // Once timeLeft is zero or below, EndGame clears isPlay, so it runs only once per
            // round.
            if (timeLeft > 0)
            {
                timeLeft -= Time.deltaTime;
            }
            else
            {
                EndGame();
            }
        }
    }

    public void StartGame(int ticket)
    {
        CountTicket = ticket;
        GM.mainController.Open(-1);
        game.SetActive(true);
        timeLeft = 15;
        Pts = 0;
        Coins = 0;
        Gems = 0;

        if (Parent.transform.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while this
            // loop walks the children left from the previous round.
            for (int i = 0; i < Parent.transform.childCount; i++)
            {
                Destroy(Parent.transform.GetChild(i).gameObject);
            }
        }

        isPlay = true;
        SpawnDrop();
    }
    bool isPlay;
    public void SpawnDrop()
    {
        int random = -1;
        unlockBrawl = RandomDrop.GetBrawlers(false);
        if (unlockBrawl.Count > 0)
        {
            // Weights for the points, gems and coins cases. The points weight is zero when no
            // brawler is returned, because case 0 indexes unlockBrawl.
            random = RandomDrop.GetRandomRarity(new float[] { 60, 5, 35 });
        }
        else
        {
            random = RandomDrop.GetRandomRarity(new float[] { 0, 25, 75 });
        }
        switch (random)
        {
            case 0: // pts
                state = Resource.points;
                // Int Random.Range excludes the upper bound and CountTicket / 2 is integer
                // division, so 5 tickets give 1..5 + 2 = 3..7 points.
                GivenValue = Mathf.CeilToInt(Random.Range(1, 6) + CountTicket / 2);
                CurrBrawler = unlockBrawl[Random.Range(0, unlockBrawl.Count)];
                int count = 1410 - GameManager.js.bPoints[CurrBrawler];
                // Caps points so the brawler's saved total never passes 1410: with 1408 already
                // and 5 rolled, GivenValue becomes 2.
                if (GameManager.js.bPoints[CurrBrawler] + GivenValue > 1410)
                {
                    GivenValue = count;
                }
                obj = Instantiate(prefabPts, new Vector2(Random.Range(screenSize.x / -2, screenSize.x / 2), Random.Range(screenSize.y / -2, screenSize.y / 2)), Quaternion.identity, Parent.transform);
                obj.GetComponent<DropElement>().BrawlerPoints(GivenValue, GM.iBrawler[CurrBrawler].Portrait);
                break;
            case 1: // gems
                state = Resource.gems;
                // 8 tickets give 1..2 + 2 = 3..4 gems.
                GivenValue = Mathf.CeilToInt(Random.Range(1, 3) + CountTicket / 4);
                obj = Instantiate(prefabGems, new Vector2(Random.Range(screenSize.x / -2, screenSize.x / 2), Random.Range(screenSize.y / -2, screenSize.y / 2)), Quaternion.identity, Parent.transform);
                obj.GetComponent<DropElement>().Resource(GivenValue);
                break;
            case 2: // coins
                state = Resource.coins;
                // 10..24 coins plus the full ticket count.
                GivenValue = Mathf.CeilToInt(Random.Range(10, 25) + CountTicket);
                obj = Instantiate(prefabCoints, new Vector2(Random.Range(screenSize.x / -2, screenSize.x / 2), Random.Range(screenSize.y / -2, screenSize.y / 2)), Quaternion.identity, Parent.transform);
                obj.GetComponent<DropElement>().Resource(GivenValue);
                break;
        }
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
        obj.transform.localScale = new Vector2(0, 0);
        obj.GetComponent<Animator>().SetTrigger("Drop");
        // The delegate reads obj at click time and passes that object to GetReward as Self.
        obj.GetComponent<Button>().onClick.AddListener(delegate { GetReward(obj); });
    }
    /// <summary>
    /// state, GivenValue and CurrBrawler describe the drop currently shown, so the reward must be
    /// banked before SpawnDrop overwrites them.
    /// </summary>
    public void GetReward(GameObject Self)
    {
        switch (state)
        {
            case Resource.points:
                Pts += GivenValue;
                // Points go straight into the saved per-brawler total; Data has no
                // collected-points counter alongside CollectGems and CollectCoins.
                GameManager.js.bPoints[CurrBrawler] += GivenValue;
                break;

            case Resource.gems:
                Gems += GivenValue;
                GameManager.js.Gems += GivenValue;
                GameManager.js.CollectGems += GivenValue;
                break;

            case Resource.coins:
                Coins += GivenValue;
                GameManager.js.Coins += GivenValue;
                GameManager.js.CollectCoins += GivenValue;
                break;
        }
        // SpawnDrop runs first and replaces state and obj, then the tapped object is destroyed.
        SpawnDrop();
        Destroy(Self.gameObject);
    }

    public void CloseGame()
    {
        // Index 0 returns to the main menu with the dismiss sound.
        GM.mainController.Open(0);
        game.SetActive(false);
        endPanel.FadeOut();
    }

    public void EndGame()
    {
        isPlay = false;
        CollectPts.text = Pts.ToString();
        CollectCoins.text = Coins.ToString();
        CollectGems.text = Gems.ToString();
        endPanel.FadeIn();
    }


    enum Resource
    {
        points,
        coins,
        gems
    }
}
