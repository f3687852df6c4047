using UnityEngine;

/// <summary>
/// A campaign level's settings, read by SurvivalLevelController once the level is loaded.
/// </summary>
[System.Serializable]
public class LevelDTO : ISceneDTO
{
	public int LevelNumber;
	public int PointsNeeded;
	public float TimeBetweenEnemies;
	public int AmountOfEnemies;
	public float civilianProbability;
	public float EnemySpeedMultiplier;
	// Spawned from the pool by their names.
	public GameObject[] Enemies;
	public Sprite font;
}
