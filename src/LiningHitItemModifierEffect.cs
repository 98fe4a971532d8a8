using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item modifier that, on a hit, also finds enemies lined up beside the main target.
/// </summary>
public class LiningHitItemModifierEffect : BaseModifier
{
	private static readonly ModifierType[] modTypes = {TemporalModifierType.MultipleTargetsHitModifier};

	private int lineSize;
	public bool inUse;

	public LiningHitItemModifierEffect(StatusEffect.Id statusEffect, ModifierId modifierId) : base(modifierId, statusEffect)
	{
		// The line size starts at 0 and is only set through WithSpecifics; the target search below
		// does not read it.
		lineSize = 0;
	}

	protected LiningHitItemModifierEffect(JsonXsexsLiningCrossbowOnHitItemModifierEffect json) : base (json)
	{
		lineSize = json.lineSize;
	}
	
	public LiningHitItemModifierEffect WithSpecifics(int lineSize)
	{
		this.lineSize = lineSize;
		return this;
	}

	public List<Tile> GetOtherTargets(Entity fromEntity, Tile mainTarget)
	{
		Tile tile = fromEntity.tile;
		// A distance under 1.5 means an adjacent tile, diagonals included, so the melee rules
		// apply instead.
		if (Tile.StdDistance(tile, mainTarget) < 1.5f)
		{
			//melee
			return GetOtherTargetsMeleeDistance(fromEntity, mainTarget);
		}
		List<Tile> list = new List<Tile>();
		float num = Tile.StdDistance(tile, mainTarget);
		HashSet<Tile> others = Tile.GetAround(mainTarget, 1, true);
		foreach (Tile item in others)
		{
			if (item.HasEntity() && fromEntity.IsEnemy(item.entity))
			{
				float num2 = Tile.StdDistance(tile, item);
				// Keeps enemies next to the target whose distance from the attacker is within
				// -0.4/+0.5 of the target's, and never adjacent to the attacker.
				if (num2 < num + 0.5f && num2 > num - 0.4f && num2 > 1.1f)
				{
					list.Add(item);
				}
			}
		}
		return list;
	}

	public List<Tile> GetOtherTargetsMeleeDistance(Entity fromEntity, Tile mainTarget)
	{
		Tile tile = fromEntity.tile;
		List<Tile> list = new List<Tile>();
		HashSet<Tile> others = Tile.GetAround(tile, 1, true);
		foreach (Tile item in others)
		{
			// Looks for enemies around the attacker, not around the target, leaving out the main
			// target itself.
			if (item.HasEntity() && fromEntity.IsEnemy(item.entity) && !mainTarget.Equals(item))
			{
				float num = Tile.StdDistance(mainTarget, item);
				// A distance under 1.4 keeps only tiles orthogonally or diagonally adjacent to the
				// main target.
				if (num < 1.4f)
				{
					list.Add(item);
				}
			}
		}
		return list;
	}

	public override string ToString()
	{
		return "[Hits multiple targets in a line around target";
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonXsexsLiningCrossbowOnHitItemModifierEffect(this);
	}

	public class JsonXsexsLiningCrossbowOnHitItemModifierEffect : JsonBaseModifier
	{
		public int lineSize;

		public JsonXsexsLiningCrossbowOnHitItemModifierEffect() { }

		public JsonXsexsLiningCrossbowOnHitItemModifierEffect(LiningHitItemModifierEffect modifier) : base(modifier)
		{
			lineSize = modifier.lineSize;
		}

		public override BaseModifier BuildOriginal()
		{
			return new LiningHitItemModifierEffect(this);
		}
	}
}
