/*
 * Base class for talents that a player or NPC triggers. It holds the targeting rules, the cooldown
 * counters, the action-bar slots and the save data, and subclasses supply only DoAction and
 * optional AI logic. For the player, DoActionWithUICallback is the entry point: it either executes
 * straight away or enqueues a targeting request that calls the same method again later, while
 * DoTargetingForOnEnemy draws the highlighted path during aiming. DoActionAndUpdate runs the
 * subclass action, then refreshes line of sight, applies the cooldown, queues the result and adds
 * threat, in that order. TickCooldown counts cooldowns down, and linked talents share one reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SmartLocalization;

public abstract class ActiveTalent : Talent, IUsable, IJsonSerializable<JsonActiveTalent>, IDraggable, IHasTooltip
{

    /// <summary>
    /// Suffix for usage-text i18n keys, available to subclasses.
    /// </summary>
    protected static readonly string I18N_USING_SUFIX = ".usage";

    private static readonly string I18N_COOLDOWN_PREFIX = "ActiveTalent.cooldown.prefix";

    protected int targetMinDistance;

    /// <summary>
    /// The default of int.MaxValue leaves the maximum distance unbounded, so until a subclass sets
    /// a value only the minimum (default 0) limits range.
    /// </summary>
    protected int targetMaxDistance = int.MaxValue;

    protected bool CAN_TARGET_SELF = false;

    protected bool NEEDS_SHIELD_EQUIPED = false;

    protected bool NEEDS_RANGED_EQUIPED = false;

    protected bool ACTION_NEEDS_MELEE_WEAPON = false;

    /// <summary>
    /// Subclass constructors set these flags and the ones above. Both TargetValid and
    /// DoTargetingForOnEnemy read them, so changing one alters validation and the aiming highlight
    /// together.
    /// </summary>
    protected bool targetsEntities = true,

                   targetTileNeedsToViewed = true,

                   actionNeedsTarget = true,

                   targetTileNeedsToBeFree = false,

                   PATH_CAN_NOT_BE_BLOCKED = false,

                   canNotBeExecutedWhenInmobilized = false,

                   IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = false;

    protected ActionType actionType;

    /// <summary>
    /// Action-bar positions holding this talent. FillFromJson and SetActionBarSlotsUsed replace the
    /// set object instead of copying into it.
    /// </summary>
    protected HashSet<int> actionBarSlotsUsed;

    /// <summary>
    /// When non-null, the talent counts as linked, and each use resets the cooldown of the talents
    /// listed here instead of its own.
    /// </summary>
    protected TalentRepository.TalentId[] linkedTalents;

    protected int cooldown;

    protected int currentCooldown;

    protected bool isUsableInWorldMap;

    /// <summary>
    /// Template id of an item this talent is bound to. The value -1 means unbound, and TickCooldown
    /// treats any value above zero as bound.
    /// </summary>
    protected int uniqueItemIdToUse;

    protected float threatGenerated;

    private int usableMappedId;

    /// <summary>
    /// A new talent starts off cooldown, with the base threat value and no action-bar slots; it is
    /// not usable on the world map and not bound to an item.
    /// </summary>
    public ActiveTalent(TalentRepository.TalentId id, string i18nKey, string iconResource, ActionType actionType, int lvl, int cooldown) : base(id, lvl, i18nKey, iconResource)
    {
        this.actionType = actionType;
        this.cooldown = cooldown;
        this.threatGenerated = ThreatDefines.TALENT_BASE_THREAD;
        this.currentCooldown = 0;
        this.actionBarSlotsUsed = new HashSet<int>();
        this.isUsableInWorldMap = false;
        this.uniqueItemIdToUse = -1;
    }

    /// <summary>
    /// The Set and With methods return this, so calls can be chained while building a talent.
    /// </summary>
    public ActiveTalent SetUsableOnWorldMap()
    {
        this.isUsableInWorldMap = true;
        return this;
    }

    public ActiveTalent SetLinkedTalents(TalentRepository.TalentId[] linkedTalents)
    {
        this.linkedTalents = linkedTalents;
        return this;
    }

    public ActiveTalent SetLinkedToItem(int uniqueItemIdToUse)
    {
        this.uniqueItemIdToUse = uniqueItemIdToUse;
        return this;
    }

    public TalentRepository.TalentId[] GetLinkedTalents()
    {
        return this.linkedTalents;
    }

    public bool IsLinkedTalent()
    {
        return this.linkedTalents != null;
    }


    /// <summary>
    /// Also clears any running countdown, so a talent given a new cooldown starts ready.
    /// </summary>
    public ActiveTalent WithSpecificCoolDown(int cooldown)
    {
        this.cooldown = cooldown;
        this.currentCooldown = 0;
        return this;
    }

    public virtual int GetTalentCooldown()
    {
        return this.cooldown;
    }

    public bool OnCooldown()
    {
        return this.currentCooldown > 0;
    }

    /// <summary>
    /// Only a successful action starts a cooldown. For a linked talent, each listed talent the
    /// actor owns gets this talent's cooldown, and this talent's own counter is set only if its own
    /// id is in the list. The action bar is refreshed afterwards in both cases.
    /// </summary>
    protected virtual void CheckCooldownReset(ActionResult ar, Entity actor)
    {
        if (ar.couldTakeAction)
        {
            if (this.IsLinkedTalent())
            {
                foreach (var talent in this.linkedTalents)
                {
                    if (actor.currentActiveTalents.ContainsKey(talent))
                    {
                        (actor.currentActiveTalents[talent] as ActiveTalent).currentCooldown = this.GetTalentCooldown();
                    }
                }
            }
            else
            {
                this.currentCooldown = this.GetTalentCooldown();
            }
            GameManager.instance.GetCurrentlyActiveActionBar().UpdateCooldowns();
        }
    }

    /// <summary>
    /// Negative values are refused with a warning and leave the counter unchanged; saves load
    /// through this same path.
    /// </summary>
    public void SetCurrentCooldown(int cooldown)
    {
        if(cooldown >= 0)
        {
            this.currentCooldown = cooldown;
        } 
        else
        {
            Debug.LogWarning("Can not set current cooldown to " + cooldown + " for talent with id " + id);
        }
    }

    /// <summary>
    /// Called once per tick; it does nothing when the counter is at zero. For an item-bound talent,
    /// it checks the player's equipment on every body part the item could occupy: the counter goes
    /// down while the item is equipped and back up otherwise, capped at the base cooldown. Example:
    /// with cooldown 5 and current 3, removing the item gives 4, then 5, and it stays at 5 until
    /// the item is re-equipped.
    /// </summary>
    public void TickCooldown()
    {
        if (this.currentCooldown > 0)
        {
            if (this.uniqueItemIdToUse > 0)
            {
                var itemType = ItemRepository.GetTemplateById(this.uniqueItemIdToUse).itemType;
                var bodyPartsForItem = itemType.GetAllPossibleBodyPartsUsed();
                bool equiped = false;
                foreach (var bp in bodyPartsForItem)
                {
                    var itemInBP = GameManager.instance.player.currentlyEquiped.GetEquiped(bp);
                    if(itemInBP != null && itemInBP.GetItemTemplateId() == this.uniqueItemIdToUse)
                    {
                        equiped = true;
                        this.currentCooldown--;
                        break;
                    }
                }
                if(!equiped && this.currentCooldown < this.cooldown)
                {
                    this.currentCooldown++;
                }
            } 
            else 
            {
                this.currentCooldown--;
            }

        }
    }

    /// <summary>
    /// Does nothing when IsTalentEnabled fails. Line of sight is refreshed only after a successful
    /// action, CheckCooldownReset then decides on the cooldown, and threat is added whether the
    /// action succeeded or not.
    /// </summary>
    public void DoActionAndUpdate(Entity actor)
    {
        if (this.IsTalentEnabled(actor))
        {
            ActionResult ar = this.DoAction(actor);
            if (ar.couldTakeAction)
            {
                actor.UpdateLoS();
            }

            CheckCooldownReset(ar, actor);
            actor.EnqueueResult(ar);
            actor.AddThreat(GetThreatGenerated());
        }
    }

    /// <summary>
    /// Subclasses validate the target, act, and return an ActionResult whose couldTakeAction flag
    /// controls the cooldown and the line-of-sight refresh.
    /// </summary>
    protected abstract ActionResult DoAction(Entity actor);

    protected virtual float GetThreatGenerated()
    {
        return this.threatGenerated;
    }

    public ActiveTalent WithSpecificThreatGenerated(float threatGenerated)
    {
        this.threatGenerated = threatGenerated;
        return this;
    }

    /// <summary>
    /// Only the player gets floating-text feedback; failures by NPCs produce no message.
    /// </summary>
    protected void InformIfPlayer(Entity actor, string i18nKey)
    {
        if (actor is Player)
        {
            ((Player)actor).uiDynamicWorldTextGroup.InformTalentMissUsed(i18nKey);
        }
    }

    /// <summary>
    /// Equipment checks run first and apply even when no target is needed. The target checks follow
    /// in a fixed order, so the first rule that fails decides which message the player sees. The
    /// crippled check runs last and applies to every talent.
    /// </summary>
    public virtual bool TargetValid(Entity actor, Tile targetTile)
    {
        if (ACTION_NEEDS_MELEE_WEAPON && actor.currentlyEquiped.HasRangedWeaponsEquiped())
        {
            this.InformIfPlayer(actor, ActionResult.I18N_NO_MELEE_WEAPON_EQUIPED);
            return false;
        }
        if (NEEDS_SHIELD_EQUIPED && actor.currentlyEquiped.GetBlockingItem() == null)
        {
            this.InformIfPlayer(actor, ActionResult.I18N_NO_SHIELD);
            return false;
        }
        if (NEEDS_RANGED_EQUIPED && actor.currentlyEquiped.GetRangedWeapon() == null)
        {
            this.InformIfPlayer(actor, ActionResult.I18N_NO_RANGED);
            return false;
        }
        if (this.actionNeedsTarget)
        {
            if (this.targetTileNeedsToViewed && !actor.canView.Contains(targetTile))
            {
                this.InformIfPlayer(actor, ActionResult.I18N_CAN_NOT_SEE_TILE);
                return false;
            }

            if (targetTile == null)
            {
                this.InformIfPlayer(actor, ActionResult.I18N_NO_ENEMY);
                return false;
            }

            if (this.canNotBeExecutedWhenInmobilized && actor.HasMovingImpedimentEffect())
            {
                this.InformIfPlayer(actor, ActionResult.I18N_NO_IMMOBILIZED);
                return false;
            }

            // The path check ignores obstacles that allow passing by when the talent is flagged to
            // do so or needs a ranged weapon.
            if (this.PATH_CAN_NOT_BE_BLOCKED)
            {
                var pathToTarget = Tile.GetFromToPath(actor.tile, targetTile);
                if (!Tile.IsPathBetweenClear(pathToTarget, this.IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY || this.NEEDS_RANGED_EQUIPED))
                {
                    this.InformIfPlayer(actor, ActionResult.I18N_PATH_BLOCKED);
                    return false;
                }
            }

            if (this.actionNeedsTarget && !this.CAN_TARGET_SELF && targetTile.Equals(actor.tile))
            {
                this.InformIfPlayer(actor, ActionResult.I18N_CAN_NOT_TARGET_SELF);
                return false;
            }

            if (this.targetsEntities && !targetTile.HasEntity())
            {
                this.InformIfPlayer(actor, ActionResult.I18N_NO_ENEMY);
                return false;
            }

            if (this.targetTileNeedsToBeFree && !targetTile.EntityCanWalkTo())
            {
                this.InformIfPlayer(actor, ActionResult.I18N_TILE_NEEDS_TO_BE_FREE);
                return false;
            }

            // Range is measured with EightSideDistance between the tiles. With the defaults of 0
            // and int.MaxValue, neither range check can fail.
            if (Tile.EightSideDistance(targetTile, actor.tile) < this.GetMinRange(actor))
            {
                this.InformIfPlayer(actor, ActionResult.I18N_TOO_NEAR);
                return false;
            }

            if (Tile.EightSideDistance(targetTile, actor.tile) > this.GetMaxRange(actor))
            {
                this.InformIfPlayer(actor, ActionResult.I18N_TOO_FAR);
                return false;
            }
        }

        if (actor.HasTemporalModifier(TemporalModifierType.Crippled))
        {
            this.InformIfPlayer(actor, ActionResult.I18N_CRIPPLED);
            return false;
        }

        return true;
    }

    public virtual int GetMaxRange(Entity actor)
    {
        return this.targetMaxDistance;
    }

    public virtual int GetMinRange(Entity actor)
    {
        return this.targetMinDistance;
    }

    protected void Inform(string i18nKey)
    {
        GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(i18nKey);
    }

    public bool IsUsableInWorldmap()
    {
        return this.isUsableInWorldMap;
    }

    public int GetUsableMappedId()
    {
        return this.usableMappedId;
    }

    public void SetUsableMappedId(int usableMappedId)
    {
        this.usableMappedId = usableMappedId;
    }

    /// <summary>
    /// Called while the player is choosing a target, to redraw the aiming path.
    /// </summary>
    public virtual void TargetingCallBack()
    {
        this.DoTargetingForOnEnemy();
    }

    /// <summary>
    /// Clears the static path state kept by Tile, as ResetLevelContextData also does.
    /// </summary>
    public virtual void ActionCanceled()
    {
        Tile.CleanPath();
    }

    public void ResetLevelContextData()
    {
        Tile.CleanPath();
    }

    protected virtual void DoWhenOnCoolDownForPLayer()
    {
        this.Inform(ActionResult.I18N_COOLDOWN);
    }

    /// <summary>
    /// Returns true only when a targeting request was enqueued; an immediate execution and every
    /// refusal return false. The talent is refused on the world map unless marked usable there, and
    /// refused with a message while on cooldown.
    /// </summary>
    public bool DoActionWithUICallback(Action UIActionButtonCallBack)
    {
        if (!this.IsUsableInWorldmap() && GameManager.instance.GetCurrentLevel().IsWorldMap())
        {
            return false;
        }
        if (this.OnCooldown())
        {
            this.DoWhenOnCoolDownForPLayer();
            return false;
        }
        Player player = GameManager.instance.player;
        // If no target is needed, or the player already holds a pending targeted action, this
        // branch runs the callback, executes the action, and resets the targeting state to the
        // player's own tile.
        if (!this.actionNeedsTarget || player.actionThatNeedsTarget != null)
        {
            UIActionButtonCallBack.Invoke();
            this.DoActionAndUpdate(player);
            player.actionThatNeedsTarget = null;
            player.targetedTile = player.tile;
            Tile.CleanPath();
        }
        else
        {
            // The request carries this method and TargetingCallBack, so this same method is
            // entered again later to finish the action.
            NeedsTargetActionResult tar = new NeedsTargetActionResult(true, -1, this.actionType, this.DoActionWithUICallback, UIActionButtonCallBack, this.TargetingCallBack);
            // A talent limited to exactly range 1 is flagged as a one-radius action for the
            // targeting step.
            if (this.GetMinRange(player) == 1 && this.GetMaxRange(player) == 1)
            {
                tar.AndIsOneRadiusAction();
            }
            player.EnqueueResult(tar);
            return true;
        }
        return false;
    }

    /// <summary>
    /// This cooldown is the one shown in the tooltip. Subclasses can override it separately from
    /// GetTalentCooldown, which sets the actual reset.
    /// </summary>
    public virtual int GetCooldownForPlayer()
    {
        return this.cooldown;
    }

    public int GetCurrentCooldown()
    {
        return this.currentCooldown;
    }

    public Sprite GetIcon()
    {
        return this.GetTalentIcon();
    }

    /// <summary>
    /// The HashSet ignores a slot added twice, and removing a slot that is not there has no effect.
    /// </summary>
    public void AddActionBarSlotUsed(int slotPos)
    {
        this.actionBarSlotsUsed.Add(slotPos);
    }

    public void RemoveActionBarSlotUsed(int slotPos)
    {
        if (this.actionBarSlotsUsed.Contains(slotPos))
        {
            this.actionBarSlotsUsed.Remove(slotPos);
        }
    }

    public HashSet<int> GetActionBarSlotsUsed()
    {
        return this.actionBarSlotsUsed;
    }

    public void SetActionBarSlotsUsed(HashSet<int> actionBarSlotsUsed)
    {
        this.actionBarSlotsUsed = actionBarSlotsUsed;
    }

    /// <summary>
    /// The saved cooldown field holds the current countdown, not the base cooldown. It passes
    /// through SetCurrentCooldown, so a negative value is logged and ignored.
    /// </summary>
    public virtual void FillFromJson(JsonActiveTalent json)
    {
        base.FillFromJson(json);
        this.SetCurrentCooldown(json.cooldown);
        this.actionBarSlotsUsed = json.actionBarSlotsUsed;
        this.linkedTalents = json.linkedTalents;
        this.usableMappedId = json.usableMappedId;
    }

    public virtual JsonActiveTalent GetJson()
    {
        var activeTalentJson = new JsonActiveTalent();
        ActiveTalent.FillActiveTalentJson(this, activeTalentJson);
        return activeTalentJson;
    }

    public static void FillActiveTalentJson(ActiveTalent talent, JsonActiveTalent jsonActiveTalent)
    {
        Talent.FillJson(talent, jsonActiveTalent);
        jsonActiveTalent.cooldown = talent.GetCurrentCooldown();
        // A null slot set is written as an empty set.
        jsonActiveTalent.actionBarSlotsUsed = talent.actionBarSlotsUsed == null ? new HashSet<int>() : talent.actionBarSlotsUsed;
        jsonActiveTalent.usableMappedId = talent.usableMappedId;
        jsonActiveTalent.linkedTalents = talent.linkedTalents;
    }

    /// <summary>
    /// Aims from the player's tile toward the targeted tile and turns the talent's flags into
    /// highlight options. As in TargetValid's path check, tolerance of obstacles that allow passing
    /// by follows the ranged-weapon and pass-by flags. CustomIsValidFuncForHighlighting lets
    /// subclasses reject highlighted tiles.
    /// </summary>
    protected void DoTargetingForOnEnemy()
    {
        Player player = GameManager.instance.player;
        List<Tile> pathForTargeting = Tile.GetFromToPath(player.tile, player.targetedTile);
        Tile.FollowTargetingPath(!this.PATH_CAN_NOT_BE_BLOCKED, this.IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY || this.NEEDS_RANGED_EQUIPED,
                                 pathForTargeting, this.CAN_TARGET_SELF, this.GetMinRange(player), this.GetMaxRange(player), this.targetTileNeedsToBeFree,
                                  true , this.targetsEntities, this.NEEDS_RANGED_EQUIPED || this.IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY, !this.NEEDS_RANGED_EQUIPED,
                                 this.targetTileNeedsToViewed, this.CustomIsValidFuncForHighlighting);
    }

    /// <summary>
    /// Accepts every tile by default; override it to narrow the highlight.
    /// </summary>
    protected virtual bool CustomIsValidFuncForHighlighting(Tile sourceTile, Tile targetTile)
    {
        return true;
    }

    public string GetToolTip()
    {
        return this.GetTalentTranslatedDescription();
    }

    public string GetToolTip(object toolTipObject)
    {
        return this.GetToolTip();
    }

    /// <summary>
    /// Paired with ExecuteForAIIfPossible, whose base version logs an error and reports failure
    /// with no delay.
    /// </summary>
    public virtual bool HasAIGuideLines()
    {
        return false;
    }

    public virtual bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        Debug.LogError("Ability not mapped for ai behaviur");
        avoidExecutingForNTicks = 0;
        return false;
    }

    /// <summary>
    /// Appends a cooldown line only when the base cooldown is positive, taking the number of turns
    /// from GetCooldownForPlayer.
    /// </summary>
    public override string GetTalentTranslatedDescription()
    {
        string translatedDescription = base.GetTalentTranslatedDescription();
        if (this.cooldown > 0)
        {
            translatedDescription += "\n\n" + LanguageManager.Instance.GetTextValue(ActiveTalent.I18N_COOLDOWN_PREFIX) + TranslateUtils.TurnsTranslation(this.GetCooldownForPlayer());
        }
        return translatedDescription;
    }

    /// <summary>
    /// A null or empty path counts as obstructed; otherwise any tile with an obstruction or a
    /// closed door fails the check.
    /// </summary>
    public static bool PathHasNoObstruction(List<Tile> path)
    {
        if (path == null || path.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < path.Count; i++)
        {
            if (path[i].HasObstruction() || path[i].HasClosedDoor())
            {
                return false;
            }
        }

        return true;
    }
}
