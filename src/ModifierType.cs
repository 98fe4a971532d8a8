/*
 * Gives every modifier type a name that ToString returns, and keeps two protected static lists
 * shared by all subclasses; the first construction of any subclass creates both lists together, so
 * a subclass constructor body can add to them.
 */
using System.Collections.Generic;

public abstract class ModifierType
{
	private string name;
	protected static List<ModifierType> fixedModifierTypes;
	protected static List<ModifierType> temporalModifierTypes;

	protected ModifierType(string name)
	{
		this.name = name;

		if(fixedModifierTypes == null || temporalModifierTypes == null)
		{
			fixedModifierTypes = new List<ModifierType>();
			temporalModifierTypes = new List<ModifierType>();
		}
	}

	public override string ToString()
	{
		return name;
	}

}
