/*
 * Shows one brawler's points gain on the drop screen. UpdateState works out the progress toward
 * the brawler's next level before and after the new points. When seeProgress is set, Update
 * animates the bar from the first value to the second and switches to the upgrade look once the
 * goal is met.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsController : MonoBehaviour
{
    public Text count, description;
    public Image portait;
    public Slider progress;
    public Image sliderImg;
    public Text progressText;
    public Sprite uAvailable, sDefault;
    public Brawler bInfo;
    public GameObject upgrade;
    public Transform effect;
    public bool seeProgress;
    public Animator myAnimator;
    private int lvl;
    private int id;
    private int nextLevel;
    private int currentPoints;
    private int excessPts;
    private float t_points = 0;

    public void UpdateState(Brawler iB, int point)
    {
        bInfo = iB;
        id = iB.BrawlerID;
        lvl = CheckLevel();
        // Subtracting the points at the start of the level and the new points gives the earlier
        // progress: with 150 total, a level start of 100 and 30 new points, the bar starts at 20
        // and ends at 50.
        currentPoints = GameManager.js.bPoints[id] - bInfo.Levels[lvl].CurrentPoints - point;
        nextLevel = bInfo.Levels[lvl].CountToNextLevel;
        excessPts = currentPoints + point;
        count.text = "+" + point;
        description.text = bInfo.BrawlerName;
        portait.sprite = bInfo.Portrait;
        progress.maxValue = nextLevel;
        progress.value = currentPoints;
        progressText.text = currentPoints + "/" + nextLevel;

        if (nextLevel <= currentPoints)
        {
            upgrade.SetActive(true);
            sliderImg.sprite = uAvailable;
        }
        else
        {
            upgrade.SetActive(false);
            sliderImg.sprite = sDefault;
        }
    }

    void Update()
    {

        if (seeProgress && currentPoints != excessPts)
        {
            // t_points grows by 0.15 per frame, interpolating from the moving value, so the bar
            // snaps to the target on about the seventh frame.
            currentPoints = (int)Mathf.Lerp(currentPoints, excessPts, t_points);
            t_points += 0.15f;
            if (t_points > 1)
            {
                currentPoints = excessPts;
                t_points = 0;
            }

            progress.value = currentPoints;
            progressText.text = currentPoints + "/" + nextLevel;
            if (nextLevel <= currentPoints)
            {
                upgrade.SetActive(true);
                sliderImg.sprite = uAvailable;
            }
            else
            {
                upgrade.SetActive(false);
                sliderImg.sprite = sDefault;
            }
        }

        effect.Rotate(new Vector3(0, 0, 1));

    }

    /// <summary>
    /// Returns the first of the ten levels not yet Upgraded, or -1 when all ten are.
    /// </summary>
    int CheckLevel()
    {
        for (int i = 0; i < 10; i++)
        {
            if (GameManager.js.brawlers[id].level[i] != BState.Upgraded)
            {
                return i;
            }
        }
        return -1;
    }
}
