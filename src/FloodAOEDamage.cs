/*
 * Deals damage outward from the owner, ring by ring, whenever ConditionCheckAndExecution is
 * called; that method applies no condition of its own. Tiles come from a breadth-first flood
 * limited to the radius and to tiles that do not block light or hold a closed door. They are
 * sorted by eight-direction distance and handed to DoExecution. That coroutine locks the owner's
 * scheduling and groups tiles into rings starting at radius 1. Each ring damages the owner's
 * enemies that are not objects, and when any of its tiles is shown it plays effects and pauses 0.1
 * seconds. Scheduling is unlocked at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class FloodAOEDamage : PassiveTalent, IWhenConditiondAreMet {
	private static readonly ModifierType[] modTypes = { FixedModifierType.WhenConditionOnTickMets };

	protected int radius;
	protected int baseDamageAtMinDistance;
	protected float damageReductionPerDistanceOfMin;
	protected float damageMultplierPerLevel;
	protected DamageType damageType;
	protected BaseSpecialEffect.Id fxId;
	protected ModifierId modId;

	private List<Action <bool>> destroyFunctions;


	public FloodAOEDamage(TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : 
		base(id, i18nKey, iconResource, talentLvl) {
		this.modId = modId;
	}

	public FloodAOEDamage WithSpecifics(int radius, int baseDamageAtMinDistance, float damageReductionPerDistanceOfMin, float damageMultplierPerLevel, DamageType damageType, BaseSpecialEffect.Id fxId) {
		this.radius = radius;
		this.baseDamageAtMinDistance = baseDamageAtMinDistance;
		this.damageReductionPerDistanceOfMin = damageReductionPerDistanceOfMin;
		this.damageMultplierPerLevel = damageMultplierPerLevel;
		this.damageType = damageType;
		this.fxId = fxId;
		return this;
	}

	public void ConditionCheckAndExecution (Entity entity) {
		HashSet<Tile> around = Tile.GetAround (entity.tile, radius, true);
		// The around set is passed through to FloodIntoTileAllowed as its state, which keeps the
		// flood inside the radius.
		List <Tile> affectableTiles = Tile.BFSFlood(entity.tile, FloodIntoTileAllowed, radius, around);

		List<TileDistance> tilesSortedbyDistance = new List<TileDistance> (affectableTiles.Count);
		for (int i = 0; i < affectableTiles.Count; i++) {
			TileDistance sortedTile = new TileDistance (affectableTiles [i], 
				Tile.EightSideDistance (affectableTiles [i], entity.tile));
			tilesSortedbyDistance.Add (sortedTile);
		}
		// Sorting ascending lets DoExecution group tiles by walking the list once; the order
		// within one distance does not matter.
		tilesSortedbyDistance.Sort (delegate(TileDistance x, TileDistance y) {
			return x.distance - y.distance;
		});

		GameManager.instance.StartCoroutine (DoExecution (entity, tilesSortedbyDistance));
	}

	private IEnumerator DoExecution(Entity actor, List <TileDistance> tilesSortedByDistence) {
		GameManager.instance.entityScheduler.LockShedulling (actor.GetUniqueId ());

		int currentRadius = 1;
		List<Tile> sameDistanceTile = new List<Tile> ();
		bool shouldAnimate = false;
		// i advances at the bottom rather than in the header, so the end-of-ring test can look at
		// the next tile before deciding to flush. A tile at distance 0 joins ring 1.
		for (int i = 0; i < tilesSortedByDistence.Count;) {
			if (tilesSortedByDistence [i].distance <= currentRadius) {
				sameDistanceTile.Add (tilesSortedByDistence [i].tile);
				//Count how many will be shown as fx, so we can wait if needed
				if (GraphicsManager.ShouldDisplayAnimationAndWait (null, tilesSortedByDistence [i].tile)) {
					shouldAnimate = true;
				}
			}
			i++;

			if (i >= tilesSortedByDistence.Count || tilesSortedByDistence [i].distance > currentRadius) { //End of radius or run				
				// Only the level term shrinks with distance. For example, base 5, per-level 2,
				// reduction 0.5 and level 10 give 25 in ring 1 and 15 in ring 3.
				int damage = Mathf.RoundToInt(baseDamageAtMinDistance + damageMultplierPerLevel / (1 + (currentRadius - 1) * damageReductionPerDistanceOfMin) * actor.level);

				for (int j = 0; j < sameDistanceTile.Count; j++) { //Inflict damage to all tiles at the same distance
					Tile t = sameDistanceTile [j];
					if (shouldAnimate) {
						GameManager.instance.fxManager.CreateFXAndAttach (fxId, t.gameObject);
					}
					// Only entities that are enemies of the actor and not Object tier are damaged;
					// allies and objects are skipped.
					if (t.HasEntity () && actor.IsEnemy(t.entity) && t.entity.entityTier.id != EntityTier.Id.Object) {
						t.entity.ReduceHitPoints (actor, damageType, damage, 0, false);
					}
				}
				sameDistanceTile.Clear ();

				if (shouldAnimate) {
					yield return new WaitForSeconds (0.1f);
				}
				// The ring counter rises by one per flush and the animation flag resets, so each
				// ring decides its pause on its own.
				currentRadius++;
				shouldAnimate = false;
			}
		}
		GameManager.instance.entityScheduler.UnlockShedulling (actor.GetUniqueId ());
	}

	public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return modId;
	}

	/// <summary>
	/// validTiles is the around set given to BFSFlood; a tile passes only if it lies in that set,
	/// has no light-blocking obstruction and no closed or locked door.
	/// </summary>
	private bool FloodIntoTileAllowed(object validTiles, Tile t) { 
		bool isAround = (validTiles as HashSet<Tile>).Contains(t);
		return (!t.HasObstruction () || t.obstruction.doesNotBlockLight) && (!t.HasDoor () || !t.door.IsClosedOrLocked ()) &&
			isAround;
	}

	/// <summary>
	/// Pairs each tile with its distance, computed once, so the sort and the grouping do not
	/// recompute it.
	/// </summary>
	private struct TileDistance {
		public Tile tile;
		public int distance;

		public TileDistance(Tile tile, int distance) {
			this.tile = tile;
			this.distance = distance;
		}
	}
}
