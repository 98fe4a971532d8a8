/*
 * Ranged talent that moves the shooter away from the chosen tile, by up to jumpDistance tiles, and
 * then fires at that tile. The jump direction is a one-tile step worked out from the offset
 * between shooter and target. Movement stops at the first tile that is outside the level or not
 * walkable. An NPC uses the talent only when its target is adjacent.
 */
using UnityEngine;

public class ShotAndJump : RangedBasedActiveAbility
{
    protected int jumpDistance;

    public ShotAndJump(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.SHOT_AND_JUMP, i18nKey, iconResource, ActionType.TalentAction, talentLvl,1)
    {
        this.targetMinDistance = 1;
        NEEDS_RANGED_EQUIPED = true;
        jumpDistance = 0;
        canNotBeExecutedWhenInmobilized = true;
    }

    public ShotAndJump WithSpecifics(int jumpDistance, int cooldown) {
        this.jumpDistance = jumpDistance;
        this.cooldown = cooldown;
        return this;
    }


    protected override ActionResult DoAction(Entity actor)
    {
        Tile chosenTarget = actor.targetedTile;
        if (!TargetValid(actor, chosenTarget))
        {
            return new ActionResult(false, -1, actionType);
        }
        if (actor.currentlyEquiped.GetAmmo() == null || actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1 || actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id)
        {
            InformIfPlayer(actor,RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            if (actor is Player)
            {
                (actor as Player).CheckForMoreAmmo();
            }
            return new ActionResult(false, -1, actionType);
        }

        ActionResult actionResult = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);

        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.LEAP_ATTACK, actor.tile.transform.position);
        Level level = GameManager.instance.GetCurrentLevel();

        // The offset from target to shooter is divided by its Manhattan length, scaled by 1.15 and
        // rounded. This gives a step of -1, 0 or 1 on each axis, pointing away from the target. An
        // offset of (3,1) gives 0.86 and 0.29, so the step is (1,0). An offset of (2,2) gives
        // 0.575 on each axis, so the step is (1,1).
        int xIncrease = Mathf.RoundToInt((float)(actor.tile.x - chosenTarget.x) / (Mathf.Abs(actor.tile.x - chosenTarget.x) + Mathf.Abs(actor.tile.y - chosenTarget.y)) * 1.15f);
        int yIncrease = Mathf.RoundToInt((float)(actor.tile.y - chosenTarget.y) / (Mathf.Abs(actor.tile.x - chosenTarget.x) + Mathf.Abs(actor.tile.y - chosenTarget.y)) * 1.15f);

        // Each pass offsets actor.tile by one step, so a jumpDistance of 3 tries up to three
        // steps.
        int leftJump = jumpDistance;

        while (leftJump-- > 0) {
            if (level.IsInside(actor.tile.x + xIncrease, actor.tile.y + yIncrease)) {
                Tile t = level.tiles[actor.tile.x + xIncrease][actor.tile.y + yIncrease];
                // The first unwalkable tile, or a tile outside the level, ends the jump. The actor
                // keeps any tiles already gained.
                if (t.EntityCanWalkTo()) {
                    actor.ChangePositionTo(t);
                } else {
                    break;
                }
            } else {
                break;
            }
        }

        // The shot is fired after the jump, at the originally chosen tile.
        actor.RangeAttack(chosenTarget, 1, true,false,BaseSpecialEffect.Id.NONE,false,false,1,3,true,true,false);
        actor.LockSheduling(0.2f);
        actionResult.source = this.actionType;

        return actionResult;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        // The cooldown+1 wait is set whether or not the NPC casts.
        avoidExecutingForNTicks = cooldown+1;
        if (actor.currentTarget != null) {
            // Only used when the target is at eight-side distance 1 or less.
            if (Tile.EightSideDistance(actor.currentTarget.tile, actor.tile) <= 1) {
                DoActionAndUpdate(actor);
                return true;
            }
        }
        return false;
    }

}
