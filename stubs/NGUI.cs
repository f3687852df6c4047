// Stands in for the NGUI interface plug-in: widgets, labels, sprites, the progress bar, scroll views,
// grids and tweens, with the members the game calls. A click is the host sending OnClick, as NGUI does.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UIProgressBar : MonoBehaviour
{
    public float value = 1f;
}

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 60f;

    // Lays the children out one under another.
    public void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).localPosition = new Vector3(0f, -i * cellHeight, 0f);
    }
}

/// <summary>
/// Runs frame by frame while enabled, from its start (factor 0) to its end (factor 1), then disables
/// itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    bool reverse;

    protected void Begin(float seconds)
    {
        duration = seconds;
        factor = 0f;
        reverse = false;
        enabled = true;
        if (seconds <= 0f)
        {
            OnUpdate(1f);
            enabled = false;
        }
    }

    void Update()
    {
        factor += Time.deltaTime / duration * (reverse ? -1f : 1f);
        if (factor > 0f && factor < 1f)
        {
            OnUpdate(factor);
            return;
        }
        factor = factor <= 0f ? 0f : 1f;
        OnUpdate(factor);
        enabled = false;
    }

    public void ResetToBeginning()
    {
        factor = reverse ? 1f : 0f;
        OnUpdate(factor);
    }

    public void PlayForward()
    {
        reverse = false;
        enabled = true;
    }

    public void Toggle()
    {
        reverse = factor > 0f && !reverse;
        enabled = true;
    }

    protected abstract void OnUpdate(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // Adds or reuses the tween on go and starts it from the widget's alpha now.
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.alpha : 1f;
        tween.to = alpha;
        tween.Begin(duration);
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.Begin(duration);
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        transform.localPosition = from + (to - from) * f;
    }
}

public static class NGUITools
{
    // Both ends are included.
    public static int RandomRange(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.layer = parent.layer;
        return go;
    }
}
