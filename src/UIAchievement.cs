/*
 * Shows an animated popup for one unlocked achievement. SetUp fills in the icon and localized
 * title, hides the container and starts Animate. Animate plays a sound, lowers the music, fades
 * the listed images and texts in, holds, restores the music, fades out and destroys the popup's
 * GameObject.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievement : MonoBehaviour
{
    public Image icon;
    public Text achievementTitle;
    public AudioClip achievementClip;

    public GameObject container;

    public Image[] involvedImages;
    public Text[] involvedTexts;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetUp(AchievementManager.Achievement achievement)
    {
        icon.sprite = achievement.icon;
        achievementTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue(AchievementManager.I18N_ACHIEVEMENT_TITLE_PREFIX + achievement.id.ToString());
        // Stays hidden during the fade-in and is shown only once everything is at full alpha.
        this.container.SetActive(false);
        StartCoroutine(Animate());
    }

    private IEnumerator Animate()
    {

        GameManager.instance.audioManager.PlaySFX(this.achievementClip);

        float elapsedTime = 0f;

        // Lowers the music by 13 over 0.2 s; the +13 after the hold must match this to restore the
        // earlier level.
        GameManager.instance.audioManager.ChangeMusicVolume(-13f, 0.2f);
        // Steps of 0.05 s give alpha 0, 0.25, 0.5 and 0.75, and float rounding may add one step.
        // Alpha never reaches 1 inside this loop, so the pass below sets it explicitly.
        while (elapsedTime < 0.2f)
        {

            float alphaChange = Mathf.Clamp(elapsedTime / 0.2f, 0f, 1f);
            
            foreach (Image img in involvedImages) {
                img.color = new Color(img.color.r, img.color.g, img.color.b, alphaChange);
            }
            
            foreach (Text text in involvedTexts)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, alphaChange);
            }

            elapsedTime += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        foreach (Image img in involvedImages)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
        }

        foreach (Text text in involvedTexts)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        }

        container.SetActive(true);

        yield return new WaitForSeconds(2f);

        GameManager.instance.audioManager.ChangeMusicVolume(13f, 0.6f);

        elapsedTime = 0f;
        // Fade-out takes about 30 steps of 0.05 s, with alpha falling from 1 toward 0 before the
        // object is destroyed.
        while (elapsedTime < 1.5f)
        {

            float alphaChange = 1f - Mathf.Clamp(elapsedTime / 1.5f, 0f, 1f);
            foreach (Image img in involvedImages)
            {
                img.color = new Color(img.color.r, img.color.g, img.color.b, alphaChange);
            }
            foreach (Text text in involvedTexts)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, alphaChange);
            }
            elapsedTime += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        Destroy(this.gameObject);
    }
}
