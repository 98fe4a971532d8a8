/*
 * Base for effects that, on each tick, collect every enemy entity within a radius of the owner
 * that has a clear path to it, and hand that list to DoDamage. Subclasses supply DoDamage; the
 * base version throws. A continual visual effect may be attached to the owner when set up and is
 * removed on the last tick through the stored callback. Radius, FX id and the notFromSpell flag
 * are copied into and out of the nested json class for saving and loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoAOEDamageOnTickEffectBase : BaseTemporalModifier, IEffectHasLoadSetup
{

    protected int radius;
    protected BaseSpecialEffect.Id continualFX;
    /// <summary>
    /// Callback returned by the FX manager when the continual FX is attached; null when no FX was
    /// attached.
    /// </summary>
    protected Action<bool> RemoveContinualFX;
    /// <summary>
    /// When set, TickStacks also runs the base tick; when clear, only targeting and damage run.
    /// </summary>
    protected bool notFromSpell;
    private static readonly new ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.DoesAOEDamageAutomaticaly };

    public DoAOEDamageOnTickEffectBase(ModifierId modifierId, StatusEffect.Id statusEffect, Entity targetEntity, BaseSpecialEffect.Id continualFX, bool notFromSpell, int ttl, int radius)
        : base(statusEffect, ttl, 1, modifierId)
    {
        this.radius = radius;
        this.notFromSpell = notFromSpell;
        this.continualFX = continualFX;
        // With a null entity, as Instantiate passes, no FX is attached and the warning below is
        // logged.
        SetUp(targetEntity);
    }

    protected DoAOEDamageOnTickEffectBase(JsonDoAOEDamageOnTickEffectBase json)
        : base(json)
    {
        this.radius = json.radius;
        this.notFromSpell = json.notFromSpell;
        this.continualFX = json.continualFX;
    }

    public void SetUp(Entity e)
    {
        if (e != null && this.continualFX != BaseSpecialEffect.Id.NONE)
        {
            // Skips attaching when the entity already holds a modifier with this id, so a second
            // application does not add a second continual FX.
            if (!e.HasTemporalModifier(modifierId))
            {
                this.RemoveContinualFX = GameManager.instance.fxManager.CreateFXAndAttach(continualFX, e.gameObject);
            }
        }
        else
        {
            // Reached for a null entity and also when continualFX is NONE.
            Debug.LogWarning("No setup fx!");
        }
        
    }

    public override void TickStacks(Entity effectOwner)
    {
        if (this.notFromSpell)
        {
            base.TickStacks(effectOwner);
        }
        // Targets are gathered afresh every tick, so entities that moved into or out of range are
        // picked up.
        List<Entity> possibleTargets = GetPosibleTargets(effectOwner);

        DoDamage(effectOwner, possibleTargets);
        
    }

    /// <summary>
    /// Must be overridden; calling this base version throws.
    /// </summary>
    protected virtual void DoDamage(Entity effectOwner, List<Entity> posibleTargets)
    {
        throw new NotImplementedException("Needs to be implemented by a child");
    }

    protected virtual List<Entity> GetPosibleTargets(Entity effectOwner)
    {
        var aroundTiles = new List<Tile>(Tile.GetAround(effectOwner.tile, this.radius, true));
        Tile actorTile = effectOwner.tile;
        // Keeps a tile only if it has an entity, that entity is an enemy of the owner, and the
        // path from the owner's tile to it is clear.
        aroundTiles = aroundTiles.FindAll((t) => t.HasEntity() && effectOwner.IsEnemy(t.entity) && Tile.IsPathClear(Tile.GetFromToPath(actorTile, t), null, true));

        var posibleTargets = new List<Entity>();
        for (int i = 0; i < aroundTiles.Count; i++)
        {
            posibleTargets.Add(aroundTiles[i].entity);
        }
        return posibleTargets;
    }

    public override void OnLastTick(Entity entity)
    {
        // Base last-tick handling runs before the FX removal.
        base.OnLastTick(entity);
        if (this.RemoveContinualFX != null)
        {
            this.RemoveContinualFX?.Invoke(true);
        }
    }


    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ITemporalModifier Instantiate()
    {
        return new DoAOEDamageOnTickEffectBase(this.modifierId, this.statusEffect, null, this.continualFX, this.notFromSpell, this.timeToLive, this.radius);
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonDoAOEDamageOnTickEffectBase(this);
    }


    public class JsonDoAOEDamageOnTickEffectBase : JsonBaseTemporalModifier
    {
        public int radius;
        public BaseSpecialEffect.Id continualFX;
        public bool notFromSpell;
   

        public JsonDoAOEDamageOnTickEffectBase()
        { }

        public JsonDoAOEDamageOnTickEffectBase(DoAOEDamageOnTickEffectBase modifier)
            : base(modifier)
        {
            this.radius = modifier.radius;
            this.notFromSpell = modifier.notFromSpell;
            this.continualFX = modifier.continualFX;
        }

        public override BaseModifier BuildOriginal()
        {
            return new DoAOEDamageOnTickEffectBase(this);
        }
    }
}
