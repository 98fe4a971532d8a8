/*
 * Draws a level label, an "XP: gained / needed" text and a fill bar for progress from the last
 * level threshold to the next, redrawing only when current XP changes or a redraw is forced.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIExpirienceBar : MonoBehaviour
{
	public Text lvlText;
    public Image xpProgressBar;
    public Text currentXPText;

    /// <summary>
    /// Starts at -1 so the first call draws; only currentXP is compared, so a change to the level
    /// or thresholds alone needs forceRenderUpdate.
    /// </summary>
    private long lastFrameCurrentXP = -1;

    public void UpdateCharacterXP(int characterLevel, long lastLevelXP, long currentXP, long nextLevelXP)
    {
        UpdateCharacterXPForceRender(characterLevel, lastLevelXP, currentXP, nextLevelXP, false);
    }

    public void UpdateCharacterXPForceRender(int characterLevel, long lastLevelXP, long currentXP, long nextLevelXP, bool forceRenderUpdate)
	{
        if (lastFrameCurrentXP != currentXP || forceRenderUpdate)
        {
            lvlText.text = "Lvl " + characterLevel;

            long xpDifferenceBetweenLevels = nextLevelXP - lastLevelXP;
            long xpPlayerHas = currentXP - lastLevelXP;

            currentXPText.text = "XP: " + xpPlayerHas + " / " + xpDifferenceBetweenLevels;

            // With lastLevelXP 100, currentXP 150 and nextLevelXP 300 the text reads "XP: 50 /
            // 200" and fillAmount becomes 0.25.
            float progress = ((float)(currentXP - lastLevelXP)) / (nextLevelXP - lastLevelXP);
            xpProgressBar.fillAmount = progress;

            lastFrameCurrentXP = currentXP;
        }
    }

}
