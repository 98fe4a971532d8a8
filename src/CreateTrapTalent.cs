/*
 * Places floor traps of one template around an actor. Builder methods set trap count range,
 * placement mode, distance, effects and an optional per-trap setup callback. DoAction seeds
 * locations from the placement mode and tops them up with random unobstructed tiles within
 * maxDistance. It then hands the list to the PlaceTraps coroutine. That coroutine locks the
 * actor's scheduling, plays the casting effect and then places each trap in turn with its own
 * placement effect before unlocking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateTrapTalent : ActiveTalent {

    // Optional
    protected int minTraps;
    protected int maxTraps;
    protected PlacementMode placementMode;
    /// <summary>
    /// Search radius for random trap tiles; WithSpecifics also copies it into targetMaxDistance.
    /// </summary>
    protected int maxDistance;

    // Mandatory
    protected Trap.Id trapId;

    // Optional FX
    protected float placementFXTime;
    protected BaseSpecialEffect.Id placementFX;

    protected BaseSpecialEffect.Id castingFX;
    protected float castingFXTime;

    /// <summary>
    /// Called with each newly created trap so callers can customise it after creation.
    /// </summary>
    protected Action<Trap> SetupAction;

    public enum PlacementMode {
        ON_SELF, ON_TARGET, RANDOM
    }

    /// <summary>
    /// Defaults leave placement effects off until WithFXSpecifics is called.
    /// </summary>
    public CreateTrapTalent(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, int cooldown)
            : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, cooldown) {

        this.ACTION_NEEDS_MELEE_WEAPON = false;
        this.targetMaxDistance = 8;
        this.IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;

        this.placementFXTime = 0;
        this.placementFX = BaseSpecialEffect.Id.NONE;

    }

    public CreateTrapTalent WithSpecifics(int minTraps, int maxTraps, PlacementMode placementMode, int maxDistance, Trap.Id trapId) {

        this.minTraps = minTraps;
        this.maxTraps = maxTraps;
        this.placementMode = placementMode;
        this.maxDistance = maxDistance;
        this.targetMaxDistance = maxDistance;

        this.trapId = trapId;

        return this;
    }

    public CreateTrapTalent WithFXSpecifics(BaseSpecialEffect.Id placementFX, float placementFXTime, BaseSpecialEffect.Id castingFX, float castingFXTime) {

        this.placementFXTime = placementFXTime;
        this.placementFX = placementFX;

        this.castingFX = castingFX;
        this.castingFXTime = castingFXTime;
        return this;
    }

    public CreateTrapTalent AddSetupDelegate(Action<Trap> SetupAction) {
        this.SetupAction = SetupAction;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        List<Tile> placementLocations = new List<Tile>();
        // Random.Range with ints excludes its upper bound, hence the +1: minTraps 2 and maxTraps 4
        // give 2, 3 or 4 traps.
        int actualTrapCount = UnityEngine.Random.Range(minTraps, maxTraps + 1);

        Tile actorTile = actor.tile;

        if (this.placementMode == PlacementMode.ON_TARGET) {
            List<Tile> path = Tile.GetFromToPath(actorTile, actor.targetedTile);
            int distance = path.Count;
            // With ON_TARGET, a target whose path is two tiles or shorter ends the action with a
            // success flag and an energy cost of -1, placing nothing.
            if (distance <= 2)
                return new ActionResult(true, -1, actionType);
        }

        switch (this.placementMode) {
            case PlacementMode.ON_SELF:
                placementLocations.Add(actorTile);
                break;
            case PlacementMode.ON_TARGET:
                placementLocations.Add(actor.targetedTile);
                break;
            case PlacementMode.RANDOM:
                break;//Nothing to do yet, later will be added on demand
        }

        if (actualTrapCount > placementLocations.Count) {
            // Candidates are every tile within maxDistance whose surroundings have no obstruction
            // or closed door. They are shuffled, then taken from the front until the count is met
            // or the candidates run out, so fewer traps than rolled may be placed.
            List<Tile> trapPosibilities = new List<Tile>(Tile.GetAround(actorTile, this.maxDistance, true));
            trapPosibilities = trapPosibilities.FindAll(t => !t.HasObstructionOrClosedDoorAround());
            CollectionUtils.Shuffle<Tile>(trapPosibilities);
            while (actualTrapCount > placementLocations.Count && trapPosibilities.Count > 0) {
                placementLocations.Add(trapPosibilities[0]);
                trapPosibilities.RemoveAt(0);
            }
        }

        // If no tile was found, the action returns with energy -1 and no coroutine starts.
        if (placementLocations.Count <= 0) {
            return new ActionResult(true, -1, actionType);
        }

        actor.StartCoroutine(PlaceTraps(actor, placementLocations));

        ActionResult actionResult = new ActionResult(true, ActionType.TalentAction.baseEnergyCost, actionType);
        actor.RemoveStealth();
        actionResult.source = this.actionType;

        return actionResult;

    }

    private IEnumerator PlaceTraps(Entity actor, List<Tile> placementLocations) {

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        // The template is looked up once and reused for every placed trap.
        Trap trapTemplate = GameManager.instance.trapsManager.GetSpecialTrapTemplateById(this.trapId);

        // The new traps receive a set holding only the casting actor's unique id.
        HashSet<int> actorUniqueIdSet = new HashSet<int>();
        actorUniqueIdSet.Add(actor.GetUniqueId());

        // The casting effect and its wait happen only if the graphics manager says the actor's
        // tile should be animated.
        if (this.castingFX != BaseSpecialEffect.Id.NONE && GraphicsManager.ShouldDisplayAnimationAndWait(actor.tile, null)) {
            GameManager.instance.fxManager.CreateFXAndAttach(this.castingFX, actor.gameObject);
            yield return new WaitForSeconds(this.castingFXTime);
        }

        foreach (Tile trapLocation in placementLocations) {

            if (this.placementFX != BaseSpecialEffect.Id.NONE && GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, trapLocation)) {
                GameManager.instance.fxManager.CreateFXAt(this.placementFX, trapLocation.transform.position);
                yield return new WaitForSeconds(this.placementFXTime);
            }

            // Any existing trap on the tile is removed before the new one is created, so a tile
            // holds at most the latest trap.
            trapLocation.RemoveTrap();
            Trap t = GameManager.instance.trapsManager.CreateNewFloorTrap(trapLocation, trapTemplate, actorUniqueIdSet, true);

            SetupAction?.Invoke(t);

        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks) {
        avoidExecutingForNTicks = 0;
        if (actor.currentTarget != null) {
            // Non-ON_TARGET modes fire whenever a target exists. ON_TARGET also requires the
            // target within maxDistance in eight-direction distance.
            if (this.placementMode != PlacementMode.ON_TARGET || Tile.EightSideDistance(actor.currentTarget.tile, actor.tile) <= this.maxDistance) {

                DoActionAndUpdate(actor);
                return true;
            }
        }

        return false;
    }

 


}
