/*
 * Maps modifier ids to actions run on an entity after a tick, in one static dictionary shared by
 * all callers. Registration keeps only the first action for an id and ignores later ones, and
 * calling an id with no registered action does nothing.
 */
using System;
using System.Collections.Generic;

public class ModifierUniqueIds
{
	private static Dictionary<ModifierId, Action<Entity>> afterTickFXbyId;

	public ModifierUniqueIds()
	{

	}
	
	public static void AddAfterTickFXbyId(ModifierId modifierId, Action<Entity> afterTickFXFunction)
	{
		if(afterTickFXbyId==null)
		{
			// Created on first registration, with BaseModifier.ModifierIdEnumComparer deciding key
			// equality.
			afterTickFXbyId = new Dictionary<ModifierId, Action<Entity>>(new BaseModifier.ModifierIdEnumComparer());
		}
		if (!afterTickFXbyId.ContainsKey(modifierId))
		{
			afterTickFXbyId.Add(modifierId, afterTickFXFunction);
		}
	}

	public static void CallAfterTickFunction(ModifierId modifierId, Entity entity)
	{
		if(afterTickFXbyId!=null && afterTickFXbyId.ContainsKey(modifierId))
		{
			afterTickFXbyId[modifierId](entity);
		}
	}
}
