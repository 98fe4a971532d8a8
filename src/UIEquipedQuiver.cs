/*
 * Equipped-slot variant for ammo. After the base update each frame, it hides itself once the ammo
 * count reaches zero or less, and otherwise shows the remaining count.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Assertions;


using TMPro;

public class UIEquipedQuiver : UIEquipedSlot
{
    public Text amountTxt;

    public override void Update()
    {
        base.Update();
        if (item != null)
        {
            // The item in this slot is taken to be Ammo.
            Ammo ammo = item as Ammo;
            if (ammo.GetAmmoAmount() <= 0)
            {
                // Hide clears item, so the next check falls into the branch that empties the text.
                this.Hide();
            }
        }

        if (item != null)
        {
            amountTxt.text = (item as Ammo).GetAmmoAmount().ToString();
        }
        else
        {
            amountTxt.text = string.Empty;
        }
    }
}
