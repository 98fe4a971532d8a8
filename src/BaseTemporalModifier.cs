/*
 * Tracks a stackable timed effect as a list of remaining tick counts, one entry per active stack.
 * TickStacks counts every entry down and drops the finished ones. While any remain, it runs the
 * tick callback and any attached effect; when none remain, it calls OnLastTick, whose cleanup runs
 * once. IncreaseStack adds fresh stacks, and End and TickAll finish the effect at once.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public abstract class BaseTemporalModifier : BaseModifier, ITemporalModifier {

	private static readonly string I18N_TEMPORAL_EFFECT_DESC_TTL_PREFIX = "temp.effect.ttl.prefix";
	private static readonly string I18N_TEMPORAL_EFFECT_DESC_STACKS_PREFIX = "temp.effect.stacks.prefix";
	private static readonly string I18N_TEMPORAL_EFFECT_DESC_STACKS_SUFIX = "temp.effect.stacks.sufix";


	protected List<int> ttls;
	protected int maxStacks;
	protected int timeToLive;
	protected SpellTemplate.Id spellTemplateThatCastedIt;
	protected bool isManaSustainer;
	protected BaseSpecialEffect.Id specialEffectOnTick;
	protected bool onLastTickCalled;

	public abstract ITemporalModifier Instantiate();

	/// <summary>
	/// Starts with a single stack at the full timeToLive.
	/// </summary>
	public BaseTemporalModifier(StatusEffect.Id statusEffect, int timeToLive, int maxStacks, ModifierId modifierUniqueId)
		: base(modifierUniqueId, statusEffect) {
		this.maxStacks = maxStacks;
		ttls = new List<int>();
		this.timeToLive = timeToLive;
		ttls.Add(timeToLive);
		specialEffectOnTick = BaseSpecialEffect.Id.NONE;
		spellTemplateThatCastedIt = SpellTemplate.Id.None;
		onLastTickCalled = false;
	}

	protected BaseTemporalModifier(JsonBaseTemporalModifier json) : base(json) {
		ttls = json.ttls;
		maxStacks = json.maxStacks;
		timeToLive = json.timeToLive;
		specialEffectOnTick = json.specialEffectOnTick;
		spellTemplateThatCastedIt = json.spellTemplateThatCastedIt;
	}

	public BaseTemporalModifier SetSpellTemplateThatCastedIt(SpellTemplate.Id spellTemplateId) {
		this.spellTemplateThatCastedIt = spellTemplateId;
		return this;
	}

	public BaseTemporalModifier WithSpecialEffectOnTick(BaseSpecialEffect.Id specialEffectOnTick) {
		this.specialEffectOnTick = specialEffectOnTick;
		return this;
	}

	public abstract class JsonBaseTemporalModifier : JsonBaseModifier {
		public List<int> ttls; 
		public int actorModifierId;
		public int maxStacks;
		public int timeToLive;
		public bool isMagical;
		public BaseSpecialEffect.Id specialEffectOnTick;
		public SpellTemplate.Id spellTemplateThatCastedIt;

		public JsonBaseTemporalModifier(BaseTemporalModifier modifier) :base(modifier) {
			this.ttls = modifier.ttls;
			this.maxStacks = modifier.maxStacks;
			this.timeToLive = modifier.timeToLive;
			this.statusEffect = modifier.statusEffect;
			this.specialEffectOnTick = modifier.specialEffectOnTick;
			this.spellTemplateThatCastedIt = modifier.spellTemplateThatCastedIt;
		}

		public JsonBaseTemporalModifier() {

		}
	}

	private void SetUpRayFX() {
	}

	/// <summary>
	/// A new list is built because removing from ttls inside its own foreach would throw. Every
	/// entry loses one tick, and an entry that would reach 0 is dropped: [3, 1] becomes [2].
	/// </summary>
	public virtual void TickStacks(Entity entity) {
		List<int> newTtls = new List<int>();
		foreach(int t in ttls) {
			if(t - 1 > 0) {
				newTtls.Add(t - 1);
			}
		}
		ttls = newTtls;
		if(!IsAlive()) {
			OnLastTick(entity);
		} else {
			ModifierUniqueIds.CallAfterTickFunction(modifierId, entity);
			if(specialEffectOnTick != BaseSpecialEffect.Id.NONE) {
				GameManager.instance.fxManager.CreateFXAndAttach(specialEffectOnTick, entity.gameObject);
			}
		}
	}

	/// <summary>
	/// Each pass lowers every entry by one, so the loop stops after as many passes as the largest
	/// entry. The after-tick callback runs on each pass but the last, which calls OnLastTick; with
	/// no stacks, nothing runs.
	/// </summary>
	public virtual void TickAll(Entity entity) {
		while(IsAlive()) {
			TickStacks(entity);
		}
	}

	/// <summary>
	/// The flag limits the cleanup to one run even though End, TickAll and TickStacks can all reach
	/// this method.
	/// </summary>
	public virtual void OnLastTick(Entity entity) {
		if(!onLastTickCalled) {
			this.onLastTickCalled = true;
			if(spellTemplateThatCastedIt != SpellTemplate.Id.None) {
				SpellTemplate st = SpellRepository.spellsById[spellTemplateThatCastedIt];
				if(st is IUsesSustainedArcaneThreadStrength) {
					entity.RemoveSustainedArcaneStrengthUsed((st as IUsesSustainedArcaneThreadStrength).GetSustainedArcaneThreadStrengthUsed());
				}
			}
			if(entity is Player){
				if(!entity.entityClass.IsManaUser() && isManaSustainer) {
					(entity as Player).HideManaBar();
					(entity as Player).currentlyEquiped.AcceptSpecialUIManaChecks();
				}
			}
		}
	}

	public virtual void End(Entity owner) {
		ttls.Clear();
		OnLastTick(owner);
	}

	/// <summary>
	/// At exactly maxStacks entries, the list is sorted ascending and index maxStacks - 1 is
	/// dropped before the fresh stack is added. That index holds the entry with the most ticks
	/// left. With a cap of 3, timeToLive 5 and ticks [3, 1, 5], the list ends as [1, 3, 5].
	/// </summary>
	public void IncreaseStack() {
		if(ttls.Count == maxStacks) {
			ttls.Sort();
			ttls.RemoveAt(maxStacks - 1);
		}
		ttls.Add(timeToLive);
	}

	public bool IsAlive() {
		return ttls.Count > 0;
	}

	public int GetAmountOfStacks() {
		return ttls.Count;
	}

	/// <summary>
	/// Returns the longest remaining stack lifetime, or 0 when ttls is null or empty.
	/// </summary>
	public int GetTimeToLive() {
		int ret = 0;
		if(ttls != null) {
			foreach(int t in ttls) {
				if(t > ret) {
					ret = t;
				}
			}
		}
		return ret;
	}

	public virtual string GetTranslatedDescription() {
		string ret = LanguageManager.Instance.GetTextValue(I18N_TEMPORAL_EFFECT_DESC_TTL_PREFIX) +
					this.timeToLive +
					LanguageManager.Instance.GetTextValue(I18N_TEMPORAL_EFFECT_DESC_STACKS_PREFIX) +
					this.maxStacks +
					LanguageManager.Instance.GetTextValue(I18N_TEMPORAL_EFFECT_DESC_STACKS_SUFIX);
		return ret;
	}
}
