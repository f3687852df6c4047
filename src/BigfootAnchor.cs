using UnityEngine;

public class BigfootAnchor : MonoBehaviour 
{
	public UIWidget Target;
	private UIWidget myWidget;

	// Use this for initialization
	void Start () 
	{
		myWidget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Copies the target's size every frame so this widget keeps matching it.
		myWidget.width = Target.width;
		myWidget.height = Target.height;
	}
}
