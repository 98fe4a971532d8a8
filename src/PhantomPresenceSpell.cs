/*
 * Reveals a patch of the map around a randomly chosen tile of the current level. The cast lights
 * up every tile within a radius scaled by the caster's spell power, redoes visibility transitions
 * when the caster is the player, and then briefly moves the camera to that tile. The target tile
 * passed to the cast is not used, and the mana cost scales with spell level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhantomPresenceSpell : SpellTemplate
{
        private static readonly int BASE_DISCORVER_RANGE = 1;

    public PhantomPresenceSpell( int baseManaCost ) 
        : base(SpellTemplate.Id.PhantomPresence, baseManaCost, 0, 1, SchoolType.Arcane )
    {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = false;
    }

    /// <summary>
    /// Radius is the base of 1 times the spell power modifier, rounded. A modifier of 2.4 gives 2,
    /// and one below 0.5 gives 0.
    /// </summary>
    protected int GetDiscoverRadius(Entity actor)
    {
        float spellMultiplier = Formulas.GetSpellPowerModifier(actor);

        return Mathf.RoundToInt(BASE_DISCORVER_RANGE * spellMultiplier);
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        Level level = GameManager.instance.GetCurrentLevel();

        Tile randomOne = level.GetRandomTile();
        HashSet<Tile> tiles = Tile.GetAround(randomOne, GetDiscoverRadius(actor), false);

        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.PHANTOM_PRESENCE, randomOne.gameObject);

        foreach (Tile t in tiles)
        {
            actor.LightenTileUp(t);
        }

        // Only the player's view needs the neighbour visibility transitions redone after the new
        // tiles are lit.
        if (actor is Player)
        {
            foreach (Tile t in actor.canView)
            {
                t.AdjustNeigbourVisibilityTransitionsOfVisible();
            }
        }

        GameManager.instance.GetMainCamera().GoToTargetTemporarily(randomOne.transform, 3.5f, true, null);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    public override void UpdateActorLoSActerCast(Entity actor)
    {
        // Doesn't matter, since he doesn't see LoS now. 
    }

    protected override int GetBaseManaCost(int spellLevel)
    {
        return Mathf.RoundToInt(manaCost * Formulas.GetSpellManaCostReducingModifierByLevel(spellLevel));
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string string1 = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription);

        string1 += GetDiscoverRadius(e);

        return string1;
    }
}
