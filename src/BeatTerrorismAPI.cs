using UnityEngine;
using System;
using System.Collections;
using Bigfoot;

/// <summary>
/// Client of the game server, over HTTP.
/// </summary>
public class BeatTerrorismAPI : Singleton<BeatTerrorismAPI> {

	// Base address of the game server, set in the scene.
	public string ServerUrl;

	private string userId;

	public void RegisterUser(string userId) {
		StartCoroutine(Register(userId));
	}

	IEnumerator Register(string id) {
		WWWForm form = new WWWForm();
		form.AddField("userId", id);
		WWW www = new WWW(ServerUrl + "/register", form);
		yield return www;

		if (www.error != null) {
			Debug.Log(www.error);
		} else {
			userId = id;
			TerroristEvents.Instance.RegisteredToServer();
		}
	}

	/// <summary>
	/// Sends the registered user's coins; nothing is sent before registration.
	/// </summary>
	public void UpdateCoinsInServer(int coins) {
		if (userId != null) {
			StartCoroutine(UpdateCoins(coins));
		}
	}

	IEnumerator UpdateCoins(int coins) {
		WWWForm form = new WWWForm();
		form.AddField("userId", userId);
		form.AddField("coins", coins);
		WWW www = new WWW(ServerUrl + "/coins", form);
		yield return www;

		if (www.error != null) {
			Debug.Log(www.error);
		}
	}

	/// <summary>
	/// Hands callback the server's JSON array of {"Name":..,"Score":..}, best first, at most count.
	/// </summary>
	public void GetScores(int count, Action<string> callback) {
		StartCoroutine(Scores(count, callback));
	}

	IEnumerator Scores(int count, Action<string> callback) {
		WWW www = new WWW(ServerUrl + "/scores?count=" + count);
		yield return www;

		if (www.error != null) {
			Debug.Log(www.error);
		} else {
			callback(www.text);
		}
	}
}
