/*
 * Finds extra enemy tiles for an attack to hit besides its main target. Adjacent targets go to the
 * melee search around the attacker. Farther targets get a search around the target tile for
 * enemies at roughly the same range from the attacker. lineSize is set by WithSpecifics and
 * round-tripped through the JSON class.
 */
using System.Collections.Generic;
using UnityEngine;

public class LiningHitItemModifierEffect : BaseModifier
{
	private static readonly ModifierType[] modTypes = {TemporalModifierType.MultipleTargetsHitModifier};

	private int lineSize;
	public bool inUse;

	public LiningHitItemModifierEffect(StatusEffect.Id statusEffect, ModifierId modifierId) : base(modifierId, statusEffect)
	{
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
		// Distances under 1.5 count as adjacent and use the melee search.
		if (Tile.StdDistance(tile, mainTarget) < 1.5f)
		{
			//melee
			return GetOtherTargetsMeleeDistance(fromEntity, mainTarget);
		}
		List<Tile> targets = new List<Tile>();
		float targetDistance = Tile.StdDistance(tile, mainTarget);
		HashSet<Tile> others = Tile.GetAround(mainTarget, 1, true);
		foreach (Tile other in others)
		{
			if (other.HasEntity() && fromEntity.IsEnemy(other.entity))
			{
				float distance = Tile.StdDistance(tile, other);
				// Keeps enemies within -0.4 to +0.5 of the target's range and more than 1.1 from
				// the attacker: at range 5, tiles at 4.7 or 5.4 are kept, while one at 4.5 is not.
				if (distance < targetDistance + 0.5f && distance > targetDistance - 0.4f && distance > 1.1f)
				{
					targets.Add(other);
				}
			}
		}
		return targets;
	}

	public List<Tile> GetOtherTargetsMeleeDistance(Entity fromEntity, Tile mainTarget)
	{
		Tile tile = fromEntity.tile;
		List<Tile> targets = new List<Tile>();
		HashSet<Tile> others = Tile.GetAround(tile, 1, true);
		foreach (Tile other in others)
		{
			// Only enemies next to the attacker, other than the main target, and under 1.4 from it
			// count: a tile 1.0 away qualifies, while one 2.0 away does not.
			if (other.HasEntity() && fromEntity.IsEnemy(other.entity) && !mainTarget.Equals(other))
			{
				float distance = Tile.StdDistance(mainTarget, other);
				if (distance < 1.4f)
				{
					targets.Add(other);
				}
			}
		}
		return targets;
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
