/*
 * Models a wand that stores mana and casts one bound spell, passing itself to that spell's mana
 * check and cast. DoActionWithUICallback casts it from the action bar through a two-call targeting
 * handshake with the player. The wand can also teach its spell through LearnSpellUtils with a
 * halved chance. SetUp randomizes the pool size and the starting mana from the spell's cost, and
 * the same ratios feed the gold value. JsonWand records mana, spell, action bar state and ratios
 * so that BuildOriginal can rebuild the wand.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class Wand:Item, IUsable, IManaContainer, ICharged, ITeachesSpell, IDraggable, IHasTooltip
{
	private static readonly string I18N_OOM = "item.wand.oom";
	private static readonly string I18N_WAND_INTRO_1 = "item.wand.descriptionIntro.1";
	private static readonly string I18N_WAND_MANA = "item.wand.mana";
    private static readonly string I18N_WAND_SPELL_MANA_COST_1 = "uses";
	private static readonly string I18N_WAND_SPELL_MANA_COST_2 = "item.wand.to.cast";
	private static readonly string I18N_WAND_TOOLTIP_INTRO = "item.wand.tooltip.intro";
	private static readonly string I18N_WAND_DESCRIPTION_SUFIX = "item.wand.descriptionEnd";
	private static readonly string I18N_WAND_OF = "wand.of";

	/// <summary>
	/// Passed to LearnSpellUtils when learning from a wand; GetLearningPenalty reports its inverse,
	/// 1 / 0.5 = 2.
	/// </summary>
	private static readonly float WAND_LEARNING_HANDICAP = 0.5f;
	public class JsonWand : Item.JsonItem{
		public int maxMana;
		public int mana;
		/// <summary>
		/// Stays null when the wand had no spell, and the Wand(JsonWand) constructor then fails
		/// when it tries to build it.
		/// </summary>
		public ISmartJson<Spell> spell;

		public float minSpellToWandMana;
		public float minSpellToWandMaxMana;
		public float maxSpellToWandMaxMana;

		public int usableMappedId;
		public HashSet<int> actionBarSlotsUsed;

		public JsonWand(Wand wand) : base(wand)
		{
			if (wand != null) {
				if (wand.spell != null) {
					this.spell = wand.spell.GetJson();
				}
				mana = wand.mana;
				maxMana = wand.maxMana;
				usableMappedId = wand.usableMappedId;
				// Stores a reference to the wand's own slot set.
				actionBarSlotsUsed = wand.actionBarSlotsUsed;

				this.minSpellToWandMana = wand.minSpellToWandMana;
				this.minSpellToWandMaxMana = wand.minSpellToWandMaxMana;
				this.maxSpellToWandMaxMana = wand.maxSpellToWandMaxMana;
			}
		}

		public override Item BuildOriginal(){
			Wand item = new Wand (this);
			return item;
		}
	}

    public Spell spell;



	/// <summary>
	/// Pool size and current mana. UseMana subtracts from mana, and RecoverMana adds to it up to
	/// maxMana.
	/// </summary>
	public int maxMana;
    public int mana;

	protected HashSet<int> actionBarSlotsUsed;

    private int usableMappedId;

	/// <summary>
	/// Ratios to the spell's mana cost used by SetUp: starting mana is at least 0.8 of the cost,
	/// and the pool is between 2 and 6 times the cost.
	/// </summary>
	private float minSpellToWandMana = .8f;
	private float minSpellToWandMaxMana = 2f;
	private float maxSpellToWandMaxMana = 6f;

    public Wand (int itemTemplateId, string i18nKey, SpellTemplate.Id spellId, string resourceName) : base(itemTemplateId, i18nKey, ItemType.Wand, resourceName){
        // The spell starts at level 1. maxMana below is computed from the level-1 cost, and
        // SetSpellLevel does not recompute it.
        spell = new Spell(spellId).SetLevel(1);

        try
        {
            // Example: a spell costing 10 gives a 20 mana pool, which is filled to full below. If
            // the cost lookup throws, maxMana and mana stay 0.
            maxMana = spell.GetManaCost() * 2;
        }
        catch
        {
            Debug.LogError("Could not get mana cost for wand " + i18nKey);
        }


        mana = maxMana;
        actionBarSlotsUsed = new HashSet<int>();
    }

	public Wand(){
		
	}

	public Wand(JsonWand jsonWand) : base(jsonWand)
	{
		try{
			// Any failure while rebuilding the spell is rethrown, so the constructor fails instead
			// of leaving spell unset.
			spell = jsonWand.spell.BuildOriginal();
		}catch(System.Exception e){
			throw e;
		}
		mana = jsonWand.mana;
		maxMana = jsonWand.maxMana;
		actionBarSlotsUsed = jsonWand.actionBarSlotsUsed;
		usableMappedId = jsonWand.usableMappedId;

		minSpellToWandMana = jsonWand.minSpellToWandMana;
		minSpellToWandMaxMana = jsonWand.minSpellToWandMaxMana;
		maxSpellToWandMaxMana = jsonWand.maxSpellToWandMaxMana;
	}

    public Wand SetSpellLevel(int spellLevel){
        spell.SetLevel(spellLevel);
        return this;
    }

	/// <summary>
	/// Overrides the ratios used by SetUp and by the gold value divisor; returns this for chaining.
	/// </summary>
	public Wand WithSpecificSpellToWandManaPercentge(float minSpellToWandMana, float maxSpellToWandMana, float minSpellToWandMaxMana, float maxSpellToWandMaxMana){
		this.minSpellToWandMana = minSpellToWandMana;
		this.minSpellToWandMaxMana = minSpellToWandMaxMana;
		this.maxSpellToWandMaxMana = maxSpellToWandMaxMana;
		return this;
	}

	public int RecoverMana(int amount)
    {
        // Clamps to the free room: with 15 of 20 mana and an amount of 10, 5 is recovered and
        // returned.
        int recoveredMana = Mathf.Min(maxMana - mana, amount);
        mana += recoveredMana;
		// Refreshes the active action bar so that it reflects the new mana.
		GameManager.instance.GetCurrentlyActiveActionBar().UpdateCooldowns();
        return recoveredMana;
    }

    public int GetCurrentMana()
    {
        return mana;
    }

    public int GetCurrentMaxMana()
    {
        return maxMana;
    }

	public void UseMana(int manaUsed){
        mana -= manaUsed;
    }

    public Spell GetSpell()
    {
        return spell;
    }

	public bool HasEnoughMana(){
		return spell.HasEnoughMana (this);
	}

	public float GetChanceToLearn(Entity learner){
		return LearnSpellUtils.GetChanceToLearn (learner, spell, WAND_LEARNING_HANDICAP);
	}

	public bool TryToLearn(Entity learner){
		return LearnSpellUtils.TryToLearn (learner, spell, WAND_LEARNING_HANDICAP, this);
	}

	/// <summary>
	/// Returns the bound spell whatever the learner.
	/// </summary>
	public Spell GetSpellToLearn(Entity learner){
		return this.spell;
	}

	public float GetLearningPenalty(){
		return 1f/WAND_LEARNING_HANDICAP; 
	}

    public override AudioClip[] GetUsageAudios()
    {
        return spell.GetTemplate().GetCastingAudioClips();
    }

	public override void SetUp()
	{
		base.SetUp();
        // Rerolls both values. For example, a cost of 10 and a roll of 3.4 give maxMana 34, and
        // mana is then rounded from a roll between 8 and 34.
        maxMana = Mathf.RoundToInt(spell.GetManaCost() * Random.Range(minSpellToWandMaxMana, maxSpellToWandMaxMana));
		mana = Mathf.RoundToInt(Random.Range(spell.GetManaCost() * minSpellToWandMana, maxMana));
	}

	public override void CopyInto(Item recipient)
	{
		Wand w = recipient as Wand;
		if (w == null){
			throw new System.ArgumentException("target is not a Wand");
		}
		// The recipient shares this wand's slot set and Spell instance rather than receiving new
		// ones.
		w.actionBarSlotsUsed = actionBarSlotsUsed;
		w.usableMappedId = usableMappedId;
		w.mana = mana;
		w.maxMana = maxMana;
		w.spell = spell;

		w.minSpellToWandMana = minSpellToWandMana;
		w.minSpellToWandMaxMana = minSpellToWandMaxMana;
		w.maxSpellToWandMaxMana = maxSpellToWandMaxMana;

		base.CopyInto (w);
	}

	public override Item Clone()
	{
		return Item.DeepCopy<Wand>(this);
	}

	public override ISmartJson<Item> GetJson(){
		JsonWand jsonWand = new JsonWand (this);
		return jsonWand;
	}

    public Color GetChargeColor()
    {
        return ColorUtils.WandChargeColor;
    }

	public float GetFillAmount(){
		// The float cast avoids integer division, so 15 of 20 gives 0.75.
		return mana/(float)maxMana;
	}

    public bool HasChargesLeft()
    {
        return spell.HasEnoughMana(this);
    }

    public string GetNoMoreLeftI18N()
    {
        return I18N_OOM;
    }

    public bool IsUsableInWorldmap()
    {
        return spell.IsUsableInWorldmap();
    }

	public int GetUsableMappedId(){
		return usableMappedId;
	}

	public void SetUsableMappedId(int mappedId){
		usableMappedId = mappedId;
	}

	public Sprite GetIcon(){
		return GetSprite();
	}

    protected void Inform(string i18nKey){
        GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(i18nKey);
    }

    public bool DoActionWithUICallback(System.Action UIActionButtonCallBack)
    {
        // A wand whose spell cannot be used on the world map does nothing there and reports
        // failure without calling back.
        if (!IsUsableInWorldmap() && GameManager.instance.GetCurrentLevel().IsWorldMap())
        {
            return false;
        }
        // Shows the out-of-mana message without returning, so the steps below still run.
        if (!HasEnoughMana())
        {
            Inform(I18N_OOM);
        }
        bool actionSuccesfull = false;
        Player player = GameManager.instance.player;
        if (spell.GetTemplate().NeedsATarget())
        {
            // A pending target means this is the second call, made through the enqueued result
            // after the player picked a tile.
            if (player.actionThatNeedsTarget != null)
            {
                //The player was waiting for a target and have just chosen one
                DoWandCastAndUpdate(player, player.targetedTile);


                // Clears the pending action and resets targeting to the player's own tile with a
                // cleared path.
                player.actionThatNeedsTarget = null;
                player.targetedTile = player.tile;
                Tile.CleanPath();

            }
            else
            {
                // First call: enqueues a result that calls this method again once a target is
                // chosen, and reports the enqueue as a success.
                NeedsTargetActionResult actionResult = new NeedsTargetActionResult(true, -1, ActionType.WandCast, DoActionWithUICallback, UIActionButtonCallBack, TargetingCallBack);

				// Spells whose range is exactly one tile are flagged as one-radius actions.
				if (spell.GetMinRange(player) == 1 && spell.GetMaxRange(player) == 1) {
                    actionResult.AndIsOneRadiusAction();
                }
                player.EnqueueResult(actionResult);
                actionSuccesfull = true;

            }

        }
        else
        {
            DoWandCastAndUpdate(player, player.targetedTile);
            player.actionThatNeedsTarget = null;
            player.targetedTile = player.tile;
            Tile.CleanPath();

        }
        // Runs on every path past the world map check; only the enqueue path returns true.
        UIActionButtonCallBack();
        return actionSuccesfull;
    }

	public void DoWandCastAndUpdate(Entity actor, Tile targetTile){
		DoWandCast (actor, targetTile);
		// After casting, updates the actor's line of sight through the spell template.
		this.spell.GetTemplate ().UpdateActorLoSActerCast (actor);
	}

	protected void DoWandCast(Entity actor, Tile targetTile){

		spell.CastIfPosible(actor, this, targetTile, true);
	}

	public int GetCurrentCooldown()
	{
        return 0;
	}

	public void SetCurrentCooldown(int cooldown)
	{
		//Do nothing, wand have no cooldown		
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

	public void TargetingCallBack()
	{
		spell.TargetingCallBack();
	}

	public void ActionCanceled()
	{
		// Cancelling only clears the drawn path; the player's pending action is not reset here.
		Tile.CleanPath ();
	}

	public override string GetTranslatedName()
	{
		// Example: a wand with 5 of 20 mana shows its name followed by ( 5 / 20 ).
		return AddEnchantedInitialIfNeeded (GetItemNameOnly() + " ( " +mana +" / "+ maxMana+" )");
	}

	protected override string GetItemNameOnly(){
		// The name is the translated prefix followed by the spell name, and an empty result is
		// logged with the item key.
		string s = SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_WAND_OF)
			+GetSpell ().GetName();
		if (s == null || s.Equals(string.Empty)) {
			Debug.LogError ("No translation found for "+this.i18nKey);	
		}
		return s;
	}

	public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation){
		SetUpBaseItemDetailedInformation (uiItemDetailedInformation);

		uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer( SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_WAND_INTRO_1)
			+ spell.GetName() + "." );

		uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer( SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_WAND_MANA)
			+ mana + "/" + maxMana);

		int spellCost = GetSpell().GetManaCost();
		string manaTextAdd = SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_WAND_SPELL_MANA_COST_1)
			+ spellCost + SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_WAND_SPELL_MANA_COST_2);
		// The cost line is highlighted in yellow when the current mana cannot pay for one cast.
		if (spellCost > mana) {
			uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer( manaTextAdd, ColorUtils.DarkYellow );
		}else{
			uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer( manaTextAdd );
		}

		Color c = ColorUtils.DarkYellow;
		// The learnability line is green only if the player's class is among those that can learn
		// this spell.
		if (LearnSpellUtils.ClassesThatCanLearnSpell (spell.GetTemplate ()).Contains (GameManager.instance.player.entityClass)) {
			c = ColorUtils.DarkGreen;
		}
		uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer (LearnSpellUtils.GetLearnableByDescription (spell.GetTemplate ()), c);

		SetUpAdditionModifiersInformation (uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>());

		uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer (TranslateUtils.Spell ()+":");
		uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer (spell.GetDescription(), ColorUtils.ItemModifierGreen);

	}

	public override string GetTranslatedDescription(){
		string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_WAND_INTRO_1)
						+ spell.GetName() + ".";
		if (spell != null) {
			desc = desc + spell.GetToolTip () + "\n\n";
		}

		desc = desc + SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_WAND_DESCRIPTION_SUFIX) +
							mana + "/" + maxMana + "\n\n";


		string modif = GetTranslatedModifiers ();

		// Modifier text is appended only when it is not empty.
		if (!string.Empty.Equals (modif)) {
			desc = desc + " " + modif + "\n\n";	
		}

		if (spell != null) {
			desc = desc + LearnSpellUtils.GetLearnableByDescription(spell.GetTemplate()) + "\n";
		}


		desc += base.GetTranslatedWeight ();

		return desc;
	}

	public override string GetToolTip()
	{
		string toolTip = base.GetToolTip();
		if (spell != null){
			toolTip += "\n\n";
			toolTip += SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_WAND_TOOLTIP_INTRO);
			toolTip += spell.GetName();
		}
		return toolTip;
	}

	public override bool Equals(object obj)
	{
		if (obj is Wand) {
			// Equality is by uniqueId alone, so two wands with the same spell and mana are still
			// different items.
			return this.uniqueId == (obj as Wand).uniqueId;
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Derived only from uniqueId, which keeps it consistent with Equals.
		int hash = 31 * this.uniqueId.GetHashCode ();
		return hash;
	}
    
    public override int GetItemGoldValue()
    {
        int gold = base.GetItemGoldValue();
        // Zero-cost spells get a flat value of 10, which also avoids dividing by zero below.
        if (spell.GetManaCost() == 0)
            return 10;

		// Scales the base gold by casts remaining over the average pool ratio. For example, gold
		// 40, mana 30, cost 10 and ratios 2 and 6 give 10 + 40 × 3 / 4 = 40.
		return Mathf.RoundToInt(10 + gold*((float)mana/spell.GetManaCost())/((minSpellToWandMaxMana+maxSpellToWandMaxMana)/2f) );
	}

}
