/*
 * Builds random exploration quests for an entity. GenerateQuest picks a type from
 * mapQuestsAvailable and, for ExploreTile, calls GenerateExploreLocationQuest with fixed reward
 * settings. That method searches rings of world-map tiles for an unobstructed target, rolls an
 * exploration amount, and attaches either one follow-up exploration reward or a few random
 * rewards. A null result means the type has no generator or no tile was found.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestGenerator
{
    private static readonly BaseQuest.QuestType[] mapQuestsAvailable = new BaseQuest.QuestType[]{
        BaseQuest.QuestType.ExploreTile
    };

    private static readonly int MAX_DISTANCE_OF_LOCATION_TO_EXPLORE = 5;
    private static readonly float MIN_LOCATION_EXPLORATION_AMOUNT = 0.45f;
    public QuestGenerator()
    {
    }

    public static BaseQuest GenerateQuest(Entity e)
    {
        // Unity's integer Random.Range excludes its maximum, so the index always lands inside the
        // array.
        BaseQuest.QuestType questType = mapQuestsAvailable[Random.Range(0, mapQuestsAvailable.Length)];
        return GenerateQuest(e, questType);
    }

    public static BaseQuest GenerateQuest(Entity e, BaseQuest.QuestType questType)
    {
        switch (questType)
        {
            case BaseQuest.QuestType.ExploreTile:
                return GenerateExploreLocationQuest(e, 1, 2, 1, 0.35f);
            default:
                break;
        }
        // Reached for any type other than ExploreTile.
        return null;
    }

    public static BaseQuest GenerateExploreLocationQuest(Entity e, int minNumRewards, int maxNumRewards, int rewardLevel, float chanceToAddAnotherExplorationPoint)
    {
        // 1 to 5 inclusive, because the integer overload excludes its maximum.
        int distance = UnityEngine.Random.Range(1, MAX_DISTANCE_OF_LOCATION_TO_EXPLORE + 1);
        WorldMapTile origin = (e.tile as WorldMapTile);
        List<Tile> tileOptions = new List<Tile>();
        // Walks inward from the rolled distance and stops at the first ring with a usable tile, so
        // the target lies on the farthest such ring no farther than the roll.
        for (; distance > 0; --distance)
        {
            List<Tile> list = Tile.GetAroundAtDistance(origin, distance);
            tileOptions.AddRange(list.FindAll(x => { return !x.HasObstruction() && x != e.tile; }));
            if (tileOptions.Count > 0)
            {
                break;
            }
        }
        if (tileOptions.Count == 0)
        {
            return null;
        }

        WorldMapTile locationToExplore = (tileOptions[Random.Range(0, tileOptions.Count)] as WorldMapTile);
        // The float overload includes both ends, so the amount lies between 0.45 and 1.
        float explorationAmountNeeded = Random.Range(MIN_LOCATION_EXPLORATION_AMOUNT, 1);
        ExploreWorldMapTileQuestRequirement requirement = new ExploreWorldMapTileQuestRequirement(locationToExplore, explorationAmountNeeded);
        List<BaseQuestRequirement> requirements = new List<BaseQuestRequirement>();
        requirements.Add(requirement);
        List<BaseQuestReward> rewards = new List<BaseQuestReward>();
        if (Random.value < chanceToAddAnotherExplorationPoint)
        {
            // Halves the chance and raises the level and reward counts: from the defaults 0.35,
            // level 1, 1 and 2 it passes 0.175, 5, 2 and 3, with the counts capped at 5 and 6.
            rewards.Add(((GiveAnotherExploreTileQuest)QuestRewardsRepository.GiveAnotherExploreTileQuest.Instantiate()).SetSpecifics(chanceToAddAnotherExplorationPoint * 0.5f, rewardLevel + 4, Mathf.Min(minNumRewards + 1, 5), Mathf.Min(maxNumRewards + 1, 6)));
        }
        else
        {
            // The maximum is included, as for the distance above: with 1 and 2, one or two rewards.
            int numRewardsToAdd = Random.Range(minNumRewards, maxNumRewards + 1);
            while (numRewardsToAdd-- > 0)
            {
                BaseQuestReward reward = QuestRewardsRepository.GetRandomReward(BaseQuest.QuestType.ExploreTile);
                if (reward is GiveItemQuestReward)
                {
                    ((GiveItemQuestReward)reward).SetItemBaseLevel(rewardLevel);
                }
                rewards.Add(reward);
            }
        }

        return new BaseQuest(BaseQuest.QuestType.ExploreTile, requirements, rewards);
    }
}
