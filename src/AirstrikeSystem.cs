using UnityEngine;

public class AirstrikeSystem : MonoBehaviour {

	/// <summary>
	/// Seconds of sweeps, one a second.
	/// </summary>
	public float duration = 3f;
}
