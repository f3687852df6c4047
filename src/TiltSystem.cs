/*
 * Keeps the tilt power-up count in step across the PlayerPrefs key "Tilt", a label and a button
 * that is clickable and fully opaque only while stock remains. Each enable reloads the count and
 * subscribes. The Tilt event spends one, a PowerUpBought with key "Tilt" adds the given amount,
 * and both save the result at once.
 */
using UnityEngine;
using Bigfoot;

public class TiltSystem : MonoBehaviour {
    public UILabel label;
    private int amount;
    public GameObject button;
    private TweenAlpha tween;

    void Start()
    {
        amount = PlayerPrefs.GetInt("Tilt", 0);
        label.text = amount.ToString();
        if (amount == 0)
        {
            button.collider.enabled = false;
            tween = TweenAlpha.Begin(button, .5f, .5f);
        }
        else
        {
            button.collider.enabled = true;
            // Full opacity is restored only if an earlier fade exists, so a button that never
            // faded is left as it is.
            if (tween != null)
            {
                tween = TweenAlpha.Begin(button, .5f, 1f);
            }
        }
    }

    void OnEnable()
    {
        amount = PlayerPrefs.GetInt("Tilt", 0);
        label.text = amount.ToString();
        if (amount == 0)
        {
            button.collider.enabled = false;
            tween = TweenAlpha.Begin(button, .5f, .5f);
        }
        else
        {
            button.collider.enabled = true;
            if (tween != null)
            {
                tween = TweenAlpha.Begin(button, .5f, 1f);
            }
        }
        GameEvents.OnTilt += Tilt;
        GameEvents.OnPowerUpBought += CheckTilt;
    }

    void OnDisable()
    {
        GameEvents.OnTilt -= Tilt;
        GameEvents.OnPowerUpBought -= CheckTilt;
    }

    void Tilt()
    {
        amount--;
        PlayerPrefs.SetInt("Tilt", amount);
        label.text = amount.ToString();
        // Using <= means a count pushed below zero also disables the button.
        if (amount <= 0)
        {
            button.collider.enabled = false;
            tween = TweenAlpha.Begin(button, .5f, .5f);
        }
    }

    void CheckTilt(string key, int value)
    {
        if (key == "Tilt")
        {
            amount += value;
            PlayerPrefs.SetInt("Tilt", amount);
            label.text = amount.ToString();
            button.collider.enabled = true;
            tween = TweenAlpha.Begin(button, .5f, 1f);
        }
    }

    /// <summary>
    /// The shown count is zeroed but PlayerPrefs is not written, so the next enable reloads the
    /// saved value.
    /// </summary>
    public void Reset()
    {
        amount = 0;
        label.text = amount.ToString();
        button.collider.enabled = false;
        tween = TweenAlpha.Begin(button, .5f, .5f);
    }
}
