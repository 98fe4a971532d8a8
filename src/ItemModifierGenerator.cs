/*
 * Rolls a random set of modifiers for an item from the modifier types its template accepts, scaled
 * by the dungeon danger level. The two-argument overload passes -1 as the fixed count, which sends
 * it down the chance-and-random-count path, while a positive count skips the chance roll. The
 * candidate list is shuffled and walked in order, so each entry is used at most once and the count
 * can't exceed the list length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemModifierGenerator
{
	public ItemModifierGenerator ()
	{
	}

	public static HashSet<ItemModifier> GenerateModifiers (Item item, int dungeonDangerLevel)
	{
		return GenerateModifiers(item, dungeonDangerLevel, -1);
	}

	public static HashSet<ItemModifier> GenerateModifiers (Item item, int dungeonDangerLevel, int fixdedAmountOfModifiers)
	{
		var result = new HashSet<ItemModifier>();
		var possibleModifierTemplates = new List<ItemModifierTemplate.ModifierType>();
		possibleModifierTemplates.AddRange (ItemRepository.GetTemplateById (item.GetItemTemplateId ()).GetAcceptedItemModifierTypes ());
		var maxAmountOfModifiers = item.GetMaxAmountOfModifiers ();
		if (possibleModifierTemplates.Count > 0) {
			// A positive fixed count always goes on to build modifiers; otherwise the danger-based
			// chance decides whether any are added at all.
			if (fixdedAmountOfModifiers > 0 || UnityEngine.Random.value <= Formulas.ItemHasModifierChance (dungeonDangerLevel)) {
				CollectionUtils.Shuffle (possibleModifierTemplates);
			
				var amountOfModifiers = 0;
				if (fixdedAmountOfModifiers > 0) {
					amountOfModifiers = fixdedAmountOfModifiers;
				} else {
					// Integer Random.Range excludes its upper bound, so a max of 3 gives 1, 2 or
					// 3.
					amountOfModifiers = UnityEngine.Random.Range (1, maxAmountOfModifiers + 1);
				}
				foreach (ItemModifierTemplate.ModifierType modifierTemplate in possibleModifierTemplates) {
					// Post-decrement: with an amount of 2 the checks see 2 and 1 before stopping
					// at 0, so two modifiers are attempted.
					if (amountOfModifiers-- <= 0) {
						break;
					}
					// Each modifier rolls its own level, so one item can carry modifiers of
					// different levels.
					var modifierLevel = Formulas.GetItemModifierLevel (dungeonDangerLevel);
					var itemModifier = ItemModifierTemplate.BuildModifier (modifierTemplate, modifierLevel);
					// A null build has already used up one of the count, so the result can hold
					// fewer modifiers than were chosen.
					if (itemModifier != null) {
						result.Add (itemModifier);
					}
				}
			}
		}
		return result;
	}
}
