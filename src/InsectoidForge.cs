/*
 * A forge tile lets a player gamble a single dropped equipment item for extra modifiers. Interact
 * validates the tile's item bag through CanInteract and HasPotentialItem. It then opens a decision
 * popup that calls TryToForge on confirm and Cancel on decline. The actor is stored in Interact
 * because those callbacks take no arguments. TryToForge either adds modifiers and records the
 * item's unique id, so that item can't be forged here again, or takes the item off the tile. The
 * set of forged ids is the only state saved and restored through the persistent-information
 * methods.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;
using System;

public class InsectoidForge : TileNearbyInteractable
{
    private static readonly string SOUND_FOLDER = "Audio/FX/Other/";

    private static readonly string I18N_TRY_TO_FORGE_TITLE = "interactable.forge.title";
    private static readonly string I18N_TRY_TO_FORGE_DESCRIPTION = "interactable.forge.description";
    private static readonly string I18N_TO_MANY_ITEMS = "interactable.forge.to.many.items";
    private static readonly string I18N_ITEM_NOT_FORGABLE = "interactable.forge.item.not.forgable";
    private static readonly string I18N_ITEM_ALREADY_FORGED = "interactable.forge.item.already.forged";
    private static readonly string I18N_DROP_FORGABLE_TO_USE = "interactable.forge.drop.forgable.to.use";
    private static readonly string I18N_SUCCESS = "interactable.forge.success";
    private static readonly string I18N_NOTHING_HAPPENED = "interactable.forge.nothing.happened";
    private static readonly string I18N_ITEM_LOST_BEYOND_RECOVER = "interactable.forge.item.lost";

    /// <summary>
    /// This is the base success chance before fate influence; TryToForge scales it.
    /// </summary>
    private static readonly float FORGE_CHANCE = 0.5f;
    /// <summary>
    /// Added to the current dungeon danger level to form the level handed to the modifier
    /// generator.
    /// </summary>
    private static readonly int FORGE_ITEM_ENHANCEMENT_LVL = 12;

    /// <summary>
    /// Set in Interact and read later by the popup callbacks, so it always refers to the last
    /// entity that interacted.
    /// </summary>
    private Entity actor;
    /// <summary>
    /// Holds the unique ids of items already forged here; HasPotentialItem refuses any item whose
    /// id is in it.
    /// </summary>
    private System.Collections.Generic.HashSet<int> itemsForgedUniqueId;

    void Start()
    {
        // If SetUpPersistantInformation has already assigned a restored set, it is kept rather
        // than replaced by an empty one.
        if (itemsForgedUniqueId == null)
        {
            itemsForgedUniqueId = new HashSet<int>();
        }
    }

    void Update()
    {
    }

    public override bool Interact(Entity e)
    {
        actor = e;

        // The Player test comes first, so CanInteract, and the failure messages it shows with
        // true, only run for players.
        if ((actor is Player) && CanInteract(actor, true))
        {
            UIDecisionPopup popup = GameManager.instance.uiHandler.uiDecisionPopup;

            string title = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TRY_TO_FORGE_TITLE);
            string message = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TRY_TO_FORGE_DESCRIPTION);

            popup.SetUp(title, message, TryToForge, Cancel);
            return true;
        }

        return false;
    }

    public override bool CanInteract(Entity actor, bool informWhenCantInteract)
    {
        // Short-circuit order means the item checks and their messages are skipped whenever the
        // base check fails.
        return base.CanInteract(actor, informWhenCantInteract) && HasPotentialItem(actor, informWhenCantInteract);
    }
           
    /// <summary>
    /// Returns true only when the tile holds exactly one item, that item is forgable, and its id is
    /// not yet recorded. With informState, each failing case shows its own message. An empty tile
    /// returns false without any message.
    /// </summary>
    private bool HasPotentialItem(Entity actor, bool informState)
    {
        if (location.HasAnyItem())
        {
            if (location.GetItemBag().GetAmount() > 1)
            {
                if (informState)
                {
                    actor.uiDynamicWorldTextGroup.GenericInform(I18N_TO_MANY_ITEMS);
                }
            }
            else if (IsForgable(location.GetItemBag().PeekFirst()) == false)
            {
                if (informState)
                {
                    actor.uiDynamicWorldTextGroup.GenericInform(I18N_ITEM_NOT_FORGABLE);
                }
            }
            else if(itemsForgedUniqueId.Contains(location.GetItemBag().PeekFirst().GetUniqueId()))
            {
                if (informState)
                {
                    actor.uiDynamicWorldTextGroup.GenericInform(I18N_ITEM_ALREADY_FORGED);
                }
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    private bool IsForgable(Item item)
    {
        // Only the equipment, weapon, ring and ammo types listed below qualify; any other item
        // type returns false.
        ItemType.Id cheekItemTypeId = item.itemType.GetId();
        return cheekItemTypeId == ItemType.Id.Ammo 
            || 	cheekItemTypeId == ItemType.Id.BodyArmor 
            || 	cheekItemTypeId == ItemType.Id.Feet 
            || 	cheekItemTypeId == ItemType.Id.Hands 
            || 	cheekItemTypeId == ItemType.Id.HeadGear 
            || 	cheekItemTypeId == ItemType.Id.Legs 
            || 	cheekItemTypeId == ItemType.Id.OneHandedWeapon 
            || 	cheekItemTypeId == ItemType.Id.RangedWeapon 
            || 	cheekItemTypeId == ItemType.Id.Ring 
            || 	cheekItemTypeId == ItemType.Id.Shield 
            || 	cheekItemTypeId == ItemType.Id.Shoulders 
            || 	cheekItemTypeId == ItemType.Id.Staff 
            || 	cheekItemTypeId == ItemType.Id.TwoHandedWeapon 
            || 	cheekItemTypeId == ItemType.Id.Waist 
            || 	cheekItemTypeId == ItemType.Id.Wrist;
    
    }

    void OnTriggerEnter2D(Collider2D entityCollider)
    {
        Entity nearbyEntity = entityCollider.gameObject.GetComponent<Entity>();
        // The hint appears only when the tile is empty, so a player entering while an item already
        // lies there gets no message.
        if ((nearbyEntity != null) && (nearbyEntity is Player) && (!location.HasAnyItem()))
        {
            nearbyEntity.uiDynamicWorldTextGroup.GenericInform(I18N_DROP_FORGABLE_TO_USE);
        }
    }

    public void TryToForge()
    {
        // The energy cost is charged before the roll, so it is paid whether the item gains
        // modifiers or is lost.
        actor.ChangeEnergyBy(-8000);
       
        // The threshold is 0.5 times (fate influence + 1). With influence 0 the chance is 0.5,
        // with 0.5 it is 0.75, and from 1 upward the threshold reaches 1.0. Negative influence
        // lowers it.
        if (UnityEngine.Random.value < FORGE_CHANCE * (Formulas.GetFateInfluence(actor) + 1))
        {
            bool wasAnyModifierAdded;

            // Unity's integer Random.Range excludes its upper bound, so the modifier count
            // requested here is always 1.
            HashSet<ItemModifier> modifiersToBeAdded = 
                ItemModifierGenerator.GenerateModifiers(location.GetItemBag().PeekFirst(), 
                                                          GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel
                                                          + FORGE_ITEM_ENHANCEMENT_LVL, 
                                                          UnityEngine.Random.Range(1, 2));

            if (modifiersToBeAdded.Count > 0)
            {
                // AddModifiers can still return false, which leads to the "nothing happened"
                // message even though modifiers were generated.
                wasAnyModifierAdded = location.GetItemBag().PeekFirst().AddModifiers(modifiersToBeAdded);

                if (wasAnyModifierAdded)
                {
                    actor.uiDynamicWorldTextGroup.GenericInform(I18N_SUCCESS);
                    GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.FORGE_SUCCESSFULL, 
                                                              new Vector3(location.x, location.y, 0));
                }
                else
                {
                    actor.uiDynamicWorldTextGroup.GenericInform(I18N_NOTHING_HAPPENED);
                }
            }
            else
            {
                actor.uiDynamicWorldTextGroup.GenericInform(I18N_NOTHING_HAPPENED);
            }
                
            // The id is recorded on every successful roll, including when no modifier was added,
            // so that item can never be retried here.
            itemsForgedUniqueId.Add(location.GetItemBag().PeekFirst().GetUniqueId());
        }
        else
        {
            // On a failed roll the tile's item is picked up and the player is told it is lost,
            // with an effect and a breaking sound.
            location.PickUpItem();
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_ITEM_LOST_BEYOND_RECOVER);
            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.CREATE_FOOD_SPELL, 
                                                      location.transform.position, true);

            AudioClip  itemBreakingClip = Resources.Load<AudioClip>(SOUND_FOLDER + "ItemBreaking");
            GameManager.instance.audioManager.PlaySFXAt(itemBreakingClip, location);
        }
    }

    public void Cancel()
    {
        // Declining the popup makes the player perform DoKick on this forge's tile.
        GameManager.instance.player.DoKick(location);
    }

    #region PersistentInfo

    /// <summary>
    /// The saved object holds a reference to the live set of forged ids.
    /// </summary>
    public override System.Object GetPersistantInformation()
    {
        return new PersistentInfo()
        {
            itemsForgedUniqueId = itemsForgedUniqueId
        };
    }

    public override void SetUpPersistantInformation(System.Object persistentInformation)
    {
        // The argument is expected to be a PersistentInfo; its set replaces the current one.
        itemsForgedUniqueId = (persistentInformation as PersistentInfo).itemsForgedUniqueId;
    }

    /// <summary>
    /// Serializable wrapper carrying the forged-id set between saves.
    /// </summary>
    [System.Serializable]
    public class PersistentInfo
    {
        public HashSet<int> itemsForgedUniqueId;
    }
    #endregion
}
