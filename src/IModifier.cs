/// <summary>
/// Base modifier contract that gives its types, its id and its linked status effect.
/// </summary>
public interface IModifier
{
    ModifierType[] GetModifierTypes();
    ModifierId GetModifierId();
    StatusEffect.Id GetStatusEffect();
}
