/*
 * Holds one leaderboard row's data and shows its rank.
 */
using UnityEngine;

public class LeaderboardElement : MonoBehaviour {

    [HideInInspector]
    public string Name;

    [HideInInspector]
    public string Score;

    public UILabel rank;

    /// <summary>
    /// Only the rank reaches a label. The name and score are stored but not displayed here.
    /// </summary>
    public void UpdateFields(string name, string score, int i)
    {
        Name = name;
        Score = score;
        rank.text = i.ToString();
    }
}
