/*
 * Defines a fixed set of dungeon placement locations: ANYWHERE plus four edges. Each edge is tied
 * to a room border and to a rule that picks which of two rooms lies further in its direction.
 * Every constructed location registers itself in a static id table, so ids must be unique for
 * GetLocationsById to resolve them. Edges also map to their opposite through GetMirrorIfPosible.
 */
using System;
using System.Collections.Generic;

public class DungeonLocation {
    public static DungeonLocation ANYWHERE = new DungeonLocation(0);
    public static DungeonLocation NORTH_EDGE = new DungeonLocation(1).SetRoomBorderEquivalence(DungeonRoom.Border.Top, GetNearestToTheNorth);
    public static DungeonLocation EAST_EDGE = new DungeonLocation(2).SetRoomBorderEquivalence(DungeonRoom.Border.Right, GetNearestToTheEast);
    public static DungeonLocation SOUTH_EDGE = new DungeonLocation(3).SetRoomBorderEquivalence(DungeonRoom.Border.Bottom, GetNearestToTheSouth);
    public static DungeonLocation WEST_EDGE = new DungeonLocation(4).SetRoomBorderEquivalence(DungeonRoom.Border.Left, GetNearestToTheWest);

    public static readonly DungeonLocation[] ALL_EDGES = { EAST_EDGE, WEST_EDGE, NORTH_EDGE, SOUTH_EDGE };


    int id;
    bool hasBorderEquivalence;
    DungeonRoom.Border borderEquivalence;
    private Func<DungeonRoom, DungeonRoom, DungeonRoom> getNearestBetween;


    public DungeonLocation(int id) {
        this.id = id;
        this.hasBorderEquivalence = false;


        // The table has no initializer, and the static instances above are built during type
        // initialization, so it is created here on first use. A repeated id makes Dictionary.Add
        // throw.
        if (locationsById == null) {
            locationsById = new Dictionary<int, DungeonLocation>();
        }
        locationsById.Add(id, this);
    }

    static Dictionary<int, DungeonLocation> locationsById;
    public static DungeonLocation GetLocationsById(int id) {
        // An unregistered id throws KeyNotFoundException.
        return locationsById[id];
    }

    /// <summary>
    /// Returns this so the call can be chained onto the constructor in the static field
    /// initializers.
    /// </summary>
    public DungeonLocation SetRoomBorderEquivalence(DungeonRoom.Border borderEquivalence, Func<DungeonRoom, DungeonRoom, DungeonRoom> getNearestBetween) {
        hasBorderEquivalence = true;
        this.borderEquivalence = borderEquivalence;
        this.getNearestBetween = getNearestBetween;
        return this;
    }

    public int GetId() {
        return id;
    }

    public DungeonRoom.Border GetRoomBorderEquivalence() {
        // Only the four edges call SetRoomBorderEquivalence, so ANYWHERE always reaches the
        // exception.
        if (!hasBorderEquivalence) {
            throw new System.AccessViolationException("There is no border equivalence for policy with id: " + id);
        } else {
            return this.borderEquivalence;
        }
    }


    public DungeonRoom GetNearestRoom(DungeonRoom roomA, DungeonRoom roomB) {
        return this.getNearestBetween(roomA, roomB);
    }

    /// <summary>
    /// A smaller y counts as north: with A at y 3 and B at y 7 this returns A, and on a tie it
    /// returns B. The other three helpers follow the same pattern with their own axis and
    /// direction.
    /// </summary>
    public static DungeonRoom GetNearestToTheNorth(DungeonRoom roomA, DungeonRoom roomB) {
        if (roomA.GetCenterTile().y < roomB.GetCenterTile().y) {
            return roomA;
        }
        return roomB;

    }

    public static DungeonRoom GetNearestToTheSouth(DungeonRoom roomA, DungeonRoom roomB) {
        if (roomA.GetCenterTile().y > roomB.GetCenterTile().y) {
            return roomA;
        }
        return roomB;
    }

    public static DungeonRoom GetNearestToTheEast(DungeonRoom roomA, DungeonRoom roomB) {
        if (roomA.GetCenterTile().x > roomB.GetCenterTile().x) {
            return roomA;
        }
        return roomB;
    }

    public static DungeonRoom GetNearestToTheWest(DungeonRoom roomA, DungeonRoom roomB) {
        if (roomA.GetCenterTile().x < roomB.GetCenterTile().x) {
            return roomA;
        }
        return roomB;
    }

    /// <summary>
    /// ANYWHERE has no mirror and maps to itself.
    /// </summary>
    public DungeonLocation GetMirrorIfPosible() {
        if (this == DungeonLocation.NORTH_EDGE) return DungeonLocation.SOUTH_EDGE;
        if (this == DungeonLocation.SOUTH_EDGE) return DungeonLocation.NORTH_EDGE;
        if (this == DungeonLocation.EAST_EDGE) return DungeonLocation.WEST_EDGE;
        if (this == DungeonLocation.WEST_EDGE) return DungeonLocation.EAST_EDGE;

        return DungeonLocation.ANYWHERE;
    }




}
