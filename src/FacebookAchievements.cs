using UnityEngine;
using Bigfoot;
using System.Collections.Generic;

public class FacebookAchievements : Singleton<FacebookAchievements> {

	/// <summary>
	/// Posts the achievement at url for the signed-in user.
	/// </summary>
	public void GiveAchievement(string url) {
		var data = new Dictionary<string, string>();
		data["achievement"] = url;

		FB.API("/me/achievements", Facebook.HttpMethod.POST, this.Callback, data);
	}

	void Callback(FBResult result) {
		if (result.Error != null) {
			Debug.Log(result.Error);
		}
	}
}
