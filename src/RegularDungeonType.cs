/// <summary>
/// Parameters for recursive room generation, with defaults of depth 8, no-split chance 0.25, two
/// forced initial splits, split ratios 0.41 to 0.59 and rooms up to 7 by 7. SetUp overwrites all of
/// them plus the inherited door chance and returns this, so a static field can be configured in one
/// expression.
/// </summary>
public class RegularDungeonType : DungeonGenerationType {

    public int recursiveRoomGenerationDepth = 8;
    public float chanceNoSplit = 0.25f;
    public int minNumInitialSplits = 2;
    public float roomGenSplitMinRatio = 0.41f;
    public float roomGenSplitMaxRatio = 0.59f;
    public int maxRoomWidth = 7;
    public int maxRoomHeight = 7;

    public RegularDungeonType(Id id) : base(id) {
    }

    public RegularDungeonType SetUp(int recursiveRoomGenerationDepth, float doorCreationChanceOnPassageOpening,
        float chanceNoSplit, int minNumInitialSplits, float roomGenSplitMinRatio, float roomGenSplitMaxRatio,
        int maxRoomWidth, int maxRoomHeight) {
        this.recursiveRoomGenerationDepth = recursiveRoomGenerationDepth;
        this.doorCreationChanceOnPassageOpening = doorCreationChanceOnPassageOpening;
        this.chanceNoSplit = chanceNoSplit;
        this.minNumInitialSplits = minNumInitialSplits;
        this.roomGenSplitMinRatio = roomGenSplitMinRatio;
        this.roomGenSplitMaxRatio = roomGenSplitMaxRatio;
        this.maxRoomWidth = maxRoomWidth;
        this.maxRoomHeight = maxRoomHeight;
        return this;
    }
}
