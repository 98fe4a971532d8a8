using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives level-ups for every entity. Only the player goes through a UI step; other entities finish
/// at once.
/// </summary>
public class LevelUpManager : MonoBehaviour {
    public UILevelUpHandler uiLevelUpHandler;

    /// <summary>
    /// Has the level up process been fulfilled? And can the player do anything?
    /// </summary>
    private bool levelUpProcessFinished;
    /// <summary>
    /// Base number of talents offered per player level-up; one soul enhancement raises it by one.
    /// </summary>
    private const int NUM_TALENT_DRAW = 3;
    private LvLUpContemplation choosenFocus;

    private bool hasTalentsLeft;

    /// <summary>
    /// The player is offered talents only on levels that are a multiple of this, e.g. 2, 4, 6.
    /// </summary>
    private int levelUpsPerTalentSelection = 2; 

    private void Start() {
        // Starts true so nothing waits on a level-up before the first one happens.
        levelUpProcessFinished = true;
    }

    /// <summary>
    /// Level up. Player can take some options first. Every entity has level up.
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="numToLevel"> can be level up in more than one level</param>
    public void LevelUp(Entity entity, int numToLevel) {
        // The level is raised before the player branch so the UI, the level checks and talent
        // gating all see the new level.
        entity.level += numToLevel;

        Attributes attributesIncrease = entity.entityClass.GetLevelUpAtrributes(numToLevel);
        // Derived values are computed once and reused for both the UI display and the stat update,
        // so the shown numbers match what is applied.
        int hitPointIncrease = Formulas.GetRawHitPointsInc(entity, entity.entityClass.hpDices, numToLevel);
        int manaInc = Formulas.GetManaInc(entity.fixedAttributes, entity.entityClass.manaDices, numToLevel);

        //Only for player we show all the energy
        if (entity is Player) {
            // Opens the UI and leaves levelUpProcessFinished false; the focus is applied later by
            // InformLevelUpFinishedFromUI.
            LevelUpPlayer((Player)entity, attributesIncrease, hitPointIncrease, manaInc);
            if (entity.level == 25) {
                AchievementManager.Instance().CheckKilledABearAtLevel25();
            }
        }
        //the enemies for example, just get the levelup without do any process
        else {
            // Non-player entities have no UI step, so level-up modifiers trigger right away.
            this.levelUpProcessFinished = true;
            DoBeforeFinish(entity);
        }

        // Runs for both branches straight after the UI opens, so stats rise before the player has
        // finished choosing.
        UpdateEntityStats(entity, attributesIncrease, hitPointIncrease, manaInc);
    }

    private void UpdateEntityStats(Entity entity, Attributes attributesIncrease,
        int hitPointIncrease, int manaIncrease) {
        entity.fixedAttributes.Add(attributesIncrease);
        entity._maxHitPoints += hitPointIncrease;
        // A level-up fully restores hit points and mana to the new maxima, which is why max values
        // are raised first.
        entity.hitPoints = entity.maxHitPoints;
        entity.PermanentlyChangeMaxMana(manaIncrease);
        entity.mana = entity.maxMana;
        // Line of sight depends on the updated attributes, so it is recomputed last.
        entity.LoS = Formulas.GetHitLoSRadius(entity);
    }

    public bool LevelUpProcessFinished() {
        return this.levelUpProcessFinished;
    }

    #region player
    //choose temporal. For choose between new attributes elections.
    public void SetChoosenFocus(LvLUpContemplation choosenFocus) {
        this.choosenFocus = choosenFocus;
    }

    public List<Talent> DrawTalents(Player player) {
        List<Talent> playerTalents = player.GetEntityTalents();
        int numToDraw = NUM_TALENT_DRAW;
        // With the soul enhancement active, 3 becomes 4 talents drawn.
        if(GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.IncreasedLevelUpTanlentDraw)){
            numToDraw++;
        }
        // The player's current talents are passed in, presumably so the draw can account for what
        // is already known; the result may be empty.
        List<Talent> choosenTalens = player.entityClass.GetRandomTalents(numToDraw, playerTalents, player);

        return choosenTalens;
    }

    /// <summary>
    /// Process for player
    /// </summary>
    /// <param name="player"></param>
    /// <param name="attributesIncrease"></param>
    /// <param name="hitPointIncrease"></param>
    /// <param name="manaIncrease"></param>

    private void LevelUpPlayer(Player player, Attributes attributesIncrease, int hitPointIncrease, int manaIncrease) {
        // Stays false until the UI calls InformLevelUpFinishedFromUI.
        this.levelUpProcessFinished = false;

        //Level Up is separated in two parts, one mandatory and another optional

        //draw of talents
        List<Talent> choosenTalents = DrawTalents(player);

        //Focuses options based on type
        List<LvLUpContemplation> choosenOptions = LevelUpFocusOptionRepository.GetOptionsFor(player, 4);
        // Attribute, hit point and mana increases are only displayed here; UpdateEntityStats
        // applies them.
        this.uiLevelUpHandler.InitLevelUpProcess(attributesIncrease, player.level, hitPointIncrease, manaIncrease, choosenOptions);

        // Kept so the UI can ask HasTalentsLeft; an empty draw skips talent selection even on a
        // selection level.
        hasTalentsLeft = choosenTalents.Count > 0;
        if (hasTalentsLeft && IsTalentSelectionLevel()) {
            this.uiLevelUpHandler.EnableTalentSelection(choosenTalents, TalentSectionFinish);
        }

        // The checks are exact matches, so skipping past a level with a multi-level LevelUp never
        // shows that achievement.
        if (player.level == 5) {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.LEVEL_5);
        } else if (player.level == 10) {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.LEVEL_10);
        } else if (player.level == 20) {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.LEVEL_25);
        } else if (player.level == 40) {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.LEVEL_50);
        } else if (player.level == 50) {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.LEVEL_100);
        }
    }

    public bool HasTalentsLeft() {
        return hasTalentsLeft;
    }

    public bool IsTalentSelectionLevel() {
        Player player = GameManager.instance.player;
        // Example: at level 7 with divisor 2 this is false, so only the Human Spirit check below
        // can allow a selection.
        bool isLevel = player.level % levelUpsPerTalentSelection == 0;
        //For the Human Spirit
        if (!isLevel && player.HasAbility(TalentRepository.HumanSpirit)) {
            // Only checked when the regular rule fails, so Human Spirit can add selection levels
            // but never removes any.
            isLevel = player.level % TalentRepository.HumanSpirit.GetModLevelWhenTriggered() == 0;
        }
        return isLevel;
    }

    /// <summary>
    /// We update the choosen Talents by player.
    /// This method is sent as a call to the UI.
    /// </summary>
    /// <param name="talentSelected"></param>
    public void TalentSectionFinish(Talent talentSelected) {
        // Called back by the UI, so it always acts on the game's player rather than on a
        // parameter.
        Player player = GameManager.instance.player;
        if(talentSelected is PassiveTalent){
            // If an older version of the chosen talent is known, its effects are removed before
            // the new one applies, so the bonuses do not stack.
            Talent talentToMod = Talent.FilterNewVersion(player.currentPasiveTalents, talentSelected);
            if (talentToMod != null) {
                (talentToMod as PassiveTalent).UnApplyFrom(player);
            }
            
            ((PassiveTalent)talentSelected).ApplyTo(player);
        }else{
            Talent talentToMod = Talent.FilterNewVersion(player.currentActiveTalents, talentSelected);
            if(talentToMod != null){
                // The replaced active talent is unmapped first so it frees its action bar slot for
                // the new one.
                GameManager.instance.GetCurrentlyActiveActionBar().UnMap(talentToMod as ActiveTalent, false);
            }
            GameManager.instance.GetCurrentlyActiveActionBar().MapToFreeSlot(talentSelected as ActiveTalent);
        }
    }

    #endregion player

    #region Talent

    #endregion

    #region Modifier by the choosen focus

    public void InformLevelUpFinishedFromUI() {
        // Level-up modifiers trigger before the focus is applied.
        DoBeforeFinish(GameManager.instance.player);
        this.levelUpProcessFinished = true;
        // choosenFocus must have been set through SetChoosenFocus before the UI reports the end of
        // the process.
        this.choosenFocus.ApplyTo(GameManager.instance.player);
        GameManager.instance.player.UpdateRendersAndUI();
    }

    #endregion

    #region For all entities
    private void DoBeforeFinish(Entity e) {
        //Every Fixed Modifier For Levelup
        HashSet<IModifier> modifiers = e.GetFixedModifiers(FixedModifierType.ChanceOfLearningSpellOnLevelUp);
        // Each modifier returned for this type is cast to ITriggerOnLevelUp, so any that does not
        // implement it throws here.
        foreach (ITriggerOnLevelUp mod in modifiers) {
            mod.Trigger(e);
        }
    }
    #endregion
}
