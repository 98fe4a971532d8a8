/*
 * Shows one line of item information in a text slot whose layout height follows its wrapped lines.
 * Clear and SetupText reset the height to the base value, and OnGUI raises it to the base height
 * times the rendered line count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemAdditionalInfoSlot : MonoBehaviour
{

    public Text information;
    public LayoutElement layoutElement;
    public int baseLayoutElementPreferedHeight;

    void Start()
    {

    }

    void Update()
    {
    }

    public void Clear()
    {
        information.text = string.Empty;
        layoutElement.preferredHeight = baseLayoutElementPreferedHeight;
    }

    public void SetupText(string text, Color textColor)
    {
        information.text = text;
        information.color = textColor;
        layoutElement.preferredHeight = baseLayoutElementPreferedHeight;
    }

    private void OnGUI()
    {
        // The height only grows: a base of 20 with 3 rendered lines gives 60.
        if (layoutElement.preferredHeight < information.cachedTextGenerator.lineCount * baseLayoutElementPreferedHeight)
        {
            layoutElement.preferredHeight = baseLayoutElementPreferedHeight * information.cachedTextGenerator.lineCount;
        }
    }
}
