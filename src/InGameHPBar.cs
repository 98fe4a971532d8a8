/*
 * Shows a health bar whose hue slides from hueStart toward hueEnd and whose x scale shrinks with
 * the remaining fraction.
 */
using UnityEngine;

public class InGameHPBar : MonoBehaviour
{
    private float barValue;

    public SpriteRenderer frame;

    public SpriteRenderer redBackground;

    public SpriteRenderer barRenderer;

    public float hueStart;

    public float hueEnd;

    private void Awake()
    {
        // Replaces whatever barRenderer was assigned in the Inspector with this object's own
        // SpriteRenderer.
        barRenderer = GetComponent<SpriteRenderer>();
    }

    public void UpdateBarValue(float newValue, float maxValue)
    {
        barValue = newValue;
        float progress = (barValue / maxValue);
        HSBColor barColor = new HSBColor(barRenderer.color);
        // Example: hueStart 0.33, hueEnd 0 and progress 0.5 give 0.33 - 0.33 × 0.5 = 0.165. Full
        // health keeps hueStart, and zero health reaches hueEnd.
        float newHue = hueStart - (hueStart - hueEnd) * (1f - progress);
        barColor.h = newHue;
        barRenderer.color = barColor.ToColor();
        // Width equals progress, so a value above maxValue widens the bar past full.
        Vector3 scale = new Vector3(progress, gameObject.transform.localScale.y, 0);
        gameObject.transform.localScale = scale;
    }
}
