/*
 * A throne lets a player join the Insectoid faction once the insectoid queen is dead. Interact
 * sorts actors first. An actor already in that faction is told it already rules. A non-insectoid
 * player who hasn't killed the queen gets a message. Only a queen-killing player gets the decision
 * popup, whose confirm runs TryToUsurp. Each failed attempt summons hostile insectoids around the
 * player and increments usurpationTries. That counter raises the odds of the next attempt and is
 * the only state saved in PersistentInfo.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;
using System;

public class InsectoidThrone : TileNearbyInteractable
{
    private static readonly string I18N_USURP_THE_THRONE_TITLE = "interactable.insectoid.throne.title";
    private static readonly string I18N_USURP_THE_THRONE_DESCRIPTION = "interactable.insectoid.throne.description";
    private static readonly string I18N_RECOGNIZED = "interactable.insectoid.throne.recognized";
    private static readonly string I18N_YOU_ARE_NOT_OUR_RULER = "interactable.insectoid.not.our.ruler";
    private static readonly string I18N_ALREADY_RULER = "interactable.insectoid.already.ruler";
    private static readonly string I18N_QUEEN_NOT_DEAD_YET = "interactable.insectoid.throne.queen.not.dead";


    private Entity actor;
    /// <summary>
    /// Counts failed usurpation attempts; it only grows, and each increase raises the success
    /// chance in TryToUsurp.
    /// </summary>
    private int usurpationTries;

    void Start()
    {
    }

    void Update()
    {
    }

    public override bool Interact(Entity e)
    {
        actor = e;

        // CanInteract is called with false, so it shows no failure message of its own here.
        if (CanInteract(actor, false) && (actor is Player) && (!actor.factions.Contains(EntityFaction.Insectoid)))
        {
            if (((actor as Player).killedInsectoidQueen))
            {
                UIDecisionPopup popup = GameManager.instance.uiHandler.uiDecisionPopup;

                string title = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_USURP_THE_THRONE_TITLE);
                string message = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_USURP_THE_THRONE_DESCRIPTION);

                popup.SetUp(title, message, TryToUsurp, Cancel);

                return true;
            }
            else
            {
                actor.uiDynamicWorldTextGroup.GenericInform(I18N_QUEEN_NOT_DEAD_YET);
            }
        }
        else if (actor.factions.Contains(EntityFaction.Insectoid))
        {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_ALREADY_RULER);
        }
        return false;
    }

    public void TryToUsurp()
    {
        // The success chance is 1 - 1/(1 + 0.4 * tries). With tries 0 the threshold is 1.0, and
        // Random.value never exceeds it, so the first attempt always fails. It is about 0.29 after
        // one failure, 0.44 after two and 0.55 after three.
        if (UnityEngine.Random.value > 1.0f / (1.0f + usurpationTries * 0.4f))
        {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.INSECTOID_RULER);

            actor.uiDynamicWorldTextGroup.GenericInform(I18N_RECOGNIZED);
            actor.AddFaction(EntityFaction.Insectoid);

            // When FilterNewVersion returns a talent from the actor's active ones, that talent is
            // unmapped before the repository's royal guard talent is mapped to a free slot.
            Talent callInsectoidRoyalGuardOldTalent = Talent.FilterNewVersion(actor.currentActiveTalents, TalentRepository.CallInsectoidRoyalGuard);
            if (callInsectoidRoyalGuardOldTalent != null)
            {
                GameManager.instance.GetCurrentlyActiveActionBar().UnMap(callInsectoidRoyalGuardOldTalent as ActiveTalent);
            }

            GameManager.instance.GetCurrentlyActiveActionBar().MapToFreeSlot(TalentRepository.CallInsectoidRoyalGuard);
        }
        else
        {
            // Integer Random.Range excludes the maximum: this gives 2 to 4 warriors, and royal
            // guards always number 2.
            int warriorCount = UnityEngine.Random.Range(2, 5);
            int royalGuardCount = UnityEngine.Random.Range(2, 3);
            // These are the tiles within 4 of the actor, shuffled so the summons land in random
            // spots.
            HashSet<Tile> neightbours = Tile.GetAround(actor.tile, 4, false);
            List<Tile> neightboursRandomized = new List<Tile>(neightbours);

            CollectionUtils.Shuffle<Tile>(neightboursRandomized);

            LevelMetaInfo levelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
            foreach(Tile tile in neightboursRandomized)
            {
                if (tile.EntityCanWalkTo())
                {
                    // The +1 makes the level range's upper bound inclusive.
                    int levelOfMonster = UnityEngine.Random.Range(levelMetaInfo.enemiesLvlRange.from, levelMetaInfo.enemiesLvlRange.to + 1);

                    // Post-decrement fills guards first, then warriors, and breaks once both
                    // counts are spent. If walkable tiles run out first, fewer monsters appear.
                    if (royalGuardCount-- > 0)
                    {
                        Entity guard = GameManager.instance.eg.CreateEntity(NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.InsectoidRoyalGuard), 
                                                                            levelOfMonster);

                        tile.AddEntity(guard);
                        // Summoned monsters are given the Enemy faction.
                        guard.SetFactions(EntityFaction.Enemy);

                        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.SUMMON_MONSTER, new Vector3(tile.x, tile.y, 0));
                        guard.uiDynamicWorldTextGroup.GenericInform(I18N_YOU_ARE_NOT_OUR_RULER);
                    }
                    else if (warriorCount-- > 0)
                    {
                        Entity warrior = GameManager.instance.eg.CreateEntity(NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.InsectoidWarrior), 
                                                                              levelOfMonster);

                        tile.AddEntity(warrior);
                        warrior.SetFactions(EntityFaction.Enemy);

                        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.SUMMON_MONSTER, new Vector3(tile.x, tile.y, 0));
                        warrior.uiDynamicWorldTextGroup.GenericInform(I18N_YOU_ARE_NOT_OUR_RULER);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Only failed attempts are counted; success leaves the counter unchanged.
            usurpationTries++;
        }
    }

    public void Cancel()
    {
    }

    #region PersistentInfo

    public override System.Object GetPersistantInformation()
    {
        return new PersistentInfo()
        {
            usurpationTries = usurpationTries,
        };
    }

    public override void SetUpPersistantInformation(System.Object persistentInformation)
    {
        usurpationTries = (persistentInformation as PersistentInfo).usurpationTries;
    }

    public class PersistentInfo
    {
       public int usurpationTries;
    }
    #endregion
}
