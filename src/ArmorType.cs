/*
 * Extends an item type with a coverage fraction that must not exceed 1; the shorter constructor
 * passes canBeGenerated true, which registers the type in the generable list.
 */
using System;

public class ArmorType : ItemType
{
	public float maxCoverage;

	public ArmorType(Id id, string name, string resourceLocation, float maxCoverage, BodyPart[][] bodyPartsUsed)
		: this(id, name, resourceLocation, maxCoverage, bodyPartsUsed, true)
	{
	}

	public ArmorType(Id id, string name, string resourceLocation, float maxCoverage, BodyPart[][] bodyPartsUsed, bool canBeGenerated)
		: base(id, name, resourceLocation, bodyPartsUsed, canBeGenerated)
	{
		// Exactly 1 (100%) is accepted and negative values are not checked.
		if (maxCoverage > 1f)
		{
			throw new InvalidOperationException("maxCoverage must be less than 1 (100%)");
		}
		this.maxCoverage = maxCoverage;
	}
}
