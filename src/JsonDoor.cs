/// <summary>
/// Plain data holder for a door's type, state, key type, graphics and lock flags.
/// </summary>
public class JsonDoor
{
    public Door.DoorType doorType;
    public Door.DoorState doorState;
    public Key.KeyType keyType;
    public Door.DoorGraphics doorGraphics;
    public bool isSpecial;
    public int baseLevel;
    public bool isIndestructible;
    public bool canNotBeUnlocked;
    public bool mirror;
}
