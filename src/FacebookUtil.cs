using UnityEngine;
using Bigfoot;

public class FacebookUtil : Singleton<FacebookUtil> {

	/// <summary>
	/// Signs in; on success raises OnFacebookLogin and registers the player with the game server.
	/// </summary>
	public void Login() {
		FB.Login("publish_actions", LoginCallback);
	}

	void LoginCallback(FBResult result) {
		if (FB.IsLoggedIn) {
			FacebookEventSystem.FacebookLogin();
			Singleton<BeatTerrorismAPI>.Instance.RegisterUser(FB.UserId);
		} else {
			Debug.Log(result.Error);
		}
	}

	/// <summary>
	/// Asks the Graph API for the app's scores with that field and hands the result to callback.
	/// </summary>
	public void GetLeaderboard(Facebook.FacebookDelegate callback, string field) {
		FB.API("/app/scores?fields=" + field, Facebook.HttpMethod.GET, callback, null);
	}
}
