/*
 * Gives an entity a chance to mutate when it kills. PutEffect checks that the target is dead, not
 * undead and not an object, rolls against mutationChance and skips a target whose unique id
 * matched the last mutation. It then attaches an optional effect and starts Mutate as a coroutine
 * on the killer. Mutate takes the scheduler lock under the killer's unique id, lowers one random
 * attribute by one dice roll, waits 0.3 seconds, raises a different attribute by the other roll
 * and releases the lock. The fluent With methods fill the settings, and the nested JSON class
 * round-trips them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnstableMutationEffect : BaseModifier, IPutEffectOnTargetModifier
{
	private static readonly ModifierType[] modTypes = { TemporalModifierType.PutTemporalEffectOnTargetModifier };

	private float mutationChance;
	private Dice positiveAtributeChangeDice;
	private Dice negativeAtributeChangeDice;
	private BaseSpecialEffect.Id fxOnSelf;
	/// <summary>
	/// Unique id of the last target that triggered a mutation, so repeated calls for the same dead
	/// target mutate only once. Only the immediately previous target is blocked, so targets A, B, A
	/// can trigger A again.
	/// </summary>
	private int lastUniqueId;

	public UnstableMutationEffect(StatusEffect.Id statusEffect, ModifierId modifierId) : base(modifierId, statusEffect)
	{
		// With a chance of 0 the effect never triggers, and the dice stay null until WithSpecifics
		// sets them.
		this.mutationChance = 0;
		this.fxOnSelf = BaseSpecialEffect.Id.NONE;
		this.lastUniqueId = -1;
	}

	protected UnstableMutationEffect(JsonUnstableMutationEffect json) : base(json)
	{
		if(json != null)
		{
			this.mutationChance = json.mutationChance;
			this.positiveAtributeChangeDice = json.positiveAtributeChangeDice;
			this.negativeAtributeChangeDice = json.negativeAtributeChangeDice;
			this.fxOnSelf = json.fxOnSelf;
		}
	}

	public UnstableMutationEffect WithSpecifics(float mutationChance, Dice positiveAtributeChangeDice, Dice negativeAtributeChangeDice)
	{
		this.mutationChance = mutationChance;
		this.positiveAtributeChangeDice = positiveAtributeChangeDice;
		this.negativeAtributeChangeDice = negativeAtributeChangeDice;
		return this;
	}

	public UnstableMutationEffect WithFxSpecifics(BaseSpecialEffect.Id fxOnSelf)
	{
		this.fxOnSelf = fxOnSelf;
		return this;
	}

	public override string ToString()
	{
		return "chance to mutate when killing an enemy]";
	}


	public void PutEffect(Entity fromEntity, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit)
	{
		if(target!=null && fromEntity!=null && target.IsDead() && target.race.id!=Race.Id.Undead && target.entityTier.id!=EntityTier.Id.Object)
		{
			// Random.value lies in [0, 1], so a chance of 0.25 triggers on values below 0.25.
			if (UnityEngine.Random.value < mutationChance && target.GetUniqueId() != lastUniqueId)
			{
				this.lastUniqueId = target.GetUniqueId();
				if(fxOnSelf!=BaseSpecialEffect.Id.NONE){
					GameManager.instance.fxManager.CreateFXAndAttach(fxOnSelf, fromEntity.gameObject);
				}
				fromEntity.StartCoroutine(this.Mutate(fromEntity,GameManager.instance));
			}
		}
	}

	public IEnumerator Mutate(Entity mutated, GameManager gm)
	{
		int behaviourLock = mutated.GetUniqueId();
		gm.entityScheduler.LockShedulling(behaviourLock);

		Attributes attributePositivelyChanged = null;
		try
		{
			int roll1 = positiveAtributeChangeDice.Roll();
			int roll2 = negativeAtributeChangeDice.Roll();
			// Random.Range with int arguments excludes the upper bound, so any index of the cache
			// can be picked.
			Attributes.AttributeType type = Attributes.attributeTypesCache[UnityEngine.Random.Range(0, Attributes.attributeTypesCache.Length)];
			attributePositivelyChanged = Attributes.PoolAttributes();
			attributePositivelyChanged.SetTypeValue(type, roll1);

			// Removing the raised type from a copy of the cache guarantees that the lowered
			// attribute differs from it. Rolls of 3 and 2 give +3 on one attribute and −2 on
			// another.
			List<Attributes.AttributeType> newTypes = new List<Attributes.AttributeType>(Attributes.attributeTypesCache);
			newTypes.Remove(type);
			type = newTypes[UnityEngine.Random.Range(0, newTypes.Count)];
			Attributes attributesNegativelyChanged = Attributes.PoolAttributes();
			attributesNegativelyChanged.SetTypeValue(type, -roll2);

			mutated.uiDynamicWorldTextGroup.GenericInformValue( attributesNegativelyChanged.GetTranslatedDescription(),ColorUtils.DarkRed);
			// The loss is shown and applied at once, while the gain waits in
			// attributePositivelyChanged until after the pause.
			mutated.fixedAttributes.AddAndRelease(attributesNegativelyChanged);
		}
		catch (Exception e)
		{
			// C# forbids yield return inside a try block that has a catch, so the work is split
			// into two try blocks around the wait. Errors are only logged, which lets the
			// coroutine reach the unlock.
			UnityEngine.Debug.LogError(e);
		}

		yield return new WaitForSeconds(0.3f);

		try
		{
			// Still null if the first block threw before pooling it, in which case no gain is
			// applied.
			if (attributePositivelyChanged != null)
			{
				mutated.uiDynamicWorldTextGroup.GenericInformValue(attributePositivelyChanged.GetTranslatedDescription(), Color.green);
				mutated.fixedAttributes.AddAndRelease(attributePositivelyChanged);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError(e);
		}
		
		gm.entityScheduler.UnlockShedulling(behaviourLock);
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonUnstableMutationEffect(this);
	}

	public class JsonUnstableMutationEffect : JsonBaseModifier
	{
		public float mutationChance;
		public Dice positiveAtributeChangeDice;
		public Dice negativeAtributeChangeDice;
		public BaseSpecialEffect.Id fxOnSelf;
		public JsonUnstableMutationEffect()
		{
		}

		public JsonUnstableMutationEffect(UnstableMutationEffect modifier) : base(modifier)
		{
			this.mutationChance = modifier.mutationChance;
			this.positiveAtributeChangeDice = modifier.positiveAtributeChangeDice;
			this.negativeAtributeChangeDice = modifier.negativeAtributeChangeDice;
			this.fxOnSelf = modifier.fxOnSelf;
		}
		public override BaseModifier BuildOriginal()
		{
			return new UnstableMutationEffect(this);
		}
	}

}
