/*
 * Each tick may spawn one extra NPC, with a chance that grows the further the living NPC count
 * falls below a target of avgEnemyCount × additionalEnemiesAvgCountMod.
 */
using static Dice;

public class HighSpawnRateLevel : BaseEventfullLevelConfiguration {

    /// <variables> ____________________________________________________________________________________________________ </variables> ///

    private float aditionalSpawnRate;
    private float additionalEnemiesAvgCountMod;

    /// <constructors constructors="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </constructors> ///

    public HighSpawnRateLevel() : base(Type.HighSpawnRate) {

    }

    public HighSpawnRateLevel WithSpawnRateConfiguration(float aditionalSpawnRate, float additionalEnemiesAvgCountMod) {
        this.aditionalSpawnRate = aditionalSpawnRate;
        this.additionalEnemiesAvgCountMod = additionalEnemiesAvgCountMod;
        return this;
    }

    /// <logic logic="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </logic> ///

    public override void TickTime(Level level) {
        LevelMetaInfo meta = LevelMetaInfo.GetById(level.levelId);
        // Example: avg 10 with mod 1.5 gives a target of 15; with 6 living NPCs the ratio is 9/15
        // = 0.6, and a rate of 0.05 gives a chance of 1.6 × 0.05 = 0.08. At twice the target the
        // ratio is −1 and the chance is 0.
        float missingEnemyRatio = (meta.avgEnemyCount * additionalEnemiesAvgCountMod - level.CurrentAmountOfLivingNPC()) / (meta.avgEnemyCount * additionalEnemiesAvgCountMod);
        if (UnityEngine.Random.value < ((1f + missingEnemyRatio) * aditionalSpawnRate)) {
            GameManager.instance.levelManager.levelGenerator.SpawnNewNPC(level, meta, false, true);
        }
    }
}
