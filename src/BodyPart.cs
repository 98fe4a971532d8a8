/*
 * Defines a fixed set of equipment slots as singleton instances, each with an Id, a resource
 * folder name and an optional linked slot. Each private constructor call registers its instance in
 * a static Id-keyed registry. ById and GetAllParts read that registry, and links are stored as Ids
 * and resolved through it when asked for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BodyPart {

	public enum Id{RightHand,LeftHand,Tool,Head,None,Hands,Wrist,Shoulders,Legs,Feet,Waist, Body, Ammo, LeftHandOffset, RightHandOffSet,
	Finger1,Finger2,Finger3,Finger4,Finger5,Finger6,Finger7,Finger8,Finger9,Finger10};

	/// <summary>
	/// The two hands name each other as linked, as do the two offset slots below.
	/// CurrentlyEquiped.UnEquip uses the link to clear the second slot of an item stored in both.
	/// </summary>
	public static readonly BodyPart RightHand = new BodyPart(Id.RightHand, "RightHand", Id.LeftHand);

	public static readonly BodyPart LeftHand = new BodyPart(Id.LeftHand, "LeftHand", Id.RightHand);

	public static readonly BodyPart Tool = new BodyPart(Id.Tool, "Tool");

	public static readonly BodyPart Head = new BodyPart(Id.Head, "Head");

	public static readonly BodyPart None = new BodyPart(Id.None,"None");

	public static readonly BodyPart Hands = new BodyPart(Id.Hands, "Hands");

	public static readonly BodyPart Wrists = new BodyPart(Id.Wrist, "Wrist");

	public static readonly BodyPart Shoulders = new BodyPart(Id.Shoulders, "Shoulders");

	public static readonly BodyPart Legs = new BodyPart(Id.Legs, "Legs");

	public static readonly BodyPart Feet = new BodyPart(Id.Feet, "Feet");

	public static readonly BodyPart Waist = new BodyPart(Id.Waist, "Waist");

	public static readonly BodyPart Body = new BodyPart(Id.Body, "Body");

	public static readonly BodyPart Ammo = new BodyPart(Id.Ammo, "Ammo");

	public static readonly BodyPart LeftHandOffset = new BodyPart(Id.LeftHandOffset, "LeftHandOffset", Id.RightHandOffSet);

	public static readonly BodyPart RightHandOffSet = new BodyPart(Id.RightHandOffSet, "RightHandOffSet", Id.LeftHandOffset);

	/// <summary>
	/// All ten fingers share the folder "Finger", so ToString gives "Finger Slot" for each and only
	/// id tells them apart.
	/// </summary>
	public static readonly BodyPart Finger1 = new BodyPart(Id.Finger1, "Finger");
	public static readonly BodyPart Finger2 = new BodyPart(Id.Finger2, "Finger");
	public static readonly BodyPart Finger3 = new BodyPart(Id.Finger3, "Finger");
	public static readonly BodyPart Finger4 = new BodyPart(Id.Finger4, "Finger");
	public static readonly BodyPart Finger5 = new BodyPart(Id.Finger5, "Finger");
	public static readonly BodyPart Finger6 = new BodyPart(Id.Finger6, "Finger");
	public static readonly BodyPart Finger7 = new BodyPart(Id.Finger7, "Finger");
	public static readonly BodyPart Finger8 = new BodyPart(Id.Finger8, "Finger");
	public static readonly BodyPart Finger9 = new BodyPart(Id.Finger9, "Finger");
	public static readonly BodyPart Finger10 = new BodyPart(Id.Finger10, "Finger");


	public readonly string bodyPartResourceFolder;

	public readonly Id id;

	private readonly Id linkedBodyPartId;

	/// <summary>
	/// Created by the first constructor call. Static fields run in declaration order, so an
	/// initializer here would run after the slots above had registered and would replace their
	/// entries.
	/// </summary>
	private static Dictionary<Id, BodyPart> slotTypesbyId;

	public struct BodyPartsByItemTypeEnumComparer : IEqualityComparer<Id>
	{
		public bool Equals(Id x, Id y)
		{
			return x == y;
		}

		public int GetHashCode(Id obj)
		{
			return (int)obj;
		}
	}

	/// <summary>
	/// Registering an Id that is already present throws ArgumentException from Dictionary.Add, so
	/// each Id may have only one instance.
	/// </summary>
	private BodyPart(Id id, string bodyPartResourceFolder, Id linkedBodyPartId)
	{
		this.linkedBodyPartId = linkedBodyPartId;
		this.bodyPartResourceFolder = bodyPartResourceFolder;
		this.id = id;

		if (slotTypesbyId == null){
			slotTypesbyId = new Dictionary<Id, BodyPart>(new BodyPartsByItemTypeEnumComparer());
		}
		slotTypesbyId.Add(this.id, this);
	}

	/// <summary>
	/// Every declared enum value has an instance above, so any of them resolves. An integer cast
	/// outside the enum throws KeyNotFoundException.
	/// </summary>
	public static BodyPart ById(Id id)
	{
		return slotTypesbyId[id];
	}

	private BodyPart(Id id, string bodyPartResourceFolder) : this(id, bodyPartResourceFolder, Id.None){}

    public override string ToString()
    {
        return bodyPartResourceFolder + " Slot";
    }

	public bool HasLinkedBodyPart()
	{
		return !linkedBodyPartId.Equals(Id.None);
	}

	public BodyPart GetLinkedBodyPart()
	{
		return ById(linkedBodyPartId);
	}

	/// <summary>
	/// Returns a new set on each call. BodyPart does not override Equals, so membership is by
	/// reference.
	/// </summary>
	public static HashSet<BodyPart> GetAllParts()
	{
		HashSet<BodyPart> toReturn = new HashSet<BodyPart>();
		toReturn.UnionWith(slotTypesbyId.Values);
		return toReturn;
	}

}
