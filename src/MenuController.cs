/*
 * On start, a player already logged in to Facebook is registered with the API by user id.
 * Otherwise the login panel is shown, unless a nonzero SaidNoToFacebook preference is stored.
 */
using Bigfoot;
using UnityEngine;

public class MenuController : MonoBehaviour {

    public GameObject FacebookLoginPanel;

	void Start () 
    {
        if (FB.IsLoggedIn)
        {
            Singleton<BeatTerrorismAPI>.Instance.RegisterUser(FB.UserId);
        }
        else if (!FB.IsLoggedIn && PlayerPrefs.GetInt("SaidNoToFacebook", 0) == 0)
        {
            FacebookLoginPanel.SetActive(true);
        }
	}
}
