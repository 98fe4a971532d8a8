/*
 * Wraps one SpellTemplate at a chosen level and forwards mana, range, targeting, AI and text
 * queries to it, passing its own spellLevel wherever the template call takes one. The template
 * comes from SpellRepository.spellsById, keyed by the id given to the constructor.
 * DoActionWithUICallback is the player-facing entry point. It either casts at once from the player
 * onto player.targetedTile, or enqueues a NeedsTargetActionResult that carries this same method
 * back as a callback. The spell also records which action bar slots show it and a mapped id.
 * JsonSpell snapshots the id, level, slots and mapped id so that BuildOriginal can rebuild an
 * equivalent Spell.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Spell : IDraggable, IUsable, IJsonSmartSerializable<Spell>, IHasTooltip
{
    protected SpellTemplate.Id spellId;
    /// <summary>
    /// Stays null when the constructor's repository lookup fails, and every member that reads it
    /// then throws, so the id must be present in spellsById.
    /// </summary>
    protected SpellTemplate template;
    protected int spellLevel;
    /// <summary>
    /// Action bar slot positions that display this spell; as a set, adding the same position twice
    /// has no extra effect.
    /// </summary>
    protected HashSet<int> actionBarSlotsUsed;

    private int usableMappedId;

    public Spell(SpellTemplate.Id spellId)
    {
        actionBarSlotsUsed = new HashSet<int>();
        this.spellId = spellId;
        actionBarSlotsUsed = new HashSet<int>();
        try
        {
            // The dictionary indexer throws when the id is missing, and so does a null dictionary;
            // either error lands in the catch below, which only logs.
            template = SpellRepository.spellsById[spellId];
        } catch
        {
            Debug.LogError("Could Nothing find spell " + spellId);
        }
    }

    /// <summary>
    /// Returns this so creation can be chained, as in new Spell(id).SetLevel(level) inside
    /// BuildOriginal.
    /// </summary>
    public Spell SetLevel(int spellLevel)
    {
        this.spellLevel = spellLevel;
        return this;
    }

    public int GetSpellLevel()
    {
        return spellLevel;
    }

    public SpellTemplate GetTemplate()
    {
        return template;
    }

    public int GetManaCost()
    {
        return template.GetManaCost(spellLevel);
    }

    public bool HasEnoughMana(IManaContainer e)
    {
        return template.HasEnoughMana(e, spellLevel);
    }

    public virtual int GetMinRange(Entity e)
    {
        return template.GetMinRange(e, spellLevel);
    }

    public virtual int GetMaxRange(Entity e)
    {
        return template.GetMaxRange(e, spellLevel);
    }

    public Sprite GetIcon()
    {
        return template.GetIcon();
    }

    public bool IsSpellEnabled(Entity actor)
    {
        // A null actor counts as enabled, so callers without an entity are never blocked here.
        if (actor == null) {
            return true;
        }

        // The spell is disabled only while the actor carries an InAspect temporal modifier.
        bool inAspectEnabled = actor.HasTemporalModifier(TemporalModifierType.InAspect);
        if (!inAspectEnabled)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only when a targeting request was enqueued; an immediate cast and every refusal
    /// both return false. The checks run in order: world map, enabled state, cooldown.
    /// </summary>
    public bool DoActionWithUICallback(Action UIActionButtonCallBack)
    {
        // Blocks the spell only when the current level is the world map and the template says it
        // cannot be used there.
        if (!IsUsableInWorldmap() && GameManager.instance.GetCurrentLevel().IsWorldMap())
        {
            return false;
        }

        if (!IsSpellEnabled(GameManager.instance.player))
        {
            return false;
        }

        if (OnCooldown())
        {
            Inform(ActionResult.I18N_COOLDOWN);
            return false;
        }

        Player player = GameManager.instance.player;
        // Is spell that doesn't need target
        if (!template.NeedsATarget() || player.actionThatNeedsTarget != null)
        {
            Tile.CleanPath();
            //Must be outside in case the CastIfPosible sets another (movement action)
            UIActionButtonCallBack();
            // The player is both caster and mana container, and the target is whatever tile
            // targeting left in player.targetedTile.
            template.CastIfPosible(player, player, player.targetedTile, spellLevel);

            // Clearing the pending action and resetting targetedTile to the player's own tile
            // makes the next press start targeting from scratch.
            player.actionThatNeedsTarget = null;
            player.targetedTile = player.tile;

            return false;
        }
        else
        {
            Tile.CleanPath();

            // Passes this method as the re-entry callback, together with the UI callback and
            // TargetingCallBack, so the later call takes the first branch.
            NeedsTargetActionResult result = new NeedsTargetActionResult(
                true,
                -1,
                ActionType.SpellCast,
                DoActionWithUICallback,
                UIActionButtonCallBack,
                TargetingCallBack);
            
            // A spell with both minimum and maximum range exactly 1 is marked as a one-radius
            // action; a 0 to 1 range is not.
            if (GetMinRange(player) == 1 && GetMaxRange(player) == 1)
            {
                result.AndIsOneRadiusAction();
            }
            
            player.EnqueueResult(result);
            return true;
        }
    }

    public bool CastIfPosible(Entity actor, IManaContainer manaContainer, Tile targetTile, bool fromItem)
    {        
        return template.CastIfPosible(actor, manaContainer, targetTile, spellLevel, fromItem);
    }

    public bool CastIfPosible(Entity actor, IManaContainer manaContainer, Tile targetTile)
    {
        // Casts that do not come from an item go through here with fromItem set to false.
        return CastIfPosible(actor, manaContainer, targetTile, false);
    }

    protected void Inform(string i18nKey)
    {
        GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(i18nKey);
    }

    public void TargetingCallBack()
    {
        template.DoTargetingForOnEnemy(spellLevel);
    }

    public void ActionCanceled()
    {
        Tile.CleanPath();
    }

    public bool OnCooldown()
    {
        return false;
    }

    public int GetCurrentCooldown()
    {
        return 0;
    }

    public void SetCurrentCooldown(int cooldown)
    {
       
    }

    public void AddActionBarSlotUsed(int slotPos)
    {
        actionBarSlotsUsed.Add(slotPos);
    }

    public void RemoveActionBarSlotUsed(int slotPos)
    {
        // Removing a position that is not in the set changes nothing.
        if (actionBarSlotsUsed.Contains(slotPos))
        {
            actionBarSlotsUsed.Remove(slotPos);
        }
    }

    public HashSet<int> GetActionBarSlotsUsed()
    {
        // Returns the live set rather than a copy, so callers that edit it change this spell's
        // slots.
        return actionBarSlotsUsed;
    }

    public void SetActionBarSlotsUsed(HashSet<int> actionBarSlotsUsed)
    {
        this.actionBarSlotsUsed = actionBarSlotsUsed;
    }

    public bool IsUsableInWorldmap()
    {
        return template.IsUsableInWorldmap();
    }

    public int GetUsableMappedId()
    {
        return usableMappedId;
    }

    public void SetUsableMappedId(int mappedId)
    {
        usableMappedId = mappedId;
    }

    public bool HasAIGuideLines()
    {
        return template.HasAIGuideLines();
    }

    public bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks)
    {
        return template.CastForAIIfPossible(e, out avoidCastingForNTicks, spellLevel);
    }

    public bool HasAIUsageRating()
    {
        return template.HasAIUsageRaiting();
    }

    public int GetAIUsageRating(NPC caster)
    {
        return template.GetAIUsageRaiting(caster, spellLevel);
    }

    public bool TargetValid(Entity actor, Tile targetTile)
    {
        return template.TargetValid(actor, targetTile, spellLevel);
    }

    public string GetToolTip()
    {
        // For a template named Bolt at this level, the result starts with "<Bolt>", then two line
        // breaks, then the level's description.
        string tt = "<" + template.GetName(spellLevel) + ">\n\n";
        tt += template.GetDescription(spellLevel);
        return tt;
    }

    public string GetToolTip(object toolTipObject)
    {
        return GetToolTip();
    }

    public string GetDescription()
    {
        return template.GetDescription(spellLevel);
    }

    public string GetName()
    {
        return template.GetName(spellLevel);
    }

    public override string ToString()
    {
        // Gives the enum member name of the id that was requested, even when the template lookup
        // failed.
        return spellId.ToString();
    }

    // Serialization

    public ISmartJson<Spell> GetJson()
    {
        JsonSpell jsonSpell = new JsonSpell(this);
        return jsonSpell;
    }

    public class JsonSpell : ISmartJson<Spell>
    {
        public SpellTemplate.Id spellTemplateId;
        public int spellLevel;
        public HashSet<int> actionBarSlotsUsed;
        public int usableMappedId;

        public JsonSpell(Spell spell)
        {
            // A null spell leaves every field at its default: level 0, mapped id 0, a null slot
            // set and the enum's default id.
            if (spell != null)
            {
                // The id is taken from the template's own GetId rather than from the spellId
                // field.
                this.spellTemplateId = spell.template.GetId();
                this.spellLevel = spell.GetSpellLevel();
                this.usableMappedId = spell.usableMappedId;
                // Stores the same set instance as the spell, so later slot changes on the spell
                // also appear in this object.
                this.actionBarSlotsUsed = spell.actionBarSlotsUsed;
            }
        }

        public virtual Spell BuildOriginal()
        {
            if (!SpellRepository.spellsById.ContainsKey(spellTemplateId))
            {
                Debug.LogError("Spell id "+ spellTemplateId+"was not founf in repository");
            }
            SpellTemplate template = SpellRepository.spellsById[spellTemplateId];
            // Rebuilding goes through the constructor, so the template is looked up again by id
            // and then the level is applied.
            var spell = new Spell(spellTemplateId).SetLevel(spellLevel);
            // The rebuilt spell takes the stored set itself, not a copy.
            spell.actionBarSlotsUsed = actionBarSlotsUsed;
            spell.usableMappedId = usableMappedId;
            return spell;
        }
    }
}
