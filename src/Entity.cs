/*
 * Implements the shared behaviour of each entity on the map: stats derived from base values plus
 * fixed, temporal and per-item modifiers, inventory and equipment with weight status, vision,
 * movement, melee, ranged and staff attacks, damage intake and death, summons, levelling and save
 * and load. Physical damage flows from an attack method through DamageTargetPhysicaly and
 * DoPhysicalDamagePhases into the target's MitigateWithBlockAndArmor and ReduceHitPoints, which
 * applies resistances and modifiers before ChangeHitPoints and ProcessDeath. Actions enqueue an
 * ActionResult that callers drain with DequeueActionResult, and AfterActionTick runs the per-turn
 * upkeep in a fixed order. Awake must run before other members are used, because it creates the
 * collections and fills the modifier maps with one entry per modifier type, which many methods
 * index directly. The maximum hit point and mana getters are recomputed on every read, and reading
 * maximum hit points also clamps current hit points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// Subclasses supply door handling, food and healthiness levels and Describe; the code also tests
/// for Player and NPC in many places to add messages, UI refreshes or template data.
/// </summary>
public abstract class Entity : MovingObject, IManaContainer, ICallOnGameTick, IDescribable {

	/// <summary>
	/// Marker for "no entity". summonerUniqueId starts one below it, so a value of NO_ENTITY_ID or
	/// above is how IsSummon and ProcessDeath tell that SetSummoned assigned a summoner id.
	/// </summary>
	public static readonly int NO_ENTITY_ID = -1;
    [HideInInspector]
	public static readonly string I18N_ENTITY_NAME_PREFIX = "entity.name.";
	private static readonly string I18N_KICKED_IN_THE_AIR = "kicked.in.the.air";
	private static readonly string I18N_FELT_TO_THE_FLOOR = "felt.to.the.floor";
	private static readonly string I18N_CANT_MOVE = "cant.move.effect";
	public static readonly string I18N_LOST_TRACK_OF_ENTITY = "lost.track.of.entity";
	private static readonly string I18N_WEIGHT_IS = "weight.is.";
	private static readonly string I18N_WEIGHT_NOT_MORE = "weight.is.not.";
	protected static readonly string I18N_OTWOKS_DONT_EAT = "otwoks.dont.eat";
	protected static readonly string I18N_THROW_UP = "throw.up.food";
	protected static readonly string I18N_YOU_ARE_NO_FRIEND = "you.are.no.friend";


	/// <summary>
	/// Base value; the maxHitPoints getter scales it with every modifier, and this raw base is what
	/// FillJson saves.
	/// </summary>
	public int _maxHitPoints = 5;
	public int _hitPoints = 5;

	/// <summary>
	/// Base maximum mana; the maxMana getter applies modifiers on top of it, and FillJson saves
	/// this raw value.
	/// </summary>
	public int _maxMana = 5;
	public int mana = 5;

	/// <summary>
	/// Sight radius in tiles, rewritten by each UpdateLoS from Formulas.GetHitLoSRadius; it holds
	/// -1 until the first update.
	/// </summary>
	public float LoS = -1f;

	public string entityName = "Fenvidex";
	public int level = 1;

	public EntityType entityType = EntityType.Player;
	public EntityTier entityTier = EntityTier.Champion;

	/// <summary>
	/// Taken from the attribute pool and reused: GetCurrentAttributes clears and refills this same
	/// instance on each call, so a reference it returned changes on the next call. OnDestroy
	/// returns it to the pool.
	/// </summary>
	public Attributes currentAttributes = Attributes.PoolAttributes();

	protected int uniqueId;

	protected UnityEngine.AudioClip[] getsHitSounds;

	public UIDynamicWorldTextGroup uiDynamicWorldTextGroup;
	public GameObject inventoryTransform;
	public CurrentlyEquiped currentlyEquiped;

	public Race race;

	public GameObject championAura;

	public Footsteps footsteps;

	/// <summary>
	/// Reference counts by key; AddCounter and RemoveCounter keep one stored Counter per key.
	/// </summary>
	private Dictionary<string, Counter> countersByKey;
	/// <summary>
	/// Arbitrary values by key, saved by FillJson and restored by FillFromJson as parallel key and
	/// value lists.
	/// </summary>
	private Dictionary<string, object> customValues;

	protected float summonerSpellPowerInfluence = -1f;
	/// <summary>
	/// One below NO_ENTITY_ID, which means SetSummoned has never assigned a summoner.
	/// </summary>
	protected int summonerUniqueId = Entity.NO_ENTITY_ID - 1;

	public bool wasExploredFlag;



	/// <summary>
	/// Ticks left before arcane threads regenerate again; UseArcaneThreads sets it to 2.
	/// </summary>
	protected int recentlyUsedArcaneThread;
	/// <summary>
	/// Threads held by sustained effects; they lower the regeneration cap in
	/// TickArcaneThreadStrenghtRecover.
	/// </summary>
	protected int sustainedArcaneThreadsUsed;
	protected int _arcaneThreadsCohesionRecoverRate;
	protected int arcaneThreads;
	public int _maxArcaneThreads;

	/// <summary>
	/// Raised by attacks and decayed each tick by TickThreat; GetThreat never reports less than
	/// zero.
	/// </summary>
	public float threat;


	//inventory
	protected float weight;
	/// <summary>
	/// Extra weight counted by GetCurrentWeight without being in the inventory; UnEquip adds and
	/// removes an item's weight here around moving it into the inventory.
	/// </summary>
	protected float temporalWeight;

	//FX
	public int previusTickHitPoints;
	public EntityClass entityClass;

	public Dictionary<TalentRepository.TalentId, Talent> currentActiveTalents;
	public List<Talent> currentPasiveTalents;
	public int energy;
	public long currentXP;
	protected string spriteResourceLocation;
	public UnityEngine.AudioClip[] kickSounds;
	public Attributes fixedAttributes;
	public Tile targetedTile;
	protected bool targetChanged;
	/// <summary>
	/// Results of actions this entity took, in order; attack, move, wait, pick-up, eat and drink
	/// methods add to it and DequeueActionResult drains it.
	/// </summary>
	private Queue<ActionResult> queuedActionResults;
	protected XPManager xpManager;
	/// <summary>
	/// Inventory: the outer key groups items by Item equality, the inner map holds each copy by
	/// unique id. A group is removed once its last copy leaves.
	/// </summary>
	public Dictionary<Item, Dictionary<int, Item>> items;
	/// <summary>
	/// Inventory items that expire; CallOnTick counts them down and removes expired ones.
	/// </summary>
	private HashSet<IHasTTL> itemsWithTTL;
	public int gold;
	public HashSet<Tile> canView;
	public HashSet<Entity> entitiesInView;
	public List<Entity> enemiesInView;
	/// <summary>
	/// Ids of entities tracked even while invisible; AddEntityInView admits them to the view lists,
	/// and TickEntitySensedLossChance can drop each one per tick.
	/// </summary>
	public HashSet<int> sensedEntityIds;
	/// <summary>
	/// One set per fixed modifier type, all created in Awake, so indexing by any such type finds a
	/// set. A modifier with several types sits in several sets.
	/// </summary>
	private Dictionary<ModifierType, HashSet<IModifier>> fixedModifiersByType;
	/// <summary>
	/// Per temporal type, modifiers keyed by ModifierId; the same id can appear under several
	/// types, which is why UpdateTemporalModifiers tracks ticks by id.
	/// </summary>
	private Dictionary<ModifierType, Dictionary<ModifierId, ITemporalModifier>> temporalModifiersByType;
	/// <summary>
	/// Modifiers granted by items, grouped by item unique id and then by type; AddItemModifier
	/// creates entries on demand and RemoveItemModifiers drops an item's entry whole.
	/// </summary>
	public Dictionary<int, Dictionary<ModifierType, HashSet<IModifier>>> itemModifiersByItemUniqueIdAndType;
	public List<Spell> knownSpells;
	public HashSet<EntityFaction> factions;
	/// <summary>
	/// How many sources currently apply each status effect. Removal lowers a count to zero but
	/// keeps the key.
	/// </summary>
	protected Dictionary<StatusEffect.Id, int> currentAmountsOfStatusEffects;
	/// <summary>
	/// Only with this set does IsSummon hold, HPRegen decay the entity, and CheckSummonMasterStatus
	/// kill it when its summoner is gone.
	/// </summary>
	protected bool isRealSummon;
	/// <summary>
	/// Ids of this entity's summons, oldest first; created on the first AddSummon.
	/// </summary>
	protected Queue<int> summonedEntitiesIds;
	/// <summary>
	/// Callbacks run at the very start of ProcessDeath.
	/// </summary>
	public HashSet<Action> actionsOnEntityDeath;
	private bool isRessurecting;
	private Entity aboutToAttackTarget;
	protected bool continuePreparedBonus;
	/// <summary>
	/// Levels earned but not yet applied; CheckForLevelUps adds to it and LevelUps spends it.
	/// </summary>
	protected int numberOfLevelUpsPending;

	/// <summary>
	/// Writes call OnHPChange only when the value actually changes. Reading maxHitPoints and the
	/// summon decay in HPRegen write _hitPoints directly and do not call it.
	/// </summary>
	public int hitPoints {
		get {
			return _hitPoints;
		}		
		set {
			if (this._hitPoints != value) {
				_hitPoints = value;
				OnHPChange ();
			}
		}
	}

	/// <summary>
	/// Scratch collections for UpdateLoS, cleared at the start of each use so repeated calls
	/// allocate nothing new.
	/// </summary>
	private HashSet<Tile> losTilesToCheck = new HashSet<Tile>();
	private List<Tile> linePathForLoSCache = new List<Tile>();

	/// <summary>
	/// Scratch set for TickEntitySensedLossChance, cleared on each call.
	/// </summary>
	private HashSet<int> lostTrack = new HashSet<int>();

	/// <summary>
	/// Whether the body is currently rendered; CheckRenderState flips it only when the tile's
	/// visibility changes.
	/// </summary>
	private bool rendered = true;
	/// <summary>
	/// Scratch collections reused by CallOnTick, IsEnemy and UpdateTemporalModifiers; each is
	/// cleared before use.
	/// </summary>
	private HashSet<IHasTTL> itemsWithTTLToRemoveCache = new HashSet<IHasTTL>();
	private HashSet<EntityFaction> factionsIntersectionCache = new HashSet<EntityFaction>();
	private List<ITemporalModifier> toRemove = new List<ITemporalModifier>();

	/// <summary>
	/// Recomputed on every read. Additive bonuses from temporal and item ChangeMaxHPEffect
	/// modifiers come first; each temporal multiplicative modifier then adds its share of base plus
	/// the bonus so far; finally the sum is scaled by the constitution increase plus the fixed
	/// multiplier's excess over 1, plus an NPC template multiplier. Example: base 10, additive +2
	/// and one multiplicative 0.5 give 2 + round(0.5 * 12) = 8; with a total multiplier of 1.0 the
	/// result is 18.
	/// </summary>
	public int maxHitPoints {
		get {
			Dictionary<ModifierId, ITemporalModifier> tempMaxHpMods = temporalModifiersByType [TemporalModifierType.ChangeMaxHPEffect];
			int hpMod = ModifiersUtils.GetValueToAdd (this, tempMaxHpMods);

			//temp item mods.
			foreach (var entry in this.itemModifiersByItemUniqueIdAndType) {
				Dictionary<ModifierType, HashSet<IModifier>> modifiersByType = entry.Value;
				if (modifiersByType != null && modifiersByType.ContainsKey (TemporalModifierType.ChangeMaxHPEffect)) {
					foreach (IModifier mod in modifiersByType[TemporalModifierType.ChangeMaxHPEffect]) {
						hpMod += (mod as ChangeMaxHPEffect).GetModifierValue ();
					}
				}	
			}

			if (temporalModifiersByType.ContainsKey (TemporalModifierType.ChangeMaxHPMultiplicative)) {
				foreach (var entry in temporalModifiersByType[TemporalModifierType.ChangeMaxHPMultiplicative]) {
					ITemporalModifier mod = entry.Value;
					float mult = (mod as IChangeMaxHpMultiplicative).GetHPModifier ();
					// Uses the running hpMod, so a second multiplicative modifier also scales the
					// first one's gain.
					hpMod += Mathf.RoundToInt (mult * (_maxHitPoints + hpMod));
				}
			}
            
			HashSet<IModifier> tempChangeHPModifiers = fixedModifiersByType[FixedModifierType.ChangeMaxHPMultiplicative];
			// The fixed multiplier is folded in as its offset from 1, so it adds to the
			// constitution factor instead of multiplying it; a fixed value of 1.2 adds 0.2.
			float multiplierFix = Formulas.ConstitutionHitPointsIncrease (GetCurrentAttributes ()) + (ModifiersUtils.GetValueToMultiply (this, tempChangeHPModifiers) - 1f);
			if (this is NPC)
				multiplierFix += (this as NPC).GetTemplate ().baseHPMultiplier;

			int finalHp =  Mathf.RoundToInt ((this._maxHitPoints + hpMod) * multiplierFix);
			// Side effect of reading: current hit points are clamped to the new maximum here,
			// bypassing the hitPoints setter and OnHPChange.
			this._hitPoints = Mathf.Min (finalHp, this._hitPoints);
			return finalHp;

		}
		// Sets only the base; later reads still apply every modifier.
		set {
			_maxHitPoints = value;
		}
	}
		
	/// <summary>
	/// Same additive-then-multiplicative scheme as maxHitPoints, but only fixed multipliers apply
	/// and current mana is not clamped. Example: base 5, item bonus +3 and a multiplier of 1.25
	/// give round(8 * 1.25) = 10.
	/// </summary>
	public int maxMana {
		get {
			Dictionary<ModifierId, ITemporalModifier> tempMaxMpMods = temporalModifiersByType [TemporalModifierType.ChangeMaxMPEffect];
			int mpMod = ModifiersUtils.GetValueToAdd (this, tempMaxMpMods);

			//temp item mods.
			foreach (var entry in this.itemModifiersByItemUniqueIdAndType) {
				Dictionary<ModifierType, HashSet<IModifier>> modifiersByType = entry.Value;
				if (modifiersByType != null && modifiersByType.ContainsKey (TemporalModifierType.ChangeMaxMPEffect)) {
					foreach (IModifier mod in modifiersByType[TemporalModifierType.ChangeMaxMPEffect]) {
						mpMod += (mod as ChangeMaxMPEffect).GetModifierValue ();
					}
				}	
			}

			float mpModMult = ModifiersUtils.GetValueToMultiply (this, this.GetFixedModifiers (FixedModifierType.ChangeMaxManaMultiplicative));

			return Mathf.RoundToInt ((this._maxMana + mpMod) * mpModMult);
		}
		set {
			_maxMana = value;
		}
	}

	/// <summary>
	/// Changes the base maximum directly and leaves current mana as it is; players see a floating
	/// number only for losses.
	/// </summary>
	public void PermanentlyChangeMaxMana(int amount) {
		if (amount < 0 && this is Player) {
			uiDynamicWorldTextGroup.GenericInformValue (amount + SmartLocalization.LanguageManager.Instance.GetTextValue (TranslateUtils.I18N_MANA_RIPPED_ENDING), Color.cyan);
		}

		this._maxMana += amount;
	}
		
	public int GetSustainedArcaneThreadsUsed() {
		return sustainedArcaneThreadsUsed;
	}

	protected int arcaneThreadsCohesionRecoverRate {
		get {
			return _arcaneThreadsCohesionRecoverRate;
		}
		set {
			_arcaneThreadsCohesionRecoverRate = value;
		}
	}

	/// <summary>
	/// Base plus additive fixed thread-strength modifiers; the setter writes only the base.
	/// </summary>
	public int maxArcaneThreads {
		get {
			
			HashSet<IModifier> arcaneStrengthMods =  GetFixedModifiers (FixedModifierType.ChangeMaxArcaneThreadStrength);
			int arcaneStrengthMod = ModifiersUtils.GetValueToAdd (this, arcaneStrengthMods);
            
			return this._maxArcaneThreads + arcaneStrengthMod;
		}
		set {
			_maxArcaneThreads = value;
		}
	}

	/// <summary>
	/// The running total lowers the regeneration cap; callers remove the same amount when a
	/// sustained effect ends.
	/// </summary>
	public void AddSustainedArcaneThreadsUsed (int sustainedArcaneThreadsUsed) {
		this.sustainedArcaneThreadsUsed += sustainedArcaneThreadsUsed;
	}

	public void RemoveSustainedArcaneStrengthUsed (int sustainedArcaneThreadsUsed) {
		this.sustainedArcaneThreadsUsed -= sustainedArcaneThreadsUsed;
	}

	public int GetArcaneThreadsAmount() {
		return arcaneThreads;
	}

	public void SetArcaneThreadsAmount (int amount) {
		arcaneThreads = amount;
	}

	/// <summary>
	/// Spending sets a two-tick pause: the next two calls to TickArcaneThreadStrenghtRecover only
	/// count down, and regeneration resumes on the third.
	/// </summary>
	public void UseArcaneThreads(int amount) {
		arcaneThreads -= amount;
		recentlyUsedArcaneThread = 2;
	}

	/// <summary>
	/// Called from AfterActionTick. Regeneration is capped at maxArcaneThreads minus sustained
	/// threads; because of Mathf.Min, a value already above that cap is pulled down to it. Example:
	/// max 10, sustained 3, current 5 and rate 4 give min(9, 7) = 7.
	/// </summary>
	protected void TickArcaneThreadStrenghtRecover() {

		if (recentlyUsedArcaneThread > 0) {
			recentlyUsedArcaneThread--;
		} else {		
			this.arcaneThreads = Mathf.Min (this.arcaneThreads + GetArcaneThreadRecoverRate (), maxArcaneThreads - sustainedArcaneThreadsUsed);
		}           
	}

	/// <summary>
	/// The entity's own base rate plus additive fixed regeneration modifiers.
	/// </summary>
	public int GetArcaneThreadRecoverRate() {
		HashSet<IModifier> arcStrengthRecovModifiers = GetFixedModifiers(FixedModifierType.ChangeArcaneThreadRegeneration);
		int arcaneThreadRecoveryFromItems = ModifiersUtils.GetValueToAdd (this, arcStrengthRecovModifiers);

		return this.arcaneThreadsCohesionRecoverRate + arcaneThreadRecoveryFromItems;
	}

	public float GetThreat() {
		return Mathf.Max (threat, 0);
	}

	public void AddThreat(float amount) {
		threat += amount;
	}

	/// <summary>
	/// Threat above 0.01 decays by 15% per tick; at or below that it falls by 0.01, and it never
	/// goes under zero. Example: 10 becomes 8.5, then 7.225.
	/// </summary>
	public void TickThreat() {
		float coolDown = 0.01f;

		if (threat > 0.01f) {
			coolDown = threat * 0.15f;
		}

		threat = Mathf.Max (0f, threat - coolDown);
	}

	/// <summary>
	/// Returns null for an unknown key, which looks the same as a stored null.
	/// </summary>
	public object GetCustomValue(string key) {
		if (this.customValues.ContainsKey(key)) {
			return this.customValues [key];
		}

		return null;
	}

	public void SetCustomValue(string key, object value) {
		if (this.customValues.ContainsKey(key)) {
			this.customValues [key] = value;
		} else {
			this.customValues.Add (key, value);
		}
	}

	public float GetMaxWeight() {
		return Formulas.GetMaxWeight (this, GetCurrentAttributes ());
	}

	public void EnqueueResult(ActionResult ar) {
		queuedActionResults.Enqueue (ar);
	}

	/// <summary>
	/// Queue.Dequeue throws on an empty queue, so callers check GetAmountOfActionResultsQueued
	/// first. After-action triggers such as losing stealth run here, when the result is consumed,
	/// and only for results that took an action.
	/// </summary>
	public ActionResult DequeueActionResult() {


		ActionResult ar = queuedActionResults.Dequeue ();

		if (ar.couldTakeAction) {
			DoAfterActionTriggers (ar);
		}

		return ar;
	}

	public int GetAmountOfActionResultsQueued() {
		return queuedActionResults.Count;
	}

	public void ClearActionResultsQueue() {
		queuedActionResults.Clear ();
	}

	/// <summary>
	/// The first counter stored for a key becomes the tracked instance with its count reset to 1;
	/// later calls with that key only raise the stored instance's count and do not keep the one
	/// passed in. Example: adding two counters with key k leaves one entry with count 2.
	/// </summary>
	public void AddCounter(Counter counter) {
		if (this.countersByKey.ContainsKey (counter.key)) {
			this.countersByKey [counter.key].count++;
		} else {
			counter.count = 1;
			this.countersByKey.Add (counter.key, counter);
		}
	}

	/// <summary>
	/// Decrements, and drops the key when the count would reach zero; unknown keys are ignored.
	/// </summary>
	public void RemoveCounter(Counter counter) {
		if (this.countersByKey.ContainsKey (counter.key)) {
			if (this.countersByKey [counter.key].count <= 1) {
				this.countersByKey.Remove (counter.key);
			} else {
				this.countersByKey [counter.key].count--;
			}
		}
	}

	public int GetCounterCount(string key) {
		if (this.countersByKey.ContainsKey (key)) {
			return this.countersByKey [key].count;
		}

		return 0;
	}

	/// <summary>
	/// Virtual hook run on dequeue; the base only removes stealth when the action's source breaks
	/// it and the entity is invisible. Invisibility modifiers stay, since RemoveStealth removes
	/// stealth alone.
	/// </summary>
	protected virtual void DoAfterActionTriggers(ActionResult ar) {
		if (ar.source != null) {

			if (ar.source.BreaksStealth () && this.IsInvisible()) {
				this.RemoveStealth();
			}
		}
	}

	/// <summary>
	/// Mages and druids always count as spell users; other classes need at least one known spell.
	/// </summary>
	public bool CanUseSpells() {
		return entityClass == EntityClass.Mage || entityClass == EntityClass.Druid || this.knownSpells.Count > 0;
	}

	public void AddStatusEffect(StatusEffect.Id statusEffectId) {
		AddStatusEffect (statusEffectId, false);
	}

	/// <summary>
	/// A size above 1 marks an entity that occupies several tiles.
	/// </summary>
	public bool IsMassive() {
		return GetSize () > 1;
	}

	/// <summary>
	/// Massive entities cannot be repositioned this way: the call fails, and a living one shows a
	/// message.
	/// </summary>
	public bool ChangePositionTo(Tile targetTile) {
		if (!IsMassive ())
			return ChangePositionTo (targetTile, false);
		else {
			if (!IsDead ())
				uiDynamicWorldTextGroup.GenericInform (TranslateUtils.I18N_TARGET_IS_MASSIVE);

			return false;
		}
	}

	/// <summary>
	/// FillFromJson restores saved spells through this overload.
	/// </summary>
	protected void AddSpell(Spell spell) {
		Spell originalSpell = knownSpells.Find((Spell s) => s.GetTemplate().GetId() == spell.GetTemplate().GetId());

		// An existing spell keeps the higher of the two levels and takes the new action-bar slots
		// and the id the bars map it by.
		if (originalSpell != null) {
			originalSpell.SetLevel (Mathf.Max (spell.GetSpellLevel (), originalSpell.GetSpellLevel ()));
			originalSpell.SetActionBarSlotsUsed(spell.GetActionBarSlotsUsed());
			originalSpell.SetUsableMappedId(spell.GetUsableMappedId());
		} else {
			knownSpells.Add (spell);
		}

	}

	public void AddSpell(SpellTemplate spellTemplate, int spellLevel = 1) {
		this.AddSpell (spellTemplate.GetId (), spellLevel);
	}

	/// <summary>
	/// Adding a known spell never lowers its level: the higher of the two is kept.
	/// </summary>
	public void AddSpell(SpellTemplate.Id spellId, int spellLevel) {
		Spell originalSpell = knownSpells.Find((Spell s) => s.GetTemplate().GetId() == spellId);

		if (originalSpell != null) {
			originalSpell.SetLevel (Mathf.Max (spellLevel, originalSpell.GetSpellLevel ()));
		} else {
			knownSpells.Add (new Spell (spellId).SetLevel (spellLevel));
		}
	}

	/// <summary>
	/// Raises a known spell by exactly one level or learns it at level 1, and returns the spell so
	/// callers can read the new level.
	/// </summary>
	public Spell UpgrateOrAddSpell (SpellTemplate.Id spellId) {
		Spell originalSpell = knownSpells.Find((Spell s) => s.GetTemplate().GetId() == spellId);

		if (originalSpell != null) {
			originalSpell.SetLevel (originalSpell.GetSpellLevel () + 1);
		} else {
			originalSpell = new Spell (spellId).SetLevel (1);
			knownSpells.Add (originalSpell);
		}

		return originalSpell;
	}

	public bool KnowsSpell (SpellTemplate.Id spellId) {
		return knownSpells.Find((Spell s) => s.GetTemplate().GetId() == spellId) != null;
	}

	public int GetSpellLevelFor (SpellTemplate.Id id) {
		Spell spell = knownSpells.Find((Spell s) => s.GetTemplate().GetId() == id);

		if (spell == null)
			return 0;

		return spell.GetSpellLevel ();

	}

	/// <summary>
	/// limitedToOne pins the count at 1 instead of stacking; the weight status code uses it so each
	/// weight status stays single.
	/// </summary>
	public void AddStatusEffect(StatusEffect.Id statusEffectId, bool limitedToOne) {
		if (this.currentAmountsOfStatusEffects.ContainsKey (statusEffectId)) {
			if (limitedToOne) {
				this.currentAmountsOfStatusEffects [statusEffectId] = 1;
			} else {
				this.currentAmountsOfStatusEffects [statusEffectId]++;
			}
		} else {
			this.currentAmountsOfStatusEffects.Add (statusEffectId, 1);
		}
	}


	public void RemoveStatusEffect(StatusEffect.Id statusEffectId) {
		RemoveStatusEffect(statusEffectId, false);
	}

	public bool IsUsingOneHandedWeapon() {
		return this.currentlyEquiped.IsOneHandedWeapon ();
	}

	/// <summary>
	/// Encumbered wins over Lightweighted when both keys exist; a key left at count zero still
	/// counts here.
	/// </summary>
	protected StatusEffect.Id GetWeightStatusEffectShown() {
		if (this.currentAmountsOfStatusEffects.ContainsKey (StatusEffect.Id.Encumbered))
			return StatusEffect.Id.Encumbered;
		else if (this.currentAmountsOfStatusEffects.ContainsKey (StatusEffect.Id.Lightweighted))
			return StatusEffect.Id.Lightweighted;

		return StatusEffect.Id.WeightNormal;
	}

	/// <summary>
	/// Ignores absent or already-zero effects, so counts never go negative; limitedToOne clears the
	/// count in one step. The key itself is kept.
	/// </summary>
	protected void RemoveStatusEffect(StatusEffect.Id statusEffectId, bool limitedToOne) {

		if (!this.currentAmountsOfStatusEffects.ContainsKey (statusEffectId) || this.currentAmountsOfStatusEffects [statusEffectId] <= 0) {
			return;
		}

		if (limitedToOne) {
			this.currentAmountsOfStatusEffects [statusEffectId] = 0;
		} else {
			this.currentAmountsOfStatusEffects [statusEffectId]--;
		}

	}

	public int GetUniqueId() {
		return uniqueId;
	}

	public int GetSummonerId () {
		return this.summonerUniqueId;
	}

	/// <summary>
	/// Records the summoner and copies its spell power influence at this moment. With
	/// countForSummonerPool the summoner counts this entity against its summon limit, which may
	/// kill its oldest summon. Object-tier entities skip the body handler's summon marking, which
	/// is told whether the player sees this entity as an enemy; camouflaged bodies are revealed at
	/// once.
	/// </summary>
	public void SetSummoned (int summonerUniqueId, bool isRealSummon, bool countForSummonerPool = false) {
		this.summonerUniqueId = summonerUniqueId;
		this.isRealSummon = isRealSummon;

		Entity summoner = GameManager.instance.TryToGetEntity (summonerUniqueId);

		if (summoner != null) {
			this.summonerSpellPowerInfluence = Formulas.GetSpellPowerInfluence (summoner);

			if (countForSummonerPool)
				summoner.AddSummon (uniqueId);
		}

		if (entityTier.id != EntityTier.Id.Object)
			bodyHandler.SetAsSummon (GameManager.instance.player.IsEnemy (this));

		if (bodyHandler as CamouflagedBodyRenderer != null) {
			(bodyHandler as CamouflagedBodyRenderer).DeCamouflage (0f);
		}
	}

	/// <summary>
	/// Prunes the queue while counting: each id is dequeued once and re-enqueued only if the summon
	/// still exists and is alive, so order is kept and stale ids vanish. Example: ids 4, 7, 9 with
	/// 7 dead leave 4, 9 and return 2.
	/// </summary>
	public int GetAmountOfCurrentSummons() {
		if (summonedEntitiesIds == null)
			return 0;

		for (int i = summonedEntitiesIds.Count; i-- > 0;) {
			int summonUniqueId = summonedEntitiesIds.Dequeue ();
			Entity summonedEntety = GameManager.instance.TryToGetEntity (summonUniqueId);

			if (summonedEntety != null && !summonedEntety.IsDead()) {
				summonedEntitiesIds.Enqueue (summonUniqueId);
			}

		}

		return this.summonedEntitiesIds.Count;
	}

	/// <summary>
	/// Evicts the oldest summons first, force-killing each one still present without dropping
	/// items, until there is room under Formulas.GetMaxSummonsAtAnyGivenTime; ids whose entity is
	/// already gone are simply discarded.
	/// </summary>
	protected void AddSummon (int summonId) {
		if (summonedEntitiesIds == null) {
			summonedEntitiesIds = new Queue<int> ();
		}

		//reduce summon tentative.

		while (summonedEntitiesIds.Count >= Formulas.GetMaxSummonsAtAnyGivenTime (this)) {
			int oldSummonId = summonedEntitiesIds.Dequeue ();
			Entity oldSummon = GameManager.instance.TryToGetEntity (oldSummonId);		
			if (oldSummon != null) {
				oldSummon.ForceKill (null, false, true);
			}		
		}

		//add new summon Id
		summonedEntitiesIds.Enqueue (summonId);

	}
		

	/// <summary>
	/// Players show their own stored name; other entities look up the localisation key built from
	/// the prefix and entityName.
	/// </summary>
	public string GetTranslatedName() {

		if (this is Player) {
			return entityName;
		}

		return  SmartLocalization.LanguageManager.Instance.GetTextValue (Entity.I18N_ENTITY_NAME_PREFIX + entityName);
	}

	public virtual bool HasUniqueName() {
		return true;
	}

	/// <summary>
	/// Never replaces an existing talent; for the player a newly added one is also placed on a free
	/// action-bar slot.
	/// </summary>
	public void AddActiveTalentIfNotAlreadyThere(TalentRepository.TalentId talentId, Talent talent) {
		if (!currentActiveTalents.ContainsKey (talentId)) {
			currentActiveTalents.Add (talentId, talent);
			if (this is Player) {
				GameManager.instance.GetCurrentlyActiveActionBar ().MapToFreeSlot (talent as ActiveTalent);
			}
		}
	}

	/// <summary>
	/// Keeps the entity scheduler from running this entity for the given number of seconds, locking
	/// now and unlocking when the coroutine resumes.
	/// </summary>
	public void LockSheduling(float time){
		this.StartCoroutine (LockAShedulingCorutine (time));
	}

	private System.Collections.IEnumerator LockAShedulingCorutine(float time) {
		GameManager.instance.entityScheduler.LockShedulling (this.uniqueId);
		yield return new WaitForSeconds (time);
		GameManager.instance.entityScheduler.UnlockShedulling (this.uniqueId);
	}


	/// <summary>
	/// Rebuilds the shared currentAttributes on each call in a fixed order: fixed attributes, fixed
	/// additive changes, fixed percentage effects, item additive changes, item percentage effects,
	/// temporal buffs, then weight and hunger effects, the healthiness multiplier, temporal
	/// percentage effects, the staff's spell power factor and the freeze and net agility factors.
	/// Moving a step changes results, because each percentage step only sees what was added before
	/// it.
	/// </summary>
	public Attributes GetCurrentAttributes() {
		currentAttributes.ClearValues ();
        
		currentAttributes.Add (this.fixedAttributes); //fixed attributes are the prime ones. We assume const to be used as read only in from now on.

		Dictionary<ModifierId, ITemporalModifier> tempAttModsH = temporalModifiersByType [TemporalModifierType.ChangeAttributesEffect];
		// Computed now but added only after the item percentage step, so item percentages do not
		// scale temporal buffs.
		Attributes tempAttributesMods = ModifiersUtils.GetAttributesChanges (tempAttModsH);

		HashSet<IModifier> tempAttModsArmor = fixedModifiersByType[FixedModifierType.AttributesModifier];
		Attributes tempAttributesModsArmor = ModifiersUtils.GetAttributesChanges (tempAttModsArmor);

		currentAttributes.AddAndRelease (tempAttributesModsArmor);

		tempAttModsArmor = fixedModifiersByType[FixedModifierType.ChangeAttributesModEffect]; 
		foreach (IModifier att in tempAttModsArmor) {
			if (att is IChangeAttributes)
				(att as IChangeAttributes).ApplyEffect (currentAttributes, this);
		}
        
		// A fresh pooled instance that sums every item's additive change before one combined add.
		Attributes attModsItem = Attributes.PoolAttributes();

		//temp item mods.
		foreach(var entry in this.itemModifiersByItemUniqueIdAndType) {
			Dictionary<ModifierType, HashSet<IModifier>> modifiersByType = entry.Value;
			if (modifiersByType != null && modifiersByType.ContainsKey (TemporalModifierType.ChangeAttributesEffect)) {
				foreach (IModifier mod in modifiersByType[TemporalModifierType.ChangeAttributesEffect]) {
					if (mod is ChangeAttributesEffect) {
						attModsItem.AddAndRelease ((mod as ChangeAttributesEffect).GetModifierValue ());
					}
				}
			}	
		}

		currentAttributes.AddAndRelease (attModsItem);

		//item % mods.
		foreach(var entry in this.itemModifiersByItemUniqueIdAndType) {
			Dictionary<ModifierType, HashSet<IModifier>> modifiersByType = entry.Value;
			if (modifiersByType != null && modifiersByType.ContainsKey (TemporalModifierType.ChangeAttributesModEffect)) {
				foreach (IModifier mod in modifiersByType[TemporalModifierType.ChangeAttributesModEffect]) {
					if (mod is ChangeAttributesMultiplicativeEffect) {
						(mod as ChangeAttributesMultiplicativeEffect).ApplyEffect (currentAttributes);
					}
				}
			}	
		}

		//temporal buffs.
		currentAttributes.AddAndRelease (tempAttributesMods);

		// The hunger level is read here but applied after the weight step.
		Metabolism.HungerLevel currentHungerLevel = this.race.metabolism.GetCurrentHungryLevel (this.GetCurrentFoodLevel ());

		Formulas.WeightEffectOnAttributes (this.GetCurrentWeight (),this, currentAttributes);
		this.race.metabolism.AffectAttributes (currentAttributes, currentHungerLevel);

		//healthiness bonus
		float healthinessPercentageAttributeBonus = HealthinessLevel.GetAttributesModifier(HealthinessLevel.GetCurrentHealthinessLevel (this.GetCurrentHealthinessAmount ()), this.entityClass);
		currentAttributes.MultiplyBy (healthinessPercentageAttributeBonus);

		//frost attribute decrease
		if (HasTemporalModifier (TemporalModifierType.ChangeAttributesModEffect)) {
			Dictionary<ModifierId, ITemporalModifier> modsTmp = GetTemporalModifiersByType (TemporalModifierType.ChangeAttributesModEffect);
			foreach (ITemporalModifier tempMod in modsTmp.Values) {

				if (tempMod is TemporaryChangeAttributesModEffect) {
					(tempMod as TemporaryChangeAttributesModEffect).ApplyEffect (currentAttributes);
				}
			}
		}

		// Only spell power is scaled by the equipped staff, then rounded.
		if (this.currentlyEquiped.HasStaffEquiped ()) {
			float spellPowerModifier = this.currentlyEquiped.GetStaffAttackingItem ().GetSpellPowerMultModifier ();
			currentAttributes.spellPower = Mathf.RoundToInt (spellPowerModifier * currentAttributes.spellPower);
		}

		// Freeze and net each scale agility and round, one after the other when both apply.
		// Example: agility 20 with a freeze factor of 0.5 becomes 10.
		ITemporalModifier freezedModifier = this.GetTemporalModifier (TemporalModifierType.Freezed, ModifierId.FreezedModifier);
		if (freezedModifier != null) {
			float freezeAgiModifier = (freezedModifier as FreezeEffect).GetFreezeAgilityChange();
			currentAttributes.agility = Mathf.RoundToInt (freezeAgiModifier * currentAttributes.agility);
		}

		ITemporalModifier nettedModifier = this.GetTemporalModifier (TemporalModifierType.Netted, ModifierId.ShadowNetted);
		if (nettedModifier != null) {
			float nettedAgiModifier = (nettedModifier as ShadowNetEffect).GetNettedAgilityChange ();
			currentAttributes.agility = Mathf.RoundToInt (nettedAgiModifier * currentAttributes.agility);
		}

		// Returns the shared instance, not a copy.
		return currentAttributes;
	}

    /// <summary>
    /// Gathers immunities from temporal, fixed and item modifiers into one set, then tests
    /// membership.
    /// </summary>
    public bool IsImmuneTo(DamageType.Id damageType) {
		HashSet<DamageType.Id> immunities = new HashSet<DamageType.Id>();

		//temporal effects immunity bonuses
		Dictionary<ModifierId, ITemporalModifier> tempImmuToDmg = this.temporalModifiersByType [TemporalModifierType.ImmuneToDamageType];
		foreach (DamageType.Id imm in ModifiersUtils.GetImmunities(this, tempImmuToDmg.Values)) {
			immunities.Add (imm);
		}

		//fixed immunity bonuses
		HashSet<IModifier> tempFixedImmuToDmg = this.fixedModifiersByType [FixedModifierType.ImmuneToDamageType];
		foreach (DamageType.Id imm in ModifiersUtils.GetImmunities(this, tempFixedImmuToDmg)) {
			immunities.Add (imm);
		}
		 
		//item bonuses
		foreach(Dictionary<ModifierType, HashSet<IModifier>> modifiersByType in this.itemModifiersByItemUniqueIdAndType.Values) {
			if (modifiersByType.ContainsKey (TemporalModifierType.ImmuneToDamageType)) {
				foreach (DamageType.Id imm in ModifiersUtils.GetImmunities(this, modifiersByType[TemporalModifierType.ImmuneToDamageType])) {
					immunities.Add (imm);
				}
			}	
		}

		//test
		if (immunities.Contains (damageType)) {
			return true;
		}

		return false;
	}



	/// <summary>
	/// Returns the change actually applied; the base applies all of it, overrides may return
	/// another value, and ChangeEnergyAndInform displays whatever is returned.
	/// </summary>
	public virtual int ChangeEnergyBy(int amount) {
		this.energy += amount;
		return amount;
	}

	public void ChangeEnergyTo(int amount) {
		this.energy = amount;
	}

	public void ChangeEnergyAndInform(int energyChange) {
		energyChange = ChangeEnergyBy (energyChange);
		uiDynamicWorldTextGroup.InformEnergyChange (energyChange);
	}

	/// <summary>
	/// The actor attacks this entity with the Kick weapon alone at normal damage and without
	/// animation, and the actor's action result is enqueued.
	/// </summary>
	public void GetKickedBy(Entity actor) {

		List<Weapon> kickWeapons = new List<Weapon> ();
		kickWeapons.Add ((Weapon)ItemRepository.Kick);
		actor.MeleeAttack (this, 1f, false, false, kickWeapons);
	}

	/// <summary>
	/// Damages this entity, the kicker, for kicking an obstruction; the damage is Physical with
	/// NOT_PHYSICAL as its physical subtype.
	/// </summary>
	public void KicksObstruction(Entity source) {
		ReduceHitPoints (source, DamageType.Physical, Formulas.GetKickObstructionDamage (this), 0, false, WeaponType.DamageType.NOT_PHYSICAL);
	}

	public void KicksObstruction() {
		KicksObstruction (null);
	}

	/// <summary>
	/// One roll against Formulas.GetChanceToFallWhenKickingTheAir decides between falling and a
	/// plain message.
	/// </summary>
	public void KickInTheAir() {
		float random = UnityEngine.Random.value;
		if (random < Formulas.GetChanceToFallWhenKickingTheAir (this)) {
			FallToTheFloor();
		} else {
			this.uiDynamicWorldTextGroup.GenericInform(I18N_KICKED_IN_THE_AIR);
		}
	}
    
	public void FallToTheFloor() {
		FallToTheFloor (null);
	}

	/// <summary>
	/// Always costs energy and shows a message; a second roll may add blunt physical damage
	/// credited to actor, which may be null.
	/// </summary>
	public void FallToTheFloor(Entity actor) {
		int energy = -Formulas.FallToTheFloorEnergyLoss();
		uiDynamicWorldTextGroup.GenericInform(I18N_FELT_TO_THE_FLOOR);
		ChangeEnergyAndInform(energy);

		//fix falldamage
		if (UnityEngine.Random.value< Formulas.GetChanceToGetFallDamage(this))
			this.ReduceHitPoints(actor, DamageType.Physical, Formulas.GetFallToFloorDamage(this), 0, false, WeaponType.DamageType.BLUNT);
	}

	/// <summary>
	/// Creates the collections the other methods assume are non-null and registers for game ticks.
	/// The modifier maps get one empty entry per type listed by FixedModifierType and
	/// TemporalModifierType, so indexer lookups for those types never miss; item modifiers start
	/// empty and fill per item.
	/// </summary>
	protected override void Awake() {
		base.Awake ();
		customValues = new Dictionary<string, object> ();
		this.countersByKey = new Dictionary<string, Counter> ();

		queuedActionResults = new Queue<ActionResult> ();

		knownSpells = new List<Spell> ();
		enemiesInView = new List<Entity> ();
		sensedEntityIds = new HashSet<int> ();
		canView = new HashSet<Tile> ();
		entitiesInView = new HashSet<Entity> ();
		xpManager = GameManager.instance.xpManager;
		currentAmountsOfStatusEffects = new Dictionary<StatusEffect.Id, int>(new StatusEffect.IdEnumComparer());
		factions = new HashSet<EntityFaction> ();
		items = new Dictionary<Item, Dictionary<int, Item>> ();
		this.itemsWithTTL = new HashSet<IHasTTL> ();
		// Undone by RemoveCallOnTick in OnDestroy.
		GameManager.instance.AddCallOnTick (this);
		this.gold = 0;

		currentPasiveTalents = new List<Talent> ();
		currentActiveTalents = new Dictionary<TalentRepository.TalentId, Talent> (new TalentRepository.TalentIdEnumComparer ());

		//modifiers
		fixedModifiersByType = new Dictionary<ModifierType, HashSet<IModifier>>();
		foreach (ModifierType modType in FixedModifierType.GetModifierTypes()) {
			fixedModifiersByType.Add (modType, new HashSet<IModifier> ());
		}

		temporalModifiersByType = new Dictionary<ModifierType, Dictionary<ModifierId, ITemporalModifier>>();
		foreach (ModifierType modType in TemporalModifierType.GetModifierTypes()) {
			temporalModifiersByType.Add (modType, new Dictionary<ModifierId, ITemporalModifier> (new BaseModifier.ModifierIdEnumComparer ()));
		}

		itemModifiersByItemUniqueIdAndType = new Dictionary<int, Dictionary<ModifierType, HashSet<IModifier>>> ();

		// In editor mode the floating combat text is hidden.
		if (GameManager.instance.inEditorMode) {
			this.uiDynamicWorldTextGroup.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Registers the modifier under every type it reports for the given item, creating maps on
	/// demand; the sets ignore a second add of the same modifier.
	/// </summary>
	public void AddItemModifier(int itemUniqueId, IModifier modifier) {

		if (!itemModifiersByItemUniqueIdAndType.ContainsKey (itemUniqueId)) {
			itemModifiersByItemUniqueIdAndType.Add (itemUniqueId, new Dictionary<ModifierType, HashSet<IModifier>> ());
		}

		foreach (ModifierType modType in modifier.GetModifierTypes()) {
			if (!itemModifiersByItemUniqueIdAndType [itemUniqueId].ContainsKey (modType)) {
				itemModifiersByItemUniqueIdAndType [itemUniqueId].Add (modType, new HashSet<IModifier> ());
			}

			itemModifiersByItemUniqueIdAndType[itemUniqueId][modType].Add (modifier);
		}
	}

	/// <summary>
	/// Removes every modifier of that item at once, whatever its types.
	/// </summary>
	public void RemoveItemModifiers(int itemUniqueId) {
		if (itemModifiersByItemUniqueIdAndType.ContainsKey (itemUniqueId)) {
			itemModifiersByItemUniqueIdAndType.Remove (itemUniqueId);
		}
	}

	public UnityEngine.SpriteRenderer GetRenderer () {
		return bodyHandler.bodyRenderer;
	}

	/// <summary>
	/// Positive when hit points dropped since the snapshot taken in Start and at each
	/// AfterActionTick. Example: 12 then 9 gives 3.
	/// </summary>
	public int HitPointChangeBetweenTick() {
		return (this.previusTickHitPoints - this.hitPoints);
	}

	/// <summary>
	/// Adds the change, then clamps to the current maximum; there is no lower clamp, so hit points
	/// can go negative. Returns whether the entity is now dead.
	/// </summary>
	protected virtual bool ChangeHitPoints(int amount) {
		
		hitPoints += amount;
		hitPoints = Mathf.Min (maxHitPoints, hitPoints);

		return IsDead ();
	}

	/// <summary>
	/// Setting -1 makes later ReduceHitPoints calls return at once as already dead; full death
	/// handling then runs with the given drop and shatter choices.
	/// </summary>
	public virtual void ForceKill(Entity perpetrator, bool dropItems, bool shatter) {
		hitPoints = -1;
		ProcessDeath (perpetrator, dropItems, shatter);
	}

	/// <summary>
	/// Default death drops items and shatters.
	/// </summary>
	protected virtual void ProcessDeath(Entity perpetrator) {
		ProcessDeath (perpetrator, true, true);
	}

	/// <summary>
	/// Overridable so subclasses can change how XP reaches the killer.
	/// </summary>
	protected virtual void GiveXpToPerpetrator(Entity perpetrator, int xpAmount) {
		perpetrator.IncreaseXP (xpAmount);
	}

	/// <summary>
	/// Runs death callbacks first, then rewards, items and body removal. After XP and the kill
	/// record, items drop, one gold coin item per GiveGoldOnDeath modifier lands on the tile, the
	/// movement animation is marked finished, and the body goes through a special destruction
	/// effect, a shatter or an unrender.
	/// </summary>
	protected virtual void ProcessDeath(Entity perpetrator, bool dropItems, bool shatter) {

		if (actionsOnEntityDeath != null) {
			foreach (Action action in actionsOnEntityDeath) {
				action ();
			}
		}

		if (perpetrator != null) {

			//XP
			if (summonerUniqueId < Entity.NO_ENTITY_ID && !isRealSummon) {

				// XP is only given when this entity never had a summoner assigned and is not a
				// real summon. A killer that has a summoner id earns nothing itself: its summoner,
				// if it still exists, gets XP scaled by SUMMON_KILL_MODIFIER. Any other killer
				// gets full XP, and a player also gets soul points.
				if (perpetrator.summonerUniqueId >= Entity.NO_ENTITY_ID) {
					
					Entity perpetratorSummoner = GameManager.instance.TryToGetEntity (perpetrator.summonerUniqueId); 
					if ( perpetratorSummoner != null) {
						GiveXpToPerpetrator (perpetratorSummoner, Mathf.RoundToInt (GameManager.instance.xpManager.GetXPValue(perpetratorSummoner, this) * XPManager.SUMMON_KILL_MODIFIER));
					}
				} else {
					GiveXpToPerpetrator (perpetrator, GameManager.instance.xpManager.GetXPValue(perpetrator, this));
					if (perpetrator is Player)
						(perpetrator as Player).AddSoulPoints (GameManager.instance.soulEssenceManager.GetSoulPointsPerKill (this));
				}	
			}

			//kill achievement
			if (perpetrator is Player && this is NPC) {
				GameManager.instance.currentGameInfo.AddPlayerKill ((this as NPC).GetTemplate ().npcTemplateId);
			}

		}

		if (dropItems)
			DropAllItems ();

		var tempModsKV = temporalModifiersByType [TemporalModifierType.GiveGoldOnDeath];
		// One coin item per modifier present on the entity.
		foreach (ITemporalModifier mod in tempModsKV.Values) {
			Coins gold = GameManager.instance.ig.CreateNewCopy (ItemRepository.GoldCoins) as Coins;
			tile.AddItem (gold);

		}

		GameManager.instance.MovementAnimationFinished (this.GetUniqueId());

		HashSet<IModifier> killMods = GetFixedModifiers(FixedModifierType.SpecialDestructionEffect);
		// Special destruction effects take the place of the shatter; players shatter with
		// different parameters from other entities.
		if (killMods.Count > 0) {
			foreach (IModifier mod in killMods) {
				(mod as DoDestructionEffect).OnDestroyEffect (this);
			}
		} else if (shatter){
			if (this is Player) {
				GameManager.instance.fxManager.shatterManager.Shatter (bodyHandler.bodyRenderer.gameObject, 1.5f, 2);
			} else {
				GameManager.instance.fxManager.shatterManager.Shatter (bodyHandler.bodyRenderer.gameObject, 0.5f);
			}
		} else {
			this.bodyHandler.UnRender ();
		}

	}

	/// <summary>
	/// Callbacks are held in a set, so adding the same delegate twice runs it only once.
	/// </summary>
	public void TriggerOnEntityDeath(Action action) {
		if (this.actionsOnEntityDeath == null) {
			this.actionsOnEntityDeath = new HashSet<Action> ();
		}

		this.actionsOnEntityDeath.Add (action);
	}

	/// <summary>
	/// An entity without a tile is never invisible; otherwise any invisibility or stealth modifier
	/// counts.
	/// </summary>
	public bool IsInvisible() {
		if (tile == null) {
			return false;
		}
		if (HasTemporalModifier(TemporalModifierType.Invisibility)) {
			return true;
		}
		if (HasTemporalModifier(TemporalModifierType.Stealth)) {
			return true;
		}

		return false;
	}
		
	/// <summary>
	/// Removes both effects through their status effects, so End runs on each; a positive cooldown
	/// is then set on every Stealth talent the entity has.
	/// </summary>
	public void RemoveStealthOrInvisibility(int coolDownToStealth) {
		this.RemoveTemporalModifiersByStatusEffect (StatusEffect.Id.Invisibility);
		this.RemoveTemporalModifiersByStatusEffect (StatusEffect.Id.Stealthed);

		if (this is Player) {
			(this as Player).CheckArmorMitigationStatusEffects ();
		}

		if (coolDownToStealth > 0) {
			List<Talent> talentsForEntity = this.GetEntityTalents();
			foreach (Talent talent in talentsForEntity) {
				if (talent is Stealth) {
					(talent as Stealth).SetCurrentCooldown (coolDownToStealth);
				}
			}
		}
	}

	public void RemoveStealthOrInvisibility() {
		this.RemoveStealthOrInvisibility(0);
	}

	/// <summary>
	/// Only stealth is removed; invisibility stays. Players then re-check their armor-based status
	/// effects.
	/// </summary>
	public void RemoveStealth()
	{
		this.RemoveTemporalModifiersByStatusEffect (StatusEffect.Id.Stealthed);

		if (this is Player) {
			(this as Player).CheckArmorMitigationStatusEffects ();
		}
	}

	/// <summary>
	/// First stage of damage intake: physical damage passes through each fixed physical reduction
	/// in turn, then the on-damage modifier chain. With informDamageShruggedOff set, a result of
	/// zero or less, or a modifier asking to hide the message, shows a shrugged-off message and
	/// returns 0.
	/// </summary>
	public int ProcessReduceDamageFromSourceType (Entity perpetrator, int damageDone, bool informDamageShruggedOff, DamageType damageType) {


		//ignore damage
		bool ignoreMessage = false;
		if (damageType == DamageType.Physical) {
			HashSet<IModifier> physicalDamageModifiers = GetFixedModifiers (FixedModifierType.PhysicalDamageReduction);

			foreach (IResistPhysicalDamage mod in physicalDamageModifiers) {
				damageDone = mod.GetFinalDamageDone (this, damageDone);
			}
		}

		float _realDamage = damageDone;
		_realDamage = GetDamageDoneWithOnDamageModifiers(perpetrator, _realDamage, damageType, out ignoreMessage);

		// A modifier that asks to hide the message also suppresses the shrugged-off text below.
		if (ignoreMessage) {
			informDamageShruggedOff = false;
		}

		damageDone = Mathf.RoundToInt (_realDamage);

		if (damageDone <= 0) {
			ignoreMessage = true;
		}

		if (informDamageShruggedOff) {
			if (ignoreMessage || damageDone <= 0) {
				uiDynamicWorldTextGroup.InformDamageShruggedOff (perpetrator);
				return 0;
			}
		}

		return damageDone;
	}

	/// <summary>
	/// Applies, in order, the attacker's temporal damage-dealt modifiers, this entity's resistance
	/// to the type, then this entity's temporal, fixed and item damage-received modifiers, and
	/// rounds. ignoreMessage ends true if any modifier set it. Example: 10 damage, an attacker
	/// modifier of x1.2 gives 12, and 25% resistance leaves 9.
	/// </summary>
	public float GetDamageDoneWithOnDamageModifiers(Entity perpetrator, float damageAsFloat, DamageType damageType, out bool ignoreMessage) {
		ignoreMessage = false;
		bool _ignoreMessage = false;

		//perepetrator buffs
		if (perpetrator != null) {
			var onDamageChangingPerpetrator = perpetrator.temporalModifiersByType [TemporalModifierType.ChangeDamageDealt];
			foreach (var mod in onDamageChangingPerpetrator.Values) {
				damageAsFloat = (mod as IChangeDamageDealtEffect).ChangeDamageDealt (this, perpetrator, damageAsFloat, damageType, out _ignoreMessage);
				if (_ignoreMessage && !ignoreMessage) {
					ignoreMessage = true;
				}
			}
		}
			
		// Resistance is a fraction of damage removed: 0.25 keeps 75%.
		float typeResistance = Formulas.GetDamageTypeResistance (this, damageType);
		damageAsFloat = damageAsFloat * (1 - typeResistance);

		//my debuffs
		var onDamageChangingDeffensder = temporalModifiersByType [TemporalModifierType.ChangeDamageRecieved];
		foreach (var mod in onDamageChangingDeffensder.Values) {
			damageAsFloat = (mod as IChangeDamageRecievedEffect).ChangeDamageRecieved (this, perpetrator, damageAsFloat, damageType, out _ignoreMessage);
			if (_ignoreMessage && !ignoreMessage) {
				ignoreMessage = true;
			}
		}

		HashSet<IModifier> tempChgDamRecievedModifiers = fixedModifiersByType [FixedModifierType.ChangeDamageRecieved];
		foreach (IModifier mod in tempChgDamRecievedModifiers) {
			damageAsFloat = (mod as IChangeDamageRecievedEffect).ChangeDamageRecieved (this, perpetrator, damageAsFloat, damageType, out _ignoreMessage);
			if (_ignoreMessage && !ignoreMessage) {
				ignoreMessage = true;
			}
		}

		//item bonuses
		foreach(Dictionary<ModifierType, HashSet<IModifier>> modifiersByType in this.itemModifiersByItemUniqueIdAndType.Values) {
			if (modifiersByType.ContainsKey (TemporalModifierType.ChangeDamageRecieved)) {
				foreach (ITemporalModifier mod in modifiersByType[TemporalModifierType.ChangeDamageRecieved]) {
					damageAsFloat = (mod as IChangeDamageRecievedEffect).ChangeDamageRecieved (this, perpetrator, damageAsFloat, damageType, out _ignoreMessage);
					if (_ignoreMessage && !ignoreMessage) {
						ignoreMessage = true;
					}
				}
			}	
		}

		return Mathf.RoundToInt(damageAsFloat);
	}

	/// <summary>
	/// Second stage: each fixed any-damage modifier subtracts its flat amount until one reports
	/// that it ignores everything, which stops the loop and marks the hit shrugged off; any
	/// temporal invincibility zeroes the damage. With informDamage, a zero result shows the
	/// shrugged-off message and returns 0.
	/// </summary>
	public int ProcessIgnoreDamageFromAnySource(Entity perpetrator, int damageDone, bool informDamage) {

		HashSet<IModifier> damageIgnoreMods = GetFixedModifiers (FixedModifierType.AnyDamageReduction);
		bool ignoreMessage = false;
		foreach (IIgnoreDamageFromAnySource mod in damageIgnoreMods) {
			ignoreMessage = mod.IgnoredAllDamage (this);
			if (ignoreMessage) {
				break;
			}
			damageDone -= mod.GetDamageIgnored (this);
		}
				
		var temporalDamageIgnoreModifiers = temporalModifiersByType [TemporalModifierType.Invincibility];
		if (temporalDamageIgnoreModifiers.Values.Count > 0) {
			damageDone = 0;
		}

		if (informDamage) {
			if (ignoreMessage || damageDone <= 0) {
				uiDynamicWorldTextGroup.InformDamageShruggedOff (perpetrator);
				return 0;
			}
		}

		return damageDone;
	}

	/// <summary>
	/// Being hit by an invisible attacker makes this entity sense it, so it stays in the view lists
	/// until tracking is lost.
	/// </summary>
	public virtual void InformSomethingHitEntity(Entity perpetrator) {
		if (perpetrator != null && perpetrator.IsInvisible ()) {
			this.AddToSensedEntities (perpetrator);
		}
	}
		
	/// <summary>
	/// Only the first passive talent that reacts to hits is activated.
	/// </summary>
	protected void OnHitAction(Entity perpetrator, int damageAmount, DamageType mainDamageType, WeaponType.DamageType physicalDamageType) {
		IActivateOnHit hitActivation = this.currentPasiveTalents.Find(x => x is IActivateOnHit) as IActivateOnHit;
		if (hitActivation != null) {
			hitActivation.Activate (this, damageAmount, mainDamageType, physicalDamageType);
		}
	}

	protected virtual float GetAdditionalPhysicalBonusMultiplier() {
		return 1;
	}

	/// <summary>
	/// Uses the first resurrect-user item modifier found; if there is one, it runs AvoidDeath and
	/// the death is skipped. Returns false when no item grants it.
	/// </summary>
	protected bool Resurrects() {
		ResurrectUserEffect resEffect = null;
		bool found = false;
		foreach(Dictionary<ModifierType, HashSet<IModifier>> modifiersByType in this.itemModifiersByItemUniqueIdAndType.Values) {
			if (modifiersByType.ContainsKey (TemporalModifierType.ResurrectUser)) {
				foreach (IModifier mod in modifiersByType[TemporalModifierType.ResurrectUser]) {
					resEffect = mod as ResurrectUserEffect;
					found = true;
					break;
				}
			}
			if (found) {
				break;
			}
		}

		if (resEffect == null) {
			return false;
		}

		resEffect.AvoidDeath (this);
		return true;
	}
		
	public void SetIsRessurecting(bool isRessurecting) {
		this.isRessurecting = isRessurecting;
	}

	public bool IsRessurecting() {
		return this.isRessurecting;
	}


	public bool ReduceHitPointsFromMagic (Entity perpetrator, DamageType damageType, int damageAmount, int blockedDamage, bool wasCriticalHit) {
		return ReduceHitPointsFromMagic (perpetrator, damageType, damageAmount, blockedDamage, wasCriticalHit, true);
	}

	public bool ReduceHitPointsFromMagic (Entity perpetrator, DamageType damageType, int damageAmount, int blockedDamage, bool wasCriticalHit, bool flashEntity) {
		return ReduceHitPointsFromMagic (perpetrator, damageType, damageAmount, blockedDamage, wasCriticalHit, flashEntity, true);
	}

	/// <summary>
	/// With a phased shield coating among fixed modifiers, a block roll recomputes blockedDamage
	/// for the report, while damageAmount is passed on as given. Magic damage always has
	/// NOT_PHYSICAL as its physical subtype.
	/// </summary>
	public virtual bool ReduceHitPointsFromMagic (Entity perpetrator, DamageType damageType, int damageAmount, int blockedDamage, bool wasCriticalHit, bool flashEntity, bool informDamage) {
		HashSet<IModifier> coatingMods = GetFixedModifiers (FixedModifierType.PhasedShieldCoating);
		if (coatingMods.Count > 0) {
			blockedDamage = DoBlock (damageAmount, null, perpetrator, null);		
		}

		return ReduceHitPoints (perpetrator, damageType, damageAmount, blockedDamage, wasCriticalHit, flashEntity, informDamage, WeaponType.DamageType.NOT_PHYSICAL);
	}

	/// <summary>
	/// Overload chain: each overload fills one default and calls the next, ending at the version
	/// with checkPreparedBonus.
	/// </summary>
	public bool ReduceHitPoints(Entity perpetrator, DamageType damageType, int damageAmount, int blockedDamage = 0, bool wasCriticalHit = false, WeaponType.DamageType physicalDamageType = WeaponType.DamageType.NOT_PHYSICAL) {
		return ReduceHitPoints (perpetrator, damageType, damageAmount, blockedDamage, wasCriticalHit, true, physicalDamageType);
	}

	public bool ReduceHitPoints(Entity perpetrator, DamageType damageType, int damageAmount, int blockedDamage, bool wasCriticalHit, bool flashEntity, WeaponType.DamageType physicalDamageType) {
		return ReduceHitPoints (perpetrator, damageType, damageAmount, blockedDamage, wasCriticalHit, flashEntity, true, physicalDamageType);
	}

	public virtual bool ReduceHitPoints(Entity perpetrator, DamageType damageType, int damageAmount, int blockedDamage, bool wasCriticalHit, bool flashEntity, bool informDamage, WeaponType.DamageType physicalDamageType) {
		return ReduceHitPoints (perpetrator, damageType, damageAmount, blockedDamage, wasCriticalHit, flashEntity, true, physicalDamageType, true);
	}

	/// <summary>
	/// Full damage intake. Returns true only when this hit killed the entity and no resurrection
	/// saved it; an entity already below zero hit points returns true at once. Order matters: the
	/// prepared bonus is spent first, fully blocked hits stop early, fire may ignite, reductions
	/// run, and only positive damage against a non-immune entity lowers hit points.
	/// </summary>
	public virtual bool ReduceHitPoints(Entity perpetrator, DamageType damageType, int damageAmount, int blockedDamage, bool wasCriticalHit, bool flashEntity, bool informDamage, WeaponType.DamageType physicalDamageType, bool checkPreparedBonus) {
		if (hitPoints < 0) // already dead
			return true; 


		int preparedBonus = 0;
		// A player's waiting bonus for physical hits is read for achievements and removed here,
		// before the full-block check, so it is spent even on a fully blocked hit.
		if (checkPreparedBonus && (perpetrator != null) && (perpetrator is Player) && (damageType.GetId () == DamageType.Id.Physical)) {
			preparedBonus = (perpetrator as Player).GetLevelOfPhysicalDamageWaitBonus ();
			(perpetrator as Player).RemovePhysicalDamageWaitBonus ();
		}

		//handle blocked physical damage
		if (damageAmount == 0 && blockedDamage > 0) {
			// No damage with a positive block means the shield took everything; nothing else runs.
			uiDynamicWorldTextGroup.InformBlockedAllDamage (perpetrator, blockedDamage);
			return false;
		}


		//catch on fire check
		if (damageType == DamageType.Fire) {
			// The ignition chance is scaled by one minus fire resistance: a 20% chance with 50%
			// resistance gives 10%. Immune or already burning entities are skipped. The effect
			// credits the perpetrator's id, or NO_ENTITY_ID without one.
			if (!IsImmuneTo (damageType.GetId ()) && !HasTemporalModifier (ModifierId.OnFire)) {
				if (UnityEngine.Random.value < Formulas.CatchOnFireChance (this) * (1 - Formulas.GetDamageTypeResistance (this, DamageType.Fire))) {
					ITemporalModifier onFire = new OnFireEffect (StatusEffect.Id.OnFire, Dice.d2.X (1), 1, 1, ModifierId.OnFire, perpetrator == null ? Entity.NO_ENTITY_ID : perpetrator.GetUniqueId ());
					AddTemporalModifier (onFire);
				}
			}
		}
			
		//first reduce damage with modifiers for type of origin. Not for noneResistableTypes.
		if (damageType != DamageType.NoneResistable) {
			// NoneResistable damage skips both reduction stages; the second stage only runs when
			// the first left some damage.
			damageAmount = ProcessReduceDamageFromSourceType (perpetrator, damageAmount, informDamage, damageType);

			if (damageAmount > 0) {
				damageAmount = ProcessIgnoreDamageFromAnySource (perpetrator, damageAmount, informDamage);
			}
		}

		//Apply damage
		if (damageAmount > 0) {
			
			if (!IsImmuneTo(damageType.GetId())) {

				// Poison hits do not reveal an invisible attacker.
				if (damageType.GetId() != DamageType.Id.Poison) {
					InformSomethingHitEntity (perpetrator);
				}

				// Damage returned to the attacker uses the amount after reductions; with no
				// attacker it is skipped.
				if (perpetrator != null && this.HasFixedModifiers (FixedModifierType.DamageOnHit)) {
					var damageOnHitsModifiers = this.GetFixedModifiers (FixedModifierType.DamageOnHit);

					foreach (IReturnDamage mod in damageOnHitsModifiers) {
						mod.ReturnDamage (this, perpetrator, damageAmount);
					}
				}

				// Hit points drop here, but the death check comes after the flash, numbers, sound
				// and crit effect, so those still play on a killing blow.
				bool isDead = ChangeHitPoints (-damageAmount);
                
				AchievementManager.Instance().CheckDamageAchievements(perpetrator, this, damageAmount, damageType, blockedDamage, preparedBonus);

				if (flashEntity) {
					GameManager.instance.fxManager.FlashEntity (this, 0.05f);
				}

				if (informDamage) {
					uiDynamicWorldTextGroup.InformDamage (damageAmount, blockedDamage, wasCriticalHit, perpetrator, damageType);
					this.PlayGotHitSound ();
				}

				if (wasCriticalHit) {
					GameManager.instance.fxManager.CreateFXAt (BaseSpecialEffect.Id.CRITICAL_HIT, base.transform.position);
				}

				// Resurrects is only tried on a death; a resurrection turns the outcome into
				// survival, so on-hit talents run and false is returned.
				if (isDead && !this.Resurrects()) {
					this.ProcessDeath (perpetrator);
				} else {
					OnHitAction (perpetrator, damageAmount, damageType, physicalDamageType);
					isDead = false;
					UpdateRendersAndUI ();
				}
				return isDead;
			}

			// Immune: damage was positive but is not applied.
			uiDynamicWorldTextGroup.InformImmune (perpetrator);

			return false;

		}

		return false;
	}

	/// <summary>
	/// Plays only when hit sounds were set with SetWasHitSounds.
	/// </summary>
	public void PlayGotHitSound() {
		if (this.getsHitSounds != null && this.getsHitSounds.Length > 0) {
			GameManager.instance.audioManager.PlayRandomSFXAt (this.getsHitSounds, this.tile, 1f);
		}
	}

	public void SetWasHitSounds(UnityEngine.AudioClip[] sounds) {
		this.getsHitSounds = sounds;
	}

	public void RecoverHitPoints(int amount) {
		RecoverHitPoints (amount, true);
	}

	public void RecoverHitPoints(int amount, bool showFX) {
		RecoverHitPoints (amount, showFX, true);
	}

	/// <summary>
	/// Does nothing for non-positive amounts or at full health; otherwise heals up to the maximum.
	/// The message shows the amount requested. Example: 8 of 10 healed by 5 ends at 10 and shows 5.
	/// </summary>
	public void RecoverHitPoints(int amount, bool showFX, bool showMessage) {
		if (amount > 0 && hitPoints != maxHitPoints) {
			hitPoints = Mathf.Min (maxHitPoints, hitPoints + amount);
			if (showFX) {
				GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.RECOVER_HP, this.gameObject);
			}
			UpdateEntityHitPointsBar ();
			if (showMessage) {
				this.uiDynamicWorldTextGroup.InformHeal (amount);
			}
		}
	}

	/// <summary>
	/// Returns the mana actually gained, clamped between 0 and the maximum. Example: 8 of 10
	/// recovering 5 ends at 10 and returns 2. At exactly the maximum nothing happens.
	/// </summary>
	public int RecoverMana(int amount, bool showMessage) {
		if (amount > 0 && mana != this.GetCurrentMaxMana()) {
			int manaBefore = mana;
			mana = Mathf.Max(0, Mathf.Min (maxMana, mana + amount));
			GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.RECOVER_MANA, this.gameObject);

			if (showMessage) {
				uiDynamicWorldTextGroup.InformManaRecover (amount);
			}

			UpdateRendersAndUI ();
			return mana - manaBefore;
		}
		return 0;
	}

	public int RecoverMana(int amount) {
		return this.RecoverMana (amount, false);
	}

	public int GetCurrentMana() {
		return mana;
	}

	public int GetCurrentMaxMana() {
		return maxMana;
	}

	public void UseMana(int manaUsed) {
		mana -= manaUsed;
		UpdateEntityHitPointsBar ();
		UpdateRendersAndUI ();
	}

	/// <summary>
	/// The base refresh only redraws the hit point bar; subclasses add more.
	/// </summary>
	public virtual void UpdateRendersAndUI() {

		UpdateEntityHitPointsBar ();
	}

	public virtual void UpdateEntityHitPointsBar() {
		bodyHandler.UpdateHPBar (hitPoints, maxHitPoints);
	}

	/// <summary>
	/// Registers with the entity scheduler once started and takes the first hit point snapshot for
	/// HitPointChangeBetweenTick.
	/// </summary>
	protected override void Start () {
		base.Start ();
		UpdateEntityHitPointsBar ();
		if (GameManager.instance != null) {
			GameManager.instance.entityScheduler.AddEntity(this);
		} else {
			UnityEngine.Debug.LogWarning ("No GameManager Instance. Should be editor only");
		}
			
		previusTickHitPoints = hitPoints;

	}

	public override void UpdateLoS() {
		UpdateLoS (tile);
	}

	/// <summary>
	/// Casts a line from center to each tile on the rim of the square around it and walks it
	/// outward: tiles within the radius are lit until a light-blocking tile, which is itself lit.
	/// Lighting a tile adds its entity to the view lists, cleared first. Example: radius 3 at
	/// (10,10) scans x and y 7 to 13; (13,10) is lit because 9 is within 12.25, and (13,13) is not
	/// because 18 exceeds it.
	/// </summary>
	public virtual void UpdateLoS (Tile center) {
		enemiesInView.Clear ();
		entitiesInView.Clear ();

		int x0 = center.x;
		int y0 = center.y;

		Level currentArea = GameManager.instance.GetCurrentLevel();

		LoS = Formulas.GetHitLoSRadius (this);

		Tile[][] tTiles = currentArea.tiles;
		// Bounds are inclusive at the start and exclusive at the end, clipped to 0 and to the
		// level size.
		int fromX = (x0 - LoS > 0.0f ? Mathf.RoundToInt (x0 - LoS) : 0);
		int fromY = (y0 - LoS > 0.0f ? Mathf.RoundToInt (y0 - LoS) : 0);
		int toX = (x0 + LoS + 1) < (currentArea.width) ? Mathf.RoundToInt (x0 + LoS + 1) : currentArea.width;
		int toY = (y0 + LoS + 1) < (currentArea.height) ? Mathf.RoundToInt (y0 + LoS + 1) : currentArea.height;

		canView.Clear();

		// Radius plus half a tile widens the circle: with radius 3 the limit is 12.25 rather than
		// 9.
		float plusLoSr2 = (LoS + 0.5f) * (LoS + 0.5f);

		losTilesToCheck.Clear ();

		//optimize LoS calc.

		//add all ouside rim tiles to calc
		for (int i = fromX; i < toX; i++) {
			// Only rim tiles start lines; inner tiles are reached as points along those lines.
			losTilesToCheck.Add (tTiles[i][fromY]);
			losTilesToCheck.Add (tTiles[i][toY - 1]);
		}

		for (int i = fromY; i < toY; i++) {
			losTilesToCheck.Add (tTiles[fromX][i]);
			losTilesToCheck.Add (tTiles[toX - 1][i]);
		}

		//add findings to canView sorted as shit
		foreach (Tile tileToCheck in losTilesToCheck) {
			linePathForLoSCache.Clear ();
			Tile.GetFromToPath (center, tileToCheck, ref linePathForLoSCache);

			//add tiles in path that are within range until blocked tile
			foreach (Tile tileBetween in linePathForLoSCache) {
				float dILoSX = (tileBetween.x - x0) * (tileBetween.x - x0);
				float dILoSY = (tileBetween.y - y0) * (tileBetween.y - y0);

				// Already lit tiles are skipped, so LightenTileUp runs once per tile.
				if (!canView.Contains (tileBetween)) {
					if (dILoSX + dILoSY <= plusLoSr2) {
						LightenTileUp (tileBetween);
					}
				}

				// The center never blocks its own view, and leaving the range does not stop the
				// walk; only a light-blocking tile does.
				if (tileBetween != center && tileBetween.BlocksLight ()) {
					break;
				}
			}

		}

		this.UpdateSortRendering ();
		 
	}

	private void UpdateLoSOld (Tile center) {
		//UNITY2D BASED// slow AF
		enemiesInView.Clear ();
		entitiesInView.Clear ();

		center.DisableOwnColliders ();
		boxCollider.enabled = false;
		Vector2 p1 = center.transform.position;

		int x0 = center.x;
		int y0 = center.y;

		Level currentArea = GameManager.instance.GetCurrentLevel();

		LoS = Formulas.GetHitLoSRadius (this);

		Tile[][] tTiles = currentArea.tiles;
		int fromX = (x0 - LoS > 0.0f ? Mathf.RoundToInt (x0 - LoS) : 0);
		int fromY = (y0 - LoS > 0.0f ? Mathf.RoundToInt (y0 - LoS) : 0);
		int toX = (x0 + LoS + 1) < (currentArea.width) ? Mathf.RoundToInt (x0 + LoS + 1) : currentArea.width;
		int toY = (y0 + LoS + 1) < (currentArea.height) ? Mathf.RoundToInt (y0 + LoS + 1) : currentArea.height;

		canView.Clear();

		float plusLoSr2 = LoS * LoS;


		for (int i = fromX; i < toX; i++) {
			float dILoSX = (i - x0) * (i - x0);

			for (int j = fromY; j < toY; j++) {
				float dJLoSY = (j - y0) * (j - y0);

				if (dILoSX + dJLoSY <= plusLoSr2 + 0.4f) {
					try {
						RaycastHit2D rayInfo = Physics2D.Linecast (p1, tTiles [i][j].transform.position, blockingLayer);

						Tile toHideBy = null;

						if (rayInfo == false) {
							LightenTileUp (tTiles [i] [j]);
						} else {
							int detx = rayInfo.transform.gameObject.GetComponentInParent<Tile> ().x;
							int dety = rayInfo.transform.gameObject.GetComponentInParent<Tile> ().y;
							GameObject detTile = rayInfo.transform.gameObject;

							//if its a LightBlockingTile

							if (detTile.GetComponent (typeof(ILightBlocking))) {
				
								toHideBy = tTiles [detx] [dety];
								if (toHideBy != null && !canView.Contains (toHideBy)) {
									LightenTileUp (toHideBy);
								}
							}
							//else if a fullblocking tile or something else
							else if (detx == i && dety == j) {
								toHideBy = tTiles [detx] [dety];
								if (toHideBy != null && !canView.Contains (toHideBy)) {
									LightenTileUp (toHideBy);
								}
							}
						} 
					} catch {
						Debug.LogWarning ("wtf");
					}	
				}
			}
		}

		center.EnableOwnColliders ();
		boxCollider.enabled = true;
		this.UpdateSortRendering ();

	}

	/// <summary>
	/// Sorting is refreshed only while the body handler is active and enabled.
	/// </summary>
	public virtual void UpdateSortRendering() {
		if (bodyHandler != null && bodyHandler.isActiveAndEnabled) {
			bodyHandler.UpdateSortRendering ();
		}
	}

	#region MOVING

	/// <summary>
	/// Moves with the normal energy factor of 1.
	/// </summary>
	protected override void OnCanMove(Tile t, ActionType movementType, bool doNotEnqueueMovementResult) {
		OnCanMove (t, movementType, doNotEnqueueMovementResult, 1);
	}

	public bool Move(Tile target) {
		return this.Move (target, false);
	}

	/// <summary>
	/// While frozen, pinned, paralysed or netted, moving fails; the can't-move message appears only
	/// when the target tile holds no entity.
	/// </summary>
	public override bool Move(Tile target, bool ignoreObstacles) {
		if (HasMovingImpedimentEffect ()) {

			if (!target.HasEntity ()) {
				uiDynamicWorldTextGroup.GenericInform (I18N_CANT_MOVE);
			}

			return false;
		} else {
			return base.Move (target, ignoreObstacles);
		}
	}

	public bool HasMovingImpedimentEffect() {
		return (GetTemporalModifier (TemporalModifierType.Freezed, ModifierId.FreezedModifier) != null || GetTemporalModifiers (TemporalModifierType.Pinned).Count > 0 || GetTemporalModifiers (TemporalModifierType.Paralized).Count > 0 || GetTemporalModifier (TemporalModifierType.Netted, ModifierId.ShadowNetted) != null);
	}

	/// <summary>
	/// Completes a permitted move: frees the old tile, occupies the new one, triggers any trap
	/// there, recomputes vision and enqueues the result unless told not to. enemyNear reflects
	/// vision after the move.
	/// </summary>
	protected override void OnCanMove(Tile tileMovingTo, ActionType movementType, bool doNotEnqueueMovementResult, float energyModifier) {

		ActionResult result = new ActionResult (this);
		result.couldTakeAction = true;
		result.energyUsed = Formulas.GetMovementEnergyCost (this, energyModifier);
		result.source = movementType;

		tile.entity = null;
		tileMovingTo.entity = this;
		tile = tileMovingTo;
		if (tileMovingTo.HasTrap ())
			tileMovingTo.trap.TriggerOn (this);

		UpdateLoS ();
		if (this.enemiesInView.Count > 0)
			result.enemyNear = true;
		if (!doNotEnqueueMovementResult) {
			EnqueueResult (result);
		}
	}

	#endregion

	/// <summary>
	/// The tile always joins canView; its entity joins the view lists only if AddEntityInView
	/// accepts it.
	/// </summary>
	public virtual void LightenTileUp(Tile t) {
		this.canView.Add (t);

		if (t.entity != null) {
			this.AddEntityInView (t.entity);
		}
	}

	/// <summary>
	/// Each call rolls again for a discoverable trap this entity has not found, so a trap in view
	/// gets a fresh chance every tick.
	/// </summary>
	protected void CheckForTrap(Tile t) {

		//Test trap discovery
		if (t.HasTrap ()) {
			if (!t.trap.WasDiscoveredBy (this)) {
				if (t.trap.IsDiscoverable ()) {
					if (UnityEngine.Random.value < Formulas.GetTrapSpottingChance (this)) {
						t.trap.AddEntityThatKnows (this);
					}
				}
			}
		}
	}

	protected void CheckForTraps() {
		foreach (Tile tile in this.canView) {
			this.CheckForTrap (tile);
		}
	}

	/// <summary>
	/// An entity is in view when its body is visible and it is not invisible, or when this entity
	/// senses it; hostile ones also go to enemiesInView.
	/// </summary>
	protected void AddEntityInView (Entity e) {
		if ((e.bodyHandler.IsVisible() && !e.IsInvisible()) || SensedEntity(e)) {
			this.entitiesInView.Add (e);
			if (e.IsEnemy(this))
				enemiesInView.Add(e);
		}
	}

	public void AddToSensedEntities(Entity e) {
		this.sensedEntityIds.Add (e.GetUniqueId ());
	}

	public bool SensedEntity(Entity e) {
		return sensedEntityIds.Contains (e.uniqueId);
	}

	/// <summary>
	/// Each sensed id is rolled on its own each tick; lost ones leave the view lists and the sensed
	/// set, with one message per loss.
	/// </summary>
	public virtual void TickEntitySensedLossChance() {
		lostTrack.Clear ();
		foreach (int id in this.sensedEntityIds) {
			if (Formulas.LostTrackOfSensedEntity(this)) {
				lostTrack.Add (id);
				uiDynamicWorldTextGroup.GenericInform (I18N_LOST_TRACK_OF_ENTITY);
			}
		}

		this.RemoveFromViewByUniqueIds (lostTrack);
		this.sensedEntityIds.ExceptWith (lostTrack);
	}

	/// <summary>
	/// Builds a new entitiesInView without the given ids and rebuilds enemiesInView from what
	/// remains; null or empty input changes nothing. References to the old set held elsewhere are
	/// no longer updated.
	/// </summary>
	public void RemoveFromViewByUniqueIds(ICollection<int> entityUniqueIds) {
		if (entityUniqueIds != null && entityUniqueIds.Count > 0) {
			this.enemiesInView.Clear ();

			HashSet<Entity> newEntitiesInView = new HashSet<Entity> ();
			foreach (Entity currentEntity in this.entitiesInView) {

				//ignore entity viewer
				if (!entityUniqueIds.Contains (currentEntity.GetUniqueId ())) {
					newEntitiesInView.Add (currentEntity);

					if (this.IsEnemy (currentEntity))
						this.enemiesInView.Add (currentEntity);
				}
			}
			this.entitiesInView = newEntitiesInView;
		}
	}

	/// <summary>
	/// The middle of the entity's tile: tile coordinates plus half a tile.
	/// </summary>
	public Vector2 CenterOfMass() {
		return new Vector2 (tile.x + 0.5f, tile.y + 0.5f);
	}

	public override void Update() {
		base.Update ();		
		CheckRenderState ();
		CheckForLevelUps ();
	}

	/// <summary>
	/// Counts every level threshold currentXP has passed beyond those already pending, then applies
	/// at most one level up this call. Example: level 3 with XP enough for level 5 passes the
	/// thresholds for 4 and 5, leaving two pending.
	/// </summary>
	public bool CheckForLevelUps() {
		while (this.currentXP >= xpManager.GetXPForLevel(this.level + this.numberOfLevelUpsPending + 1)) {
			this.numberOfLevelUpsPending++;
		}

		return LevelUps ();
	}

	/// <summary>
	/// Renders or unrenders only when the tile's visibility changes, so the calls are not repeated
	/// every frame.
	/// </summary>
	private void CheckRenderState() {
		if (tile != null) {
			if (!rendered && tile.IsVisible ()) {
				rendered = true;
				bodyHandler.Render ();
			} else if (rendered && !tile.IsVisible ()) {
				rendered = false;
				bodyHandler.UnRender ();
			}
		}
	}

	/// <summary>
	/// Zero hit points already counts as dead.
	/// </summary>
	public bool IsDead() {
		return hitPoints <= 0;
	}

	/// <summary>
	/// Returns -1 when not confused; when confused, acts at random and returns 1000.
	/// </summary>
	public virtual int TakeAction()
	{
		if (!HasTemporalModifier (TemporalModifierType.Confused)) {
			return -1;
		}

		DoCofuse ();

		return 1000;
	}

	/// <summary>
	/// Confused action: queued results and movement are cleared. With an adjacent entity there is
	/// an 80% chance to pick one of those tiles, else any neighbouring tile; a tile with a visible
	/// entity is attacked with the equipped weapon kind, an empty one is moved into. Exceptions are
	/// logged, not rethrown.
	/// </summary>
	private void DoCofuse() {
		try {
			queuedActionResults.Clear ();
			ClearMovementQueue (this.uniqueId); //clear queue

			HashSet<Tile> neighborsTiles = Tile.GetAround (tile, 1, false);
		
			List<Tile> neighborsList = new List<Tile> (neighborsTiles);
		
			List<Tile> twoSideEntityList = neighborsList.FindAll (t => t.HasEntity () && t.entity != this);
		
			Tile moveTile = null;


			if (twoSideEntityList.Count > 0 && UnityEngine.Random.value < 0.8f) {
				moveTile = twoSideEntityList [UnityEngine.Random.Range (0, twoSideEntityList.Count)];
			} else {
				moveTile = neighborsList [UnityEngine.Random.Range (0, neighborsList.Count)];
			}

			if (moveTile != this.tile) {	
				if (moveTile.HasEntity () && !(moveTile.entity.IsInvisible ())) {
					int xp = GameManager.instance.xpManager.GetXPValue (GameManager.instance.player, moveTile.entity);
					bool isEnemy = moveTile.entity.IsEnemy (GameManager.instance.player);
					Item rHand = currentlyEquiped.GetEquiped (BodyPart.RightHand);

					if (rHand is RangedWeapon) {
						this.RangeAttack (moveTile, 1, true, true, BaseSpecialEffect.Id.NONE, false, false, 1f, 1f, false, false);
					} else if (rHand is Staff) {
						this.StaffAttack (moveTile, 1, true);
					} else {
						MeleeAttack (moveTile.entity, 1, true, true);
					}

					// When the confused entity is an enemy of the player and its victim, also the
					// player's enemy, is gone or dead, the player gets the XP valued before the
					// attack.
					if ((moveTile.entity == null || moveTile.entity.IsDead ()) && this.IsEnemy(GameManager.instance.player)) {
						if (isEnemy)
							GiveXpToPerpetrator (GameManager.instance.player, xp);
					}
				} else if (Move(moveTile)) {
					tile.entity = null;
					moveTile.entity = this;
					tile = moveTile;

				}        	
			}

		} catch (Exception e) {
			Debug.LogError (e);
		}
	}

	public virtual int GetSpeed() {
		int speed = Formulas.GetSpeed(this, 1f);
		return speed;
	}

	public bool RangedAttackPossible (Tile targetTile, bool ignoreInvalidMessages, bool takeIntoAccountAmmo, out float baseHitChanceMod) {
		return RangedAttackPossible (targetTile, ignoreInvalidMessages, takeIntoAccountAmmo, out baseHitChanceMod, true);
	}


	public bool RangedAttackPossible(Tile targetTile, bool ignoreInvalidMessages, bool takeIntoAccountAmmo, out float baseHitChanceMod, bool validateShot) {
		return RangedAttackPossible (tile, targetTile, ignoreInvalidMessages, takeIntoAccountAmmo, out baseHitChanceMod, validateShot);
	}
		
	/// <summary>
	/// False without a ranged weapon; range uses eight-directional distance, so a diagonal step
	/// counts as one.
	/// </summary>
	public bool WithinRangedWeaponRange(Tile sourceTile, Tile targetTile) {

		IHasRange weapon = this.currentlyEquiped.GetIHasRange ();
		if (weapon ==  null) {
			return false;
		}
			
		return Tile.EightSideDistance (sourceTile, targetTile) <= weapon.GetRange (this);

	}

	/// <summary>
	/// Melee reach is exactly one tile for size 1 and exactly two tiles for larger bodies.
	/// </summary>
	public bool WithinMeleeWeaponRange(Tile sourceTile, Tile targetTile) {
		if (size == 1) {
			return Tile.EightSideDistance (sourceTile, targetTile) == 1;
		} else {
			return Tile.EightSideDistance (sourceTile, targetTile) == 2;
		}
	}

	protected void InformIfPlayer(String i18nKey) {
		if (this is Player) {
			uiDynamicWorldTextGroup.InformTalentMissUsed (i18nKey);
		}
	}

	/// <summary>
	/// Rejects a missing tile and the attacker's own tile, then checks reach; the message is shown
	/// only to players.
	/// </summary>
	public bool MeleeAttackPossible (Tile sourceTile, Tile targetTile, bool ignoreInvalidMessages) {

		if (targetTile == null || targetTile.entity == this) {
			return false;
		}

		if (!WithinMeleeWeaponRange (sourceTile, targetTile)) {
			if (!ignoreInvalidMessages) {
				InformIfPlayer (RangedWeapon.I18N_OUT_OF_RANGE);
			}
			return false;
		}

		return true;

	}

	public bool RangedAttackPossible(Tile sourceTile, Tile targetTile, bool ignoreInvalidMessages, bool takeIntoAccountAmmo, out float baseHitChanceMod, bool validateShot) {
		return RangedAttackPossible (sourceTile, targetTile, ignoreInvalidMessages, takeIntoAccountAmmo, false, out baseHitChanceMod, validateShot);
	}

	/// <summary>
	/// Checks in order: the tile exists and is not the attacker's, range, line of sight unless
	/// ignoreCanView, ammo, and a clear path ignoring attacker and target. validateShot false turns
	/// off the range, sight and path checks. On success baseHitChanceMod rates the tiles in
	/// between, or is 1 when there are none.
	/// </summary>
	public bool RangedAttackPossible (Tile sourceTile, Tile targetTile, bool ignoreInvalidMessages, bool takeIntoAccountAmmo, bool ignoreCanView, out float baseHitChanceMod, bool validateShot = true) {

		bool isPlayer = this is Player;

		baseHitChanceMod = 0;

		if (targetTile == null || targetTile.entity == this) {
			return false;
		}

		if (validateShot && !WithinRangedWeaponRange(sourceTile, targetTile)) {
			if (!ignoreInvalidMessages) {
				InformIfPlayer (RangedWeapon.I18N_OUT_OF_RANGE);
			}
			return false;
		}

		if (validateShot) {
			if (!ignoreCanView) {
				if (canView == null || !canView.Contains (targetTile)) {
					if (!ignoreInvalidMessages) {
						InformIfPlayer (RangedWeapon.I18N_TARGET_NEEDS_TO_BE_IN_SIGHT);
					}
					return false;
				}
			}
		}

		if (takeIntoAccountAmmo) {
			if (!currentlyEquiped.HasEnoughAmmo ()) {
				if (!ignoreInvalidMessages && this is Player) {
					(this as Player).CheckForMoreAmmo ();

				}
				return false;
			}
				
		}
			
		List<Tile> pathToTarget = Tile.GetFromToPath(sourceTile, targetTile);

		if (validateShot && !Tile.IsPathBetweenClear (pathToTarget, new HashSet<Entity> (new Entity[]{ this, targetTile.entity }), true)) {
			
			if (isPlayer && !ignoreInvalidMessages) {
				uiDynamicWorldTextGroup.InformTalentMissUsed (RangedWeapon.I18N_PATH_TO_TARGET_BLOCKED);
			}

			return false;
		}

		// Example: a path of source, a, b, target has count 4, so GetRange(1, 2) passes a and b.
		if (pathToTarget.Count > 2) {
			baseHitChanceMod = Tile.GetPathRangedBaseHitChance (pathToTarget.GetRange (1, pathToTarget.Count - 2)); //dont want to check starting target or target, just obstacles in between.
		} else {
			baseHitChanceMod = 1f;
		}

		return true;
	}

	public virtual float GetRangedPassThroughRate() {
		return 0;
	}

	/// <summary>
	/// Moves the item from equipment to the inventory, unrenders each body part it used and resets
	/// the weight status without messages. Returns false when the part was empty.
	/// </summary>
	public virtual bool UnEquip(BodyPart bodyPart) {
		Item item = this.currentlyEquiped.UnEquip (bodyPart);

		if (item != null) {
			// The item's weight is held in temporalWeight around AddItemToEntity so that the
			// weight status AddItem reads before adding still includes the item just taken off.
			this.temporalWeight += item.GetWeight();
			this.AddItemToEntity (item);
			this.temporalWeight -= item.GetWeight();

			BodyPart[] bodyPartsUsed = item.itemType.GetBodyPartsFor (bodyPart);
			foreach (BodyPart bodyP in bodyPartsUsed) {
				this.bodyHandler.UnRender (bodyP);
			}
			this.UpdateWeightStatuseffectsSilent ();

			return true;
		}

		Debug.Log ("Nothing to unequip in bodypart " + bodyPart);
			
		return false;
	}

	public virtual BodyPart[] Equip(Item itemToEquip) {
		return this.Equip(itemToEquip, false, null);
	}

	/// <summary>
	/// Unequips what the item would displace, or the parts derived from the first requested body
	/// part, and puts them in the inventory.
	/// </summary>
	protected virtual List<Item> SpecificReplacementHandling(Item itemToEquip, BodyPart[] specificBodyPartsUsed) {
		List<Item> unEquipedItems = null;

		if (specificBodyPartsUsed != null) {
			unEquipedItems = this.currentlyEquiped.UnEquipItemsAndRetrieveThem (itemToEquip.itemType.GetBodyPartsFor(specificBodyPartsUsed[0]));
		} else {
			unEquipedItems = this.currentlyEquiped.GetItemsItWouldReplceAndUnEquipThem (itemToEquip);
		}

		foreach (Item item in unEquipedItems) {
			this.AddItemToEntity (item);
		}

		return unEquipedItems;
	}

	/// <summary>
	/// The item must be held in the inventory under its group and unique id. forceReplace first
	/// clears conflicting equipment. On success the item leaves the inventory and is rendered on
	/// the first body part returned; null means nothing was equipped.
	/// </summary>
	public virtual BodyPart[] Equip(Item itemToEquip, bool forceReplace, BodyPart[] specificBodyPartsUsed) {
		if (itemToEquip != null && items.ContainsKey (itemToEquip) && items [itemToEquip].ContainsKey (itemToEquip.GetUniqueId())) {

			if (forceReplace) {
				SpecificReplacementHandling (itemToEquip, specificBodyPartsUsed);
			}

			BodyPart[] bodyParts = currentlyEquiped.Equip (itemToEquip, specificBodyPartsUsed);

			if (bodyParts != null) {
				RemoveItem (itemToEquip, true);
				bodyHandler.Render (itemToEquip, bodyParts [0]);

				//ACHIEVEMENT LEATHER BOOTS
				if (itemToEquip.GetItemTemplateId () == ItemRepository.LeatherBoots.GetItemTemplateId () && this is Player && HasTemporalModifier(ModifierId.TigerAspect)) {
					AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.CAT_IN_BOOTS);
				}

				return bodyParts;
			} else {
				Debug.Log ("Could not equip item due to current equipement restriction. Item: " + itemToEquip.GetTranslatedName());
			}
		} else {
			Debug.Log ("Could not equip item due to problem with item amount/iventory. Item: " + itemToEquip.GetTranslatedName());
		}

		return null;
	}

	/// <summary>
	/// Overload chain: each overload fills one default and passes it on to the full version.
	/// </summary>
	public bool RangeAttack(Tile targetTile, float dmgModifier = 1) {
		return this.RangeAttack (targetTile, dmgModifier, false, false);
	}



	public bool RangeAttack(Tile targetTile, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages) {
		return this.RangeAttack (targetTile, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, BaseSpecialEffect.Id.NONE);
	}

	public bool RangeAttack(Tile targetTile, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX) {
		return this.RangeAttack (targetTile, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, onHitFX, false);
	}

	public bool RangeAttack(Tile targetTile, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX, bool doNoDamage) {
		return this.RangeAttack (targetTile, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, onHitFX, doNoDamage, false);
	}

	public bool RangeAttack(Tile targetTile, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX, bool doNoDamage, bool noSound) {
		return this.RangeAttack (targetTile, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, onHitFX, doNoDamage, noSound, 1);
	}

	/// <summary>
	/// Waits the delay only when the graphics manager says the shot should be shown; otherwise it
	/// fires at once.
	/// </summary>
	public void DelayedRangeAttack(Tile target, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX, bool doNoDamage, bool noSound, float critChanceModifier, float delay, float toHitModifier = 1) {
		StartCoroutine (DelayedRangeAttackCoRoutine (target, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, onHitFX, doNoDamage, noSound, critChanceModifier, delay, toHitModifier));
	}

	private IEnumerator DelayedRangeAttackCoRoutine(Tile target, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX, bool doNoDamage, bool noSound, float critChanceModifier, float delay, float toHitModifier) {
		if (GraphicsManager.ShouldDisplayAnimationAndWait (tile, target)) {
			yield return new WaitForSeconds (delay);
		}

		RangeAttack (target, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, onHitFX, doNoDamage, noSound, critChanceModifier, toHitModifier);
	}

	public bool RangeAttack(Tile targetTile, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX, bool doNoDamage, bool noSound, float critChanceModifier) {
		return this.RangeAttack (targetTile, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, onHitFX, doNoDamage, noSound, critChanceModifier, 1);
	}

	public bool RangeAttack(Tile targetTile, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX, bool doNoDamage, bool noSound, float critChanceModifier, float toHitModifier) {
		return this.RangeAttack (targetTile, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, onHitFX, doNoDamage, noSound, critChanceModifier, toHitModifier, true, true);
	}

	public bool RangeAttack(Tile targetTile, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX, bool doNoDamage, bool noSound, float critChanceModifier, float toHitModifier, bool doFireFX, bool usesAmmo) {
		return this.RangeAttack (targetTile, dmgModifier, doNotEnqueueResult, ignoreInvalidMessages, onHitFX, doNoDamage, noSound, critChanceModifier, toHitModifier, doFireFX, usesAmmo, true);
	}

	/// <summary>
	/// Records the target, faces it and validates the shot; on failure a no-action result is
	/// enqueued unless suppressed. Otherwise extra shots from a multi-target item modifier fire
	/// first, hits and dodges are rolled, damage and ammo applied, threat added, the effect played,
	/// and energy is the base cost divided by the attack speed modifier. Returns true when a hit
	/// was not dodged.
	/// </summary>
	public bool RangeAttack(Tile targetTile, float dmgModifier, bool doNotEnqueueResult, bool ignoreInvalidMessages, BaseSpecialEffect.Id onHitFX, bool doNoDamage, bool noSound, float critChanceModifier, float toHitModifier, bool doFireFX, bool usesAmmo, bool validateShot) {
		this.OnAttack (targetTile.entity);

		bool success = false;

		ActionResult result = ActionResult.NoAction;

		FaceToward (targetTile);

		float baseHitModifier;

		if (RangedAttackPossible (targetTile, ignoreInvalidMessages, usesAmmo, out baseHitModifier, validateShot)) {

			List<RangedWeapon> rangedWeaponEquipedList = new List<RangedWeapon> ();
			rangedWeaponEquipedList.Add (currentlyEquiped.GetRangedWeapon());

			//multiple shots mod
			List<IModifier> whenHitChangingModifiers = GetItemModifiers (TemporalModifierType.MultipleTargetsHitModifier);

			if (whenHitChangingModifiers.Count > 0) {
				LiningHitItemModifierEffect lining = whenHitChangingModifiers [0] as LiningHitItemModifierEffect;

				if (!lining.inUse) {
					lining.inUse = true;
					List<Tile> otherTargets = lining.GetOtherTargets (this, targetTile);

					foreach (Tile target in otherTargets) {
						// Extra shots never enqueue results or show invalid-shot messages, and the
						// inUse flag stops them from spawning more extra shots.
						RangeAttack (target, dmgModifier, true, true, BaseSpecialEffect.Id.NONE, false, false, critChanceModifier, toHitModifier, doFireFX, usesAmmo, validateShot);
					}
					lining.inUse = false;

				}

			}

			Ammo ammo = currentlyEquiped.GetAmmo ();

			if (targetTile.HasEntity () && !doNoDamage) {

				bool hasHit = false;
				Entity target = targetTile.entity;

				// One hit roll per weapon in the list, which here holds the single equipped ranged
				// weapon.
				List<bool> containerhits = Formulas.RangeHitSuccesfull (this, targetTile.entity, toHitModifier * baseHitModifier);

				for (int i = 0; i < rangedWeaponEquipedList.Count; i++) {

                    bool wasCritical = false;

					if (containerhits [i]) {

						if (!Formulas.GetDodgeSuccessfullAndInform (target, this, rangedWeaponEquipedList [i].GetDodgeDificultyMultiplier ())) {

							dmgModifier *= GetMultipleWeaponsDmgModifier (i, rangedWeaponEquipedList);
							int damageToEntity = DamageTargetPhysicaly (target, dmgModifier, critChanceModifier, rangedWeaponEquipedList [i], out wasCritical);
							hasHit = hasHit || damageToEntity > 0;

							rangedWeaponEquipedList [i].OnHit (this, target);

							success = true;
						}

					} else {
						InformMissedFX (target, rangedWeaponEquipedList [0]);
					}

					if (hasHit) {
						ApplyAttackModifiersToTarget (target, rangedWeaponEquipedList [i].GetWeaponType (), wasCritical);
					}

					// One ammo per weapon; the equipped stack is destroyed when it runs out.
					if (ammo != null && usesAmmo) {
						if (ammo.DecAmount () <= 0) {
							currentlyEquiped.DestroyAmmo ();
						}
					}


				}
			} else if (!targetTile.HasObstruction ()) {			

				// A shot at an empty, unobstructed tile still uses ammo.
				for (int i = 0; i < rangedWeaponEquipedList.Count; i++) {

					if (ammo != null) {
						if (ammo.DecAmount () <= 0) {
							currentlyEquiped.DestroyAmmo ();
						}
					}
				}
			}

			AddThreat (ThreatDefines.RANGE_ATTACK_THREAD);

			if (doFireFX) {
				ammo.PlayFX (tile, targetTile.gameObject, onHitFX, noSound);
			}
            
			AfterPhysicalAtack ();
			// Example: a base cost of 100 with a speed modifier of 1.25 gives 80 energy.
			result = new ActionResult (true, Mathf.RoundToInt( ActionType.RangedAttack.baseEnergyCost / GetAtackSpeedModifier ()), ActionType.RangedAttack);

		}

		if (!doNotEnqueueResult) {
			EnqueueResult (result);
		}

		return success;
	}

	public Entity GetAboutToAttackTarget() {
		return this.aboutToAttackTarget;
	}

	/// <summary>
	/// Remembers the target before the attack resolves, so GetAboutToAttackTarget can report it
	/// during the attack.
	/// </summary>
	protected virtual void OnAttack(Entity target) {
		this.aboutToAttackTarget = target;
	}

	/// <summary>
	/// Each of the two staff enchantment talents returns the staff's mana cost once. Example: a
	/// cost of 3 with both gives 6.
	/// </summary>
	public int GetStaffManaBack(Staff staff) {

		int manaBack = 0;

		if (HasAbility (TalentRepository.StaffDamageEnchantments)) {
			manaBack += staff.GetManaUsed();
		}

		if (HasAbility (TalentRepository.StaffRangeEnchantment)) {
			manaBack += staff.GetManaUsed();
		}

		return manaBack;
	}

	/// <summary>
	/// Needs mana above zero unless the entity is an NPC, and only players pay the staff's cost.
	/// Damage is scaled by the staff modifier and the target's response to magic, dodging uses a
	/// 1.5 multiplier, and a critical multiplies by 1.5. Damage lands later in StaffAttackHits. A
	/// result and threat are added even when the attack was not possible.
	/// </summary>
	public bool StaffAttack(Tile targetTile, float dmgModifier = 1, bool ignoreInvalidMessages = false) {

		this.OnAttack (targetTile.entity);

		bool success = false;

		ActionResult result = ActionResult.NoAction;

		FaceToward (targetTile);

		float unusedBaseHitModifier;

		if (RangedAttackPossible (targetTile, ignoreInvalidMessages, false, out unusedBaseHitModifier)) {

			if (this.GetCurrentMana() > 0 || this is NPC) {

				Staff staff = currentlyEquiped.GetStaffAttackingItem ();
			
				if (targetTile.HasEntity()) {
					if (this is Player) {
						UseMana (staff.GetManaUsed ());
					}
					Entity target = targetTile.entity;
					GameManager.instance.fxManager.CreateProjectilFXAt (staff.GetProyectileFX (), tile, target.gameObject);

					dmgModifier = dmgModifier * Formulas.GetStaffDamageModifier (this) * target.GetDamageModifierByIncomingDamageType(WeaponType.DamageType.MAGIC);

					//known issue: dodging with a staff not possible. Should this change?
					bool wasCriticalHit = false;
					if (!Formulas.GetDodgeSuccessfullAndInform (target, this, 1.5f)) {
						wasCriticalHit = Formulas.WasStaffCritical (this);

						float staffAttackDamageFloat = staff.DoDamage (this, new HashSet<IModifier> ()) * dmgModifier;

						if (wasCriticalHit) {
							staffAttackDamageFloat *= 1.5f;
						}

						// Locked here and unlocked by StaffAttackHits once the bolt lands.
						GameManager.instance.entityScheduler.LockShedulling (this.GetUniqueId());
						StartCoroutine (StaffAttackHits (target, staff, Mathf.RoundToInt (staffAttackDamageFloat), wasCriticalHit));
						success = true;
					}

					if (success) {
						ApplyAttackModifiersToTarget (target, staff.GetWeaponType(), wasCriticalHit);
					} 

				}

				result = new ActionResult (true, Mathf.RoundToInt( ActionType.StaffAttack.baseEnergyCost / GetAtackSpeedModifier()), ActionType.StaffAttack);
			} else {
				uiDynamicWorldTextGroup.GenericInform (TranslateUtils.I18N_OOM, Color.blue);
			}
		} 

		AddThreat (ThreatDefines.RANGE_ATTACK_THREAD);
		EnqueueResult (result);

		return success;
	}

	/// <summary>
	/// Waits 0.09 seconds per tile of distance when the animation is shown, then deals arcane
	/// damage through the magic path. Mana comes back only for positive damage against a target
	/// that is not an object.
	/// </summary>
	private System.Collections.IEnumerator StaffAttackHits(Entity target, Staff staff, int damage, bool wasCriticalHit) {
		if (GraphicsManager.ShouldDisplayAnimationAndWait (this.tile, target.tile)) {
			yield return new WaitForSeconds (0.09f * Tile.StdDistance(this.tile, target.tile));
		}

		target.ReduceHitPointsFromMagic(this, DamageType.Arcane, damage, 0, wasCriticalHit);


		staff.OnHit (this, target);
		if (damage > 0 && target != null && target.entityTier.id != EntityTier.Id.Object) {
			this.RecoverMana (GetStaffManaBack (staff));
		}
		GameManager.instance.entityScheduler.UnlockShedulling (this.GetUniqueId());
	}



	/// <summary>
	/// Penalty factor for the weapon in a given slot: base 0.5, raised by fixed second-weapon
	/// bonuses and capped at 1, then raised to the power of the slot. Weapon-specific bonuses count
	/// only when they apply to every weapon in the list. Slot 0 always gives 1. Example: one bonus
	/// of 0.2 gives 0.7 for slot 1 and 0.49 for slot 2.
	/// </summary>
	public float GetMultipleWeaponsDmgModifier<T>(int weaponSlot, List<T> weapons) where T : Weapon  {
		float result = 0.5f;

		if (weaponSlot > 0) {

			//when 2 attacks at once are produced
			var multipleWeaponsBonuses = this.GetFixedModifiers (FixedModifierType.ReducedSecondWeaponDamagePenalty);
			foreach (IValueModifier<float> mult in multipleWeaponsBonuses) {
				bool apply = true;
				if (mult is IWeaponSpecific) {
					foreach (Weapon weap in weapons) {
						if (!((mult as IWeaponSpecific).AppliesToWeaponType (weap))) {
							apply = false;
						} 
					}
				}

				if (apply) {
					result = Mathf.Min (1f, result + mult.GetModifierValue (this));
				}
			}
		}
			
		return Mathf.Pow (result, weaponSlot);
	}



	/// <summary>
	/// Average of the speed modifiers of the equipped attacking weapons. Example: 1.2 and 0.8 give
	/// 1.0.
	/// </summary>
	public float GetAtackSpeedModifier() {
		float speedMod = 0;

		List<Weapon> weapons = new List<Weapon> ();

		if (currentlyEquiped.HasRangedWeaponsEquiped ()) {
			weapons.Add (currentlyEquiped.GetRangedWeapon ());
		}

		if (currentlyEquiped.HasStaffEquiped ()) {
			weapons.Add (currentlyEquiped.GetStaffAttackingItem ());
		}

		weapons.AddRange (currentlyEquiped.GetMeleeAttackingItems ());


		for (int i = 0; i < weapons.Count; i++) {
			speedMod += weapons[i].GetSpeedModifier (this);
		}

		speedMod /= weapons.Count;

		return speedMod;
	}

	protected void MeleeAttack(Entity target) {
		MeleeAttack (target, 1, true);
	}
	public void DelayedMeleeAttack(Entity target, float dmgModifier, bool doAnimation, bool doNotEnqueueResult, float delay, List<Weapon> weapons, float toHitModifier = 1) {
		StartCoroutine (DelayedMeleeAttackCoRoutine (target, dmgModifier, doAnimation, doNotEnqueueResult, delay, weapons, toHitModifier));
	}

	/// <summary>
	/// Waits the delay only when the graphics manager says the attack should be shown.
	/// </summary>
	private IEnumerator DelayedMeleeAttackCoRoutine(Entity target, float dmgModifier, bool doAnimation, bool doNotEnqueueResult, float delay, List<Weapon> weapons, float toHitModifier) {
		if (GraphicsManager.ShouldDisplayAnimationAndWait (tile, target.tile)) {
			yield return new WaitForSeconds (delay);
		}
		MeleeAttack (target, dmgModifier, doAnimation, doNotEnqueueResult, weapons, toHitModifier);
	}

	public bool MeleeAttack(Entity target, float dmgModifier, bool doAnimation) {
		return this.MeleeAttack (target, dmgModifier, doAnimation, false);
	}

	public bool MeleeAttack(Entity target, float dmgModifier, bool doAnimation, bool doNotEnqueuResult) {
		List<Weapon> weapons = currentlyEquiped.GetMeleeAttackingItems ();
		return this.MeleeAttack (target, dmgModifier, doAnimation, doNotEnqueuResult, weapons);
	}

	public bool MeleeAttack(Entity target, float dmgModifier, bool doAnimation, bool doNotEnqueuResult, List<Weapon> weapons) {
		return this.MeleeAttack (target, dmgModifier, doAnimation, doNotEnqueuResult, weapons, 1);
	}

	/// <summary>
	/// Extra targets from a multi-target item modifier are struck first, without animation or
	/// result. Each weapon then rolls to hit, the target rolls to dodge, and damage is scaled by
	/// slot. Once any weapon has dealt damage, hasHit stays true and attack modifiers are applied
	/// for it and each later weapon. Energy is computed only when the result is enqueued.
	/// </summary>
	public bool MeleeAttack(Entity target, float dmgModifier, bool doAnimation, bool doNotEnqueuResult, List<Weapon> weapons, float toHitMod) {

		ActionResult result = new ActionResult (this);

		this.OnAttack (target);

		result.source = ActionType.MeleeAttack;

		FaceToward (target.tile);
        
		bool hasHit = false;

		if (target != null) {
			result.couldTakeAction = true;
			result.enemyNear = true;

			//multiple shots mod
			List<IModifier> whenHitChangingModifiers = GetItemModifiers (TemporalModifierType.MultipleTargetsHitModifier);

			if (whenHitChangingModifiers.Count > 0) {
				LiningHitItemModifierEffect lining = whenHitChangingModifiers [0] as LiningHitItemModifierEffect;

				if (!lining.inUse) {
					lining.inUse = true;
					List<Tile> otherTargets = lining.GetOtherTargetsMeleeDistance (this, target.tile);

					foreach (Tile targetTiles in otherTargets) {
						MeleeAttack (targetTiles.entity, dmgModifier, false, true, weapons, toHitMod);
					}
					lining.inUse = false;

				}

			}

			List<bool> containerhits = Formulas.MeleeHitSuccesfull(this, target, weapons, toHitMod);

			for (int i = 0; i < weapons.Count; i++) {

				bool wasCriticalHit = false;

				if (containerhits [i]) {
					if (!Formulas.GetDodgeSuccessfullAndInform(target, this)) {
						dmgModifier *= GetMultipleWeaponsDmgModifier (i, weapons);
						int damageToEntity = DamageTargetPhysicaly (target, dmgModifier, 1f, weapons[i], out wasCriticalHit);
						hasHit = hasHit || damageToEntity > 0;

						weapons [i].OnHit (this, target);

					}

				} else {

					InformMissedFX (target, weapons[0]);
				}
				if (doAnimation) {
					bodyHandler.AnimateAttack (target, wasCriticalHit, i, weapons [i].GetWeaponType ().GetMainDamageType(this), weapons[i] is TwoHandedWeapon);
				}

				if (hasHit) {
					ApplyAttackModifiersToTarget (target, weapons [i].GetWeaponType (), wasCriticalHit);
				}
			}

			if (doAnimation) {
				bodyHandler.DoAttackBodyMovement (target);
			}
			if (!doNotEnqueuResult) {
				result.energyUsed = Mathf.RoundToInt( ActionType.MeleeAttack.baseEnergyCost / GetAtackSpeedModifier());
				EnqueueResult (result);
			}
		}
		AfterPhysicalAtack ();

		AddThreat (ThreatDefines.MELEE_ATTACK_THREAD);

		return hasHit;
	}

	public Weapon GetEquipedMainHandWeapon() {
		return this.currentlyEquiped.GetEquipedMainHandWeapon ();
	}

	/// <summary>
	/// Shows the miss on the target, plays the weapon's sound and lets the target's dodge-or-miss
	/// item modifiers grant energy.
	/// </summary>
	protected void InformMissedFX(Entity target, Weapon weapon) {
		target.uiDynamicWorldTextGroup.InformMissed (this);
		if (weapon != null) {
			GameManager.instance.audioManager.PlayRandomSFXAt (weapon.GetUsageAudios(), target.tile);
		}
		var onkmissModifiers = target.GetItemModifiers (TemporalModifierType.GiveEnergyOnDodgeOrMiss);
		foreach (IModifier onMiss in onkmissModifiers) {
			(onMiss as GiveEnergyOnDodgeOrMissEffect).OnMissOrDodge (target);
		}	
	}

	protected virtual void AfterPhysicalAtack() {
	}

	/// <summary>
	/// Sum of the formula's physical crit multiplier and additive bonuses from temporal effects,
	/// the weapon and its weapon type, scaled by healthiness. Example: 1.5 + 0.2 + 0.3 with
	/// healthiness 0.9 gives 1.8.
	/// </summary>
	public virtual float GetCriticalModifier(Weapon weapon) {

		Dictionary<ModifierId, ITemporalModifier> onCritChangeDamage = temporalModifiersByType [TemporalModifierType.ChangeCriticalDamage];
		float tempModifier = 0;
		foreach (ITemporalModifier mod in onCritChangeDamage.Values) {
			var convertedModifier = (mod as ChangeCriticalDamageEffect);
			tempModifier += convertedModifier.GetModifierValue ();
		}
    
		if (weapon != null) {
			tempModifier += weapon.GetToCritDamageModifier (); //modificadores de arma
			tempModifier += weapon.GetWeaponType().GetCriticalDmgBonusAdditive(); //modificador por tipo damage
		}
		
		//extra effects:
		float healthinessCritEffect = HealthinessLevel.GetCritDamageModifier (HealthinessLevel.GetCurrentHealthinessLevel (this.GetCurrentHealthinessAmount ()), this.entityClass);
        
		return (Formulas.GetPhysicalCritModifier (this) + tempModifier) * healthinessCritEffect;
	}

	/// <summary>
	/// A fixed additive bonus of 0.25 gives 1.75.
	/// </summary>
	public virtual float GetBasePhysicalCriticalModifier() {
		return 1.5f + ModifiersUtils.GetValueToAddForFloats(this, GetFixedModifiers (FixedModifierType.PhysicalCritDamageAdditiveModifier));
	}

	public virtual float GetBaseMagicalCriticalModifier() {
		return 1.5f + ModifiersUtils.GetValueToAddForFloats (this, GetFixedModifiers (FixedModifierType.MagicalCritDamageAdditiveModifier));
	}

	public void FlagToContinuePreparedBonus() {
		this.continuePreparedBonus = true;
	}

	/// <summary>
	/// A new set combining fixed melee damage modifiers with temporal multiplicative ones; both
	/// melee and ranged damage use it.
	/// </summary>
	public HashSet<IModifier> GetDamageMultiplicativeDamageModifiers() {
		HashSet<IModifier> tfinalWeaponModsList = new HashSet<IModifier>();

		//Player state temporaries mods
		tfinalWeaponModsList.UnionWith(this.GetFixedModifiers (FixedModifierType.MeleeDamageModifier));

		//other, temporal mods
		tfinalWeaponModsList.UnionWith(this.GetTemporalModifiers (TemporalModifierType.ChangeDamageMultiplicative));

		return tfinalWeaponModsList;
	}

	/// <summary>
	/// Rolls the critical, scales by the ranged or melee modifier and the subclass bonus, then adds
	/// ammo damage after scaling, so ammo bonuses are not multiplied. Example: weapon damage 6,
	/// multiplier 1.5 and ammo +2 give 11.
	/// </summary>
	public virtual int DamageTargetPhysicaly(Entity target, float multDamageMod, float critChanceModifier, Weapon weapon, out bool wasCriticalHit) {
		wasCriticalHit = Formulas.WasPhysicalCritical (this, target, weapon, critChanceModifier);
		float totalDamageMult = 1;
		Ammo ammo = null;

		if (weapon is RangedWeapon) {
			totalDamageMult = multDamageMod * Formulas.GetRangeDamageModifier (this) * this.GetAdditionalPhysicalBonusMultiplier();
			ammo = this.currentlyEquiped.GetAmmo ();
		} else {
			totalDamageMult = multDamageMod * Formulas.GetMeleeDamageModifier (this) * this.GetAdditionalPhysicalBonusMultiplier();				
		}

		float ammoDmg = 0;
		if (ammo != null && weapon is RangedWeapon) {
			ammoDmg += ammo.GetPlusDamage ();
			// A surviving projectile, or one hitting an object, goes into the target's inventory
			// as a single ammo, so it drops with the target's items.
			if (ammo.SurvivedImpact (this)	|| target.entityTier == EntityTier.Object) {
				Ammo ammoStack = GameManager.instance.ig.CreateNewCopy (ammo) as Ammo;
				ammoStack.SetAmmoAmount (1);
				target.AddItemToEntity (ammoStack);
			}
		}

		HashSet<IModifier> tfinalWeaponModsList = this.GetDamageMultiplicativeDamageModifiers ();
		float realDamageF = weapon.DoDamage(this, tfinalWeaponModsList) * totalDamageMult + ammoDmg;
        
		return DoPhysicalDamagePhases (target, weapon, weapon.GetWeaponType ().GetMainDamageType (this), weapon.GetWeaponType ().GetDamageTypes (this), wasCriticalHit, GetCriticalModifier (weapon), realDamageF);
	}

	/// <summary>
	/// Negative damage becomes zero, then the target's factor for the main damage type and the
	/// critical multiplier apply, the fraction is rounded by chance, block and armor mitigate and
	/// the rest goes through ReduceHitPoints. Returns damage after block and armor, before
	/// ReduceHitPoints' own reductions.
	/// </summary>
	public int DoPhysicalDamagePhases(Entity target, Weapon weapon, WeaponType.DamageType mainDamageType, HashSet<WeaponType.DamageType> damageTypes, bool wasCriticalHit, float criticalDmgModifier, float realDamage) {
		realDamage = Mathf.Max (0, realDamage);
		realDamage = realDamage * target.GetDamageModifierByIncomingDamageType (mainDamageType);

		if (wasCriticalHit) {
			realDamage *= criticalDmgModifier;
		}

		// The fractional part of the damage becomes the chance of one extra point on the whole
		// part. Example: 4.3 gives 5 with probability 0.3, otherwise 4.
		float decimalModifier = Mathf.Floor(realDamage);
		float rand = realDamage - decimalModifier;

		if (UnityEngine.Random.value < rand) {
			rand = 1;
		} else {
			rand = 0;
		}

		int damageFinalInt = Mathf.RoundToInt (decimalModifier + rand);

		int blockedDamage = 0;
		damageFinalInt = target.MitigateWithBlockAndArmor (damageFinalInt, out blockedDamage, damageTypes, this, weapon);

		target.ReduceHitPoints (this, DamageType.Physical, damageFinalInt, blockedDamage, wasCriticalHit, mainDamageType);

		return damageFinalInt;
	}

	protected virtual float GetDamageModifierByIncomingDamageType(WeaponType.DamageType damageType) {
		return race.GetDamageModifierByIncomingDamageType (damageType);
	}

	/// <summary>
	/// Rolls a block; on success the shield reacts, plays its sound and the amount it absorbed is
	/// returned. Example: 10 damage reduced to 6 by the shield returns 4.
	/// </summary>
	protected int DoBlock (int damage, HashSet<WeaponType.DamageType> damageTypes, Entity attacker, Weapon attackerWeapon) {

		if (Formulas.HitWasBlocked (this)) {
			Shield shield = currentlyEquiped.GetBlockingItem ();
			shield.DoOnBlockAction (this, attacker, attackerWeapon);

			GameManager.instance.audioManager.PlayRandomSFXAt (shield.GetUsageAudios (), this.tile);

			int oldDamage = damage;
			damage = shield.BlockDamage (this, damageTypes, damage);

			return oldDamage - damage;
		} else {
			return 0;
		}
	}

	public int MitigateWithBlockAndArmor(int damage, out int blockedDamage, HashSet<WeaponType.DamageType> damageTypes, Entity attacker, Weapon attackerWeapon) {
		blockedDamage = DoBlock(damage, damageTypes, attacker, attackerWeapon);
		// The blocked amount comes off first; armor only reduces the portion left after blocking.
		damage -= blockedDamage;

		// Armor applies only when its own coverage roll succeeds.
		if (Formulas.HitWasCoveredByArmor (this)) {			
			damage = Formulas.MitigateDamageWithArmor (this, damage);
		}

		return damage;

	}


	/// <summary>
	/// Effects placed on the target come from fixed, temporal and item modifiers, each with factor
	/// 1.
	/// </summary>
	public void ApplyAttackModifiersToTarget(Entity target, WeaponType weaponType, bool wasCriticalHit) {
		//apply person modifiers
		foreach (IPutEffectOnTargetModifier mod in fixedModifiersByType[FixedModifierType.PutTemporalEffectOnTargetModifier]) {
			mod.PutEffect (this, target, 1f, weaponType, wasCriticalHit);
		}

		foreach (IPutEffectOnTargetModifier mod in GetTemporalModifiers (TemporalModifierType.PutTemporalEffectOnTargetModifier)) {
			mod.PutEffect (this, target, 1f, weaponType, wasCriticalHit);
		}

		//apply weapon modifiers
		foreach (IPutEffectOnTargetModifier mod  in GetItemModifiers(TemporalModifierType.PutTemporalEffectOnTargetModifier)) {
			mod.PutEffect (this, target, 1f, weaponType, wasCriticalHit);
		}

	}

	/// <summary>
	/// Raw addition; level ups follow through CheckForLevelUps.
	/// </summary>
	public virtual void IncreaseXP (long xpInc) {
		currentXP += xpInc;
	}

	/// <summary>
	/// Applies pending level ups. A player returns true without levelling while the level-up
	/// process is unfinished. An NPC with more than 10 pending takes the excess in one call and
	/// keeps 10, applied one per call. Example: 14 pending takes 4 at once, then 10 singles.
	/// Returns true when something was done or is waiting.
	/// </summary>
	public virtual bool LevelUps (){

		LevelUpManager levelUpManager = GameManager.instance.levelUpManager;

		//player must finish entering values on selected attributes
		if (this is Player && !levelUpManager.LevelUpProcessFinished ())
			return true;

		if (numberOfLevelUpsPending > 0) {
			//if for some reason the pending level ups gone to nuts, just cap at 10 in one go.
			if (numberOfLevelUpsPending > 10 && this is NPC) {
				GameManager.instance.levelUpManager.LevelUp (this, numberOfLevelUpsPending - 10);
				numberOfLevelUpsPending = 10;
			} else {
				numberOfLevelUpsPending--;
				GameManager.instance.levelUpManager.LevelUp (this, 1);
			}
			return true;
		}

		return false;
	}
		
	/// <summary>
	/// Clears view data and level-bound talent memory and the movement queue, then moves the
	/// transform and the main camera straight to the tile.
	/// </summary>
	public void ResetLevelContextData() {
		//remove all fov
		this.canView.Clear ();
		this.entitiesInView = new HashSet<Entity> ();

		//reset spells with level context bounded memory effects.
		foreach (Talent talent in this.currentActiveTalents.Values) {
			(talent as ActiveTalent).ResetLevelContextData ();
		}

		ClearMovementQueue(this.GetUniqueId());

		// Move entity instance to its new location.  
		transform.position = new Vector3 (tile.transform.position.x, tile.transform.position.y, 0f);
		SmartCamera cam = UnityEngine.Camera.main.GetComponent<SmartCamera>();
		cam.GoToTargetInmediate ();
		cam.Center ();
	}

	public virtual bool PickUp() {
		return this.PickUp(null);
	}

	public bool PickUp(ItemType itemType) {
		return PickUp (itemType, false);
	}

	/// <summary>
	/// Takes one matching item from the tile into the inventory. Returns true only when a result
	/// was enqueued; with doNotEnqueueResult the item is still picked up but false is returned, and
	/// the player's action bar is refreshed instead.
	/// </summary>
	public bool PickUp(ItemType itemType, bool doNotEnqueueResult) {
		if (tile.HasAnyItem ()) {
			Item item = tile.PickUpItem (itemType);

			if (item != null) {

				if (this is Player) {
					this.uiDynamicWorldTextGroup.InformItemPickedUp (item);
				}

				GameManager.instance.audioManager.PlaySFXAt (item.itemType.GetPickUpAudioClip (), tile, 0.5f);
				AddItemToEntity (item);

				if (!doNotEnqueueResult) {
					EnqueueResult (new ActionResult (true, ActionType.PickUp.baseEnergyCost, ActionType.PickUp));
					return true;
				} else if (this is Player) {
					GameManager.instance.GetCurrentlyActiveActionBar ().UpdateInformation ();
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Adds one copy under its group and unique id; a repeated unique id is ignored and weight is
	/// unchanged. The weight status is computed before and after, so crossing a threshold updates
	/// the status effect.
	/// </summary>
	private void AddItem (Item item, bool imprintTimeOfPickUp) {
		if (imprintTimeOfPickUp) {
			item.ImprintTimeOfPickUp ();
		}

		if (!items.ContainsKey (item)) {
			this.items.Add (item, new Dictionary<int, Item> ());
		}
		if (!this.items [item].ContainsKey (item.GetUniqueId())) {
			this.items [item].Add (item.GetUniqueId(), item);

			if (item is IHasTTL) {
				this.itemsWithTTL.Add (item as IHasTTL);
			}

			StatusEffect.Id weightStatus = Formulas.GetStatusForWeight (this);
			this.weight += item.GetWeight();

			//status effect changes
			StatusEffect.Id currentWeightStatus = Formulas.GetStatusForWeight (this);
			UpdateWeightStatuseffects (weightStatus, currentWeightStatus);
		}
	}

	protected void UpdateWeightStatuseffects(StatusEffect.Id previusWeightStatusEffect, StatusEffect.Id currentWeightStatusEffect) {
		UpdateWeightStatuseffects (previusWeightStatusEffect, currentWeightStatusEffect, false);
	}

	/// <summary>
	/// Makes the shown weight status match the one computed from current weight, with no messages.
	/// The first local holds the computed status, the second the one currently shown.
	/// </summary>
	protected void UpdateWeightStatuseffectsSilent() {
		StatusEffect.Id previusWeightStatusEffect = Formulas.GetStatusForWeight (this);
		StatusEffect.Id currentWeightStatusEffect = GetWeightStatusEffectShown ();

		if (previusWeightStatusEffect != currentWeightStatusEffect) {
			RemoveStatusEffect (currentWeightStatusEffect, true);
		}
		AddStatusEffect (previusWeightStatusEffect, true);
	}


	/// <summary>
	/// Clears a shown status that differs from the previous one, then on a change removes the
	/// previous status and adds the new one unless it is WeightNormal. Living players get a message
	/// whose key is the prefix plus the enum name, such as weight.is.Encumbered. Returns whether
	/// the status changed.
	/// </summary>
	protected virtual bool UpdateWeightStatuseffects(StatusEffect.Id previusWeightStatusEffect, StatusEffect.Id currentWeightStatusEffect, bool noMessages) {
		StatusEffect.Id statusEffectShown = GetWeightStatusEffectShown ();
		if (previusWeightStatusEffect != statusEffectShown) {
			RemoveStatusEffect (statusEffectShown, true);
		}

		if (previusWeightStatusEffect != currentWeightStatusEffect) {

			if (previusWeightStatusEffect != StatusEffect.Id.WeightNormal) {
				RemoveStatusEffect (previusWeightStatusEffect, true);
			}
			if (currentWeightStatusEffect != StatusEffect.Id.WeightNormal) {
				AddStatusEffect (currentWeightStatusEffect, true);
				if (this is Player && !noMessages && !IsDead()) {
					uiDynamicWorldTextGroup.GenericInform (I18N_WEIGHT_IS + currentWeightStatusEffect);
					if (currentWeightStatusEffect == StatusEffect.Id.Encumbered)
						GameManager.instance.tutorialManager.PlayTutorialIfNeeded (this as Player, TutorialManager.StepId.WEIGHT);
				}
			} else if (this is Player && !noMessages && !IsDead()) {
				uiDynamicWorldTextGroup.GenericInform (I18N_WEIGHT_NOT_MORE + previusWeightStatusEffect);
			}
			return true;
		}

		

		return false;
	}

	/// <summary>
	/// Total of temporal, inventory and equipped weight.
	/// </summary>
	public virtual float GetCurrentWeight() {
		return this.temporalWeight + this.weight + this.currentlyEquiped.GetEquipmentWeight();
	}

	public float GetEquipementWeight() {
		return this.currentlyEquiped.GetEquipmentWeight ();
	}
    
	public void ChangeTemporalWeight(float change) {
		this.temporalWeight += change;
	}

	public void ResetTemporalWeight() {
		this.temporalWeight = 0;
	}


	/// <summary>
	/// Collects every copy first, since RemoveItem changes the dictionaries being read.
	/// </summary>
	public void RemoveAllItems() {
		List<Item> keys = new List<Item>(this.items.Keys);

		List<Item> itemsRemove = new List<Item> (200);
		foreach (Item key in keys) {
			itemsRemove.AddRange (this.items [key].Values);
		}		

		foreach(Item item in itemsRemove) {
			this.RemoveItem (item);
		}
	}

	public virtual bool RemoveItem(Item item) {
		return RemoveItem(item, false);
	}

	/// <summary>
	/// Returns false when this exact copy is not held. Otherwise the weight status is updated, an
	/// emptied group removed and the copy dropped from the expiry set.
	/// </summary>
	public virtual bool RemoveItem(Item item, bool isBeingEquiped) {
		int itemUniqueId = item.GetUniqueId ();

		if (!items.ContainsKey (item) || !items [item].ContainsKey (itemUniqueId)) {
			return false;
		}

		items [item].Remove (itemUniqueId);

		StatusEffect.Id weightStatus = Formulas.GetStatusForWeight (this);

		this.weight -= item.GetWeight();


		StatusEffect.Id currentWeightStatus = Formulas.GetStatusForWeight (this);
		UpdateWeightStatuseffects (weightStatus, currentWeightStatus);

		if (items [item].Count <= 0) {
			items.Remove (item);
		}

		if (item is IHasTTL) {
			this.itemsWithTTL.Remove (item as IHasTTL);
		}

		return true;
	}

	/// <summary>
	/// Coins turn into gold and are not stored. Ammo merges into the equipped stack when equal,
	/// else into the first equal inventory stack, else starts a new entry. Everything else goes
	/// through AddItem with the pick-up time imprinted.
	/// </summary>
	public void AddItemToEntity(Item item) {
		if (item is Coins) {
			this.gold += (item as Coins).GetGoldValue();
		} else if (item is Ammo) {

			Ammo ammoToIncrease = item as Ammo;
			if (this.currentlyEquiped.currentlyEquiped.ContainsKey (BodyPart.Ammo) && this.currentlyEquiped.currentlyEquiped [BodyPart.Ammo].Equals(ammoToIncrease)) {
				(this.currentlyEquiped.currentlyEquiped [BodyPart.Ammo] as Ammo).Add (ammoToIncrease);
			} else if (!this.items.ContainsKey (item)) {
				this.AddItem (item, true);
			} else {
				Dictionary<int, Item> diAux = this.items [item];
				foreach (Ammo altiDicoItem in diAux.Values) {
					if (altiDicoItem.Equals (ammoToIncrease)) {
						altiDicoItem.Add (ammoToIncrease);
						break;
					}
				}
			}		
		}  else {
			this.AddItem (item, true);
		}
	}

	/// <summary>
	/// Every copy of every group whose item type matches.
	/// </summary>
	public List<Item> GetItemsByType(ItemType itemType) {
		List<Item> res = new List<Item> ();
		foreach (Item item in items.Keys) {
			if (item.itemType == itemType) {

				foreach (Item iTotem in items[item].Values) {
					res.Add (iTotem);
				}
			}
		}

		return res;
	}

	public bool HasItemWithTemplate(Item itemTemplate) {
		return items.ContainsKey (itemTemplate);
	}

	/// <summary>
	/// The first copy in the group's enumeration order, or null.
	/// </summary>
	public Item GetAnyItemOfThisTemplate(Item itemTemplate) {
		if (HasItemWithTemplate (itemTemplate)) {
			foreach (Item iT in items[itemTemplate].Values) {
				return iT;
			}
		}
		return null;
	}

	/// <summary>
	/// Moves the exact copy onto the tile, refreshes the player's action bar and plays the drop
	/// sound; false if it is not held.
	/// </summary>
	public virtual bool DropItem(Item itemToDrop) {
		int itemUniqueId = itemToDrop.GetUniqueId ();

		if (!items.ContainsKey(itemToDrop) || !items[itemToDrop].ContainsKey(itemUniqueId)) {
			return false;
		}

		RemoveItem(itemToDrop);
		tile.AddItem (itemToDrop);
			
		if (this is Player) {
			GameManager.instance.GetCurrentlyActiveActionBar ().UpdateInformation ();
		}

		AudioManager am = GameManager.instance.audioManager;
		am.PlaySFXAt (am.gameStaticSounds.dropItem, tile, 0.5f);

		return true;
	}

	/// <summary>
	/// Needs both a summoner id of NO_ENTITY_ID or above and isRealSummon.
	/// </summary>
	public bool IsSummon() {
		return this.summonerUniqueId >= Entity.NO_ENTITY_ID && this.isRealSummon;
	}

	public Entity GetSummoner() {
		if (this.IsSummon ()) {
			return  GameManager.instance.TryToGetEntity (this.summonerUniqueId);
		}
		return null;
	}

	/// <summary>
	/// Real summons drop nothing. Both inventory levels are copied because DropItem removes entries
	/// during the loop.
	/// </summary>
	public void DropAllItems()
	{
		if (!IsSummon ()) {

			Dictionary<Item, Dictionary<int, Item>> itemsAux = new Dictionary<Item, Dictionary<int, Item>> (items);
			foreach (Dictionary<int, Item> itemTypeResources in itemsAux.Values) {

				Dictionary<int, Item> itAux = new Dictionary<int, Item> (itemTypeResources);
				foreach(Item itemResource in itAux.Values) {
					DropItem(itemResource);
				}
			}
		}
	}

	/// <summary>
	/// Counts down each expiring item; expired ones are gathered first and removed after the loop,
	/// because RemoveItem changes itemsWithTTL. The player's open inventory view is then refreshed.
	/// </summary>
	public void CallOnTick() {
		if (this.itemsWithTTL.Count > 0) {
			itemsWithTTLToRemoveCache.Clear ();
			bool refreshInventory = false;

			foreach (IHasTTL itemWithTTl in this.itemsWithTTL) {
				if (itemWithTTl.DecreaseTTL (this)) {
					refreshInventory = true;
					itemsWithTTLToRemoveCache.Add (itemWithTTl);
					this.uiDynamicWorldTextGroup.GenericInform (itemWithTTl.I18NKeyWhenEnd ());
				}
			}

			foreach (IHasTTL itemWithTTl in this.itemsWithTTLToRemoveCache) {
				RemoveItem (itemWithTTl as Item);
			}

			if (refreshInventory && this is Player) {
				GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.ShowDefault ();
			}
		}
	}

	/// <summary>
	/// Example: gold 10 can drop 10 but not 11; the coin item carries the dropped value.
	/// </summary>
	public virtual bool DropCoins(int amount) {
		// Requires at least as much gold as the amount, so all of it may be dropped.
		if (gold - amount >= 0) {
			gold -= amount;
			Coins goldCoins = GameManager.instance.ig.CreateNewCopy(ItemRepository.GoldCoins) as Coins;
			goldCoins.SetGoldValue (amount);
			tile.AddItem(goldCoins);

			return true;
		}

		return false;
	}
		
	/// <summary>
	/// The potion is used up only when its liquid interacted successfully; the result is enqueued
	/// first and the removal's outcome returned.
	/// </summary>
	public bool Drink(Potion p) {
		IDrinkable drinkInside = p.GetLiquid ();
		if (drinkInside.Interact (this)) {
			EnqueueResult (new ActionResult (true, ActionType.UsedPotion.baseEnergyCost, ActionType.UsedPotion));
			return RemoveItem (p);
		}

		return false;

	}

	/// <summary>
	/// Refused above the Full threshold. Rotting food may make the entity throw up, which passes
	/// minus the current food level as the change. The meal is enqueued, its sound played and the
	/// item removed.
	/// </summary>
	public bool Eat(Food food) {

		if (GetCurrentFoodLevel () <= this.race.metabolism.GetMaximumFoodValueForHungryLevel (Metabolism.HungerLevel.Full)) {
			float foodFixedValue = food.GetNutritionalValue (this);
			bool threwUp = false;

			//THROW UP HANDLE
			if (food.IsRotting ()) {

				if (UnityEngine.Random.value < food.GetThrowUpChance ()) {
					foodFixedValue = -this.GetCurrentFoodLevel ();
					threwUp = true;

					if (this is Player) {
						uiDynamicWorldTextGroup.GenericInform (I18N_THROW_UP);
					}
				}
			}

			this.ChangeFoodLevel (foodFixedValue, threwUp);

			EnqueueResult (new ActionResult (true, ActionType.EatFood.baseEnergyCost, ActionType.EatFood));
			GameManager.instance.audioManager.PlayRandomSFXAt (food.GetUsageAudios (), tile);

			return RemoveItem (food);
		}	

		return false;
	}

	/// <summary>
	/// Costs the wait energy. Massive entities also break destructible, non-outer obstructions and
	/// closed breakable doors next to each tile they use. Vision is refreshed, then items underfoot
	/// are picked up without a result by players and by entities outside the player faction whose
	/// race knows how to open doors.
	/// </summary>
	public virtual void WaitAction()
	{
		ActionResult result = new ActionResult (this);
		result.couldTakeAction = true;
		result.energyUsed = ActionType.Wait.baseEnergyCost;
		result.source = ActionType.Wait;

		EnqueueResult (result);

		if (this.size > 1) { //neither null of in level nor is outer, otherwise crash... Known bug... way too lazy to figure out a bloody proper fix 
			foreach (Tile tileBeingUsed in neighbouringTilesUsed) {
				if (tileBeingUsed != null) {
					foreach (Tile parallelNeighbouringTile in tileBeingUsed.GetNeighbors()) {

						if (parallelNeighbouringTile.HasObstruction () && !parallelNeighbouringTile.obstruction.isIndestructibleInGame && !parallelNeighbouringTile.isOuter) {
							SpellRepository.ClearPath.CastIfPosible (null, null, parallelNeighbouringTile, 1);
						} else if (parallelNeighbouringTile.HasDoor () && parallelNeighbouringTile.door.IsClosedOrLocked () && !parallelNeighbouringTile.door.isIndestructible) {
							parallelNeighbouringTile.door.ForceDoorToBreak ();
						}
					}
				}

			}

		}
				
		UpdateLoS ();
		
		//If can interact and cant item or door auto open, if not do it ex. let's not let monsters with fodder shape that tries to covertly stand on items mode off.
		if (tile.HasAnyItem ()) {
			if (this is Player || !factions.Contains(EntityFaction.Player)) {
				if (this.race.KnowsHowToOpenDoors ()) {
					PickUp (null, true);
				}
			}
		}
	}

	/// <summary>
	/// Called when a move is refused. Massive entities clear around the target tile and attack if
	/// an enemy stands next to it. Otherwise an enemy is attacked, a friendly NPC talked to, a door
	/// opened, or an obstruction's nearby interactable used when allowed.
	/// </summary>
	protected override void OnCantMove<T>(T target) {

		if (this.size > 1) { //neither null of in level nor is outer, otherwise crash... Known bug... way too lazy to figure out a bloody proper fix 

			Entity enemy = null;

			foreach (Tile parallelNeighbouringTile in ((target as Tile).GetNeighbors())) {
				
				if (parallelNeighbouringTile.HasObstruction () && !parallelNeighbouringTile.obstruction.isIndestructibleInGame && !parallelNeighbouringTile.isOuter) {
					SpellRepository.ClearPath.CastIfPosible (null, null, parallelNeighbouringTile, 1);
					GameManager.instance.player.UpdateLoS ();
				} else if (parallelNeighbouringTile.HasDoor () && parallelNeighbouringTile.door.IsClosedOrLocked () && !parallelNeighbouringTile.door.isIndestructible) {
					parallelNeighbouringTile.door.ForceDoorToBreak ();
				} else if (parallelNeighbouringTile.HasEntity () && this.IsEnemy(parallelNeighbouringTile.entity)) {
					enemy = parallelNeighbouringTile.entity;
				}
			}

			if (enemy != null) {
				if (currentlyEquiped.HasRangedWeaponsEquiped ()) {
					RangeAttack (target as Tile, 1f);
				} else if (currentlyEquiped.HasStaffEquiped ()) {
					StaffAttack (target as Tile, 1f, false);
				} else {
					MeleeAttack (enemy);
				}
			}
		} else if (this.IsEnemy(target as Entity)) {
			AutoAtack (target as Entity);
		} else if (target is NPC) {
			InteractFriendlyWithNPC (target as NPC);
		} else if (target is Door) {	//door always default.
			Door door = target as Door;
			TryToOpenDoor (door);
		} else if (target is Obstruction) {
			Tile targetTile = (target as Obstruction).tile;
			if (targetTile.HasInteractable () && targetTile.interactable is TileNearbyInteractable) {
				TileNearbyInteractable tni = targetTile.interactable as TileNearbyInteractable;
				if (tni.CanInteract (this, true)) {
					tni.Interact (this);
				}
			}
		}

	}

	/// <summary>
	/// Weapon priority: ranged, then staff, then melee.
	/// </summary>
	protected void AutoAtack(Entity target) {
		if (currentlyEquiped.HasRangedWeaponsEquiped ()) {
			RangeAttack (target.tile, 1f);
		} else if (currentlyEquiped.HasStaffEquiped ()) {
			StaffAttack (target.tile, 1f, false);
		} else {
			MeleeAttack (target);
		}	
	}

	/// <summary>
	/// Only NPCs whose template defines a talking interaction respond; the result tells whether one
	/// ran.
	/// </summary>
	public virtual bool InteractFriendlyWithNPC(NPC npc) {

		if (npc.GetTemplate ().SpecialInteractionWhenTalking != null) {
			npc.GetTemplate ().SpecialInteractionWhenTalking (npc, this);
			return true;
		}	

		return false;
	}



	protected abstract void TryToOpenDoor(Door door);

	protected abstract void TryToCloseDoor(Door door);

	protected abstract void UpdateFoodLevel(int energyConsumption, float foodConsumptionModifier);

	/// <summary>
	/// Two entities are enemies when they share no faction. Example: {A} against {B} is hostile,
	/// {A, B} against {B} is not. An entity with no factions is an enemy of all; null is never an
	/// enemy.
	/// </summary>
	public bool IsEnemy(Entity entity) {
		if (entity != null) {
			factionsIntersectionCache.Clear ();
			factionsIntersectionCache.UnionWith (this.factions);
			factionsIntersectionCache.IntersectWith (entity.factions);
			return factionsIntersectionCache.Count == 0;

		}
		return false;
	}

	public void SetFacationsOf (Entity anotherEntity) {
		if (anotherEntity != null) {
			this.SetFactions (anotherEntity.factions);
		}
	}


	/// <summary>
	/// Drops every faction the other entity has, so they share none and IsEnemy becomes true. Self,
	/// objects and current enemies are left alone.
	/// </summary>
	public void SetAsEnemy(Entity e) {
		if (e != null && !this.IsEnemy(e) && e != this && e.entityTier != EntityTier.Object && this.entityTier != EntityTier.Object) {
			var weFormerlyBelongedToTheirFactions = new HashSet<EntityFaction>(e.factions);

			foreach (var faction in weFormerlyBelongedToTheirFactions) {
				factions.Remove (faction);
			}

			uiDynamicWorldTextGroup.GenericInform (I18N_YOU_ARE_NO_FRIEND, Color.red);
		}
	}

	/// <summary>
	/// Replaces the factions with a copy; null leaves none.
	/// </summary>
	public void SetFactions(IEnumerable<EntityFaction> factions) {
		this.factions.Clear ();
		if (factions != null) {
			foreach (EntityFaction faction in factions) {
				this.factions.Add (faction);
			}
		}
	}

	public void SetFactions(EntityFaction faction) {
		SetFactions (new EntityFaction[] { faction });
	}

	public void AddFaction(EntityFaction faction) {
		this.factions.Add (faction);
	}

	public int GetHitPoints() {
		return hitPoints;
	}

	/// <summary>
	/// Reading maxHitPoints here also clamps current hit points.
	/// </summary>
	public float GetHPtoMaxHPRatio() {
		return ((float)this.GetHitPoints ()) / this.maxHitPoints;
	}

	/// <summary>
	/// Per-turn upkeep in this order: energy, food, mana and hit point regeneration unless the
	/// level disables them, the hit point snapshot, level damage, class and cooldown ticks,
	/// temporal modifiers, sensing, traps, arcane threads, threat, summon checks and passive
	/// effects. Returns whether energy is above zero afterwards.
	/// </summary>
	public virtual bool AfterActionTick() {

		int energyRecovered = RecoverEnergy();

		//Food levels
		UpdateFoodConsumption (energyRecovered);

		//mana recover
		if (GameManager.instance.GetCurrentLevel ().GetEventFullLevelType () != BaseEventfullLevelConfiguration.Type.NoNaturalManaRegenerationLevel) {
			ManaRegen ();
		}
	
		//hp regen
		if (GameManager.instance.GetCurrentLevel ().GetEventFullLevelType () != BaseEventfullLevelConfiguration.Type.NoNaturalHPRegenerationLevel) {
			HPRegen ();
		}

		//Tick fx test
		previusTickHitPoints = hitPoints;

		//custom level events
		LevelTicks();

		//update cooldowns
		entityClass.UpdateOnTick (this);
		UpdateCooldowns();
		UpdateTemporalModifiers ();
		UpdateWeightEffects ();

		TickEntitySensedLossChance ();
		CheckForTraps ();

		TickArcaneThreadStrenghtRecover ();
		TickThreat ();

		CheckSummonMasterStatus ();

		PassiveOnTickAbilities ();
		
		if (energy > 0) {
			return true;
		} 
			
		return false;
	}

	/// <summary>
	/// Applies the level's per-tick nature damage to player-faction entities, or to all when the
	/// level does not limit it.
	/// </summary>
	private void LevelTicks() {
		Level currentlvl = GameManager.instance.GetCurrentLevel ();
		Dice[] damagePerTick = currentlvl.GetDamagePerTick ();

		if (damagePerTick != null) {
			if (this.factions.Contains (EntityFaction.Player) || !currentlvl.damagePerTickOnlyToPlayer) {
				ReduceHitPoints (null, DamageType.Nature, Dice.RollSeveral (damagePerTick), 0, false, WeaponType.DamageType.NOT_PHYSICAL);
			}
		}
	}

	//unique, assured called gesture type passives. (not via scheduler like talents.)

	private void PassiveOnTickAbilities() {
		//fixed ones... could there be temporary ones too?
		HashSet<IModifier> whenConditionOnTicks = this.GetFixedModifiers (FixedModifierType.WhenConditionOnTickMets);
		foreach (IWhenConditiondAreMet wCTick in whenConditionOnTicks) {
			wCTick.ConditionCheckAndExecution (this);
		}
        
		//passive talent bound onTurnEnds
		if (this.currentPasiveTalents.Find(x => x is IActivateOnTurnEnd) != null) {
			List<Talent> listPassiveTalentsActivate = this.currentPasiveTalents.FindAll(x=>x is IActivateOnTurnEnd);
			foreach (IActivateOnTurnEnd passiveTalent in listPassiveTalentsActivate) {
				if (passiveTalent != null) {
					passiveTalent.Activate (this);
				}
			}
		}
	}

	/// <summary>
	/// Food use scales with minutes per turn against the base: 10 against 5 gives 2, doubled to 4
	/// on double-hunger levels.
	/// </summary>
	private void UpdateFoodConsumption(int energyRecovered) {
		float foodTurnPercentage = (float)GameManager.instance.levelManager.GetTimePerTurnInMinutes()/DungeonGenerationTheme.GetBaseMinutesPassedPerTurn();

		float foodConsumptionModifier = foodTurnPercentage;

		if (GameManager.instance.GetCurrentLevel ().GetEventFullLevelType () == BaseEventfullLevelConfiguration.Type.DoubleHungerRate) {		
			foodConsumptionModifier = foodConsumptionModifier * 2f;
		}

		UpdateFoodLevel (energyRecovered, foodConsumptionModifier);
	}

	protected void UpdateWeightEffects() {
	}

	/// <summary>
	/// Regeneration never pushes mana above the maximum.
	/// </summary>
	protected void ManaRegen() {
		if (mana <= maxMana) {
			int manaRec = Formulas.GetManaRegen (this);
			mana = Mathf.Min (maxMana, mana + manaRec);
		}
	}

	/// <summary>
	/// Entities other than real summons regenerate while at or below the maximum. A real summon
	/// instead loses one point of base maximum per tick down to 1, then takes 1000 arcane damage.
	/// Example: base 4 decays to 1 over three ticks, and the fourth tick deals the damage.
	/// </summary>
	protected void HPRegen() {
		if (!IsSummon () || !this.isRealSummon) {
			if (hitPoints <= maxHitPoints) {
				int hpRec = Formulas.GetHPRegen (this);
				if (hpRec > 0) { //cap at natural health regeneration, not artificial
					hitPoints = Mathf.Min (maxHitPoints, hitPoints + hpRec);
				}
			}
		} else if (_maxHitPoints > 1) {
			this._maxHitPoints--;
			if (this._hitPoints > this.maxHitPoints) {
				this._hitPoints = this.maxHitPoints;
			}
		} else {
			this.ReduceHitPoints (null, DamageType.Arcane, 1000, 0, false, false, false, WeaponType.DamageType.NOT_PHYSICAL);
		}
	}

	/// <summary>
	/// A real summon whose summoner no longer exists takes NoneResistable damage equal to its hit
	/// points.
	/// </summary>
	protected void CheckSummonMasterStatus() {
		if (this.IsSummon ()) {
			Entity sumoner = GameManager.instance.TryToGetEntity (this.summonerUniqueId);

			if (sumoner == null && this.summonerUniqueId > Entity.NO_ENTITY_ID && this.isRealSummon) {
				this.ReduceHitPoints (null, DamageType.NoneResistable, this.hitPoints, 0, false, true, false, WeaponType.DamageType.NOT_PHYSICAL);
			}
		}
	}

	/// <summary>
	/// Active talents on cooldown tick, and equipped usable items lose one turn of cooldown,
	/// stopping at 0.
	/// </summary>
	protected void UpdateCooldowns() {
		foreach (ActiveTalent talent in currentActiveTalents.Values) {
			int currentCooldown = talent.GetCurrentCooldown ();
			if (currentCooldown > 0) {
				talent.TickCooldown ();
			}
		}

		foreach (Item equipedItem in this.currentlyEquiped.currentlyEquiped.Values){
			if (equipedItem is IUsable) {
				IUsable usable = equipedItem as IUsable;
				int currentGameTurnCooldown = usable.GetCurrentCooldown ();

				if (currentGameTurnCooldown > 0) {
					currentGameTurnCooldown--;
					usable.SetCurrentCooldown (currentGameTurnCooldown);
				}
			}
		}

		if (this is Player) {
			GameManager.instance.GetCurrentlyActiveActionBar().UpdateCooldowns ();
		}
	}

	/// <summary>
	/// Negative speed yields no energy; the amount added is returned for food consumption.
	/// </summary>
	protected int RecoverEnergy() {
		int energyToAdd = Mathf.Max(0, GetSpeed ());

		energy += energyToAdd;
		return energyToAdd;
	}

	public ITemporalModifier GetTemporalModifier (ModifierType modifierType, ModifierId modifierUniqueId) {
		if (temporalModifiersByType.ContainsKey (modifierType) && temporalModifiersByType [modifierType].ContainsKey (modifierUniqueId)) {
			return temporalModifiersByType [modifierType] [modifierUniqueId];
		}

		return null;
	}

	/// <summary>
	/// Searches every type and returns the first match.
	/// </summary>
	public ITemporalModifier GetTemporalModifier (ModifierId modifierUniqueId) {

		foreach (var tempModifierSet in temporalModifiersByType.Values) {
			if (tempModifierSet.ContainsKey (modifierUniqueId)) {
				return tempModifierSet [modifierUniqueId];
			}
		}

		return null;
	}

	public bool HasTemporalModifier(ModifierType modifierType, ModifierId modifierUniqueId) {
		return temporalModifiersByType.ContainsKey (modifierType) && temporalModifiersByType [modifierType].ContainsKey (modifierUniqueId);
	}

	public bool HasTemporalModifier(ModifierId modifierUniqueId) {
		return GetTemporalModifier (modifierUniqueId) != null;
	}

	public bool HasTemporalModifier(ModifierType modifierType) {
		return temporalModifiersByType.ContainsKey (modifierType) && temporalModifiersByType [modifierType].Count > 0;
	}

	/// <summary>
	/// Returns the live map for a known type, so changes reach the entity; an unknown type gets a
	/// new empty map.
	/// </summary>
	public Dictionary<ModifierId, ITemporalModifier> GetTemporalModifiersByType (ModifierType modType) {
		if (temporalModifiersByType.ContainsKey (modType)) {
			return temporalModifiersByType [modType];
		} 
			return new Dictionary<ModifierId, ITemporalModifier>();
	}

	/// <summary>
	/// Copies into a new set; changing it does not affect the entity.
	/// </summary>
	public HashSet<IModifier> GetTemporalModifiers(ModifierType modifierType) {
			
		HashSet<IModifier> modifiersByType = new HashSet<IModifier> ();

		if (temporalModifiersByType.ContainsKey (modifierType)) {
			foreach (var entry in temporalModifiersByType[modifierType].Values) {
				IModifier modifier = entry;
				modifiersByType.Add (modifier);
			}
		}

		return modifiersByType;
	}

	/// <summary>
	/// Concatenates the type's modifiers across all items into a new list.
	/// </summary>
	public List<IModifier> GetItemModifiers(ModifierType modifierType) {
		List<IModifier> mods = new List<IModifier> ();

		foreach (var item in itemModifiersByItemUniqueIdAndType.Values) {
			if (item.ContainsKey (modifierType)) {
				mods.AddRange (item [modifierType]);
			}
		}

		return mods;
	}

	public virtual void InformEffectTickedForFX(StatusEffect.Id statusEffect) {
		//do nothing, subclasses may want to looT fx stuff or something.
	}

	/// <summary>
	/// Ticks each modifier once even when it is listed under several types, tracking ticked ids.
	/// Dead ones are collected and removed after the loops, since a dictionary cannot change while
	/// it is enumerated; each leaves every type it lists and lowers its status-effect count once.
	/// </summary>
	protected void UpdateTemporalModifiers() {
		toRemove.Clear ();

		HashSet<ModifierId> modifierIdhasTicked = new HashSet<ModifierId>();

		foreach (var modifiersByTypeEntry in temporalModifiersByType) {
			ModifierType modifierType = modifiersByTypeEntry.Key;

			foreach (var temporalModifierEntry in temporalModifiersByType [modifierType]) {
				ITemporalModifier modifier = temporalModifierEntry.Value;

				if (!modifierIdhasTicked.Contains (temporalModifierEntry.Key)) {
					modifierIdhasTicked.Add (temporalModifierEntry.Key);
					modifier.TickStacks (this);
				}

				if (!modifier.IsAlive ()) {
					toRemove.Add (modifier);
				}
			}
		}

		foreach (ITemporalModifier mod in toRemove) {
			foreach (ModifierType temporalModType in mod.GetModifierTypes()) {
				this.temporalModifiersByType [temporalModType].Remove (mod.GetModifierId ());
			}

			RemoveStatusEffect (mod.GetStatusEffect ());
		}

		UpdateRendersAndUI ();
	}

	public List<Talent> GetEntityTalents() {
		List<Talent> returnedList = new List<Talent> ();
		returnedList.AddRange (this.currentPasiveTalents);
		returnedList.AddRange (currentActiveTalents.Values);
		return returnedList;
	}

	protected void AddAbilities(Talent[] talents) {
		if (talents != null) {
			foreach (Talent t in talents) {
				AddAbility (t);
			}
		}
	}

	/// <summary>
	/// Copies are stored so talent state belongs to this entity; passive talents also apply to it
	/// at once. Dictionary.Add throws for an active talent id already present;
	/// AddActiveTalentIfNotAlreadyThere avoids that.
	/// </summary>
	public void AddAbility(Talent t) {
		if (t is PassiveTalent) {
			currentPasiveTalents.Add (t.ShallowCopy ());
			(t as PassiveTalent).ApplyTo (this);
		} else if (t is ActiveTalent) {
			currentActiveTalents.Add (t.id, t.ShallowCopy ());
		} else {
			Debug.LogError ("Talent " + t + " not recogniced as such!");
		}
	}

	/// <summary>
	/// Enemies of the Object tier are ignored.
	/// </summary>
	public bool IsEnemyWithinSight() {
		return enemiesInView.Count != 0 && enemiesInView.Find(e => e != null && e.entityTier != EntityTier.Object) != null;
	}

	public bool IsWithinSight(Entity e) {
		return this.entitiesInView.Contains (e); //if in entity... it could be watching us, by one of the 8 last tiles around...
	}

	/// <summary>
	/// Adds under each type it reports; a set keeps one reference per modifier.
	/// </summary>
	public void AddFixedModifier(IModifier modifier) {
		foreach (ModifierType modType in modifier.GetModifierTypes()) {
			HashSet<IModifier> modifiersByType = this.fixedModifiersByType [modType];
			modifiersByType.Add (modifier);
		}

	}

	public void RemoveFixedModifier(IModifier modifier) {
		foreach (ModifierType modType in modifier.GetModifierTypes ()) {
			this.fixedModifiersByType [modType].Remove (modifier);
		}

	}

	/// <summary>
	/// Returns the live set.
	/// </summary>
	public HashSet<IModifier> GetFixedModifiers(ModifierType type) {
		HashSet<IModifier> modifiersByType = this.fixedModifiersByType [type];
		return modifiersByType;
	}

	/// <summary>
	/// Checks only that the type is registered; Awake registers every fixed type, so an empty set
	/// still gives true.
	/// </summary>
	public bool HasFixedModifiers(ModifierType type) {
		return this.fixedModifiersByType.ContainsKey (type);
	}

	/// <summary>
	/// Removes from this type's map only; End is not called and status-effect counts are untouched.
	/// </summary>
	public bool RemoveTemporalModifiers(ModifierType modType, ModifierId modId) {
		if (this.temporalModifiersByType [modType].Count > 0) {
			if (this.temporalModifiersByType [modType].ContainsKey (modId)) {
				this.temporalModifiersByType[modType].Remove(modId);
				UpdateRendersAndUI ();
				return true;
			} 
			return false;
		}

		return false;
	}

	public bool RemoveTemporalModifiersByStatusEffect(StatusEffect.Id statusEffect) {
		return RemoveTemporalModifiersByStatusEffect (statusEffect, false);
	}

	/// <summary>
	/// Removes each temporal modifier showing this status effect from every type, calling End
	/// unless the effect itself is ending, and lowers the status-effect count. Returns whether
	/// anything was removed.
	/// </summary>
	public bool RemoveTemporalModifiersByStatusEffect(StatusEffect.Id statusEffect, bool calledByEffectLasTick) {

		List<ModifierId> toRemove = new List<ModifierId> ();

		foreach (var modifiersByIdEntry in temporalModifiersByType.Values) {

			foreach (var iterator in modifiersByIdEntry.Values) {
				if (iterator.GetStatusEffect ().Equals (statusEffect)) {
					toRemove.Add (iterator.GetModifierId ());
				}
			}
		}

		if (toRemove.Count > 0) {

			foreach (ModifierId modifierIdToRemove in toRemove) {

				foreach (var modifiersByIdEntry in temporalModifiersByType.Values) {
					if (modifiersByIdEntry.ContainsKey (modifierIdToRemove)) {
						ITemporalModifier realToRemove = modifiersByIdEntry [modifierIdToRemove];

						if (!calledByEffectLasTick) {
							realToRemove.End (this);
						}

						modifiersByIdEntry.Remove (modifierIdToRemove);

						RemoveStatusEffect (statusEffect);
					}

				}

			}

			UpdateRendersAndUI ();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Like removal by status effect, but limited to one type and without calling End.
	/// </summary>
	public bool RemoveTemporalModifiers(ModifierType modType, StatusEffect.Id statusEffect) {
		List<ModifierId> toRemove = new List<ModifierId> ();

		if (temporalModifiersByType [modType].Count > 0) {
			foreach (var iterator in temporalModifiersByType [modType].Values) {
				if (iterator.GetStatusEffect ().Equals (statusEffect)) {
					toRemove.Add (iterator.GetModifierId ());
				}
			}
		} else {
			return false;
		}

		if (toRemove.Count > 0) {
			foreach (ModifierId iterator in toRemove) {
				temporalModifiersByType [modType].Remove (iterator);
				RemoveStatusEffect (statusEffect);
			}

			UpdateRendersAndUI ();

			return true;
		}

		return false;
	}


	/// <summary>
	/// Refused with an immune message when it carries a damage type the entity is immune to. For
	/// each type it lists, an id already present stacks onto the existing modifier and the new
	/// instance is not stored; otherwise it is stored and its status effect counted. Returns false
	/// only when immune.
	/// </summary>
	public bool AddTemporalModifier(ITemporalModifier modifier) {
		bool immune = false;


		if (modifier is IEffectHasDamageType) {
			DamageType.Id damageType = (modifier as IEffectHasDamageType).GetDamageType ();
			if (IsImmuneTo (damageType)) {
				//do not add if immune
				this.uiDynamicWorldTextGroup.InformImmune (null);
				immune = true;
			}
		}

		if (!immune) {

			foreach (ModifierType temporalModType in modifier.GetModifierTypes()) {
				if (temporalModifiersByType [temporalModType].ContainsKey (modifier.GetModifierId ())) { //reset duration for repeated constant effects

					ITemporalModifier modifierCheck = temporalModifiersByType [temporalModType] [modifier.GetModifierId ()];
					modifierCheck.IncreaseStack ();
				} else {
					temporalModifiersByType [temporalModType].Add (modifier.GetModifierId (), modifier);
					AddStatusEffect (modifier.GetStatusEffect ());
				}
			}
		}

		UpdateRendersAndUI ();
		return !immune;
	}
		
	/// <summary>
	/// Writes base values rather than derived ones, flattens the inventory into a list and writes
	/// each temporal modifier once per type it is stored under; FillFromJson drops those repeats by
	/// id.
	/// </summary>
	protected virtual void FillJson(JsonEntity json) {
		json.x = tile.x;
		json.y = tile.y;

		json.attributes = this.fixedAttributes.GetJson ();
		json.currentXP = currentXP;
		json.energy = energy;
		json.entityName = entityName;
		json.level = level;
		json.maxHitPoints = _maxHitPoints;
		json.hitPoints = hitPoints;
		json.maxMana = _maxMana;
		json.mana = mana;
		json.sensedEntityIds = sensedEntityIds;

		json.uniqueId = uniqueId;
		json.SetFactions (factions);

		json.counters = new HashSet<Counter> ();
		foreach (Counter c in this.countersByKey.Values) {
			json.counters.Add (c);
		}

		json.customValuesKeys = new List<string> ();
		json.customValues = new List<object> ();
		foreach (string key in this.customValues.Keys) {
			json.customValuesKeys.Add (key);
			json.customValues.Add (this.customValues [key]);
		}

		json.items = new List<ISmartJson<Item>> (items.Count);
		foreach (Dictionary<int, Item> aItems in items.Values) {
			foreach (Item item in aItems.Values) {
				json.items.Add (item.GetJson ());
			}
		}

		json.gold = gold;
		json.currentlyEquiped = currentlyEquiped.GetJson ();

		json.currentUsableTalents = JsonEntity.GetJsonActiveTalentsList (currentActiveTalents);

		json.currentPasiveTalents = JsonEntity.GetJsonPassiveTalentsList (currentPasiveTalents);

		json.temporalModifiers = new List<ISmartJson<BaseModifier>> ();
		foreach (var modifiersById in temporalModifiersByType.Values) {
			foreach (BaseModifier modifier in modifiersById.Values) {
				json.temporalModifiers.Add (modifier.GetJson ());
			}
		}

		json.jsonBodyRenderer = bodyHandler.GetJson ();

		json.recentlyUsedArcaneThreadStrenght = recentlyUsedArcaneThread;
		json.sustainedArcaneStrengthUsed = sustainedArcaneThreadsUsed;
		json._arcaneThreadStrengthRecoverRate = _arcaneThreadsCohesionRecoverRate;
		json.arcaneThreadStrength = arcaneThreads;
		json._maxArcaneThreadStrength = this._maxArcaneThreads;
		json.summonedEntitiesIds = this.summonedEntitiesIds;

		json.spells = new HashSet<ISmartJson<Spell>> ();
		foreach (Spell spell in knownSpells) {
			json.spells.Add (spell.GetJson ());
		}
	}

	/// <summary>
	/// Expects a freshly awakened entity: Dictionary.Add on counters and custom values throws for
	/// keys already present. Items are restored without a new pick-up time, passive talents
	/// reapply, temporal modifiers are rebuilt once per id and added through AddTemporalModifier,
	/// then hit points are set. The maxMana setter writes the base.
	/// </summary>
	public virtual void FillFromJson(JsonEntity json) {
		this.fixedAttributes = Attributes.PoolAttributes ();
		this.fixedAttributes.FillFromJson (json.attributes);
		this.currentXP = json.currentXP;
		this.energy = json.energy;
		this.entityName = json.entityName;
		this.level = json.level;
		this._maxHitPoints = json.maxHitPoints;
		this.maxMana = json.maxMana;
		this.mana = json.mana;
		this.uniqueId = json.uniqueId;
		this.factions = json.GetFactions ();

		if (json.counters != null) {
			foreach (Counter countr in json.counters) {
				this.countersByKey.Add (countr.key, countr);
			}
		}

		if (json.customValuesKeys != null) {
			for (int i = 0; i < json.customValuesKeys.Count; i++) {
				this.customValues.Add(json.customValuesKeys[i], json.customValues [i]);
			}
		}

		if (json.sensedEntityIds != null) {
			this.sensedEntityIds = json.sensedEntityIds;
		}

		//items && equipements
		if (json.items != null) {
			for (int i = 0; i < json.items.Count; i++) {
				Item item = json.items [i].BuildOriginal ();
				AddItem (item, false);
			}
		}

		this.gold = json.gold;

		currentActiveTalents = JsonEntity.GetTalentDictionary (json.currentUsableTalents, this);

		currentPasiveTalents = JsonEntity.GetTalentList (json.currentPasiveTalents, this);
		foreach (Talent passiveTalent in currentPasiveTalents) {
			(passiveTalent as PassiveTalent).ApplyTo (this);
		}
		
		HashSet<ModifierId> tempModifierLoadIdsSet = new HashSet<ModifierId>();
		//temp modifiers
		foreach (ISmartJson<BaseModifier> tempMod in json.temporalModifiers) {

			// Other saved modifier kinds are always built; base ones are skipped once their id has
			// been loaded.
			if (!(tempMod is BaseModifier.JsonBaseModifier) || !tempModifierLoadIdsSet.Contains( ((BaseModifier.JsonBaseModifier) tempMod).modifierId)) {
				ITemporalModifier regainedModifier = tempMod.BuildOriginal () as ITemporalModifier;

				if (regainedModifier is IEffectHasLoadSetup) {
					(regainedModifier as IEffectHasLoadSetup).SetUp (this);
				}
	            
	            tempModifierLoadIdsSet.Add( regainedModifier.GetModifierId() );
	            
				AddTemporalModifier (regainedModifier);
			}
		}

		hitPoints = json.hitPoints;
		this.summonedEntitiesIds = json.summonedEntitiesIds;

		bodyHandler.FillFromJson (json.jsonBodyRenderer);
		//custom variables default caps set/ maybe need more clever ways to do this.
		this.recentlyUsedArcaneThread = json.recentlyUsedArcaneThreadStrenght;
		this.sustainedArcaneThreadsUsed = json.sustainedArcaneStrengthUsed;
		this._arcaneThreadsCohesionRecoverRate = json._arcaneThreadStrengthRecoverRate;
		this.arcaneThreads = json.arcaneThreadStrength;
		this._maxArcaneThreads = json._maxArcaneThreadStrength;

		if (json.spells != null) {
			foreach (ISmartJson<Spell> sj in json.spells) {
				this.AddSpell (sj.BuildOriginal ());
			}
		}
	}

	/// <summary>
	/// Passive talents are matched by reference, active ones by id.
	/// </summary>
	public bool HasAbility(Talent t) {
		return this.currentPasiveTalents.Contains (t) || this.currentActiveTalents.ContainsKey (t.id);
	}

	/// <summary>
	/// Unregisters from ticks, marks movement finished, lets talents clean up, returns the pooled
	/// attributes and tells attached effects their parent is going away.
	/// </summary>
	void OnDestroy() {
		GameManager.instance.RemoveCallOnTick (this);
		GameManager.instance.MovementAnimationFinished (this.GetUniqueId());

		foreach (Talent t in this.currentActiveTalents.Values) {
			t.OnActorDestroy (this);
		}
		for (int i = 0; i < this.currentPasiveTalents.Count; i++) {
			this.currentPasiveTalents[i].OnActorDestroy (this);
		}

		Attributes.ReleaseAttributeToPool (this.currentAttributes);

		//post effects prefabs like catched on fire ones.
		foreach (Transform child in this.transform) {
			BaseSpecialEffect bse = child.gameObject.GetComponent<BaseSpecialEffect> ();
			if (bse != null) {
				bse.OnParentAboutToBeDestroyed ();
			}
		}
	}

	public virtual void DoBeforeDestroy() {
	}
		
	protected virtual void OnHPChange() {}
		
	/// <summary>
	/// Ranged means a main-hand ranged weapon or staff other than ItemRepository.Nothing.
	/// </summary>
	public virtual bool IsRanged() {
		Weapon weap = currentlyEquiped.GetEquipedMainHandWeapon ();
		return weap != ItemRepository.Nothing && (weap is RangedWeapon || weap is Staff);
	}

	public bool IsRangedPhysical() {
		return currentlyEquiped.GetIHasRange () != null && currentlyEquiped.GetIHasRange () as RangedWeapon != null;
	}

	public bool IsFrozen() {
		return HasTemporalModifier (ModifierId.FreezedModifier);
	}
        
	public abstract float GetCurrentFoodLevel();
    
	public abstract float GetCurrentHealthinessAmount();
    
	public abstract void ChangeFoodLevel(float foodNutricionalValue, bool noMessage);
    
	public abstract string Describe(Entity actor);

}
