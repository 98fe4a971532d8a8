/*
 * Each tick, a roll against chanceOfFreezeOnTick may freeze a random share of the level's
 * wall-free tiles and stop the player's continuous action. Unlike the collapse event, there is no
 * warning tick; the freeze lands in the same tick as the roll.
 */
using System.Collections.Generic;
using static Dice;

public class FreezingDungeonDangerLevel : BaseEventfullLevelConfiguration {

    /// <variables> ____________________________________________________________________________________________________ </variables> ///

    private float chanceOfFreezeOnTick;
    private float avgFreezedTilesPercentage;
    private float avgFreezeTilesPercentageVariation;

    /// <constructors constructors="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </constructors> ///

    public FreezingDungeonDangerLevel() : base(Type.FreezingDungeon) {

    }

    public FreezingDungeonDangerLevel WithFreezingConfiguration(float chanceOfFreeze, float avgFreezedTilesPercentage, float avgFreezeTilesPercentageVariation) {
        this.chanceOfFreezeOnTick = chanceOfFreeze;
        this.avgFreezedTilesPercentage = avgFreezedTilesPercentage;
        this.avgFreezeTilesPercentageVariation = avgFreezeTilesPercentageVariation;
        return this;
    }

    /// <logic logic="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </logic> ///

    public override void TickTime(Level level) {
        if (UnityEngine.Random.value < chanceOfFreezeOnTick) {
            int free = level.GetWallFreeTiles().Count;
            // Example: a share of 0.1 ± 0.05 on 200 free tiles freezes between 10 and 30 tiles.
            float collapsingPercentage = UnityEngine.Random.Range((avgFreezedTilesPercentage - avgFreezeTilesPercentageVariation), (avgFreezedTilesPercentage + avgFreezeTilesPercentageVariation));
            int tilesToCollapse = UnityEngine.Mathf.RoundToInt(free * collapsingPercentage);
            List<Tile> tilesCollapsing = level.GetRandomFreeTilesWithoutWalls(tilesToCollapse);
            foreach (Tile tile in tilesCollapsing) {
                // The integer Random.Range excludes 4, so the second argument is 1, 2 or 3. The
                // dice count equals the level's danger level.
                tile.ApplyFreeze(null, UnityEngine.Random.Range(1, 4), Dice.RollSeveral(Dice.d1.X(level.GetCorrespondingLevelMetaInfo().dungeonDangerLevel)), false);
            } 
            GameManager.instance.player.StopContinuesAction();
        }
    }
}
