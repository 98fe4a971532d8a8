/*
 * Defines a spell template that spawns NPCs around a target tile, plus a static SummonAction that
 * the spell cast and outside callers share. DoSpellCast rolls a count from the min and max
 * amounts, which are scaled by spell level and actor modifiers. It picks factions and hands off to
 * SummonAction, which gathers a tile area, sorts it nearest-first and spawns random templates on
 * walkable tiles until the count is met or the tiles run out. Fluent setters tweak the
 * construction defaults and return the same instance for chaining. AI hooks decide whether an NPC
 * should cast and how highly to rate the spell.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// Spell that spawns a npc (or more) around the player.
/// </summary>
public class SummonSpell : SpellTemplate
{
    /// <summary>
    /// Templates each spawn picks from uniformly; copied into a new list from the constructor
    /// array.
    /// </summary>
    protected List<NPCTemplate.Id> summonNPCTemplateIds;
    protected int minSummonAmount;
    protected int maxSummonAmount;
    protected bool summonFXFromTemplate;
    protected bool summonsDieOnSummmonerDeath;
    protected bool ignoreSPAndLevelOnSummonAmount;
    /// <summary>
    /// Values above 0 force the summon area radius; the default -1 lets GetSummonArea size the area
    /// from the summon count.
    /// </summary>
    protected int forceSummonArea;

    /// <summary>
    /// Passed to SetSummoned on each spawned entity when the caster is known; ownerless summons
    /// always get false.
    /// </summary>
    protected bool countForSummonerPool;

    protected float summonsPerSpellLevelMultplier;

	/// <summary>
	/// Spells that spawns NPCs around the player.
	/// </summary>
	public SummonSpell(SpellTemplate.Id id, int manaCost, int baseMinRange, int baseMaxRange, SchoolType schoolType, NPCTemplate.Id[] npcTemplateIds, int amountOfSummonsLow, int amountOfSummonsHigh):base(id, manaCost, baseMinRange, baseMaxRange, schoolType)
    {
        this.summonNPCTemplateIds = new List<NPCTemplate.Id>(npcTemplateIds);

        this.minSummonAmount = amountOfSummonsLow;
        this.maxSummonAmount = amountOfSummonsHigh;

        // Summons are tied to the caster by default; IgnoreSummonsDieOnSummmonerDeath clears this.
        this.summonsDieOnSummmonerDeath = true;

        // Summoning counts as three times the base spell threat.
        this.spellThreat = ThreatDefines.SPELL_BASE_THREAD * 3;
        this.arcaneThreadsCost = 2;

        summonsPerSpellLevelMultplier = 1;

        this.targetsEntitiesOnly = false;

        this.canTargetSelf = true;

        this.forceSummonArea = -1;

        countForSummonerPool = true;
    }

    /// <summary>
    /// Makes the spell summons survive the summoner's death.
    /// </summary>
    /// <returns>The spell.</returns>
    public SummonSpell IgnoreSummonsDieOnSummmonerDeath() {
        this.summonsDieOnSummmonerDeath = false;
        return this;
    }

    /// <summary>
    /// Ignores the SP and level on summon amount (rolls max summon amount).
    /// </summary>
    /// <returns>The spell.</returns>
    public SummonSpell IgnoreSPAndLevelOnSummonAmount()
    {
        this.ignoreSPAndLevelOnSummonAmount = true;
        return this;
    }

    /// <summary>
    /// Forces the size of the summoning area.
    /// </summary>
    /// <returns>The spell.</returns>
    public SummonSpell ForceSummonArea(int forceSummonArea)
    {
        this.forceSummonArea = forceSummonArea;
        return this;
    }

    /// <summary>
    /// BY default summons are counted for summoner/entity summons pool. Use this methodt change  it
    /// </summary>
    /// <returns>The spell.</returns>
    public SummonSpell DoNotCountForSummonerPool()
    {
        this.countForSummonerPool = false;
        return this;
    }

    //OVERRIDES
    protected int GetActualMinSummonAmount(Entity actor, int spellLevel)
    {
        if (this.ignoreSPAndLevelOnSummonAmount)
        {
            return this.minSummonAmount;
        }

        // The spell level caps the minimum, which then grows by 15% per level above 1, and actor
        // ChangeSummonsAmount modifiers are added after the cap. For example, min 1 at level 5
        // gives min(5, 1 + round(0.6)) = 2; min 2 at level 1 gives 1.
        return Mathf.Min(spellLevel, this.minSummonAmount + Mathf.RoundToInt((spellLevel - 1) * 0.15f))
             + (actor == null ? 0 : ModifiersUtils.GetValueToAdd(actor, actor.GetFixedModifiers(FixedModifierType.ChangeSummonsAmount)));
    }

	protected int GetActualMaxSummonAmount(Entity actor, int spellLevel) {
        if (this.ignoreSPAndLevelOnSummonAmount) {
            return this.maxSummonAmount;
        }
        // Same shape as the minimum but growing by 25% per level. For example, max 3 at level 5
        // gives min(5, 3 + round(1.0)) = 4.
        return Mathf.Min (spellLevel, this.maxSummonAmount + Mathf.RoundToInt ((spellLevel - 1) * 0.25f))
             + (actor == null? 0 : ModifiersUtils.GetValueToAdd(actor, actor.GetFixedModifiers(FixedModifierType.ChangeSummonsAmount)));
    }

	protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
	{			
        int numSummons = GetNumSummons(actor, spellLevel);
        int summonsLevel = Formulas.GetSummonLevel(actor, spellLevel);
        // Summons copy all of the caster's factions; with no caster they become enemies.
        HashSet<EntityFaction> factions = new HashSet<EntityFaction>();
		if (actor != null)
		{
            factions.UnionWith(actor.factions);
		}
		else
		{
			factions.Add(EntityFaction.Enemy);
		}

        // tearingAmount comes from SpellTemplate; the cast reports success with the base spell
        // cost whether or not any tile was free.
        SummonAction(actor, targetTile, numSummons, summonsLevel, factions, this.summonNPCTemplateIds,
                    fromItem, tearingAmount, summonsDieOnSummmonerDeath, forceSummonArea, countForSummonerPool);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
		}

    public static void SummonAction(Entity actor, Tile targetTile, int numSummons, int summonsLevel, IEnumerable<EntityFaction> factions, List<NPCTemplate.Id> summonNPCTemplateIds,
                                    bool fromItem, float tearing, bool summonsDieOnSummmonerDeath,  int forceSummonArea, bool countForSummonerPool)
    {
        // May spawn fewer than numSummons when the area has too few walkable tiles; no retry or
        // wider search happens.
        List<Tile> summonArea = GetSummonArea(targetTile, numSummons, forceSummonArea);
        // Sorted by distance to the target, so summons fill the nearest free tiles first.
        summonArea.Sort((Tile x, Tile y) => { return Tile.StdDistance(x, targetTile).CompareTo(Tile.StdDistance(y, targetTile)); });
        int numSpawned = 0;
        for (int i = 0; numSpawned < numSummons && i < summonArea.Count; i++)
        {
            Tile goToTile = summonArea[i];
            if (goToTile.EntityCanWalkTo())
            {
                // Each summon draws its own template, so a multi-template spell can spawn a mix.
                NPCTemplate.Id summonNTPCId = summonNPCTemplateIds[UnityEngine.Random.Range(0, summonNPCTemplateIds.Count)];
                var summonNPCTemplate = NPCTemplate.GetNPCTemplateById(summonNTPCId);				
                Entity summonedEntity = GameManager.instance.eg.CreateEntity(summonNPCTemplate, summonsLevel);
                // Object-tier summons ignore the requested factions and always get the two object
                // factions.
                if (summonedEntity.entityTier.id == EntityTier.Id.Object)
                {
                    summonedEntity.SetFactions(new EntityFaction[] { EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object });
                }
                else
                {
                    summonedEntity.SetFactions(factions);

                    // Summons on the player's side also join ObjectFriendlyNPCs.
                    if (summonedEntity.factions.Contains(EntityFaction.Player))
                    {
                        summonedEntity.AddFaction(EntityFaction.ObjectFriendlyNPCs);
                    }
                }

                // Every new summon starts at energy -1 instead of keeping its starting value.
                summonedEntity.ChangeEnergyTo(-1);

                if (actor != null)
                {
                    summonedEntity.SetSummoned(actor.GetUniqueId(), summonsDieOnSummmonerDeath, countForSummonerPool);
                }
                else
                {
                    // Without a caster the summon has no owner id, does not die with anyone and is
                    // not counted in a summon pool.
                    summonedEntity.SetSummoned(-1, false, false);
                }

                goToTile.AddEntity(summonedEntity);
                GameManager.instance.fxManager.CreateFXAndAttach(summonNPCTemplate.GetSummonFX(), summonedEntity.gameObject);
                summonedEntity.PlayGotHitSound();
                numSpawned++;
            }
        }
        DoTearingIfNeeded(actor, fromItem, tearing);
        // Line of sight is refreshed after spawning so the player's view accounts for the new
        // entities; skipped when no player exists.
        if (GameManager.instance.player != null)
        {
            GameManager.instance.player.UpdateLoS();
        }
    }

	private int GetNumSummons(Entity actor, int spellLevel)
	{
		// Unity's integer Random.Range excludes the upper bound, so +1 makes the maximum
		// reachable. For example, min 2 and max 4 give 2, 3 or 4.
		int numSummons = UnityEngine.Random.Range(GetActualMinSummonAmount(actor, spellLevel), GetActualMaxSummonAmount(actor, spellLevel) + 1);
		return numSummons;
	}

    private static List<Tile> GetSummonArea(Tile targetTile, int numSummons, int forceSummonArea)
    {
        int areaSize = 1;
        if (forceSummonArea > 0)
        {
            areaSize = forceSummonArea;
        }
        else
        {
            // The radius grows with the square root of the count. For example, 3 summons give 1 +
            // 1 = 2, and 4 summons give 1 + 2 = 3.
            areaSize = 1 + (int)Mathf.Sqrt(numSummons);
        }

        HashSet<Tile> summonArea = Tile.GetAround(targetTile, areaSize, false);

        var summonAreaList = new List<Tile>(summonArea);
        return summonAreaList;
        
    }
    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        // Builds "<text .1><min> to <max>" followed by the XP penalty line, using the same min and
        // max methods as the cast.
        string description = LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        description+= (GetActualMinSummonAmount(e, spellLevel)).ToString () 
			+ " " + LanguageManager.Instance.GetTextValue ("to") + " " + GetActualMaxSummonAmount(e, spellLevel).ToString ();
		description += "\n" + LanguageManager.Instance.GetTextValue (I18N_SUMMON_XP_PENALTY);

        return description;
    }

    private static readonly string I18N_SUMMON_XP_PENALTY = "summon.xp.penalty";

    //AI
    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel)
    {
        // The AI is never told to wait, whatever the outcome.
        avoidCastingForNTicks = 0;

        // Casts only with a target and while below the summon cap. The count used to size the area
        // is rolled separately from the one the actual cast will roll, and at least one walkable
        // tile must exist around the target.
        if (e.currentTarget != null && e.GetAmountOfCurrentSummons() < Formulas.GetMaxSummonsAtAnyGivenTime(e))
        {
            var actualSummonArea = GetSummonArea(e.currentTarget.tile, GetNumSummons(e, spellLevel), this.forceSummonArea);
            if (actualSummonArea.Exists((Tile t) => { return t.EntityCanWalkTo(); }))
                return CastIfPosible(e, e, e.currentTarget.tile, spellLevel);
        }

        return false;
    }   

    public override bool HasAIUsageRaiting()
    {
        return true;
    }

    public override int GetAIUsageRaiting(NPC actor, int spellLevel)
    {
        var target = actor.currentTarget;
        // Scores 0 unless the target is valid and the summon cap is not reached.
        if (target != null && TargetValid(actor, target.tile, spellLevel) && actor.GetAmountOfCurrentSummons() < Formulas.GetMaxSummonsAtAnyGivenTime(actor))
        {
            // Starts at 88, adds 7 for each non-object enemy in view and subtracts 10 for each
            // other non-object entity, then clamps to 0..100. For example, 2 enemies and 1 ally
            // give 88 + 14 - 10 = 92.
            int result = 88;
            List<Entity> considered = new List<Entity>();
            considered.Add(actor);
            foreach (var entity in actor.entitiesInView)
            {
                if (entity.entityTier.id != EntityTier.Id.Object)
                {
                    if (actor.IsEnemy(entity))
                    {
                        result += 7;
                    }
                    else
                    {
                        result -= 10;
                    }
                }
            }
            return Mathf.Clamp(result, 0, 100);
        }

        return 0;
    }
}
