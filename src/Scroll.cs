/*
 * Models a one-use spell scroll that casts its own Spell, can teach that spell, and can sit in
 * action bars. When the spell needs a target, DoActionWithUICallback puts a targeting request on
 * the player and passes itself as the re-entry callback; the second call casts at
 * player.targetedTile. After a successful cast it removes one scroll and unmaps the scroll from
 * action bars once none are left. The IManaContainer members report the spell's cost and never
 * drain anything. JsonScroll stores the spell, the used action bar slots and the mapped id, and
 * the JSON constructor restores them.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[Serializable]
public class Scroll : Item, IUsable, IManaContainer, ITeachesSpell, IDraggable, IHasTooltip
{

    public Spell spell;
    /// <summary>
    /// Slot positions of action bars that show this scroll; only the constructor that takes a spell
    /// id creates the set, so the other constructors rely on base or JSON data to provide it.
    /// </summary>
    protected HashSet<int> actionBarSlotsUsed;

    private int usableMappedId;

    private static readonly string I18N_SCROLL_INTRO_1 = "item.scroll.descriptionIntro.1";
    private static readonly string I18N_SCROLL_INTRO_2 = "item.scroll.descriptionIntro.2";

    private static readonly string I18N_SCROLL_INTRO_TOOLTIP = "item.scroll.tooltip.intro";
    private static readonly string I18N_SCROLL_OF = "scroll.of";

    /// <summary>
    /// Multiplier passed to LearnSpellUtils; GetLearningPenalty reports its inverse, 1 / 0.25 = 4.
    /// </summary>
    private static readonly float SROLL_LEARNING_HANDICAP = 0.25f;

    public Scroll(int itemTemplateId, string i18nKey, SpellTemplate.Id spellId, string resourceName) : base(itemTemplateId, i18nKey, ItemType.Scroll, resourceName)
    {
        // New scrolls always start with a level 1 spell; SetSpellLevel can raise it afterwards.
        this.spell = new Spell(spellId).SetLevel(1);
        this.actionBarSlotsUsed = new HashSet<int>();
    }

    public Scroll() : base()
    {
    }

    public Scroll(JsonScroll jsonScroll) : base(jsonScroll)
    {
        try
        {
            // Any failure while rebuilding the spell from JSON is thrown again, so a scroll is
            // never built without its spell.
            spell = jsonScroll.spell.BuildOriginal();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        // The restored set is the JSON object's own instance, not a copy.
        this.actionBarSlotsUsed = jsonScroll.actionBarSlotsUsed;
        this.usableMappedId = jsonScroll.usableMappedId;
    }

    public Scroll SetSpellLevel(int spellLevel)
    {
        this.spell.SetLevel(spellLevel);

        return this;
    }

    // IManaContainer methods ------------------------
    public int RecoverMana(int amount)
    {
        // scrolls have no mana
        return 0;
    }

    /// <summary>
    /// Current and max mana both equal the spell's cost, so a mana check against this container
    /// always finds exactly enough.
    /// </summary>
    public int GetCurrentMana()
    {
        // scrolls use fixed amount of mana
        return spell.GetManaCost();
    }

    public int GetCurrentMaxMana()
    {
        // scrolls use fixed amount of mana
        return spell.GetManaCost();
    }

    public void UseMana(int manaUsed)
    {
        // scrolls have no mana
    }

    public bool HasEnoughMana()
    {
        // scrolls use fixed amount of mana, will try to cast anyway
        return true;
    }
    // IManaContainer methods END ------------------------

    // ITeachesSpell methods -------------------------
    public float GetChanceToLearn(Entity learner)
    {
        // Learning uses the scroll's own spell at its set level, unlike SpellBook, which picks the
        // learner's next level.
        return LearnSpellUtils.GetChanceToLearn(learner, spell, SROLL_LEARNING_HANDICAP);
    }

    public bool TryToLearn(Entity learner)
    {
        return LearnSpellUtils.TryToLearn(learner, spell, SROLL_LEARNING_HANDICAP, this);
    }

    public Spell GetSpellToLearn(Entity learner)
    {
        return spell;
    }

    public float GetLearningPenalty()
    {
        return 1/SROLL_LEARNING_HANDICAP;
    }
    // ITeachesSpell methods END -------------------------

    public override AudioClip[] GetUsageAudios()
    {
        return spell.GetTemplate().GetCastingAudioClips();
    }

    public override void CopyInto(Item recipient)
    {
        Scroll recipientScroll = recipient as Scroll;
        if (recipientScroll == null)
        {
            throw new ArgumentException("target is not a Scroll");
        }
        // The action bar slot set is now shared by reference between both scrolls, so adding a
        // slot on one shows up on the other.
        recipientScroll.actionBarSlotsUsed = this.actionBarSlotsUsed;
        recipientScroll.spell = this.spell;
        recipientScroll.usableMappedId = this.usableMappedId;
        
        base.CopyInto(recipientScroll);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }


    public override ISmartJson<Item> GetJson()
    {
        JsonScroll res = new JsonScroll(this);
        return res;
    }

    public bool IsUsableInWorldmap()
    {
        return spell.IsUsableInWorldmap();
    }

    public int GetUsableMappedId()
    {
        return usableMappedId;
    }

    public void SetUsableMappedId(int mappedId)
    {
        this.usableMappedId = mappedId;
    }

    public Sprite GetIcon()
    {
        return GetSprite();
    }

    public bool DoActionWithUICallback(Action UIActionButtonCallBack)
    {
        // Refuses immediately on the world map when the spell is not allowed there, without
        // calling the UI callback.
        if (!IsUsableInWorldmap() && GameManager.instance.GetCurrentLevel().IsWorldMap())
        {
            return false;
        }

        bool hasUsedMana = false;
        Player player = GameManager.instance.player;
        // this needs a target
        if (!(spell.GetTemplate().NeedsATarget() && player.actionThatNeedsTarget == null))
        // do the action NOW
        {
            bool used = DoScrollCastAndUpdate(player, player.targetedTile);
            // Clears the pending action and resets the target to the player's own tile, so a later
            // action does not reuse this target.
            player.actionThatNeedsTarget = null;
            // cancel any other previous target that it was not selected
            player.targetedTile = player.tile;
            Tile.CleanPath();
            if (used)
            {
                player.RemoveItem(this);
                // Unmaps only when the inventory has no entry or an empty stack for this scroll,
                // so remaining copies stay on the bar.
                if (!player.items.ContainsKey(this) || player.items[this].Count <= 0)
                {
                    // also unmap from this actionbar AND all action bars
                    GameManager.instance.GetCurrentlyActiveActionBar().UnMap(this, true);
                }
            }
        }
        // this will potentially need a target, enqueue for later
        else
        {
            NeedsTargetActionResult result = new NeedsTargetActionResult(true, -1, ActionType.ScrollCast, DoActionWithUICallback, UIActionButtonCallBack, TargetingCallBack);
            // Min and max range both 1 mark an action that only reaches adjacent tiles, e.g. range
            // 1–1 gets AndIsOneRadiusAction, while 1–3 does not.
            if (spell.GetMinRange(player) == 1 && spell.GetMaxRange(player) == 1)
            {
                result.AndIsOneRadiusAction();
            }
            player.EnqueueResult(result);
            // Returns true only when a targeting request was queued; an immediate cast returns
            // false whether or not it succeeded.
            hasUsedMana = true;
        }

        UIActionButtonCallBack();
        return hasUsedMana;
    }

    public bool DoScrollCastAndUpdate(Entity actor, Tile targetTile)
    {
        bool used = DoScrollCast(actor, targetTile);

        if (used)
        {
            // Line of sight is recomputed only after a cast that succeeded, since a failed cast
            // changes nothing.
            actor.UpdateLoS();
        }

        return used;
    }

    protected bool DoScrollCast(Entity actor, Tile targetTile)
    {
        // Passes the scroll itself as the mana source, whose HasEnoughMana is always true.
        return spell.CastIfPosible(actor, this, targetTile, true);
    }

    public int GetCurrentCooldown()
    {
        // Scrolls have no cooldown: the getter is always 0 and the setter discards its value.
        return 0;
    }

    public void SetCurrentCooldown(int cooldown)
    {
    }

    public void AddActionBarSlotUsed(int slotPos)
    {
        actionBarSlotsUsed.Add(slotPos);
    }

    public void RemoveActionBarSlotUsed(int slotPos)
    {
        if (actionBarSlotsUsed.Contains(slotPos))
        {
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
        // Only clears the drawn path; the pending targeting state is not reset here.
        Tile.CleanPath();
    }

    
    public override string GetTranslatedName()
    {
        // Unlike Ring and SpellBook, no enchanted initial is added to scroll names.
        return GetItemNameOnly();
    }

    protected override string GetItemNameOnly()
    {
        string iS = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SCROLL_OF);
        // No separator is added between the translated prefix and the spell name, unlike
        // SpellBook's name.
        iS += spell.GetName();
        // String concatenation never yields null, so in practice this logs only when both the
        // prefix and the spell name are empty.
        if (iS==null ||  iS.Equals(string.Empty))
        {
            Debug.LogError("No translation found for " + i18nKey);
        }

        return iS;
    }

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        SetUpBaseItemDetailedInformation(uiItemDetailedInformation);

        uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SCROLL_INTRO_1) + spell.GetName() + ".");
        Color spellColor = ColorUtils.DarkYellow;
        // Green when the player's class is among those able to learn the spell, dark yellow
        // otherwise.
        if (LearnSpellUtils.ClassesThatCanLearnSpell(spell.GetTemplate()).Contains(GameManager.instance.player.entityClass))
        {
            spellColor = ColorUtils.DarkGreen;
        }
        uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer(LearnSpellUtils.GetLearnableByDescription(spell.GetTemplate()), spellColor);

        // An empty set means no modifier type is excluded from the listing.
        SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>());

        uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer(TranslateUtils.Spell() + ":");
        uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer(spell.GetDescription(), ColorUtils.ItemModifierGreen);
    }

    public override string GetTranslatedDescription()
    {
        // Intro text wraps the spell name, e.g. intro 1, then the name, then intro 2, before the
        // spell's own description.
        string basicDescription = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SCROLL_INTRO_1) + spell.GetName() + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SCROLL_INTRO_2);
        if (spell != null)
        {
            basicDescription += spell.GetDescription() + "\n\n";
            basicDescription += LearnSpellUtils.GetLearnableByDescription(spell.GetTemplate()) + "\n";
        }

        string modifiersDes = GetTranslatedModifiers();
        // The modifiers part is added only when it is not empty; weight always closes the text.
        if (!string.Empty.Equals(modifiersDes))
        {
            basicDescription += " " + modifiersDes + "\n\n";
        }
        basicDescription += GetTranslatedWeight();

        return basicDescription;
    }

    public override string GetToolTip()
    {
        string basicDescription = base.GetToolTip();
        // Adds a blank line, the tooltip intro and the spell name after the base tooltip.
        if (spell != null)
        {
            basicDescription += "\n\n";
            basicDescription += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SCROLL_INTRO_TOOLTIP);
            basicDescription += this.spell.GetName();
        }

        return basicDescription;
    }
    [Serializable]
    public class JsonScroll : JsonItem
    {
        public ISmartJson<Spell> spell;
        public HashSet<int> actionBarSlotsUsed;
        public int usableMappedId;

        public JsonScroll(Scroll scroll) : base(scroll)
        {
            if (scroll != null)
            {
                if (scroll.spell != null)
                {
                    // The spell is stored as its own JSON object; if there is no spell the field
                    // stays null.
                    this.spell = scroll.spell.GetJson();
                }
                // The same HashSet instance is stored, so changes to the scroll's slots before
                // serialisation show up in this object.
                this.actionBarSlotsUsed = scroll.actionBarSlotsUsed;
                this.usableMappedId = scroll.usableMappedId;
            }
        }

        public override Item BuildOriginal()
        {
            Scroll scroll = new Scroll(this);
            return scroll;
        }
    }

}
