/*
 * Ties the shadow advance UI to equipment. Equipping an item with this modifier shows the UI and
 * unequipping hides it, for set and non-set equips alike. It adds no gold value.
 */
using SmartLocalization;
using UnityEngine;

/// <summary>
/// A modifier which shows the shadow advance UI while equipped.
/// </summary>
public class ShadowPremonitionModifier : ItemModifier
{
    private const string I18N_RING_OF_SHADOW_PREMONITION_DESC = "item.modifier.of.shadow.premonition";

    /// <summary>
    /// The itemModType argument is not used; the stored type is always ShadowPremonition.
    /// </summary>
    public ShadowPremonitionModifier(int id, ItemModifierTemplate.ModifierType itemModType, int modLevel)
        : base(id, ItemModifierTemplate.ModifierType.ShadowPremonition, modLevel)
    {

    }

    public override string ToString()
    {
        return "[ShadowPremonitionModifier]";
    }

    public override string GetTranslatedDescription(Item gearPiece)
    {
        string desc = LanguageManager.Instance.GetTextValue(I18N_RING_OF_SHADOW_PREMONITION_DESC);
        return desc;
    }

    public override void OnEquip(Item i, Entity e, bool isSetModifier)
    {
        // Shows the UI regardless of which item or entity is passed.
        GameManager.instance.shadowFormingManager.uiShadowAdvance.Show();
    }

    public override void OnUnEquip(Item i, Entity e, bool isSetModifier)
    {
        GameManager.instance.shadowFormingManager.uiShadowAdvance.Hide();
    }

    public override int GetGoldValue()
    {
        return 0;
    }

}
