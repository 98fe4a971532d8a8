/// <summary>
/// Carries magic and physical resistance modifiers as public float fields.
/// </summary>
public class PlayerBuilder {
	public float modMagicResistance;
	public float modPhysResistance;
}
