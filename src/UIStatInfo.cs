/*
 * Base stat row: it holds the value text, a label key and a tooltip handler, and SetValue writes
 * the value shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatInfo : MonoBehaviour {
    public Text statValue;
    public string i18nLabel;

    public SimpleTooltipHandler tooltipHandler;

    private void Start() {
    }

    public void SetValue(string value) {
        statValue.text = value;
    }
}
