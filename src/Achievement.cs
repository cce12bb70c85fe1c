/*
 * Stores one achievement as an asset: an ID that indexes the saved progress and state arrays, an
 * icon, and an ordered list of tiers, each with a goal value and gem and coin rewards.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewAchievement", menuName = "Achievement/default achievement")]
public class Achievement : ScriptableObject
{
    [SerializeField] private int id;
    public Sprite icon;
    [SerializeField] private Achive[] info;

    public int ID { get { return id; } protected set { } }
    public Achive[] Info { get { return info; } protected set { } }
}
[System.Serializable]
public class Achive
{
    public string Description;
    public int MaxValue;
    public int GemsReward;
    public int CoinsReward;
}
