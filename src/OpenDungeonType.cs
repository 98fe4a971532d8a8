/*
 * Open generation type whose wall chance is its base plus a uniform offset within ±deviation, so
 * STANDART_OPEN yields 0.10 to 0.14.
 */
using Random = UnityEngine.Random;

public class OpenDungeonType : DungeonGenerationType {

    private readonly float wallChance;
    private readonly float deviation;

    public OpenDungeonType(Id id, float wallChance, float uniformDeviation) : base(id) {
        this.wallChance = wallChance;
        this.deviation = uniformDeviation;
    }

    public float GetWallChance() {
        return wallChance + Random.Range(-deviation, deviation);
    }
}
