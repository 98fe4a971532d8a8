/// <summary>
/// Declares an empty class with no fields or methods, holding no state.
/// </summary>
public class BaseHitPointManager {
}
