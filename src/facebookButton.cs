/// <summary>
/// Hides this object once logged in to Facebook, checked at Start and again on the login event;
/// both reposition the optional Grid, and OnDestroy unsubscribes.
/// </summary>
public class facebookButton : UnityEngine.MonoBehaviour {
	public UIGrid Grid;
	void Start () {
		if(FB.IsLoggedIn){
			this.gameObject.SetActive(false);
		}else{
			this.gameObject.SetActive(true);
		}
		FacebookEventSystem.OnFacebookLogin += Login;
		if(Grid != null){
			Grid.Reposition();
		}
	}

	void OnDestroy(){
		FacebookEventSystem.OnFacebookLogin -= Login;
	}

	void Login () {
		this.gameObject.SetActive(false);
		if(Grid != null){
			Grid.Reposition();
		}
	}
}
