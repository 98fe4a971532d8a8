/*
 * One selectable artefact entry in the altar popup. SetUp fills the entry's sprite and name and
 * remembers the popup. SetAllOptions gives every entry the shared list of its siblings, so that
 * ClickOption can grey all of them, highlight itself and pass its item to the popup through
 * SetSelected, which a subclass can override.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAltarOfPowerArtefactOption : MonoBehaviour
{
    protected Item itemTemplate;
    public Button btn;
    public Image itemImage;
    public Text itemText;
    protected List<UIAltarOfPowerArtefactOption> allOptions;

    protected UIAltarOfPowerPopUp uiAltarOfPowerPopUp;

    public void SetUp(Item itemTemplate, UIAltarOfPowerPopUp uiAltarOfPowerPopUp)
    {
        this.itemTemplate = itemTemplate;
        this.itemImage.sprite = this.itemTemplate.GetSprite();
        this.itemText.text = this.itemTemplate.GetTranslatedName();
        this.uiAltarOfPowerPopUp = uiAltarOfPowerPopUp;
    }

    public void SetAllOptions(List<UIAltarOfPowerArtefactOption> allOptions)
    {
        this.allOptions = allOptions;
    }

    public void ClickOption()
    {
        // Requires SetAllOptions to have been called; the popup does this while setting up
        // navigation. The list includes this entry, so it is greyed first and then turned white.
        foreach (UIAltarOfPowerArtefactOption option in allOptions)
        {
            option.btn.image.color = Color.grey;
        }
        btn.image.color = Color.white;
        SetSelected(itemTemplate);
    }

    /// <summary>
    /// The base behaviour selects the item for forging.
    /// </summary>
    protected virtual void SetSelected(Item itemTemplate)
    {
        uiAltarOfPowerPopUp.SetSelectedForForging(itemTemplate);
    }
}
