/*
 * Records a flag of 1 under SaidNoToFacebook in PlayerPrefs when OnClick is received.
 */
using UnityEngine;

public class SetFacebookPref : MonoBehaviour
{
	void OnClick()
	{
		PlayerPrefs.SetInt("SaidNoToFacebook", 1);
	}
}
