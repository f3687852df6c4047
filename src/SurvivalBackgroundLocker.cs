using UnityEngine;

public class SurvivalBackgroundLocker : MonoBehaviour
{
    public SpriteRenderer BackgroundRenderer;
    public Sprite Background;
    public int MinLevelToUnlock;
    public int BackgroundId;

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    /// <summary>
    /// NGUI calls this on click; the renderer is shown even if it was hidden before.
    /// </summary>
    void OnClick()
    {
        BackgroundRenderer.sprite = Background;
        BackgroundRenderer.gameObject.SetActive(true);
    }
}
