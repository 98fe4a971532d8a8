/*
 * Defines a spell that magically locks or unlocks whatever IUnlockable sits on the target tile,
 * depending on its Mode. Checks run in a fixed order: an unlockable must be present, its current
 * state must allow the requested change, and the tile must be in the caster's view. Each failed
 * check informs the player and fails without energy cost. Locking always succeeds, while unlocking
 * rolls against a chance from Formulas and causes tearing whether it succeeds or fails.
 */
using System;

public class LockingSpell : SpellTemplate
{
    /// <summary>
    /// Chosen at construction and fixed for the spell's lifetime; it selects between the Lock and
    /// Unlock branches.
    /// </summary>
    private Mode mode;

    public LockingSpell(SpellTemplate.Id spellId, int manaCost, int baseMinRange, int baseMaxRange, 
        SchoolType schoolType, Mode mode) :
        base(spellId, manaCost, baseMinRange, baseMaxRange, schoolType)
    {
        this.mode = mode;
        targetsEntitiesOnly = false;
        canTargetSelf = false;
        targetTileNeedsToBeFree = false;
        targetsTiles = true;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        if (!targetTile.HasUnlockable())
        {
            InformIfPlayer(actor, TranslateUtils.I18N_NOT_UNLOCKABLE_OBJECT);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        IUnlockable target = targetTile.GetUnlockable();

        // State checks come before the sight check, so an already locked or unlocked object
        // reports that condition even when it is out of view.
        if (mode == Mode.Unlock && !target.IsLocked())
        {
            InformIfPlayer(actor, TranslateUtils.I18N_OBJECT_ALREADY_UNLOCKED);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }
        if (mode == Mode.Lock && target.IsLocked())
        {
            InformIfPlayer(actor, TranslateUtils.I18N_OBJECT_ALREADY_LOCKED);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        // A null view set counts as not seeing the tile.
        if(actor.canView == null || !actor.canView.Contains(targetTile))
        {
            InformIfPlayer(actor, TranslateUtils.I18N_TARGET_NEEDS_TO_BE_IN_SIGHT);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        if (mode == Mode.Lock)
        {
            target.Lock(actor);
        }
        else
        {
            // When the object cannot be unlocked, the player is informed, but execution still
            // reaches the effect and the successful result below, and no tearing is done.
            if (!target.CanBeUnlocked())
            {
                InformIfPlayer(actor, TranslateUtils.I18N_CAN_NOT_BE_UNLOCKED);
            }
            else if (UnityEngine.Random.value < Formulas.GetMagicUnlockChance(actor, target))
            {
                target.UnLock(actor);
                SpellTemplate.DoTearingIfNeeded(actor, fromItem, tearingAmount);
            }
            else
            {
                InformIfPlayer(actor, TranslateUtils.I18N_UNLOCK_FAILED);
                SpellTemplate.DoTearingIfNeeded(actor, fromItem, tearingAmount);
                // A failed unlock still counts as a completed cast with full energy cost, but it
                // returns before the locking effect plays.
                return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
            }
        }


        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.LOCKING_SPELL, targetTile.transform.position);
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription);
    }

    public enum Mode
    {
        Lock = 0,
        Unlock = 1,
    }
}
