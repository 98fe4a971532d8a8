/*
 * Registers a configuration under any Type passed to it, for events handled by their status-effect
 * flag rather than by per-tick logic. TickTime does nothing, so a level using this type gets no
 * time-driven effects from it.
 */
using static Dice;
using static Level;

public class FlaggedByTypeEventfulLevel : BaseEventfullLevelConfiguration {

    /// <variables> ____________________________________________________________________________________________________ </variables> ///

    private float chanceOfCollapseOnTick;
    private float aditionalSpawnRate;
    private float additionalEnemiesAvgCountMod;

    /// <constructors constructors="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </constructors> ///

    public FlaggedByTypeEventfulLevel(Type type) : base(type) {

    }

    /// <logic logic="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </logic> ///

    public override void TickTime(Level level) {

    }
}
