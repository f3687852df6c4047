/// <summary>
/// PlayerPrefs keys, used by their names.
/// </summary>
public enum PlayerPrefsKeys
{
	CURRENT_WEAPON
	,CURRENT_AMMO
}
