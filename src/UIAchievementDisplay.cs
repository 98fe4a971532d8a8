/*
 * Fills one row of the achievements list from an achievement and whether it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementDisplay : MonoBehaviour
{
    public Image icon;
    public Text achievementTitle;
    public Text achievementDescription;
    public Image myFrame;

    private static readonly string I18N_SECRET_ACHIEVEMENT_TITLE = AchievementManager.I18N_ACHIEVEMENT_TITLE_PREFIX + "secret";
    private static readonly string I18N_SECRET_ACHIEVEMENT_DESCRIPTION = AchievementManager.I18N_ACHIEVEMENT_DESCRIPTION_PREFIX + "secret";

    public void SetUp(AchievementManager.Achievement achievement, bool wasAchieved, UIAchievementsWindow uiAchievemetnsWindow)
    {
        // A locked secret achievement shows the window's placeholder sprite and the shared secret
        // title and description instead of its own.
        if (achievement.isSecret && !wasAchieved)
        {
            icon.sprite = uiAchievemetnsWindow.secretAchievemtSprite;
            achievementTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue(UIAchievementDisplay.I18N_SECRET_ACHIEVEMENT_TITLE);
            achievementDescription.text = SmartLocalization.LanguageManager.Instance.GetTextValue(UIAchievementDisplay.I18N_SECRET_ACHIEVEMENT_DESCRIPTION);

        } else {
            icon.sprite = achievement.icon;
            achievementTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue(AchievementManager.I18N_ACHIEVEMENT_TITLE_PREFIX + achievement.id.ToString());
            achievementDescription.text = SmartLocalization.LanguageManager.Instance.GetTextValue(AchievementManager.I18N_ACHIEVEMENT_DESCRIPTION_PREFIX + achievement.id.ToString());
        }
        // Locked rows are dimmed to half-grey. Unlocked rows are never recoloured here, so they
        // keep the prefab's colours; this works because the window instantiates every row anew.
        if (!wasAchieved)
        {
            icon.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            myFrame.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
    }
}
