/*
 * Fills a world-map tile with random explorables the first time it is asked. The count comes from
 * the world's normal distribution, and each entry is picked by weight from the repository table
 * for the tile's floor and temperature.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplorationManager
{

    public static void GenerateExplarablesForTile(WorldMapTile wmTile)
    {
        // A tile that already has explorables is left untouched, so repeated calls do not reroll
        // it.
        if (wmTile.explorablesByExplorationAmount == null)
        {
            WorldMetaInfo worldMetaInfo = WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign);

            // The draw is rounded and clamped to 0..6; a result of 0 still calls SetUpExplorables,
            // with empty lists.
            int amountOfExplorables = Mathf.Clamp(Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(worldMetaInfo.worldMapTileAvgExplorables, worldMetaInfo.worldMapTileExplorablesDeviation)), 0, 6);

            ExplorationRepository.ExplorationOptions nonUniqueExplorables = ExplorationRepository.GetNonUniqueExplorables(wmTile.tileFloor.GetFloorConfiguration(), wmTile.tileFloor.GetFloorTemperature());

            List<BaseExplorable> explorables = new List<BaseExplorable>(amountOfExplorables);
            List<float> explorationAmounts = new List<float>(amountOfExplorables);
            while (amountOfExplorables-- > 0)
            {
                // Keys are running totals of weights, so the first key above a uniform roll picks
                // an entry with probability proportional to its weight: with keys 0.05, 0.08 and
                // 0.12, a roll of 0.06 picks the second. Draws are independent, so one entry can
                // be picked twice.
                float nextExplorableToSelect = Random.Range(0f, nonUniqueExplorables.totalExplorationAvailability);
                for (int explorableIndex = 0; explorableIndex < nonUniqueExplorables.explorablesByAvailabilityOrder.Count; explorableIndex++)
                {
                    if (nextExplorableToSelect < nonUniqueExplorables.explorablesByAvailabilityOrder.Keys[explorableIndex])
                    {
                        explorables.Add(nonUniqueExplorables.explorablesByAvailabilityOrder[nonUniqueExplorables.explorablesByAvailabilityOrder.Keys[explorableIndex]]);
                        // Each pick gets its own exploration amount, kept at the same index as its
                        // explorable.
                        explorationAmounts.Add(Random.Range(0.01f, 1f));
                        break;
                    }
                }
            }
            wmTile.SetUpExplorables(explorables, explorationAmounts);
        }
    }
}
