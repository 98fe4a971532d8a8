/*
 * Fills one supporter tile with a name label, frame sprite and fresh tooltip text, and loads its
 * portrait from Resources under Supporters/ using the name as the asset name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISupporter : MonoBehaviour {

    public Text supporterNameTxt;
    public Image frameImage;
    public ToolTip tooltip;
    public Image characterImage;

    private static readonly string SUPPORTERS_SPRITE_LOCATION = "Supporters/";

    public void SetUp(string name, Sprite frameSprite, string tooltipValue) {
        supporterNameTxt.text = name;
        frameImage.sprite = frameSprite;
        tooltip.RemoveAll();
        tooltip.SetTooltipText(tooltipValue);
        // Resources.Load returns null when no sprite matches, which leaves the portrait empty.
        characterImage.sprite = Resources.Load<Sprite>(SUPPORTERS_SPRITE_LOCATION + name);
    }
}
