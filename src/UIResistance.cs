/*
 * Labels one resistance with the translated name of its damage type and sets its tooltip from the
 * localization key made of the prefix and the type id.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UIResistance : UIStatInfo
{
    private static readonly string I18N_RESISTANCE_TOOLTIP = "resistance.tooltip.";

    public DamageType damageType;
    public Text label;

    private void Start() {
        label.text = TranslateUtils.Resistance(damageType.GetId()) + ":";

        // An empty translation leaves just ":" as the label, which is logged as missing.
        if (":".Equals(label.text)) {
            Debug.LogError("No translation for resistance type: " + damageType.GetId());
        }
        
        tooltipHandler.SetContent(LanguageManager.Instance.GetTextValue(I18N_RESISTANCE_TOOLTIP + damageType.GetId()));
    }
}
