/// <summary>
/// Holds one challenge variation: its ChallengeModifierType, an integer increase amount, a name and
/// a description. All are set once by the constructor, since every setter is private.
/// </summary>
public class LevelChallengeModifier {
    public ChallengeModifierType type { get; private set; }
    public int increaseModifier { get; private set; }
    public string name { get; private set; }
    public string description { get; private set; }

    public LevelChallengeModifier(ChallengeModifierType type, int increaseModifier, string name, string description)
    {
        this.type = type;
        this.increaseModifier = increaseModifier;
        this.name = name;
        this.description = description;
    }
}
