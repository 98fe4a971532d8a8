/*
 * Renders one soul enhancement tile for the UISoulEssence panel that set it up. It shows the
 * enhancement's data and handles selection highlighting, the acquired background and the active
 * effect. SetUp must run first, because Click and GetUnlockList rely on the stored panel and
 * enhancement.
 */
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISoulEnhancement : MonoBehaviour
{
    public Image icon;
    public Text title;
    public Text enhancementDescription;
    public Text cost;

    public Sprite acquiredSprite;
    public Sprite notAcquiredSprite;
    public Image background;
    public Image btnImage;
    public GameObject activeFX;
    public GameObject unlocksMore;

    private SoulEnhancement enhancement;
    private UISoulEssence uiSoulEssence;

    public void SetUp(SoulEnhancement soulEnhancement, UISoulEssence uiSoulEssence)
    {
        icon.sprite = soulEnhancement.GetSprite();
        title.text = soulEnhancement.GetTranslatedTitle();
        enhancementDescription.text = soulEnhancement.GetTranslatedDescription();
        cost.text = soulEnhancement.GetCost().ToString();
        enhancement = soulEnhancement;
        this.uiSoulEssence = uiSoulEssence;
        // The unlocks marker is only switched on here and never off.
        if (uiSoulEssence.soulPointsManager.UnlocksOthers(soulEnhancement.id))
        {
            unlocksMore.SetActive(true);
        }
    }

    public void Click()
    {
        // All tiles are cleared before this one is selected and tinted, so at most one tile shows
        // the selection colour.
        this.uiSoulEssence.ClearSelections();
        this.uiSoulEssence.Select(this);
        btnImage.color = new Color(0, 0, 0, 0.156862745f);
    }

    public void ClearSelection()
    {
        btnImage.color = new Color(0, 0, 0, 0);
    }

    public void SetNotActive()
    {
        activeFX.SetActive(false);
    }

    public void SetAcquired(bool acquired)
    {
        if (acquired)
        {
            this.background.sprite = acquiredSprite;
        }
        else
        {
            this.background.sprite = notAcquiredSprite;
        }
    }

    public void SetActive()
    {
        activeFX.SetActive(true);
    }

    public SoulEnhancement GetEnhancement()
    {
        return enhancement;
    }

    /// <summary>
    /// Joins the translated titles with ", ", for example "A, B, C" for three unlocks. Returns an
    /// empty string when there are none.
    /// </summary>
    public string GetUnlockList()
    {
        string unlockList = string.Empty;

        System.Collections.Generic.List<SoulEnhancement> unlocks = this.uiSoulEssence.soulPointsManager.GetUnlocks(this.enhancement.id);

        for (int i = 0; i < unlocks.Count; i++)
        {
            unlockList += unlocks[i].GetTranslatedTitle();
            if (i + 1 != unlocks.Count)
            {
                unlockList += ", ";
            }
        }

        return unlockList;
    }
}
