/*
 * Works like the base artefact entry, but a click selects the item for rune conversion instead of
 * for forging.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAltarOfPowerOwnedArtefactOption : UIAltarOfPowerArtefactOption
{    
    protected override void SetSelected(Item itemTemplate)
    {
        uiAltarOfPowerPopUp.SetSelectedForRuneConversion(itemTemplate);
    }
}
