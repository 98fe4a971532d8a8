/*
 * Describes an equipment set: the item template ids that belong to it and bonus modifiers unlocked
 * at piece-count thresholds, with three predefined sets built in the static constructor. Each
 * query counts the equipped set pieces, skipping the two hand offset slots, and compares that
 * count against pieceNumberModifiers, whose entries pair by index with modifiers and are expected
 * in ascending order. GetModifiersEnabledOrderedByNumPieces returns every bonus reached, while the
 * two GetIf methods report the single bonus a count has exactly reached or, after one piece is
 * removed, exactly lost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSetDescription
{
	public static readonly ItemSetDescription FrenxSet;

	public static readonly ItemSetDescription BlackOrderSet;

	public static readonly ItemSetDescription PrismaticSet;

	protected HashSet<int> setItemTemplateIds;

	protected int[] pieceNumberModifiers;

	protected ItemModifier[] modifiers;

	/// <summary>
	/// Shared result list: every call to GetModifiersEnabledOrderedByNumPieces clears and refills
	/// it, so a list returned earlier changes with the next call.
	/// </summary>
	private List<ItemModifier> currentModifiers = new List<ItemModifier>();

	static ItemSetDescription()
	{
		FrenxSet = new ItemSetDescription(new int[]
		{
			16021,
			27012,
			19006,
			17009,
			18009
		}, new int[]
		{
			2,
			4,
			5
		}, new ItemModifier[]
		{
			ItemModifierTemplate.GetById(ItemModifierTemplate.FrenxIntelligence.modifierId),
			ItemModifierTemplate.GetById(ItemModifierTemplate.FrenxSpellPower.modifierId),
			ItemModifierTemplate.GetById(ItemModifierTemplate.FrenxKnowledge.modifierId)
		});
		BlackOrderSet = new ItemSetDescription(new int[]
		{
			18010,
			17010,
			19007,
			22008,
			16022,
			21009
		}, new int[]
		{
			2,
			4,
			6
		}, new ItemModifier[]
		{
			ItemModifierTemplate.GetById(ItemModifierTemplate.BlackOrderPerception.modifierId),
			ItemModifierTemplate.GetById(ItemModifierTemplate.BlackOrderAgility.modifierId),
			ItemModifierTemplate.GetById(ItemModifierTemplate.BlackOrderPhasing.modifierId)
		});
		PrismaticSet = new ItemSetDescription(new int[]
		{
			16023,
			27013,
			22009,
			19008,
			21010,
			18011
		}, new int[]
		{
			2,
			4,
			6
		}, new ItemModifier[]
		{
			ItemModifierTemplate.GetById(ItemModifierTemplate.PrismaticSetConstitution.modifierId),
			ItemModifierTemplate.GetById(ItemModifierTemplate.PrismaticSetStrength.modifierId),
			ItemModifierTemplate.GetById(ItemModifierTemplate.PrismaticSetResistance.modifierId)
		});
	}

	public ItemSetDescription(int[] setItemTemplateIds, int[] pieceNumberModifiers, ItemModifier[] modifiers)
	{
		// Duplicate template ids collapse, so each id counts as one entry of the set.
		this.setItemTemplateIds = new HashSet<int>(setItemTemplateIds);
		if (pieceNumberModifiers.Length != modifiers.Length)
		{
			// A length mismatch is only logged and construction continues.
			Debug.LogError("pieceNumberModifiers amount(" + pieceNumberModifiers.Length + ") is not the same as modifiers amount(" + modifiers.Length + ")");
		}
		this.pieceNumberModifiers = pieceNumberModifiers;
		this.modifiers = modifiers;
	}

	public HashSet<int> GetSetItemTemplateIds()
	{
		return setItemTemplateIds;
	}

	protected int GetAmoutOfPiecesOfSetEquiped(CurrentlyEquiped currentlyEquiped)
	{
		int pieces = 0;
		foreach (KeyValuePair<BodyPart, Item> keyValuePair in currentlyEquiped.currentlyEquiped)
		{
			// Items in LeftHandOffset or RightHandOffSet do not count, so a set piece held in an
			// offset slot adds no piece.
			if (setItemTemplateIds.Contains(keyValuePair.Value.GetItemTemplateId()) && keyValuePair.Key != BodyPart.LeftHandOffset && keyValuePair.Key != BodyPart.RightHandOffSet)
			{
				pieces++;
			}
		}
		return pieces;
	}

	public ItemModifier[] GetAllModifiersOrderedByNumPieces()
	{
		return modifiers;
	}

	public List<ItemModifier> GetModifiersEnabledOrderedByNumPieces(CurrentlyEquiped currentlyEquiped)
	{
		currentModifiers.Clear();
		int amoutOfPiecesOfSetEquiped = GetAmoutOfPiecesOfSetEquiped(currentlyEquiped);
		for (int i = 0; i < pieceNumberModifiers.Length; i++)
		{
			if (amoutOfPiecesOfSetEquiped >= pieceNumberModifiers[i])
			{
				currentModifiers.Add(modifiers[i]);
			}
			else
			{
				// Setting i to the length ends the loop at the first threshold not reached; e.g.
				// thresholds 2, 4, 6 with 5 pieces add the first two modifiers and stop at 6.
				i = pieceNumberModifiers.Length;
			}
		}
		return currentModifiers;
	}

	public ItemModifier GetIfNewItemSetModifier(CurrentlyEquiped currentlyEquiped)
	{
		int amoutOfPiecesOfSetEquiped = GetAmoutOfPiecesOfSetEquiped(currentlyEquiped);
		for (int i = 0; i < pieceNumberModifiers.Length; i++)
		{
			// Only an exact match returns a modifier; e.g. with thresholds 2, 4, 5, four pieces
			// return the second one, while three pieces hit the smaller-than check at 4 and return
			// null.
			if (amoutOfPiecesOfSetEquiped == pieceNumberModifiers[i])
			{
				return modifiers[i];
			}
			if (amoutOfPiecesOfSetEquiped < pieceNumberModifiers[i])
			{
				return null;
			}
		}
		return null;
	}

	public ItemModifier GetIfRemovalOfItemOfSetRemovedModifier(CurrentlyEquiped currentlyEquiped)
	{
		int amoutOfPiecesOfSetEquiped = GetAmoutOfPiecesOfSetEquiped(currentlyEquiped);
		// Adds one to recover the count before the removal, so it returns the bonus whose
		// threshold that count met exactly; e.g. going from 2 pieces to 1 returns the first
		// modifier. Must be called after the piece has left currentlyEquiped.
		amoutOfPiecesOfSetEquiped++;
		for (int i = 0; i < pieceNumberModifiers.Length; i++)
		{
			if (amoutOfPiecesOfSetEquiped == pieceNumberModifiers[i])
			{
				return modifiers[i];
			}
			if (amoutOfPiecesOfSetEquiped < pieceNumberModifiers[i])
			{
				return null;
			}
		}
		return null;
	}
}
