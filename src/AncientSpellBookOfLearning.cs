/*
 * Models an equippable tool that grants an active talent and builds up charges toward a learning
 * chance. Equipping subscribes OnTryLearnAction to LearnSpellUtils' learning attempts and
 * unequipping removes it, so each attempt made while it is equipped adds one charge, up to
 * maxCharges, and GetChance reports charges times chancePerCharge. Action bar, targeting, tooltip
 * and cooldown calls are forwarded to the held ActiveTalent, so that talent must be set through
 * SetActivable or rebuilt from JSON before any of them run. The nested JSON class records the
 * talent id, level, cooldown and charge state, and BuildOriginal rebuilds the item from it.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class AncientSpellBookOfLearning : Item, IDraggable, IItemHasActiveTalent, IShowsItemDetailedInformation, IUsable, IHasTooltip
{

    private static readonly string I18N_ITEM_NEEDS_TO_BE_EQUIPED = "item.needs.to.be.equiped";
	public static readonly string I18N_CURRENT_CHANCE = "AncientSpellBookOfLearning.chance";
	private static readonly string I18N_USABLE_BY_CASTERS = "AncientSpellBookOfLearning.only.casters";


	/// <summary>
	/// Serializable snapshot in which the talent is stored as an id plus a level and looked up
	/// again in Talent.gameTalents on load.
	/// </summary>
	public class JsonAncientSpellBookOfLearning : Item.JsonItem{
		public TalentRepository.TalentId activeTalentId;
		public int activeTalentLevel;
		public HashSet<int> actionBarSlotsUsed;
		public int usableMappedId;
		public int cooldown;
		public int currentCharges;
		public int maxCharges;
		public float chancePerCharge;

		public JsonAncientSpellBookOfLearning(AncientSpellBookOfLearning tool) : base(tool){
			if (tool != null) {
				activeTalentId = tool.activable.id;
				activeTalentLevel = tool.activable.lvl;
				// Holds a reference to the tool's own slot set, not a separate set.
				actionBarSlotsUsed = tool.actionBarSlotsUsed;
				usableMappedId = tool.usableMappedId;
				// Cooldown lives on the talent, so it is read from there rather than from a field
				// of the item.
				cooldown = tool.GetCurrentCooldown();

				currentCharges=tool.currentCharges;
				maxCharges=tool.maxCharges;
				chancePerCharge=tool.chancePerCharge;
			}
		}

		public override Item BuildOriginal(){
			// The JSON constructor resolves the talent first, and the saved cooldown is then
			// applied to that talent again here.
			AncientSpellBookOfLearning item = new AncientSpellBookOfLearning (this);
			item.SetCurrentCooldown(cooldown);
			return item;
		}
	}

    /// <summary>
    /// Talent that most interface methods forward to; it is null until SetActivable or JSON loading
    /// assigns it.
    /// </summary>
    protected ActiveTalent activable;
	protected HashSet<int> actionBarSlotsUsed;
	/// <summary>
	/// Charges gained from learning attempts, kept between 0 and maxCharges by IncChance and Reset.
	/// </summary>
	protected int currentCharges;
	protected int maxCharges;
	protected float chancePerCharge;

    private int usableMappedId;

	/// <summary>
	/// Starts with no charges and an empty slot set; the talent is attached afterwards through
	/// SetActivable.
	/// </summary>
	public AncientSpellBookOfLearning (int itemTemplateId, string i18nKey, string resourceName, int maxCharges, float chancePerCharge) : base(itemTemplateId, i18nKey, ItemType.Tool, resourceName){
        actionBarSlotsUsed = new HashSet<int>();
		currentCharges = 0;
		this.maxCharges = maxCharges;
		this.chancePerCharge = chancePerCharge;
    }

	public AncientSpellBookOfLearning (){
	}

	protected AncientSpellBookOfLearning(JsonAncientSpellBookOfLearning jsonTool) : base(jsonTool){
		if (jsonTool != null) {
			this.actionBarSlotsUsed = jsonTool.actionBarSlotsUsed;
			this.usableMappedId = jsonTool.usableMappedId;
			currentCharges=jsonTool.currentCharges;
			maxCharges=jsonTool.maxCharges;
			chancePerCharge=jsonTool.chancePerCharge;

			// Lookup and cooldown share one try block. If the id or level is missing, or the entry
			// is not an ActiveTalent (the cast yields null and SetCurrentCooldown throws), the
			// error is logged and the cooldown is not restored.
			try{
				activable = Talent.gameTalents [jsonTool.activeTalentId] [jsonTool.activeTalentLevel] as ActiveTalent;
				SetCurrentCooldown (jsonTool.cooldown);
			}catch(System.Exception e){
				Debug.LogError ("Could not find talent "+ jsonTool.activeTalentId+" with level "+jsonTool.activeTalentLevel+"\n\n"+e);
			}
		}
	}

    /// <summary>
    /// Returns this so it can be chained after the constructor.
    /// </summary>
    public AncientSpellBookOfLearning SetActivable(ActiveTalent activable){
        this.activable = activable;
        return this;
    }

	public Sprite GetIcon(){
		return activable.GetIcon ();
	}

	public override void OnEquip(Entity e){
		base.OnEquip (e);
		LearnSpellUtils.AddOnTryLearningAction (OnTryLearnAction);
	}

	public override void OnUnEquip(Entity e){
		base.OnUnEquip (e);
		LearnSpellUtils.RemoveOnTryLearningAction (OnTryLearnAction);
	}

    public bool DoActionWithUICallback(System.Action UIActionButtonCallBack)
    {
        // The equipped tool counts if its template id matches, so any item of this book's template
        // passes the check.
        Item currentTool = GameManager.instance.player.currentlyEquiped.GetEquiped(BodyPart.Tool);
        if (currentTool!=null && currentTool.GetItemTemplateId() == this.itemTemplateId)
        {
            return activable.DoActionWithUICallback(UIActionButtonCallBack);
        }
        else
        {
            // When the book is not equipped, a message is shown and the action is reported as not
            // performed.
            GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_ITEM_NEEDS_TO_BE_EQUIPED);
            return false;
        }
    }

	public override string GetToolTip()
	{
		return activable.GetToolTip ();
	}

	public ActiveTalent GetTalent()
	{
		return activable;
	}

	public void TargetingCallBack()
	{
        activable.TargetingCallBack ();
	}

	public void ActionCanceled()
	{
        activable.ActionCanceled();
	}

	public int GetCurrentCooldown()
	{
		return activable.GetCurrentCooldown ();
	}

	public void AddActionBarSlotUsed(int slotPos)
	{
		actionBarSlotsUsed.Add(slotPos);
	}

	public void RemoveActionBarSlotUsed(int slotPos)
	{
		if (actionBarSlotsUsed.Contains(slotPos)) {
			actionBarSlotsUsed.Remove(slotPos);
		}
	}

	public HashSet<int> GetActionBarSlotsUsed()
	{
		return actionBarSlotsUsed;
	}

    public bool IsUsableInWorldmap()
    {
        return activable.IsUsableInWorldmap();
    }

	public int GetUsableMappedId(){
		return usableMappedId;
	}

	public void SetUsableMappedId(int mappedId){
		usableMappedId = mappedId;
	}

    public override string GetTranslatedName()
    {
        // Unique artefacts show their bare name; all other items get the enchanted initial added
        // if needed.
        if (IsArtefact() && IsUnique())
        {
            return GetItemNameOnly();
        }
        else
        {
            return AddEnchantedInitialIfNeeded(GetItemNameOnly());
        }
    }

	public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation){
		base.ShowItemDetailedInformation (uiItemDetailedInformation);

		// After the base details, adds the casters-only notice and then the granted talent's
		// description, in that order.
		uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer (
			SmartLocalization.LanguageManager.Instance.GetTextValue (I18N_USABLE_BY_CASTERS)
			, Color.white);
		uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer (
			SmartLocalization.LanguageManager.Instance.GetTextValue (Item.I18N_HAS_ABILITY) + activable.GetTalentTranslatedDescription()
			, ColorUtils.DarkGreen);

	}

	public void SetCurrentCooldown(int cooldown){
		activable.SetCurrentCooldown(cooldown);
	}

	/// <summary>
	/// Example: 3 charges at 0.05 per charge give 0.15.
	/// </summary>
	public float GetChance(){
		return currentCharges*chancePerCharge;
	}

	public override bool IsEquipable(){
		return true;
	}

	/// <summary>
	/// Clamps at maxCharges: with maxCharges 5 and 5 charges, the count stays 5.
	/// </summary>
	public void IncChance(){
		currentCharges = Mathf.Min(maxCharges, currentCharges + 1);
	}

	public void Reset(){
		currentCharges = 0;
	}

	/// <summary>
	/// Copies every field onto an existing AncientSpellBookOfLearning; any other item type throws
	/// ArgumentException.
	/// </summary>
	public override void CopyInto(Item recipient){
		AncientSpellBookOfLearning tde = recipient as AncientSpellBookOfLearning;
		if (tde == null){
			throw new System.ArgumentException("target is not a AncientSpellBookOfLearning");
		}

		tde.activable = this.activable;
		tde.currentCharges = this.currentCharges;
		tde.maxCharges = this.maxCharges;
		tde.chancePerCharge = this.chancePerCharge;
		// A new set, so the recipient's action bar slots can change without touching this item's
		// set.
		tde.actionBarSlotsUsed = new HashSet<int>(this.actionBarSlotsUsed);
		tde.usableMappedId = this.usableMappedId;
		// The cooldown is written to the talent reference assigned above, which both items now
		// share.
		tde.SetCurrentCooldown(this.GetCurrentCooldown());



		base.CopyInto (tde);
	}

	public override Item Clone(){
		return Item.DeepCopy<AncientSpellBookOfLearning> (this);
	}

	/// <summary>
	/// Runs on every learning attempt while the book is equipped, whether the attempt succeeded or
	/// not.
	/// </summary>
	private void OnTryLearnAction(Entity e, bool learnSuccessful){
		IncChance ();
	}

	public override ISmartJson<Item> GetJson(){
		JsonAncientSpellBookOfLearning jsonWand = new JsonAncientSpellBookOfLearning (this);
		return jsonWand;
	}
}
