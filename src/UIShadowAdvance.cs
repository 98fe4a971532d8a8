/*
 * Displays the share of the world in shadow as a fill bar, with a hover tooltip. Show activates
 * the object and refreshes the bar. UpdateProgress reads the share from shadowFormingManager,
 * posts a tile-transformed notice over the player when the visible bar grew, and then stores the
 * new fill.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIShadowAdvance : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private static readonly string I18N_WORLD_IN_SHADOW_PERCENTAGE_SUFIX = "percentage.in.shadows.sufix";

    public Image progress;
    public ToolTip toolTip;
    public ShadowFormingManager shadowFormingManager;

    // Use this for initialization
    void Awake()
    {

    }

    void Update()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateProgress();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Without a manager, hovering shows nothing.
        if (shadowFormingManager != null)
        {
            toolTip.tooltipText.text = TranslateUtils.FormatAsPercentage(shadowFormingManager.GetWorldInShadowsPercentage()) + " " + LanguageManager.Instance.GetTextValue(I18N_WORLD_IN_SHADOW_PERCENTAGE_SUFIX);
            toolTip.gameObject.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        toolTip.gameObject.SetActive(false);
    }

    public void UpdateProgress()
    {
        float tilesInShadowsPercentage = shadowFormingManager.GetWorldInShadowsPercentage();
        // The notice needs a visible bar, a non-zero previous fill and a rise that changes the
        // value truncated to thousandths. For example, 0.2500 to 0.2512 gives 250 vs 251 and
        // informs, while 0.2500 to 0.2504 stays silent. The first update from zero never informs.
        if (gameObject.activeSelf && progress.fillAmount != 0 && tilesInShadowsPercentage - progress.fillAmount > float.Epsilon && (int)(tilesInShadowsPercentage * 1000) != (int)(progress.fillAmount * 1000))
        {
            GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(ShadowFormingManager.I18N_TILE_TRANSFORMED, ColorUtils.PurpleBlue);
        }

        progress.fillAmount = tilesInShadowsPercentage;
    }
}
