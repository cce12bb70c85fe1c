/*
 * Runs a roulette strip. Open fills the strip with 45 randomly weighted reward elements, sets a
 * starting speed of -30 and a random deceleration, and Update eases the speed to zero. When it
 * stops, a raycast up from the strip position picks the element under it. GetDrop then grants that
 * element's reward to the saved data, hands it to GetDrop and VisualDrop for display and hides the
 * game. For each element, the weights for brawler points, brawlers and star powers are zeroed when
 * none is available.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Roullete : MonoBehaviour
{
    public GameManager GM;

    public GameObject RoulleteGame;
    public GameObject Roull;
    public Transform strip;

    [Header("Prefabs")]
    public GameObject prefabPts;
    public GameObject prefabCoins;
    public GameObject prefabGems;
    public GameObject prefabBrawler;
    public GameObject prefabStarPower;

    /// <summary>
    /// Weights in the index order used by the switch in BrawlersGeneration: coins, gems, points,
    /// brawler, star power.
    /// </summary>
    public float[] Chance = new float[]{
        50, //coins
        10, //gems
        30, //pts
        1, //brawler
        3 //starPower
    };
    RoulleteElement iElement;
    /// <summary>
    /// Current strip speed; Open sets it to -30 and Update moves it toward zero.
    /// </summary>
    public float scrollSpeed = -40;
    float velocity;
    bool isOpen;

    int CountTickets;

    List<int> pts;
    void Update()
    {
        if (isOpen)
        {
            // With a deceleration of 3 to 4 per second, a speed of -30 reaches zero after 7.5 to
            // 10 seconds.
            scrollSpeed = Mathf.MoveTowards(scrollSpeed, 0, velocity * Time.deltaTime);
            if (scrollSpeed == 0)
            {
                RaycastHit2D iHit = Physics2D.Raycast(strip.position, Vector2.up);
                // When nothing is under the marker, the speed is pushed one frame's step below
                // zero, so later frames decelerate back to zero and raycast again.
                if (iHit.collider == null && scrollSpeed == 0)
                {
                    scrollSpeed = Mathf.MoveTowards(scrollSpeed, -5, velocity * Time.deltaTime);
                    return;
                }
                iElement = iHit.collider.gameObject.GetComponent<RoulleteElement>();
                GetDrop();
                // Clearing isOpen stops Update, so the reward is granted once.
                isOpen = false;
            }
        }
    }
    public void Open(int tickets)
    {
        GM.mainController.Open(-1);
        CountTickets = tickets;
        scrollSpeed = -30;
        // Random deceleration makes the stopping point vary between spins.
        velocity = Random.Range(3.0f, 4.0f);

        RoulleteGame.SetActive(true);
        BrawlersGeneration();
        isOpen = true;
    }

    void BrawlersGeneration()
    {
        // Resets the strip position and clears the previous spin's elements; Destroy is deferred,
        // so childCount does not change during the loop.
        Roull.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
        for (int i = 0; i < Roull.transform.childCount; i++)
        {
            Destroy(Roull.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < 45; i++)
        {
            // chances is the same array as Chance, so the weights set below are stored in Chance
            // itself and carry over to later elements and spins.
            float[] chances = Chance;
            GameObject obj;
            pts = RandomDrop.GetBrawlers(false);
            // A new candidate brawler and star power are drawn for each element, and -1 means none
            // is available.
            int BrawlerID = GM.getDrop.GetRandomBrawler();
            int StarID = RandomDrop.GetStarPower();

            if (StarID == -1)
            {
                chances[4] = 0;
            }
            else
            {
                chances[4] = 3;
            }
            if (BrawlerID == -1)
            {
                chances[3] = 0;
            }
            else
            {
                chances[3] = 1;
            }
            // Case 2 indexes pts, so its weight is zero when the list is empty.
            if (pts.Count == 0)
            {
                chances[2] = 0;
            }
            else
            {
                chances[2] = 30;
            }
            int idElement = RandomDrop.GetRandomRarity(chances);

            int reward = 0;
            switch (idElement)
            {
                case 0:
                    // Int Random.Range excludes the upper bound: 2 tickets give 20..49 plus 2, so
                    // 22..51 coins.
                    reward = Mathf.CeilToInt(Random.Range(CountTickets * 10, CountTickets * 25) + CountTickets);
                    obj = Instantiate(prefabCoins, new Vector2(0, 0), Quaternion.identity, Roull.transform);
                    obj.transform.localScale = new Vector2(1, 1);
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
                    RoulleteElement iElement_c = obj.GetComponent<RoulleteElement>();
                    iElement_c.Count = reward;
                    iElement_c.state = RoulleteElement.Drop.coins;
                    iElement_c.Visualise();
                    break;

                case 1:
                    // 1 ticket gives Random.Range(1, 2), so exactly 1 gem; 3 tickets give 3..5.
                    reward = Mathf.CeilToInt(Random.Range(CountTickets, CountTickets * 2));
                    obj = Instantiate(prefabGems, new Vector2(0, 0), Quaternion.identity, Roull.transform);
                    obj.transform.localScale = new Vector2(1, 1);
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
                    RoulleteElement iElement_g = obj.GetComponent<RoulleteElement>();
                    iElement_g.Count = reward;
                    iElement_g.state = RoulleteElement.Drop.gems;
                    iElement_g.Visualise();
                    break;

                case 2:
                    int count = 0, id = 0;
                    reward = Mathf.CeilToInt(Random.Range(CountTickets * 2, CountTickets * 4));
                    id = pts[Random.Range(0, pts.Count)];
                    count = 1410 - GameManager.js.bPoints[id];
                    // Same 1410 cap as the clicker: with 1400 points already and 12 rolled, the
                    // element shows 10.
                    if (GameManager.js.bPoints[id] + reward > 1410)
                    {
                        reward = count;
                    }
                    obj = Instantiate(prefabPts, new Vector2(0, 0), Quaternion.identity, Roull.transform);
                    obj.transform.localScale = new Vector2(1, 1);
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
                    RoulleteElement iElement_p = obj.GetComponent<RoulleteElement>();
                    iElement_p.ID = id;
                    iElement_p.Count = reward;
                    iElement_p.brawlerSprite = GM.iBrawler[id].Portrait;
                    iElement_p.state = RoulleteElement.Drop.points;
                    iElement_p.Visualise();
                    break;

                case 3:

                    obj = Instantiate(prefabBrawler, new Vector2(0, 0), Quaternion.identity, Roull.transform);
                    obj.transform.localScale = new Vector2(1, 1);
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
                    RoulleteElement iElement_b = obj.GetComponent<RoulleteElement>();
                    iElement_b.ID = BrawlerID;
                    iElement_b.brawlerName = GM.iBrawler[BrawlerID].BrawlerName;
                    iElement_b.brawlerSprite = GM.iBrawler[BrawlerID].Portrait;
                    iElement_b.state = RoulleteElement.Drop.brawler;
                    iElement_b.Visualise();
                    break;

                case 4:
                    obj = Instantiate(prefabStarPower, new Vector2(0, 0), Quaternion.identity, Roull.transform);
                    obj.transform.localScale = new Vector2(1, 1);
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
                    RoulleteElement iElement_s = obj.GetComponent<RoulleteElement>();
                    iElement_s.ID = StarID;
                    iElement_s.brawlerSprite = GM.iBrawler[StarID].Portrait;
                    iElement_s.state = RoulleteElement.Drop.starpower;
                    iElement_s.Visualise();
                    break;
            }
            isOpen = true;
        }
    }
    public void GetDrop()
    {
        // GetDrop's record is reset before this spin's single reward is written into it.
        GM.getDrop.ResetDrop();
        // iElement is the element found by the raycast in Update.
        int ID = iElement.ID;
        int count = iElement.Count;
        switch (iElement.state)
        {
            case RoulleteElement.Drop.coins:
                GameManager.js.Coins += count;
                GM.getDrop.Coins = count;
                break;
            case RoulleteElement.Drop.gems:
                GameManager.js.Gems += count;
                GM.getDrop.Gems = count;
                break;
            case RoulleteElement.Drop.points:
                GameManager.js.bPoints[ID] += count;
                GM.getDrop.points.Add(new PointsDrop());
                GM.getDrop.points[0].idBrawler = ID;
                GM.getDrop.points[0].value = count;
                break;
            case RoulleteElement.Drop.brawler:
                GameManager.js.brawlers[ID].Unlocked = true;
                GM.getDrop.newBrawler = ID;
                break;
            case RoulleteElement.Drop.starpower:
                // Index 8 is the last of the nine level slots and marks the star power.
                GameManager.js.brawlers[ID].level[8] = BState.Upgraded;
                GM.getDrop.starPower = ID;
                break;
        }
        // Shows the drop screen and refreshes brawler stats after the saved data has changed, then
        // hides the roulette.
        GM.visualDrop.CalculatingShow(false);
        GM.showBrawler.updateStats.Invoke();
        RoulleteGame.SetActive(false);
    }
}
