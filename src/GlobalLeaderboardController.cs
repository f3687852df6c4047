/*
 * Builds the global leaderboard from BeatTerrorismAPI: Start requests 20 scores, and the callback
 * adds one ranked row per named entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Bigfoot;

public class GlobalLeaderboardController : MonoBehaviour {
    public GameObject PlayerPrefab;
	public UIScrollView ScrollView;
	public UIGrid Grid;

    void Start() {
        Singleton<BeatTerrorismAPI>.Instance.GetScores(20, (scores) => {
            
            // The response is cast as a JSON array of objects with "Name" and "Score" keys.
            List<object> scoresHash = (List<object>)Json.Deserialize(scores);

                int iterator = 1;

                foreach (object o in scoresHash) {

                    Dictionary<string, object> entry = (Dictionary<string, object>)o;
                    // Entries with an empty name are skipped without using up a rank, so the first
                    // row shown is always rank 1.
                    if (!string.IsNullOrEmpty(entry["Name"].ToString())) {
                        GameObject elem = NGUITools.AddChild(Grid.gameObject, PlayerPrefab);
                        UIDragScrollView drag = elem.AddComponent("UIDragScrollView") as UIDragScrollView;
                        drag.scrollView = ScrollView;
                        elem.GetComponent<LeaderboardElement>().UpdateFields(entry["Name"].ToString(), entry["Score"].ToString(), iterator);
                        Grid.Reposition();
                        iterator++;
                    }

                }
            
        });
    }
}
