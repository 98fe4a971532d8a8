/*
 * Adds a random number of food items, drawn from all food templates, to the caster's inventory.
 * The count lies between a level-scaled minimum and a maximum scaled by spell power influence and
 * level, and the description shows the same bounds the roll uses. Created items carry no gold
 * value, and tearing is applied when the spell is cast from an item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateFoodSpell : SpellTemplate {
    public CreateFoodSpell( int manaCost, SchoolType schoolType, int minFoodItems, int maxFoodItems ) 
        : base( SpellTemplate.Id.CreateFood, manaCost, 0, 0, schoolType ) {
        this.minFoodItems = minFoodItems;
        this.baseMaxFoodItems = maxFoodItems;
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = false;
    }

    private int minFoodItems;
    private int baseMaxFoodItems;

    public int GetMinAmountOfFood( int spellLevel ) {
        // The minimum grows by a quarter per level above 1: min 1 at level 3 gives round(1.5) = 2,
        // as halves round to even.
        return Mathf.RoundToInt( minFoodItems + ( spellLevel - 1 ) * 0.25f );
    }

    public int GetMaxAmountOfFood( Entity actor, int spellLevel ) {
        // The final +1 makes up for the exclusive upper bound of Random.Range, so the description
        // shows one less. For example, base 3 with influence 0 at level 1 gives round(3*1.3+1) = 5,
        // so rolls fall from min to 4.
        return Mathf.RoundToInt( ( baseMaxFoodItems ) * ( 1f + Formulas.GetSpellPowerInfluence( actor ) * 0.3f + spellLevel * 0.3f ) + 1 );
    }

    protected override ActionResult DoSpellCast( Entity actor, Tile targetTile, int spellLevel, bool fromItem ) {
        int amountOfItems = UnityEngine.Random.Range( GetMinAmountOfFood( spellLevel ), GetMaxAmountOfFood( actor, spellLevel ) );
        List<Item> possibleItems = ItemRepository.GetItemsByType( ItemType.Food );
        while ( amountOfItems > 0 ) {
            amountOfItems--;
            // Templates are picked independently, so the same food can come up more than once.
            Item item = possibleItems[ UnityEngine.Random.Range( 0, possibleItems.Count ) ];
            Item crated = GameManager.instance.ig.CreateNewItemFromTemplate( item, 0 );
            // Each created item gets a base gold value of 0.
            crated.SetBaseGoldValue( 0 );
            actor.AddItemToEntity( crated );
        }

        if ( actor is Player ) {
            // Only a player is told that the backpack feels heavier.
            actor.uiDynamicWorldTextGroup.GenericInform( TranslateUtils.I18N_BACKPACK_FEELS_HEAVIER );
        }

        GameManager.instance.fxManager.CreateFXAndAttach( BaseSpecialEffect.Id.CREATE_FOOD_SPELL, actor.gameObject );
        SpellTemplate.DoTearingIfNeeded( actor, fromItem, tearingAmount );
        return new ActionResult( true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast );
    }

    protected override string DescribeSpellSpecifics( Entity e, int spellLevel ) {
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".1" );
        desc += GetMinAmountOfFood( spellLevel ).ToString() + " " + SmartLocalization.LanguageManager.Instance.GetTextValue( "to") + " " + ( GetMaxAmountOfFood( e, spellLevel ) - 1 ).ToString();
        desc += " " + SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".2" );
        return desc;
    }
}
