/*
 * Talent that moves the level's magician merchant next to the caster. It refuses when the current
 * level's appear chance is zero or less. Otherwise it picks a free tile within maxDistance, makes
 * the existing merchant disappear and spawns one on that tile.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SummonMerchant : ActiveTalent {
    private static readonly string I18N_NO_PLACE_TO_APPEAR = "summon.has.no.free.space";
    private static readonly string I18N_MERCHANT_NOT_ALLOWED = "merchant.not.allowed";

    /// <summary>
    /// When true, the farthest free tiles are preferred instead of the nearest; the constructor
    /// sets false and nothing here changes it.
    /// </summary>
    protected bool atMaxDistance;
    protected int maxDistance;

    public SummonMerchant(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, int cooldown) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, cooldown) {
        actionNeedsTarget = false;
        this.atMaxDistance = false;
        this.maxDistance = 2;
    }

    override protected ActionResult DoAction(Entity actor) {
        
        if(GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().GetMagicianMerchantAppearChance() <= 0f) {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_MERCHANT_NOT_ALLOWED);
            return new ActionResult(false, -1, actionType);
        }

        HashSet<Tile> around = Tile.GetAround(actor.tile, maxDistance, true);
        List<Tile> sortedTiles = new List<Tile>(around);
        // Shuffling before sorting leaves tiles at equal distance in random order, so the spot
        // varies between casts.
        sortedTiles.Shuffle();

        if(atMaxDistance) {
            sortedTiles.Sort(new Comparison<Tile>((Tile t1, Tile t2) => Tile.EightSideDistance(actor.tile, t2) - Tile.EightSideDistance(actor.tile, t1)));
        }
        else {
            // Ascending eight-side distance from the actor: with maxDistance 2, tiles at distance
            // 1 are tried before those at distance 2.
            sortedTiles.Sort(new Comparison<Tile>((Tile t1, Tile t2) => Tile.EightSideDistance(actor.tile, t1) - Tile.EightSideDistance(actor.tile, t2)));
        }

        bool createdAnEnemy = false;
        foreach(var tilePos in sortedTiles) {
            if(tilePos.EntityCanWalkTo()) {
                GameManager.instance.GetCurrentLevel().DoMagicianMerchantDisappear();
                GameManager.instance.levelManager.SpawnMagicianMerchant(tilePos);

                createdAnEnemy = true;
                break;
            }
        }

        if(!createdAnEnemy) {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_NO_PLACE_TO_APPEAR);
            return new ActionResult(false, -1, actionType);
        }

        // The result uses TalentAction's own type and base energy cost rather than this talent's
        // actionType field.
        ActionResult result = new ActionResult(true, ActionType.TalentAction.baseEnergyCost, ActionType.TalentAction);
        if(GameManager.instance.player != null) {
            GameManager.instance.player.UpdateLoS(); //we do this because changing placs the LoS can be modified.
        }

        return result;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {
        avoidCastingForNTicks = 0;
        // The AI casts whenever the talent is off cooldown, with no target or distance check, and
        // asks for no wait.
        if(!OnCooldown()) {
            DoActionAndUpdate(npc);
            return true;
        }

        return false;
    }
}
