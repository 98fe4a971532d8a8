/*
 * Runs an altar where a player trades three ancient runes for a choice of legendary item
 * templates. The altar makes the chosen item appear on its own tile after an effect and a
 * two-second delay, and it can also turn a legendary back into a rune. Interact stores the acting
 * entity and opens the altar pop-up. The pop-up's later calls (UseRunes, ForgeItem,
 * CreateRuneFromItem, GetRune) all act on that stored entity, so Interact must come first. The
 * offer state, meaning runesOffered and the option list, is saved as template ids and rebuilt from
 * them on load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AncientAltarOfPower : TileNearbyInteractable {

    public enum AltarType
    {
        AncientAltarOfTheArcane,
        AncientAltarOfTheWarrior,
        AncientAltarOfTheNimble
    }

    /// <summary>
    /// Save-data form of the altar, holding options as item template ids rather than Item objects.
    /// </summary>
    public class PersistentInfo {
        public bool runesOffered;
        public List<int> legendaryOptions;
    }

    /// <variables> ____________________________________________________________________________________________________ </variables> ///

    public AltarType altarType;

    /// <summary>
    /// Replaced on every Interact call and read by the rune and forge methods, which therefore act
    /// on whoever interacted last.
    /// </summary>
    private Entity actor;
    private bool runesOffered = false;
    /// <summary>
    /// Stays null until runes are offered, and is cleared again as soon as a forge starts.
    /// </summary>
    private List<Item> legendaryOptions;

    /// <constructors constructors="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </constructors> ///

    public AncientAltarOfPower() {

    }

    /// <prepare prepare="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </prepare> ///

    public void SetRunesOffered() {
        runesOffered = true;
    }

    public bool RunesOffered() {
        return runesOffered;
    }

    /// <monoLogic monoLogic="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </monoLogic> ///

    void Start() {

    }

    void Update() {

    }

    /// <interactable interactable="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </interactable> ///

    public override bool Interact(Entity actor) {
        this.actor = actor;
        // The entity is stored before this check, so even a refused interaction replaces the
        // stored actor.
        if (CanInteract(actor, false)) {
            UIAltarOfPowerPopUp popUp = GameManager.instance.uiHandler.uiAltarOfPowerPopUp;
            popUp.SetUp(actor, this);
            return true;
        }
        return false;
    }

    public override bool CanInteract(Entity actor, bool informWhenCantInteract) {
        bool canInteractRoot = base.CanInteract(actor, informWhenCantInteract);
        // Only players may use the altar, and only while its tile holds no item, so a forged item
        // or rune left on the altar blocks further use until it is picked up.
        return canInteractRoot && (actor is Player) && !location.HasAnyItem();
    }

    /// <event event="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </event> ///

    public bool UseRunes() {
        if (actor != null && actor is Player) {
            // Copies the actor's rune entries into a separate list, so the removals below index a
            // fixed snapshot rather than the live inventory.
            List<Item> runes = new List<Item>(actor.items[ItemRepository.AncientRuneOfPower].Values);
            // With fewer than three runes nothing is removed and no options are generated.
            if (runes.Count < 3) {
                Debug.LogError("Not enough runes!");
                return false;
            } else {
                // Removes exactly the first three runes of the snapshot; a player holding 5 is
                // left with 2.
                for (int i = 0; i < 3; i++) {
                    actor.RemoveItem(runes[i]);
                }
                // Asks the item generator for three options matching this altar's type.
                legendaryOptions = GameManager.instance.ig.SelectNewLegendaryItemsForAltar(altarType, 3);
                SetRunesOffered();
                return true;
            }
        } else { Debug.LogError("Actor null ot not player"); }
        return false;
    }

    public List<Item> GetLegendaryOptions() {
        return legendaryOptions;
    }

    /// <summary>
    /// Only a template from the current offer is accepted; if creating the item returns null, the
    /// offer is kept and false is returned.
    /// </summary>
    public bool ForgeItem(Item legendaryTemplate) {
        if (legendaryOptions.Contains(legendaryTemplate)) {
            Item item = GameManager.instance.ig.CreateLegendaryItemFromTemplate(legendaryTemplate, 0);
            if (item != null) {
                StartCoroutine(DoLegendaryCreation(item));
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// Plays the forge effect, spends the offer, then drops the item on the altar's tile after the
    /// delay.
    /// </summary>
    public IEnumerator DoLegendaryCreation(Item legendary) {
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.ALTAR_CREATE_LEGENDARY_FX, location.transform.position);
        // The offer is spent at once, so it cannot be forged again while the item takes 2 seconds
        // to appear.
        runesOffered = false;
        legendaryOptions = null;
        yield return new WaitForSeconds(2.0f);
        // The item lands on the altar tile, which makes CanInteract refuse until it is removed.
        location.AddItem(legendary);
    }


    /// <summary>
    /// Takes one stored item under the given template key from the actor, then spawns a new rune
    /// copy on the altar tile after the effect. The legendary is removed before the rune copy is
    /// requested.
    /// </summary>
    public bool CreateRuneFromItem(Item legendaryTemplate) {
        if (actor.items.ContainsKey(legendaryTemplate) && actor.items[legendaryTemplate].Keys.Count >= 1) {
            // Reads the first entry the enumerator yields for that template; no particular one is
            // chosen.
            var enumerator = actor.items[legendaryTemplate].GetEnumerator();
            enumerator.MoveNext();
            Item legendary = enumerator.Current.Value;
            actor.RemoveItem(legendary);
            Item newRune = GameManager.instance.ig.CreateNewCopy(ItemRepository.AncientRuneOfPower);
            if (newRune != null) {
                StartCoroutine(DoCreateRune(newRune));
                return true;
            } else {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Same effect-then-delay pattern as the forge, but it leaves the offer state untouched.
    /// </summary>
    public IEnumerator DoCreateRune(Item rune) {
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.ALTAR_CREATE_RUNE_FX, location.transform.position);
        yield return new WaitForSeconds(2.0f);
        location.AddItem(rune);
    }

    /// <summary>
    /// Unlike CreateRuneFromItem, this puts the new rune straight into the actor's inventory
    /// instead of on the tile. Holding more than one copy only logs an error and carries on;
    /// holding none returns false.
    /// </summary>
    public bool GetRune(Item legendary) {
        if (actor != null && actor is Player) {
            List<Item> legendaries = new List<Item>(actor.items[legendary].Values);
            if (legendaries.Count > 1) {
                Debug.LogError("More than one legendary of the same type!!!");
            } else if (legendaries.Count < 1) {
                Debug.LogError("No such legendary in entity/player!");
                return false;
            }
            actor.RemoveItem(legendary);
            Item ancientRune = GameManager.instance.ig.CreateNewItemFromTemplate(ItemRepository.AncientRuneOfPower, 0);
            actor.AddItemToEntity(ancientRune);
            return true;
        } else { Debug.LogError("Actor null ot not player"); }
        return false;
        
    }

    public void Cancel() {

    }

    /// <i18n i18n="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </i18n> ///



    /// <persisentData persisentData="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </persisentData> ///

    public override object GetPersistantInformation() {
        // runesOffered is always written, while options are written only when present, so a
        // missing offer loads back as null.
        var data = new PersistentInfo {
            runesOffered = runesOffered
        };
        if (legendaryOptions != null) {
            data.legendaryOptions = new List<int>();
            foreach (Item option in legendaryOptions) {
                data.legendaryOptions.Add(option.GetItemTemplateId());
            }
        }
        return data;
    }

    /// <summary>
    /// Expects a PersistentInfo object. When the saved options are null, the current
    /// legendaryOptions field is left as it was.
    /// </summary>
    public override void SetUpPersistantInformation(object persistentInformation) {
        runesOffered = (persistentInformation as PersistentInfo).runesOffered;
        if ((persistentInformation as PersistentInfo).legendaryOptions != null) {
            legendaryOptions = new List<Item>();
            foreach (int option in (persistentInformation as PersistentInfo).legendaryOptions) {
                // Each saved id is turned back into its item template through the repository.
                legendaryOptions.Add(ItemRepository.GetTemplateById(option));
            }
        }
    }
}
