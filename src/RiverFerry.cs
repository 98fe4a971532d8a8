/*
 * A river ferry lets a player pay gold to be moved onto this tile. The first Interact computes the
 * price and caches it in finalPrice, which is persisted, so the price never changes afterwards,
 * even across saves. Interact shows that price in a popup whose confirm, BuyTicket, checks the
 * player's gold, deducts the fare and moves the actor.
 */
using UnityEngine;
using SmartLocalization;
using System;

public class RiverFerry : TileNearbyInteractable
{
    private static readonly string I18N_FERRY_TITLE = "interactable.ferry.title";
    private static readonly string I18N_FERRY_DESCRIPTION_PREFIX = "interactable.ferry.description.prefix";
    private static readonly string I18N_FERRY_DESCRIPTION_SUFIX = "interactable.ferry.description.sufix";
    private static readonly string I18N_NOT_ENOUGH_GOLD = "interactable.ferry.not.enough.gold";

    public int minPriceMultiplier;
    public int maxPriceMultiplier;
    public int baseMultiplier;
    public SpriteRenderer renderInIditorMode;

    private Entity actor;    
    /// <summary>
    /// A value of -1 means not yet priced. Any non-negative value, including a restored one, skips
    /// repricing.
    /// </summary>
    private int finalPrice = -1;

    void Start()
    {
        // The marker renderer is visible only in editor mode.
        if (GameManager.instance.inEditorMode)
        {
            renderInIditorMode.gameObject.SetActive(true);
        }
        else
        {
            renderInIditorMode.gameObject.SetActive(false);
        }
    }

    void Update()
    {
    }

    public override bool Interact(Entity e)
    {
        if (finalPrice < 0)
        {
            // The +1 makes the maximum inclusive. With baseMultiplier 10 and a range of 3 to 5,
            // the price is 30, 40 or 50.
            finalPrice = baseMultiplier * UnityEngine.Random.Range(minPriceMultiplier, maxPriceMultiplier + 1);

            // Tier II is checked first, so at most one discount applies.
            if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.FerryDiscountsII))
            {
                // The result is rounded to an int: a multiplier of 0.8 turns 50 into 40.
                finalPrice = Mathf.RoundToInt(finalPrice * (SoulEnhancement.GetById(SoulEnhancement.Id.FerryDiscountsII) as FerryDiscountsEnhancement).finalPriceMultiplier);
            }
            else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.FerryDiscountsI))
            {
                finalPrice = Mathf.RoundToInt(finalPrice * (SoulEnhancement.GetById(SoulEnhancement.Id.FerryDiscountsI) as FerryDiscountsEnhancement).finalPriceMultiplier);
            }
        }

        actor = e;

        if (CanInteract(actor, false) && (actor is Player))
        {
            UIDecisionPopup popup = GameManager.instance.uiHandler.uiDecisionPopup;

            string title = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_FERRY_TITLE);
            string message = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_FERRY_DESCRIPTION_PREFIX);
            message += finalPrice;
            message += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_FERRY_DESCRIPTION_SUFIX);

            popup.SetUp(title, message, BuyTicket, Cancel);
            return true;
        }

        return false;
    }

    public void BuyTicket()
    {
        string message = string.Empty;

        // Without enough gold, nothing is charged and the actor stays put; only the message is
        // shown.
        if (actor.gold < finalPrice)
        {
            message = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_NOT_ENOUGH_GOLD);
        }
        else
        {
            actor.gold -= finalPrice;
            message = TranslateUtils.SpentGold(finalPrice);

            // The actor is moved onto the ferry tile, then line of sight is recomputed from the
            // new position.
            actor.ChangePositionTo(location, true);
            actor.UpdateLoS();
        }

        actor.uiDynamicWorldTextGroup.TimedGenericInformValue(message, 0.5f);
    }

    public void Cancel()
    {
    }

    #region PersistentInfo

    public override System.Object GetPersistantInformation()
    {
        return new PersistentInfo()
        {
            finalPrice = finalPrice,
        };
    }

    public override void SetUpPersistantInformation(System.Object persistentInformation)
    {
        // The restored price replaces the cached one, so Interact reprices only if -1 was saved.
        finalPrice = (persistentInformation as PersistentInfo).finalPrice;
    }

    public class PersistentInfo
    {
        public int finalPrice;
    }
    #endregion
}
