/*
 * Game-over panel that enables its listed colliders 1.5 seconds after Awake and hides the login
 * message once server registration is reported. When disabled, it also enables the colliders and
 * sets the container's alpha to zero.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour {

	public GameObject LoginMessage;
	public BoxCollider[] Colliders;
	public UIWidget Container;
	private bool toggleState;

	private void Awake() {
		Invoke("ToggleColliders" , 1.5f);

	}

	private void ToggleColliders() {
		toggleState = true;
		foreach (var collider in Colliders)
		{
			collider.enabled = toggleState;
		}
	}

	private void OnEnable() {
		TerroristEvents.OnRegisteredToServer += Registered;
	}

	private void OnDisable() {
		TerroristEvents.OnRegisteredToServer -= Registered;
		ToggleColliders();
		Container.alpha = 0;
	}

	private void Registered() {
		LoginMessage.SetActive(false);
	}
}
