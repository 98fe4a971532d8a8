/*
 * Provides shared, read-only Unity Color values for the UI, log entries, status effects and path
 * highlighting, with each component in the 0–1 range.
 */
using UnityEngine;

public class ColorUtils
{
    /// <summary>
    /// Values built with three arguments get an alpha of 1 from Color's constructor, so they are
    /// fully opaque.
    /// </summary>
    public static readonly Color Orange = new Color(1,0.7058824f,0.1960784f); 
    public static readonly Color FireOrange = new Color(1, 0.3921569f, 0); 
    public static readonly Color Purple = new Color(0.5882353f, 0, 1);
    public static readonly Color PurpleBlue = new Color(0.4039216f, 0.2588235f, 1);
    /// <summary>
    /// The three path colors share an alpha of 100/255, so they render partly transparent.
    /// </summary>
    public static readonly Color GreenPathWithAlpha = new Color(0.5372549f, 0.827451f, 0.2784314f, 100f / 255f);
    public static readonly Color YellowPathWithAlpha = new Color(0.7137255f, 0.8196079f, 0.03137255f, 100f / 255f);
    public static readonly Color RedPathWithAlpha = new Color(0.827451f, 0.07450981f, 0.1607843f, 100f / 255f);
    /// <summary>
    /// The level-up gold uses its own alpha of 230/255, making it only slightly transparent.
    /// </summary>
    public static readonly Color GoldLevelUp = new Color(1, 1, 150f / 255f, 230f / 255f);
    public static readonly Color PoisonBrown = new Color(0.5019608f, 0.5019608f, 0.3137255f);
    /// <summary>
    /// HealingGreen and WandChargeColor pass a fourth argument as well, so they are also drawn
    /// partly transparent.
    /// </summary>
    public static readonly Color HealingGreen = new Color(0f, 0.3921569f, 0f, 0.3137255f);
    public static readonly Color WandChargeColor = new Color(0f, 0f, 1f, 0.2352941f);
    public static readonly Color ParalizedYellow = new Color(1f, 0.5019608f, 0.3137255f);
    public static readonly Color ButtonGrey = new Color(0.7058824f, 0.7058824f, 0.7058824f);
    public static readonly Color DarkGreen = new Color(0f, 0.6470588f, 0.1647059f);
    public static readonly Color DarkYellow = new Color(0.7098039f, 0.5333334f, 0.0588235f);
    public static readonly Color DarkRed = new Color(0.6039216f, 0.1098039f, 0f);
    public static readonly Color LookLogEntryColor = new Color(0.654902f, 0.7647059f, 0f);
    /// <summary>
    /// This entry reuses Unity's built-in white rather than spelling out components.
    /// </summary>
    public static readonly Color RegularGameLogEntryColor = Color.white;
    public static readonly Color Enrage = new Color(0.6196079f, 0.3686275f, 0.3686275f);
    public static readonly Color IceBlue = new Color(0.2588235f, 0.8784314f, 1f);
    public static readonly Color StressedArcaneThreadsPurple = new Color(0.8784314f, 0.1254902f, 1f);
    public static readonly Color TwitchCrowdControl = new Color(0.3058824f, 0.2f, 1f);
    public static readonly Color LightGrey = new Color(0.9019608f, 0.9019608f, 0.9019608f);
    public static readonly Color LegendaryItemColor = new Color(1, 0.7254902f, 0f);
    public static readonly Color ItemModifierGreen = new Color(0.0745098f, 0.6392157f, 0f);
}
