/*
 * On click, shows the leaderboard UI when the local user is authenticated. Otherwise it starts
 * authentication, which only logs the result, so another click is needed to show the board.
 */
using UnityEngine;

public class OpenGamecenter : MonoBehaviour {
    void OnClick() {
        if (Social.localUser.authenticated) {
            // Sample code that shows a leaderboard for the current game.
            Social.ShowLeaderboardUI();
        } else {
            AuthenticatePlayer();
        }
    }

    void AuthenticatePlayer() {
        Social.localUser.Authenticate((bool success) => {
            if (success) {
                Debug.Log("Authentication successful");
            } else {
                Debug.Log("Authentication failed");
            }
        });
    }
}
