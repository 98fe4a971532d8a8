/*
 * A base trap component placed on a tile. SetUp binds it to the tile and records who placed it and
 * which entities know about it. TriggerOn runs the avoid, trigger and dodge rolls and defers
 * ActivateTrap until the entity's movement ends, and DoTrapAtion then either casts a spell or
 * applies a talent effect. The active state of activatedVisualGO doubles as the triggered flag
 * read by WasTriggered and Describe. Subclasses adjust discovery, description and persistence
 * through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Trap : MonoBehaviour, IDescribable {
	public static readonly string I18N_DISCOVERED = "trap.wasDiscovered";
	public static readonly string I18N_TRAP_RESISTED = "trap.resisted";

	public static readonly string I18N_DESCRIBE_TRIGGERED_TRAP = "describe.trap.triggered";
	public static readonly string I18N_DESCRIBE_IS_ACTIVE_TRAP = "describe.trap.active";
	public static readonly string I18N_DESCRIBE_TRAP_LEVEL = "describe.trap.level.";
	public static readonly string I18N_DESCRIBE_TRAP_TYPE = "describe.trap.effect.";

	[Range (0, 4)] public int trapLevel;

	[Range(0, 1)]public float triggerChance;

	public GameObject triggeredVisualGO;
	public GameObject activeVisualGO;
	public GameObject activatedVisualGO;
	public GameObject triggerFX;
	public GameObject activatedFXGO;
	public Id id;
	protected Tile location;
	protected HashSet<int> entityIdsThatKnowAboutTrap;
	public TalentRepository.TalentId effectId;
	public bool castsSpell;
	public SpellTemplate.Id spellId;
	public int effectLevel;
	protected int actorUniqueId;
	protected bool destroyOnActivation;

	public enum Id {
		None, FloorPoisonTrapI, FloorPoisonTrapII, FloorPoisonTrapIII, FloorPoisonTrapIV, FloorPoisonTrapV,
		FloorSpikesTrapI, FloorSpikesTrapII, FloorSpikesTrapIII, FloorSpikesTrapIV, FloorSpikesTrapV, 
		TeleportTrapI, TeleportTrapII, TeleportTrapIII,TeleportTrapIV, TeleportTrapV,
		FreezeTrapI, FreezeTrapII, FreezeTrapIII, FreezeTrapIV, FreezeTrapV,
		ShadowNet, BackHole, ExplosiveTrapI, ExplosiveTrapII, ExplosiveTrapIII,
		ExplosiveTrapIV, ExplosiveTrapV, HungerTrapI, HungerTrapII, HungerTrapIII, HungerTrapIV, HungerTrapV,
		ShadowPillarI, ShadowPillarII, ShadowPillarIII, LegHoldTrap
	}

	/// <summary>
	/// Convenience overload that keeps the trap on the tile after it activates.
	/// </summary>
	public virtual void SetUp(Tile location, bool isActive, HashSet<int> entityIdsThatKnowAboutTrap, Entity actor){
		SetUp(location, isActive, entityIdsThatKnowAboutTrap, actor, false);
	}

	public virtual void SetUp(Tile location, bool isActive, HashSet<int> entityIdsThatKnowAboutTrap, Entity actor, bool destroyOnActivation){
		this.location = location;

		location.SetUpTrap(this);

		// An active activatedVisualGO is what WasTriggered reads, so this marks the trap triggered
		// whenever isActive is false or the game is in editor mode.
		if (!isActive || GameManager.instance.inEditorMode) {
			if (activatedVisualGO != null)
				activatedVisualGO.SetActive(true);
		}


		if (actor != null) {
			actorUniqueId = actor.GetUniqueId();
		} else {
			// -1 stands for no placing actor and is later passed to TryToGetEntity.
			actorUniqueId = -1;
		}

		// The set is kept by reference, so entities added later through AddEntityThatKnows also
		// appear in the caller's set.
		this.entityIdsThatKnowAboutTrap = entityIdsThatKnowAboutTrap;

		this.destroyOnActivation = destroyOnActivation;
	}

	public virtual void TriggerOn(Entity e) {
		if (!WasTriggered() && !WasDiscoveredBy(e)) {
			HashSet<IModifier> avoidTrapModifiers = e.GetFixedModifiers(FixedModifierType.AvoidTraps);
			float totalAvoid = 0;
			// Every fixed AvoidTraps modifier adds its chance. Two modifiers of 0.1 and 0.15 give
			// a 25% chance to pass over the trap with no effect or FX at all.
			foreach (AvoidTraps avoidTrap in avoidTrapModifiers) {
				totalAvoid += avoidTrap.GetAvoidChance(e);
			}
			if (UnityEngine.Random.value < totalAvoid) {
				return; // You walk over the spot you automatically avoid it
			}

			triggerFX.SetActive(true);
			if (UnityEngine.Random.value < triggerChance) {
				activatedVisualGO.SetActive(true);
				activeVisualGO.SetActive(false);

				// The activated visual is switched on before the dodge roll, so the trap counts as
				// triggered even when the entity dodges.
				if (UnityEngine.Random.value < Formulas.GetDodgeChance(e, null, 1f, true)) {
					// dodge
					if (location == null || location.IsVisible()) {
						e.uiDynamicWorldTextGroup.InformDodged(null);
					}
				} else {
					// don't dodge
					e.TriggerOnTileMovementFinished(ActivateTrap);
				}

			} else {
				// A failed trigger roll shows the triggered visual but leaves activatedVisualGO
				// untouched, so WasTriggered stays false and the trap can fire on a later step.
				activeVisualGO.SetActive(false);
				triggeredVisualGO.SetActive(true);
			}
		}
	}

	void ActivateTrap(Entity e) {
		e.ClearMovementQueue(e.GetUniqueId());

		if (location == null || location.IsVisible()) {
			activatedFXGO.SetActive(true);
		}

		HashSet<IModifier> trapEfectsModifiers = e.GetFixedModifiers(FixedModifierType.TrapEffectsModifier);
		float trapEfectsModificationFactor = 1 * ModifiersUtils.GetValueToMultiply(e, trapEfectsModifiers);

		DoTrapAtion(e, trapEfectsModificationFactor);

		if (destroyOnActivation) {
			location.RemoveTrap();
		}
	}

	protected virtual void DoTrapAtion(Entity e, float effectStrenght) {
		if (this.castsSpell) {
			// The scaled level is truncated and written back to the field. Level 3 with a factor
			// of 0.5 casts at level 1, while a factor of 0.3 gives 0, and then only players are
			// told they resisted.
			effectLevel = (int)(effectStrenght * effectLevel);
			if (effectLevel >= 1) {
				SpellTemplate st = SpellRepository.spellsById [this.spellId];
				st.CastIfPosible (null, null, e.tile, this.effectLevel);
			} else {
				if (e is Player) {
					e.uiDynamicWorldTextGroup.GenericInform(I18N_TRAP_RESISTED);
				}
			}
		} else {
			// Talent effects use the unscaled effectLevel as an index and receive the factor as
			// their strength instead.
			IPutEffectOnTargetModifier effect = Talent.gameTalents [this.effectId] [this.effectLevel] as IPutEffectOnTargetModifier;
			Entity actor = GameManager.instance.TryToGetEntity (this.actorUniqueId);
			effect.PutEffect (actor, e, effectStrenght, null, false);
		}
	}

	public virtual bool IsDiscoverable() {
		return true;
	}

	public virtual bool WasDiscoveredBy(Entity e) {
		// A null set logs an error and is treated as nobody knowing about the trap.
		if (entityIdsThatKnowAboutTrap == null) {
			Debug.LogError("WasDiscoveredBy = false. This is for testing only. Traps that are put from prefab during debug.");
			return false;
		}
		return entityIdsThatKnowAboutTrap.Contains(e.GetUniqueId());
	}

    public HashSet<int> GetIdsOfEntitiesThatKnow()
    {
        return entityIdsThatKnowAboutTrap;
    }

	public virtual void AddEntityThatKnows(Entity e) {
		if (IsDiscoverable()) {
			entityIdsThatKnowAboutTrap.Add(e.GetUniqueId());
			// Non-player entities are recorded silently. Only a player gets the message and the
			// revealed visual.
			if (e is Player) {
				e.uiDynamicWorldTextGroup.GenericInform(I18N_DISCOVERED);
				SetDiscoveredFX();
			}
		}
	}
	public void SetDiscoveredFX() {
		if (activeVisualGO != null) {
			activeVisualGO.SetActive(true);
		}
	}

	public bool WasTriggered() {
		// Without an activatedVisualGO a trap never reports itself as triggered.
		if (activatedVisualGO != null) {
			return activatedVisualGO.activeSelf;
		}
		
		return false;
	}
	public virtual bool HasDescriptionWhenNotDiscovered () {
		return false;
	}

	protected virtual string GetNotDiscoveredDescription() {
		return string.Empty;
	}

	public string Describe(Entity actor) {
		string description = string.Empty;
		// Subclasses that have a not-discovered description return only that text, skipping the
		// state, level and type.
		if (HasDescriptionWhenNotDiscovered()) {
			description += GetNotDiscoveredDescription();
			return description;
		}
		if (WasTriggered()) {
			description += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_TRIGGERED_TRAP);
		} else {
			description += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_IS_ACTIVE_TRAP);
		}
		// Keys are built by appending to the prefixes. For example, trapLevel 2 gives
		// describe.trap.level.2, and the type key ends with the spell or effect enum name.
		description += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_TRAP_LEVEL + trapLevel);
		string typeText = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_TRAP_TYPE + ( castsSpell ? spellId.ToString() : effectId.ToString()));
		description += typeText;
		// A missing type translation is only logged, and the description is still returned without
		// it.
		if (typeText == null || typeText.Length == 0) {
			Debug.LogError ("no translation for trap type " + effectId + " found. Please report.");
		}

		return description;
	}

	public virtual bool HasAdditionalPersistanceInformation() {
		return false;
	}
	public virtual void SetUpFromAdditionalPersistanceInformation(object additionalInfo) {
	}
	public virtual object GetAdditionalPersistanceInformation() {
		return null;
	}
}
