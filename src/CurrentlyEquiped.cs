/*
 * Tracks which item an entity holds in each BodyPart slot and answers combat, armor, weight and UI
 * queries from that map. Equip picks the first slot group of the item's type whose slots are all
 * free, and stores the same item under every slot in that group. UnEquip by slot also clears the
 * linked slot when it holds the same unique id. The two offset slots keep a spare weapon set that
 * ChangeWeaponSet swaps with the hands; items there get no OnEquip or OnUnEquip and add nothing to
 * armor, coverage or weight. SetOwner registers for game ticks, which keep the player's mana bar
 * in step with whether a staff is held, and while the owner has the Disarmed modifier the weapon
 * getters report nothing or null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CurrentlyEquiped: IJsonSerializable<JsonCurrentlyEquiped>, ICallOnGameTick {
    /// <summary>
    /// A two-slot item appears under each of its slots as one instance. Keys are the BodyPart
    /// singletons and compare by reference.
    /// </summary>
    [SerializeField]
    public Dictionary<BodyPart, Item> currentlyEquiped;
    [SerializeField]
    protected Entity owner;

    private bool avoidSpecialUIManaChecks = false;
	/// <summary>
	/// Stands in for an empty hand: the main hand, off hand and GetItem lookups return it instead
	/// of null, and it is listed as the bare-hand melee weapon.
	/// </summary>
	[SerializeField]
	public Nothing nothing = ItemRepository.Nothing;

	public CurrentlyEquiped()
	{
		currentlyEquiped = new Dictionary<BodyPart, Item>();
	}

	/// <summary>
	/// These constructors equip before SetOwner can run, so owner is still null and Equip skips
	/// OnEquip for these items.
	/// </summary>
	public CurrentlyEquiped(Weapon atackingItem) : this(){
		Equip(atackingItem);
	}

	public CurrentlyEquiped(Shield shield, Weapon atackingItem) : this()
	{
		Equip(atackingItem);

		if (shield != null){
			Equip(shield);
		}
	}

	public CurrentlyEquiped(Weapon w1, Weapon w2) : this()
	{
		Equip(w1);
		Equip(w2);
	}

    /// <summary>
    /// SetOwner registers this with the game tick. Once owner is null, the instance unregisters
    /// itself instead of updating the UI.
    /// </summary>
    public void CallOnTick()
    {
        if (owner != null)
        {
            CheckSpecialUIAdjustments();
        }
        else {
            GameManager.instance.RemoveCallOnTick(this);
        }
    }

    /// <summary>
    /// GetStaffAttackingItem returns null while the owner is disarmed, so a disarmed player's mana
    /// bar is hidden. AvoidSpecialUIManaChecks stops both showing and hiding until
    /// AcceptSpecialUIManaChecks is called.
    /// </summary>
    public void CheckSpecialUIAdjustments()
    {
        if (owner != null)
        {
            if (owner is Player && !avoidSpecialUIManaChecks)
            {
                if (HasStaffEquiped())
                {
                    (owner as Player).ShowManaBar();
                }
                else
                {
                    (owner as Player).HideManaBar();
                }
            }
        }
    }

    public void AvoidSpecialUIManaChecks()
    {
        avoidSpecialUIManaChecks = true;
    }

    public void AcceptSpecialUIManaChecks()
    {
        avoidSpecialUIManaChecks = false;
    }

    public bool HasRangedWeaponsEquiped(){
		return GetRangedWeapon () != null;
	}
	
	/// <summary>
	/// Only the first entry is checked. GetMeleeAttackingItems puts nothing first when the owner is
	/// disarmed or the right hand is empty, so both cases give false.
	/// </summary>
	public bool HasMeleeWeaponOtherThanHandsEquiped(){
        List<Weapon> meleeWeapons = GetMeleeAttackingItems();
        return (meleeWeapons.Count > 0 &&  meleeWeapons[0] != nothing);
    }

    /// <summary>
    /// An empty right hand gives nothing, but a right-hand item that is not a Weapon gives null
    /// through the as cast.
    /// </summary>
    public Weapon GetEquipedMainHandWeapon()
    {
        if (currentlyEquiped.ContainsKey(BodyPart.RightHand))
        {
            return currentlyEquiped[BodyPart.RightHand] as Weapon;
        }
        return nothing;
    }

    public Item GetOffHand()
    {
        if (currentlyEquiped.ContainsKey(BodyPart.LeftHand))
        {
            return currentlyEquiped[BodyPart.LeftHand];
        }
        return nothing;
    }

    public bool HasStaffEquiped()
    {
        return (GetStaffAttackingItem() != null);
    }

    public CurrentlyEquiped SetOwner(Entity owner)
    {
        this.owner = owner;
        GameManager.instance.AddCallOnTick(this);
        return this;
    }

    /// <summary>
    /// Looks only at the right hand. An empty hand, anything but a RangedWeapon or Staff there, or
    /// a disarmed owner yields null.
    /// </summary>
    public virtual IHasRange GetIHasRange(){
        if (owner != null && owner.HasTemporalModifier(TemporalModifierType.Disarmed, ModifierId.Disarmed))
        {
            return null;
        }

        IHasRange rangedWeapon = null;
		Item item;
		currentlyEquiped.TryGetValue (BodyPart.RightHand, out item);
		if (item != null) {
			if (item is RangedWeapon || item is Staff){
				rangedWeapon = item as IHasRange;
			}
		}
		return rangedWeapon;
	}

	public virtual RangedWeapon GetRangedWeapon(){
        if (owner != null && owner.HasTemporalModifier(TemporalModifierType.Disarmed, ModifierId.Disarmed))
        {
            return null;
        }

        RangedWeapon rangedWeapon = null;
		Item item;
		currentlyEquiped.TryGetValue (BodyPart.RightHand, out item);
		if (item != null && item is RangedWeapon) {
			rangedWeapon = item as RangedWeapon;
		}
		return rangedWeapon;
	}

	public virtual Staff GetStaffAttackingItem(){
        if (owner != null && owner.HasTemporalModifier(TemporalModifierType.Disarmed, ModifierId.Disarmed))
        {
            return null;
        }

        Staff atackingItem = null;		
		Item item;
		currentlyEquiped.TryGetValue (BodyPart.RightHand, out item);
		if (item != null && item is Staff) {
			atackingItem = item as Staff;
		}
		return atackingItem;
	}
	
	public bool IsOneHandedWeapon(){
		Item item;
		currentlyEquiped.TryGetValue (BodyPart.RightHand, out item);
		if (item != null && item is OneHandedWeapon) {
			return true;
		}
		return false;
	}

	public Ammo GetAmmo(){
		Item item;
		currentlyEquiped.TryGetValue (BodyPart.Ammo, out item);
		if (item == null) {
			return null;
		}
		return item as Ammo;
	}

	public void DestroyAmmo(){
		UnEquip(BodyPart.Ammo);
	}
	
	/// <summary>
	/// For example, a bow with 0 arrows returns false, and so do arrows whose weapon type differs
	/// from the bow's. Having no ranged weapon also returns false, including while disarmed.
	/// </summary>
	public bool HasEnoughAmmo(){
		Ammo ammo = GetAmmo();
		RangedWeapon rangedWeapon = GetRangedWeapon();
		if (ammo == null || ammo.GetAmmoAmount() <= 0 || rangedWeapon == null || ammo.GetWeaponTypeItsUsed() != rangedWeapon.GetWeaponType()) {
			return false;
		}
		return true;
	}

    public bool IsDisarmed()
    {
        if (owner == null || !owner.HasTemporalModifier(TemporalModifierType.Disarmed, ModifierId.Disarmed))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// In the right hand, a one- or two-handed weapon is added and an empty hand adds nothing; in
    /// the left hand, only a one-handed weapon is added. For example, a sword right and a dagger
    /// left give [sword, dagger], and an empty right hand with a non-weapon left gives [nothing].
    /// </summary>
    public virtual List<Weapon> GetMeleeAttackingItems(){
		List<Weapon> toReturn = new List<Weapon>();

        if (owner != null && owner.HasTemporalModifier(TemporalModifierType.Disarmed, ModifierId.Disarmed))
        {
            toReturn.Add(nothing);
            return toReturn;
        }

		Item rightItem;
		Item leftItem;
		currentlyEquiped.TryGetValue (BodyPart.RightHand, out rightItem);
		currentlyEquiped.TryGetValue (BodyPart.LeftHand, out leftItem);

		if (rightItem != null) {
			if (rightItem is OneHandedWeapon || rightItem is TwoHandedWeapon){
				toReturn.Add(rightItem as Weapon);
			}
		}
		else{
			toReturn.Add(nothing);
		}
		
		if (leftItem != null) {
			if (leftItem is OneHandedWeapon){
				toReturn.Add(leftItem as Weapon);
			}
		}
		return toReturn;
	}
	
	public virtual Shield GetBlockingItem(){
        Item item = GetItem(BodyPart.LeftHand);
		return item as Shield;
	}
	
	/// <summary>
	/// The offset slots are skipped, so the spare weapon set adds nothing. An Armor stored under
	/// several slots is added once per slot.
	/// </summary>
	public float GetCoverage(){
		float total = 0;
		foreach (BodyPart part in currentlyEquiped.Keys){
			if (part.id != BodyPart.Id.LeftHandOffset && part.id != BodyPart.Id.RightHandOffSet){
				Item item = currentlyEquiped[part];
				if (item is Armor){
					total += (item as Armor).GetCoverage(owner);
				}
			}
		}
		return total;
	}

	public int GetArmorPoints(){
		int armorPoints = 0;
        foreach (BodyPart part in currentlyEquiped.Keys){
            if (!part.Equals(BodyPart.LeftHandOffset) && !part.Equals(BodyPart.RightHandOffSet) && currentlyEquiped[part] is Armor)
            {
                armorPoints += (currentlyEquiped[part] as Armor).GetArmorPoints(owner);
			}
		}
		return armorPoints;
	}

	public virtual Tool GetTool(){
        Item item = GetItem(BodyPart.Tool);
		return item as Tool;
	}

	public CurrentlyEquiped AndEquip(Armor armor)
	{
		Equip(armor);
		return this;
	}

	/// <summary>
	/// Returns null and changes nothing if the slot is empty. The linked slot is cleared only when
	/// its item has the same unique id, so one weapon held in both hands leaves both, while
	/// separate items in each hand stay. OnUnEquip runs for every slot except the two offset ones.
	/// </summary>
	public Item UnEquip(BodyPart bodyPart){
		Item itemUnEquiped = null;
		if (currentlyEquiped.ContainsKey(bodyPart)){
			itemUnEquiped = currentlyEquiped[bodyPart];
			currentlyEquiped.Remove(bodyPart);
			if (bodyPart.HasLinkedBodyPart()){
				BodyPart linkedBodyPart = bodyPart.GetLinkedBodyPart();
				if (currentlyEquiped.ContainsKey(linkedBodyPart)){
					Item item = currentlyEquiped[linkedBodyPart];
					if (item.GetUniqueId().Equals(itemUnEquiped.GetUniqueId())){
						currentlyEquiped.Remove(linkedBodyPart);
					}
				}
			}
            if (!bodyPart.id.Equals(BodyPart.Id.LeftHandOffset) && !bodyPart.id.Equals(BodyPart.Id.RightHandOffSet)) {
                itemUnEquiped.OnUnEquip(owner);
            }
		}
		return itemUnEquiped;
	}

	/// <summary>
	/// If several slots hold the id, the last one met is kept. UnEquip(Item) then finds its slot
	/// from the item type.
	/// </summary>
	public Item UnEquip(int uniqueItemId){
		Item itemUnEquiped = null;
		foreach (Item item in currentlyEquiped.Values){
			if (item.GetUniqueId().Equals(uniqueItemId)){
				itemUnEquiped = item;
			}
		}
		if (itemUnEquiped != null){
			itemUnEquiped = UnEquip(itemUnEquiped);
		}
		return itemUnEquiped;
	}

	/// <summary>
	/// Checks only the first slot of each group the item type allows. It removes through that slot,
	/// so UnEquip(BodyPart) also clears a linked slot holding the same item, and it returns null if
	/// the item is in none of those first slots.
	/// </summary>
	public Item UnEquip(Item item){
		BodyPart[][] bodyPartsWhereToEquip = item.itemType.GetBodyPartsUsed ();
		
		foreach (BodyPart[] toBeUsed in bodyPartsWhereToEquip) {
			Item equiped = GetEquiped(toBeUsed[0]);
			if (equiped != null && equiped.GetUniqueId().Equals(item.GetUniqueId())){
				Item equipedItem = UnEquip(toBeUsed[0]);
				return equipedItem;
			}			
		}
		return null;
	}
	
	/// <summary>
	/// A weapon whose first slot group has more than one slot is halved per entry. For example, a
	/// weapon of weight 6 stored under both hands counts 3 + 3 = 6.
	/// </summary>
	public float GetEquipmentWeight(){
		float sumOfWeight = 0f;
		foreach (BodyPart part in currentlyEquiped.Keys){
			if (!part.id.Equals(BodyPart.Id.LeftHandOffset) && !part.id.Equals(BodyPart.Id.RightHandOffSet)){
				Item item = currentlyEquiped[part];
				if (item != null){
					if (item is Weapon && (item as Weapon).itemType.GetBodyPartsUsed()[0].Length > 1){
						sumOfWeight += item.GetWeight() / 2;
					}
					else{
						sumOfWeight += item.GetWeight();
					}
				}
				else{
					Debug.LogWarning("why is Item null?");
				}
				
			}
		}
		return sumOfWeight;
	}

	/// <summary>
	/// Skips Nothing and EntityAtack-type items. An item stored under two slots is listed twice.
	/// </summary>
	public List<Item> GetEquipedGear(){
		List<Item> allItemsEquiped = new List<Item> ();
		foreach (BodyPart part in currentlyEquiped.Keys){
			Item item = currentlyEquiped[part];
            if (!(item is Nothing) && !item.itemType.Equals(ItemType.EntityAtack)){
                allItemsEquiped.Add(item);
			}
		}
		return allItemsEquiped;
	}

	public Item GetEquiped(BodyPart bodyPart){
		if (currentlyEquiped.ContainsKey(bodyPart)) {
			return currentlyEquiped[bodyPart];
		}
		return null;
	}

	/// <summary>
	/// Uses owner.bodyHandler for each removed item, so owner must be set whenever a listed slot is
	/// occupied.
	/// </summary>
	public List<Item> UnEquipItemsAndRetrieveThem(BodyPart[] specificBodyParts){
		List<Item> alteredItemList = new List<Item> ();
		foreach (BodyPart bodyPart in specificBodyParts) {
			Item removedItem = UnEquip(bodyPart);
			if (removedItem != null){
				alteredItemList.Add(removedItem);
				owner.bodyHandler.UnRender(bodyPart);
			}
		}
		return alteredItemList;
	}

	/// <summary>
	/// Clears slots only when no free slot group exists; otherwise it returns an empty list. A
	/// weapon clears the right hand and, unless one-handed, the left too. Any other item clears the
	/// first slot of its first group, and that entry may be null when the slot was empty.
	/// </summary>
	public List<Item> GetItemsItWouldReplceAndUnEquipThem(Item item){
		List<Item> alteredItemList = new List<Item> ();
		if (WhereToEquip (item) == null) {
			if (item is Weapon) {
				Item removedItem = UnEquip (BodyPart.RightHand);
				if (removedItem != null){
					alteredItemList.Add (removedItem);
					owner.bodyHandler.UnRender(BodyPart.RightHand);
				}
				if (!(item is OneHandedWeapon)) {
					removedItem = UnEquip (BodyPart.LeftHand);
					if (removedItem != null){
						alteredItemList.Add (removedItem);
						owner.bodyHandler.UnRender(BodyPart.LeftHand);
					}
				}
			}  else {
				alteredItemList.Add(UnEquip(item.itemType.GetBodyPartsUsed()[0][0]));
			}
		}
		return alteredItemList;
	}

	/// <summary>
	/// Returns the first group, in the item type's order, with none of its slots used, or null when
	/// every group is taken.
	/// </summary>
	private BodyPart[] WhereToEquip(Item item){
		BodyPart[][] bodyPartsWhereToEquip = item.itemType.GetBodyPartsUsed ();
		
		foreach (BodyPart[] toBeUsed in bodyPartsWhereToEquip) {
			if (!HasAnItemEquiped(toBeUsed)){
				return toBeUsed;
			}			
		}
		return null;
	}
	
	public bool HasAnItemEquiped(BodyPart[] specificBodyPartsUsed){
        foreach (BodyPart part in specificBodyPartsUsed){
            if (currentlyEquiped.ContainsKey(part)){
                return true;
            }
        }
        return false;
    }

    public BodyPart[] Equip(Item item)
    {
        return Equip(item, null);
    }

    /// <summary>
    /// Given slots are used without checking, and Dictionary.Add throws ArgumentException if any of
    /// them is occupied. With no free group it equips nothing and returns null, but the mana bar
    /// check still runs.
    /// </summary>
    public BodyPart[] Equip(Item item, BodyPart[] specificBodyParts)
    {
        BodyPart[] bodyPartsWhereToEquip = specificBodyParts == null ?
            WhereToEquip(item) :
            specificBodyParts;

        if (bodyPartsWhereToEquip != null)
        {
            foreach (BodyPart toBeUsed in bodyPartsWhereToEquip)
            {
                currentlyEquiped.Add(toBeUsed, item);
            }

            // Only the first slot is tested, so a group that starts with an offset slot is treated
            // as the spare set.
            if (!bodyPartsWhereToEquip[0].id.Equals(BodyPart.Id.LeftHandOffset)
                && !bodyPartsWhereToEquip[0].id.Equals(BodyPart.Id.RightHandOffSet)
                && owner != null)
            {
                item.OnEquip(owner);
            }

        }

        CheckSpecialUIAdjustments();

        return bodyPartsWhereToEquip;
    }
	
	/// <summary>
	/// The item type maps the requested slot to its whole group. Unlike Equip, this calls OnEquip
	/// whether or not owner is set.
	/// </summary>
	public BodyPart[] EquipNoReplace(Item item, BodyPart specificBodyPart){
		BodyPart[] bodyPartsWhereToEquip = item.itemType.GetBodyPartsFor(specificBodyPart);

        if (bodyPartsWhereToEquip != null)
        {
            foreach (BodyPart toBeUsed in bodyPartsWhereToEquip)
            {
                currentlyEquiped.Add(toBeUsed, item);
            }

            if (!bodyPartsWhereToEquip[0].id.Equals(BodyPart.Id.LeftHandOffset)
                && !bodyPartsWhereToEquip[0].id.Equals(BodyPart.Id.RightHandOffSet))
            {
                item.OnEquip(owner);
            }

        }
       
        return bodyPartsWhereToEquip;
	}

	protected Item GetItem(BodyPart slot){
		if (currentlyEquiped.ContainsKey(slot)) {
			return currentlyEquiped [slot];
		}
		return nothing;
	}

	/// <summary>
	/// All four slots are emptied before anything is placed back, because EquipNoReplace adds
	/// without checking. For example, a sword in the right hand with no spare set ends up in
	/// RightHandOffSet with both hands empty: its OnUnEquip runs as it leaves the hand, and no
	/// OnEquip runs when it arrives.
	/// </summary>
	public void ChangeWeaponSet()
    {
        Item right = UnEquip(BodyPart.RightHand);
		Item left = UnEquip(BodyPart.LeftHand);

		Item offRight = UnEquip(BodyPart.RightHandOffSet);
		Item offLeft = UnEquip(BodyPart.LeftHandOffset);

        if (offRight != null)
        {
            EquipNoReplace(offRight, BodyPart.RightHand);
        }
			
		if (offLeft != null)
        {
			EquipNoReplace(offLeft, BodyPart.LeftHand);
        }
			
		if (right != null)
        {
			EquipNoReplace(right, BodyPart.RightHandOffSet);
		}
			
		if (left != null)
        {
			EquipNoReplace(left, BodyPart.LeftHandOffset);
		}

        CheckSpecialUIAdjustments();
	}
	
	/// <summary>
	/// Replaces every slot. An item saved under two linked slots with the same unique id loads as
	/// one shared instance; editor-loaded items all have id -1, so they are never shared. OnEquip
	/// runs once for each item outside the spare set.
	/// </summary>
	public void FillFromJson(JsonCurrentlyEquiped json){
		// The old map is replaced without calling OnUnEquip on its items.
		currentlyEquiped = new Dictionary<BodyPart, Item> ();
		foreach (BodyPart.Id id in json.currentlyEquiped.Keys){
			Item original = json.currentlyEquiped[id].BuildOriginal();
			BodyPart part = BodyPart.ById (id);
			// Sharing needs the linked slot to have been read first, so the json key order decides
			// which slot's built instance is kept.
			if (part.HasLinkedBodyPart() && original.GetUniqueId() != -1){
				BodyPart linkedBodyPart = part.GetLinkedBodyPart();
				if (currentlyEquiped.ContainsKey(linkedBodyPart)
				    && currentlyEquiped[linkedBodyPart].GetUniqueId().Equals(original.GetUniqueId())){
					currentlyEquiped.Add (part, currentlyEquiped[linkedBodyPart]);
					continue;
				}
			}
			currentlyEquiped.Add (part, original);
            if (!id.Equals(BodyPart.Id.LeftHandOffset) && !id.Equals(BodyPart.Id.RightHandOffSet))
            {
                original.OnEquip(owner);
            }
		}
	}

	public virtual JsonCurrentlyEquiped GetJson(){
		JsonCurrentlyEquiped json = new JsonCurrentlyEquiped ();
		FillJson (json);
		return json;
	}
	
	/// <summary>
	/// Each slot is written separately, so a two-slot item is saved twice with one unique id, which
	/// FillFromJson merges again.
	/// </summary>
	protected void FillJson(JsonCurrentlyEquiped json){
		json.currentlyEquiped = new Dictionary<BodyPart.Id, global::ISmartJson<Item>> ();
		foreach (BodyPart part in currentlyEquiped.Keys){
			json.currentlyEquiped.Add(part.id, currentlyEquiped[part].GetJson());
		}
	}
  
}
