/*
 * Fills an NGUI grid with a leaderboard of Facebook friends' scores. A fetch runs at Start if the
 * player is already logged in, and again on every login event. Each response is parsed for its
 * "data" list, and each entry in that list becomes a ranked row.
 */
using UnityEngine;
using Facebook;
using Bigfoot;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System;

public class FriendsLeaderboardController : MonoBehaviour {
	public GameObject PlayerPrefab;
	public UIScrollView ScrollView;
	public UIGrid Grid;

	private void Start() {
		FacebookEventSystem.OnFacebookLogin += LoggedIn;
		if(FB.IsLoggedIn) {
			Singleton<FacebookUtil>.Instance.GetLeaderboard(LoadScoresFriendsCallback , "score");
		}
	}

	private void OnDestroy() {
		FacebookEventSystem.OnFacebookLogin -= LoggedIn;
	}

	private void LoggedIn() {
		
		Singleton<FacebookUtil>.Instance.GetLeaderboard(LoadScoresFriendsCallback , "score");
	}

	public List<object> DeserializeScores(string response) {
		
		Dictionary<string,object> dict = Json.Deserialize(response) as Dictionary<string,object>;
		object scoresH;
		var scoresHash = new List<object>();
		// A response without "data" yields an empty list, so no rows are added.
		if (dict.TryGetValue("data", out scoresH)) {
			scoresHash = (List<object>) scoresH;
		}
		
		return scoresHash;
	}

	private void LoadScoresFriendsCallback( FBResult result )
	{
		if(result != null && result.Error == null)
		{
			List<object> scoresHash = DeserializeScores(result.Text);

			int iterator = 1;
			
			foreach (object o in scoresHash)
			{
				Dictionary<string,object> entry = (Dictionary<string,object>)o;
				Dictionary<string,object> user = (Dictionary<string,object>)entry["user"];
				// Entries with an empty user name are skipped and do not use up a rank, so ranks
				// stay 1-based and consecutive in response order.
				if(!String.IsNullOrEmpty(user["name"].ToString()))
				{
					
					GameObject elem = NGUITools.AddChild(Grid.gameObject, PlayerPrefab);
					UIDragScrollView drag = elem.AddComponent("UIDragScrollView") as UIDragScrollView;
					drag.scrollView = ScrollView;
					elem.GetComponent<LeaderboardElement>().UpdateFields(user["name"].ToString(),entry["score"].ToString(),iterator);
					// Reposition runs after every added row so the grid lays out each new child.
					Grid.Reposition();
					
					iterator++;
				}
			}


		}

	}

}
