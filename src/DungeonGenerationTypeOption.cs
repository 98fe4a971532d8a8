/// <summary>
/// Picks a dungeon generation type at random by weight, from parallel arrays of types and chances.
/// Most presets choose one type with certainty, and one splits 80% regular to 20% somewhat closed.
/// The constructor only logs an error when the lengths differ or the chances add up to more than 1,
/// and keeps the arrays regardless. GetDungeonType walks cumulative sums against one uniform draw.
/// </summary>
public class DungeonGenerationTypeOption {
    private readonly DungeonGenerationType[] types;
    /// <summary>
    /// chances[i] is the weight of types[i]; the two arrays are read index by index.
    /// </summary>
    private readonly float[] chances;

    public static readonly DungeonGenerationTypeOption VeryOpenOnly = new DungeonGenerationTypeOption(
        new[] { DungeonGenerationType.VERY_OPEN },
        new[] { 1f });

    public static readonly DungeonGenerationTypeOption RegularOnly = new DungeonGenerationTypeOption(
            new[] { DungeonGenerationType.REGULAR },
            new[] { 1f });

    public static readonly DungeonGenerationTypeOption SomewhatClosedOnly = new DungeonGenerationTypeOption(
            new[] { DungeonGenerationType.SOMEWHAT_CLOSED },
            new[] { 1f });

    public static readonly DungeonGenerationTypeOption Regular80SomewhatClosed20 = new DungeonGenerationTypeOption(
            new[] { DungeonGenerationType.REGULAR, DungeonGenerationType.SOMEWHAT_CLOSED },
            new[] { 0.8f, 0.2f });

    public static readonly DungeonGenerationTypeOption VeryClosedOnly = new DungeonGenerationTypeOption(
            new[] { DungeonGenerationType.VERY_CLOSED },
            new[] { 1f });

    public static readonly DungeonGenerationTypeOption ExtreamlyClosedOnly = new DungeonGenerationTypeOption(
            new[] { DungeonGenerationType.EXTREAMLY_CLOSED },
            new[] { 1f });

    public static readonly DungeonGenerationTypeOption Cave = new DungeonGenerationTypeOption(
            new[] { DungeonGenerationType.CAVE },
            new[] { 1f });

    public static readonly DungeonGenerationTypeOption Forrest = new DungeonGenerationTypeOption(
            new[] { DungeonGenerationType.FORREST },
            new[] { 1f });

    public DungeonGenerationTypeOption(DungeonGenerationType[] types, float[] chances) {
        if (types.Length != chances.Length) {
            UnityEngine.Debug.LogError("Leght " + types.Length + "must match " + chances.Length);
        }
        float sum = 0;
        foreach (float chance in chances) {
            sum += chance;
        }
        if (sum > 1f) {
            UnityEngine.Debug.LogError("Chances " + chances + " must add up 1.0");
        }
        this.types = types;
        this.chances = chances;
    }

    public DungeonGenerationType GetDungeonType() {
        float sum = 0;
        // Random.value lies in 0..1. For Regular80SomewhatClosed20, a draw of 0.5 stops at the
        // running sum 0.8 and gives REGULAR, while 0.9 passes it and reaches 1.0 to give
        // SOMEWHAT_CLOSED.
        float f = UnityEngine.Random.value;
        for (int i = 0; i < types.Length; i++) {
            sum += chances[i];
            if (f <= sum) {
                return types[i];
            }
        }
        // Reached only when the draw exceeds the total, as when the chances sum below 1; the first
        // type is then returned.
        UnityEngine.Debug.LogWarning("Should not happen. Sum chances was: " + sum + " asigning " + types[0]);
        return types[0];
    }
}
