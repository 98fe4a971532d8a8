/*
 * A temporary status that, on its last tick, kills a living entity and replaces it on the same
 * tile with a new entity built from a template at the same level. The replacement runs as a
 * coroutine on the GameManager; scheduling is locked under an id derived from the actor before the
 * kill and unlocked only once the new entity has been placed. The new entity keeps the old one's
 * factions and summoner. The nested JSON class saves the template, FX and FX time and rebuilds the
 * effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrowIntoEffect : BaseTemporalModifier
{
	public class JsonGrowIntoEffect : JsonBaseTemporalModifier
	{
		public NPCTemplate.Id npcTemplateId;

		public BaseSpecialEffect.Id growingSpecialFX;

		public float growingFXTime;

		public int summonerId;

		public JsonGrowIntoEffect()
		{
		}

		public JsonGrowIntoEffect(GrowIntoEffect effect)
			: base(effect)
		{
			// A null effect leaves the fields at their defaults instead of throwing.
			if (effect != null)
			{
				npcTemplateId = effect.npcTemplateId;
				growingSpecialFX = effect.growingSpecialFX;
				growingFXTime = effect.growingFXTime;
			}
		}

		public override BaseModifier BuildOriginal()
		{
			return new GrowIntoEffect(this);
		}
	}

	protected NPCTemplate.Id npcTemplateId;

	protected BaseSpecialEffect.Id growingSpecialFX;

	protected float growingFXTime;

	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.GrowingIntoSomethingElse };

	public GrowIntoEffect(int timeToLive, ModifierId modifierId, NPCTemplate.Id npcTemplateId, BaseSpecialEffect.Id growingSpecialFX, float growingFXTime)
		: base(StatusEffect.Id.GrowingIntoSomethingElse, timeToLive, 1, modifierId)
	{
		this.npcTemplateId = npcTemplateId;
		this.growingSpecialFX = growingSpecialFX;
		this.growingFXTime = growingFXTime;
	}

	protected GrowIntoEffect(JsonGrowIntoEffect json)
		: base(json)
	{
		if (json != null)
		{
			npcTemplateId = json.npcTemplateId;
			growingSpecialFX = json.growingSpecialFX;
			growingFXTime = json.growingFXTime;
		}
	}

	public override void TickStacks(Entity entity)
	{
		base.TickStacks(entity);
	}

	public override void OnLastTick(Entity actor)
	{
		base.OnLastTick(actor);
		// Dead or null actors are skipped, so nothing grows from an entity that has already died.
		if (!(actor == null) && !actor.IsDead())
		{
			// The lock id is the actor's unique id plus 10000, so an actor with id 42 locks under
			// 10042; the same number is passed to the coroutine, so the unlock matches.
			int uniqueId = actor.GetUniqueId() + 10000;
			GameManager.instance.entityScheduler.LockShedulling(uniqueId);
			// Tile and level are read before ForceKill, because the coroutine needs them after the
			// actor is dead.
			Tile tile = actor.tile;
			int entityLevel = actor.level;
			actor.ForceKill(null, false, false);
			// The coroutine is started on the GameManager rather than on the killed actor.
			GameManager.instance.StartCoroutine(TrasnformInto(uniqueId, tile, entityLevel, actor));
		}
	}

	private IEnumerator TrasnformInto(int lockingID, Tile location, int entityLevel, Entity actor)
	{
		GameManager.instance.fxManager.CreateFXAndAttach(growingSpecialFX, location.gameObject);
		// The wait happens only when ShouldDisplayAnimationAndWait says so; otherwise the new
		// entity is created without pausing.
		if (GraphicsManager.ShouldDisplayAnimationAndWait(location, null))
		{
			yield return new WaitForSeconds(growingFXTime);
		}
		Entity e = GameManager.instance.eg.CreateEntity(NPCTemplate.GetNPCTemplateById(npcTemplateId), entityLevel);
		e.SetFactions(actor.factions);
		// The summoner id is copied from the dead actor.
		e.SetSummoned(actor.GetSummonerId(), false, true);
		// The old entity is removed first so the tile is free; if adding the new one still fails,
		// it is destroyed.
		location.RemoveEntity();
		if (!location.AddEntity(e))
		{
			Object.Destroy(e);
		}
		// Unlocking last keeps scheduling paused from the kill through to the placement.
		GameManager.instance.entityScheduler.UnlockShedulling(lockingID);
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		return new GrowIntoEffect(timeToLive, modifierId, npcTemplateId, growingSpecialFX, growingFXTime);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonGrowIntoEffect(this);
	}
}
