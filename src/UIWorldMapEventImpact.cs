/*
 * Fills one impact row's icon and text. Both world-map popups call SetUp on every row they
 * instantiate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorldMapEventImpact : MonoBehaviour
{
    public Image icon;
    public Text description;

    public void SetUp(Sprite iconSprite, string impactDescription)
    {
        icon.sprite = iconSprite;
        description.text = impactDescription;
    }
}
