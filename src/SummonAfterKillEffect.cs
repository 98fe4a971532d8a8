/*
 * Gives its holder a chance to summon allies where a victim died. PutEffect makes the roll after a
 * hit. On success it starts a coroutine on the killer that locks its scheduling, waits briefly,
 * summons the configured NPC through SummonSpell.SummonAction and then unlocks scheduling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummonAfterKillEffect : BaseModifier, IPutEffectOnTargetModifier
{
    private static readonly ModifierType[] modTypes = { TemporalModifierType.PutTemporalEffectOnTargetModifier };

    protected NPCTemplate.Id npcToSummon;
    protected int amount;
    protected float summonLevelMod;
    protected float chanceToSummon;

    public SummonAfterKillEffect( StatusEffect.Id statusEffect, ModifierId modifierId, NPCTemplate.Id npcToSummon, int amount, float summonLevelMod, float chanceToSummon) : base( modifierId, statusEffect)
    {
        this.npcToSummon = npcToSummon;
        this.amount = amount;
        this.summonLevelMod = summonLevelMod;
        this.chanceToSummon = chanceToSummon;
    }

    protected SummonAfterKillEffect( JsonSummonAfterKillEffect json ) : base( json )
    {
        if( json != null )
        {
            this.npcToSummon = json.npcToSummon;
            this.amount = json.amount;
            this.summonLevelMod = json.summonLevelMod;
            this.chanceToSummon = json.chanceToSummon;
        }
    }

    public override string ToString()
    {
        return "[Summons entity for user on kill]";
    }

    public void PutEffect(Entity fromEntity, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit )
    {
        // Summons only when both entities exist, the target is already dead, it is not an Object
        // tier entity and the roll succeeds. A chanceToSummon of 0.3 gives a 30% chance, and 0
        // never summons.
        if( target != null && fromEntity != null && target.IsDead() && target.entityTier.id != EntityTier.Id.Object && UnityEngine.Random.value < chanceToSummon )
        {
            fromEntity.StartCoroutine( SummonEntityCoroutine( fromEntity, target ) );
        }
    }

    public IEnumerator SummonEntityCoroutine( Entity actor, Entity target )
    {
        GameManager.instance.entityScheduler.LockShedulling( actor.GetUniqueId() );

        yield return new WaitForSeconds( 0.2f );

        // The target's tile is read after the wait, just before summoning.
        Tile targetTile = target.tile;

        // Summon level is the actor's level times summonLevelMod, rounded; level 10 with 0.5 gives
        // 5. The summons share the actor's factions, are all of type npcToSummon, and amount is
        // passed as the count.
        SummonSpell.SummonAction( actor, targetTile, amount, Mathf.RoundToInt( actor.level * summonLevelMod ), actor.factions, new List<NPCTemplate.Id>( new NPCTemplate.Id[] { npcToSummon } ), true, 0f, false, 2, true);

        // This unlock matches the lock at the start, so the actor's scheduling stays held through
        // both the wait and the summon.
        GameManager.instance.entityScheduler.UnlockShedulling( actor.GetUniqueId() );
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonSummonAfterKillEffect( this );
    }

    public class JsonSummonAfterKillEffect : JsonBaseModifier
    {
        public NPCTemplate.Id npcToSummon;
        public int amount;
        public float summonLevelMod;
        public float chanceToSummon;

        public JsonSummonAfterKillEffect() : base()
        {
            
        }

        public JsonSummonAfterKillEffect( SummonAfterKillEffect modifier ) : base( modifier )
        {
            this.npcToSummon = modifier.npcToSummon;
            this.amount = modifier.amount;
            this.summonLevelMod = modifier.summonLevelMod;
            this.chanceToSummon = modifier.chanceToSummon;
        }

        public override BaseModifier BuildOriginal()
        {
            return new SummonAfterKillEffect( this );
        }
    }
}
