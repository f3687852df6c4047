/*
 * Keeps the running score from OnScoredPoint events and records it on game over. A new local best
 * is saved, shown and reported to the platform leaderboard. A Facebook score is posted when the
 * player is logged in and ahead of the stored Facebook best. The score is also merged into a
 * stored top-ten list. Restarted records the current run the same way before zeroing the score.
 */
using UnityEngine;
using Bigfoot;
using System.Collections.Generic;

public class PointsSystem : MonoBehaviour {

	//Used for the HUD
	public UILabel highScore;
	public UILabel currentScore;
	public GameObject HighscoreCongratulations;

	public int score;

	private int high;
	private int highFB;

	// Use this for initialization
	void Start () {
		high = PlayerPrefs.GetInt("SurvivalHighScore", 0);
		highFB = PlayerPrefs.GetInt("FacebookHighScore", 0);
		if (highScore != null) {
			highScore.text = high.ToString();
		}
		currentScore.text = score.ToString();
	}

	void OnEnable() {
		GameEvents.OnScoredPoint += this.Score;
		GameEvents.OnGameOver += this.GameOver;
	}

	void OnDisable() {
		GameEvents.OnScoredPoint -= this.Score;
		GameEvents.OnGameOver -= this.GameOver;
	}

	void Score(int p) {
		score += p;
		currentScore.text = score.ToString();
	}

	public void GameOver() {
		if (score > high) {
			PlayerPrefs.SetInt("SurvivalHighScore", score);

			if (highScore != null) {
				high = score;
				highScore.text = high.ToString();
				HighscoreCongratulations.SetActive(true);
			}
			ReportScore(score, "SURVIVAL_LEADERBOARD_ID");
		}

		if (score > highFB && FB.IsLoggedIn) {
			PlayerPrefs.SetInt("FacebookHighScore", 0);

			PostUserScore(score.ToString(), this.Callback);
		}

		//set value for Top 10 leaderboard
		string s = PlayerPrefs.GetString("Top10Scores", string.Empty);
		char[] separators = new char[] { ',' };
		string[] split = new string[0];
		if (s != string.Empty)
			split = s.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);

		List<int> list = new List<int>();
		for (int i = 0; i < split.Length; i++) {
			list.Add(int.Parse(split[i]));
		}

		// With fewer than ten entries the score is always added, so stored "50,30," plus 40
		// becomes "50,40,30,".
		if (list.Count < 10) {
			list.Add(score);
			list.Sort();
			list.Reverse();
		}
		else {
			// At ten entries index 9 holds the lowest, because the list is kept descending, so a
			// higher score replaces it and anything else is dropped.
			if (list[9] < score) {
				list.RemoveAt(9);
				list.Add(score);
			}

			list.Sort();
			list.Reverse();
		}

		string str = string.Empty;
		for (int i = 0; i < list.Count; i++) {
			str += list[i].ToString() + ",";
		}
		PlayerPrefs.SetString("Top10Scores", str);
	}

	public void PostUserScore(string userScore, Facebook.FacebookDelegate callback) {
		var data = new Dictionary<string, string>();
		data ["score"] = userScore;

		FB.API("/me/scores", Facebook.HttpMethod.POST, callback, data);
	}

	void Callback(FBResult result) {
		if (result.Error != null) {
			Debug.Log(result.Error);
		} else {
			Debug.Log("successful post");
		}
	}
		
	//Called when game over
	void ReportScore(long score, string leaderboardID) {
		Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
		// Success is only logged; a failed report is not retried.
		Social.ReportScore(score, leaderboardID, success => {
			Debug.Log(success ? "Reported score successfully" : "Failed to report score");
		});
	}

	//Called when restart is clicked
	public void Restarted() {
		GameOver();
		score = 0;
		currentScore.text = score.ToString();
		HighscoreCongratulations.SetActive(false);
	}

	public void LoadMap() {
		GeneralEventSystem.Instance.LoadLevel("Map");
	}

	public void LoadMenu() {
		GeneralEventSystem.Instance.LoadLevel("Menu");
	}
	
}
