using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used in all +$ buttons to control their fade/fall effect.
/// </summary>
public class UIFadingText : Text
{
    public Color positiveNumberColor;
    public Color negativeNumberColor;
    public float timeToFadeInSec;   // How long the whole text will fade

    // Use this for initialization
    void Start()
    {
        base.Start();
        // Clear default text used at design time
        text = string.Empty;
    }

    /// <summary>
    /// Zero takes the else branch, showing "0" in the negative colour; 5 shows "+5", -3 shows "-3".
    /// The colour fields reset alpha, restarting the fade.
    /// </summary>
    public void WriteInt(int amount)
    {
        if (amount > 0)
        {
            this.color = positiveNumberColor;
            this.text = "+" + amount;
        }
        else   // Number is negative
        {
            this.color = negativeNumberColor;
            this.text = "" + amount;
        }
    }

    void Update()
    {
        // Fade text as time passes
        if (this.color.a > 0.0f)
        {
            // Alpha falls by deltaTime/timeToFadeInSec each frame; with 2 seconds, alpha 1 reaches
            // 0 after 2 seconds and may end slightly below 0.
            float fadeAmount = Time.deltaTime / timeToFadeInSec;
            this.color = new Color(this.color.r, this.color.g, this.color.b, this.color.a - fadeAmount);
        }
    }
}
