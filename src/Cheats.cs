/*
 * Stores LevelNumber as the current survival level when the scene starts.
 */
using UnityEngine;
using Bigfoot;

public class Cheats : MonoBehaviour {
	
	public int LevelNumber;
	
	void Start()
	{
		PlayerPrefs.SetInt("CurrentSurvivalLevel",LevelNumber);
	}
	
	void Update()
	{
		
	}
	
}
