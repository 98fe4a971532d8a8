/*
 * Registers every layout used for level generation: each static instance adds itself to a shared
 * dictionary under its Id during construction, and GetById and GetTypeOptions read that dictionary
 * back. Regular instances carry recursive-split parameters; CAVE and FORREST are regular types
 * retuned through SetUp with a door chance of 0. Open instances carry a wall chance and its
 * deviation.
 */
using System.Collections.Generic;

public class DungeonGenerationType {

    public enum Id {
        REGULAR, SOMEWHAT_CLOSED, VERY_OPEN, STANDART_OPEN, REG_CUSTOM, EXTREAMLY_CLOSED, VERY_CLOSED, CAVE, FORREST
    }

    protected Id id;
    /// <summary>
    /// Filled only by the constructor, one entry per Id; all nine Ids of the enum get an instance
    /// below.
    /// </summary>
    protected static Dictionary<Id, DungeonGenerationType> dungeonGenTypesById;

    public static readonly DungeonGenerationType REGULAR = new RegularDungeonType(Id.REGULAR);
    public static readonly DungeonGenerationType REGULAR_FOR_CUSTOMIZATION = new RegularDungeonType(Id.REG_CUSTOM);
    public static readonly DungeonGenerationType SOMEWHAT_CLOSED = new OpenDungeonType(Id.SOMEWHAT_CLOSED, 0.28f, 0.04f);
    public static readonly DungeonGenerationType VERY_OPEN = new OpenDungeonType(Id.VERY_OPEN, 0.07f, 0.01f);
    public static readonly DungeonGenerationType STANDART_OPEN = new OpenDungeonType(Id.STANDART_OPEN, 0.12f, 0.02f);
    public static readonly DungeonGenerationType VERY_CLOSED = new OpenDungeonType(Id.VERY_CLOSED, 0.32f, 0.03f);
    public static readonly DungeonGenerationType EXTREAMLY_CLOSED = new OpenDungeonType(Id.EXTREAMLY_CLOSED, 0.50f, 0.04f);
    public static readonly DungeonGenerationType CAVE = new RegularDungeonType(Id.CAVE).SetUp(
          recursiveRoomGenerationDepth: 10,
          doorCreationChanceOnPassageOpening: 0,
          chanceNoSplit: 0.25f,
          minNumInitialSplits: 2,
          roomGenSplitMinRatio: 0.4f,
          roomGenSplitMaxRatio: 0.6f,
          maxRoomWidth: 9,
          maxRoomHeight: 9);
    public static readonly DungeonGenerationType FORREST = new RegularDungeonType(Id.FORREST).SetUp(
          recursiveRoomGenerationDepth: 10,
          doorCreationChanceOnPassageOpening: 0,
          chanceNoSplit: 0.2f,
          minNumInitialSplits: 2,
          roomGenSplitMinRatio: 0.45f,
          roomGenSplitMaxRatio: 0.55f,
          maxRoomWidth: 8,
          maxRoomHeight: 8);

    /// <summary>
    /// Default door chance for every type, overwritten with 0 by SetUp for CAVE and FORREST.
    /// </summary>
    public float doorCreationChanceOnPassageOpening = 0.7f;

    protected DungeonGenerationType(Id id) {
        if (dungeonGenTypesById == null) {
            dungeonGenTypesById = new Dictionary<Id, DungeonGenerationType>();
        }
        this.id = id;
        // A repeated Id makes Add throw ArgumentException while the class is being initialized.
        dungeonGenTypesById.Add(id, this);
    }

    //not ok, but i do not currently care enough about generics
    public static List<Id> GetTypeOptions() {
        // Returns a new list, so callers can change it without touching the registry.
        return new List<Id>(dungeonGenTypesById.Keys);
    }

    public static DungeonGenerationType GetById(Id id) {
        return dungeonGenTypesById[id];
    }

    public Id GetId() {
        return id;
    }        
}
