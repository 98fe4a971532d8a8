/*
 * Drives the altar popup, which has two tabs: crafting a legendary item and extracting runes from
 * the actor's unique artefacts. SetUp stores the actor and the altar, binds the cancel input to
 * closing, switches the game state to InDecisionPopup and opens the crafting tab. Crafting first
 * asks for a rune offering, and once the altar reports that runes were offered it lists the forge
 * options. Each tab rebuilds its option entries from a prefab, links them for keyboard navigation
 * and selects the first one. The selection is stored in a field that the forge or extract button
 * then uses, and success closes the popup and returns to InGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAltarOfPowerPopUp : MonoBehaviour
{
    /// <summary>
    /// The title key is this prefix plus the altar's altarType.
    /// </summary>
    private static readonly string I18N_ALTAR_TITLE_PREFIX = "altar.title.";
    public Text titleTxt;
    private Entity actor;
    private AncientAltarOfPower altarOfPower;

    //Legendary
    public Button craftLegendaryBtn;
    public GameObject craftLegendarySection;

    //Rune
    public GameObject runeOfferingSection;
    public Image[] runes;
    public Text notEnoughRunes;
    public Button runeOfferingBtn;

    //Forge legendary
    public Button forgeBtn;
    public GameObject forgeSection;
    public GameObject legendaryItemOptionPrefab;
    public GameObject legendaryItemOptionsContainer;
    public UIItemDetailedInformation selectedOptionInformation;
    private Item itemTemplateSelectedForForging;

    //Extract Rune
    public Button extractRunesBtn;
    public GameObject extractRunesSection;
    public GameObject legendaryOwnedItemOptionPrefab;
    public GameObject actorLegendaryItemsContainer;
    public UIItemDetailedInformation selectedOwnedArtefactInformation;
    public Button doRuneExtractionBtn;
    private Item itemTemplateSelectedForRuneConversion;

    public AudioClip openClip;
    public AudioClip afterRunesClip;

    public AudioSource audioSource;

    public Button cancelBtn;

    void Awake()
    {

    }

    /// <summary>
    /// The close action is registered before the state switch, so the cancel input works as soon as
    /// the popup is open. The actor and altar must be set before CraftLegendaryClick, which reads
    /// both.
    /// </summary>
    public void SetUp(Entity actor, AncientAltarOfPower altarOfPower)
    {
        this.actor = actor;        
        this.altarOfPower = altarOfPower;
        titleTxt.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ALTAR_TITLE_PREFIX + altarOfPower.altarType);
        ((CustomOutOfGameGS)GameState.InDecisionPopup).SetCloseStateAction(CloseBtnClick, new InputValue(KeyValue.Cancel));               
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InDecisionPopup);
        gameObject.SetActive(true);
        CraftLegendaryClick();
        audioSource.PlayOneShot(openClip);
    }

    /// <summary>
    /// For entries o0, o1, o2, section button S and action button A: o0.up = S, S.down = o0, A.left
    /// = o0; o1.up = o0 and o2.up = o1; o0.down = o1 and o1.down = o2; every entry's right is A.
    /// The last entry gets no down link.
    /// </summary>
    private void SetUpNavigation(List<UIAltarOfPowerArtefactOption> uiOptionsList, Button sectionButton, Button actionButton)
    {
        for (int index = 0; index < uiOptionsList.Count; index++)
        {
            uiOptionsList[index].SetAllOptions(uiOptionsList);
            if (index == 0)
            {
                uiOptionsList[index].GetComponent<ButtonKeyboardNavegator>().upButton = sectionButton.GetComponent<ButtonKeyboardNavegator>();
                sectionButton.GetComponent<ButtonKeyboardNavegator>().downButton = uiOptionsList[index].GetComponent<ButtonKeyboardNavegator>();                
                actionButton.GetComponent<ButtonKeyboardNavegator>().leftButton = uiOptionsList[index].GetComponent<ButtonKeyboardNavegator>();
            }
            else
            {
                uiOptionsList[index].GetComponent<ButtonKeyboardNavegator>().upButton = uiOptionsList[index - 1].GetComponent<ButtonKeyboardNavegator>();
            }
            if(index != uiOptionsList.Count - 1)
            {
                uiOptionsList[index].GetComponent<ButtonKeyboardNavegator>().downButton = uiOptionsList[index + 1].GetComponent<ButtonKeyboardNavegator>();
            }            
            uiOptionsList[index].GetComponent<ButtonKeyboardNavegator>().rightButton = actionButton.GetComponent<ButtonKeyboardNavegator>();
        }
    }

    public void ExtractRunesClick()
    {
        craftLegendaryBtn.image.color = Color.grey;
        extractRunesBtn.image.color = Color.white;
        craftLegendarySection.SetActive(false);
        extractRunesSection.SetActive(true);

        // Old entries are destroyed, and detached so they disappear this frame.
        foreach (Transform child in actorLegendaryItemsContainer.transform) Destroy(child.gameObject);
        actorLegendaryItemsContainer.transform.DetachChildren();

        // Copies the keys of actor.items, then keeps only items that are both unique and
        // artefacts.
        List<Item> originalList = new List<Item>(actor.items.Keys);
        List<Item> removedList = originalList.FindAll(i => i.IsUnique() && i.IsArtefact());
        if (removedList != null && removedList.Count > 0)
        {
            // The extract button is usable only when at least one candidate exists.
            doRuneExtractionBtn.interactable = true;
            List<UIAltarOfPowerArtefactOption> uiOptionsList = new List<UIAltarOfPowerArtefactOption>(removedList.Count);
            foreach (Item item in removedList)
            {
                GameObject go = Instantiate(legendaryOwnedItemOptionPrefab);
                UIAltarOfPowerArtefactOption uiOption = go.GetComponent<UIAltarOfPowerArtefactOption>();
                uiOption.SetUp(item, this);
                uiOptionsList.Add(uiOption);
                // Resets localScale after SetParent, because reparenting keeps the world scale by
                // default and so can change the local scale.
                go.transform.SetParent(actorLegendaryItemsContainer.transform);
                go.transform.localScale = new Vector3(1, 1, 1);
            }
            SetUpNavigation(uiOptionsList, extractRunesBtn, doRuneExtractionBtn);
            // Selects the first entry, so a conversion target is set before the extract button can
            // be pressed.
            uiOptionsList[0].ClickOption();
           
        }
        else
        {
            // With no candidates the button is disabled, and the earlier selection field is left
            // as it was.
            doRuneExtractionBtn.interactable = false;
        }
    }

    public void CraftLegendaryClick()
    {
        craftLegendaryBtn.image.color = Color.white;
        extractRunesBtn.image.color = Color.grey;
        craftLegendarySection.SetActive(true);
        extractRunesSection.SetActive(false);
        // Moves keyboard focus to the crafting tab button.
        ButtonKeyboardNavegator.SetCurrent(craftLegendaryBtn.GetComponent<ButtonKeyboardNavegator>());

        if (altarOfPower.RunesOffered())
        {
            runeOfferingSection.SetActive(false);
            forgeSection.SetActive(true);
            // Clears the previous forge options before rebuilding them, the same way as in the
            // extract tab.
            foreach (Transform child in legendaryItemOptionsContainer.transform) Destroy(child.gameObject);
            legendaryItemOptionsContainer.transform.DetachChildren();//so it dissapears inmediately

            List<Item> legendaryItems = altarOfPower.GetLegendaryOptions();

            // If the altar offers no legendary items, no entries are built and no selection is
            // made here.
            if (legendaryItems.Count > 0)
            {
                List<UIAltarOfPowerArtefactOption> uiOptionsList = new List<UIAltarOfPowerArtefactOption>(legendaryItems.Count);
                foreach (Item item in legendaryItems)
                {
                    GameObject go = Instantiate(legendaryItemOptionPrefab);
                    UIAltarOfPowerArtefactOption uiOption = go.GetComponent<UIAltarOfPowerArtefactOption>();
                    uiOption.SetUp(item, this);
                    uiOptionsList.Add(uiOption);
                    go.transform.SetParent(legendaryItemOptionsContainer.transform);
                    go.transform.localScale = new Vector3(1, 1, 1);
                }
                SetUpNavigation(uiOptionsList, craftLegendaryBtn, forgeBtn);
                uiOptionsList[0].ClickOption();
            }
        }
        else
        {
            runeOfferingBtn.interactable = true;
            runeOfferingSection.SetActive(true);
            forgeSection.SetActive(false);
            notEnoughRunes.gameObject.SetActive(false);
            // The rune count is the number of values stored under the rune key in actor.items; it
            // is 0 if the key is absent.
            int numRunes = 0;
            if (actor.items.ContainsKey(ItemRepository.AncientRuneOfPower))
            {
                numRunes = actor.items[ItemRepository.AncientRuneOfPower].Values.Count;
            }
            // For example, with 2 runes and 3 slots, slots 0 and 1 turn white and slot 2 black.
            // The glow child of every slot starts fully transparent.
            for (int i = 0; i < runes.Length; i++)
            {
                if (i < numRunes)
                {
                    runes[i].color = Color.white;
                    runes[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }
                else
                {
                    runes[i].color = Color.black;
                    runes[i].gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }
            }
        }
    }

    public void SetSelectedForForging(Item itemTemplateSelectedForForging)
    {
        this.itemTemplateSelectedForForging = itemTemplateSelectedForForging;
        selectedOptionInformation.SetUp(itemTemplateSelectedForForging);
    }

    public void ForgeClick()
    {
        // On success the popup closes; on failure an error is logged and the popup stays open.
        if (altarOfPower.ForgeItem(itemTemplateSelectedForForging))
        {
            CloseBtnClick();
        }
        else
        {
            Debug.LogError("Forge failed. Should not happen.");
        }

    }

    public void SetSelectedForRuneConversion(Item itemTemplateSelectedForRuneConversion)
    {
        this.itemTemplateSelectedForRuneConversion = itemTemplateSelectedForRuneConversion;
        selectedOwnedArtefactInformation.SetUp(itemTemplateSelectedForRuneConversion);
    }


    public void DoRuneConversionClick()
    {
        // As with forging, the popup closes on success and stays open with a logged error on
        // failure.
        if (altarOfPower.CreateRuneFromItem(itemTemplateSelectedForRuneConversion))
        {
            CloseBtnClick();
        }
        else
        {
            Debug.LogError("Forge failed. Should not happen.");
        }
    }

    public void OfferRunesClick()
    {
        int numRunes = 0;
        if (actor.items.ContainsKey(ItemRepository.AncientRuneOfPower))
        {
            numRunes = actor.items[ItemRepository.AncientRuneOfPower].Values.Count;
        }
        // At least 3 runes are needed; otherwise only the "not enough runes" message is shown.
        if (numRunes >= 3)
        {
            altarOfPower.UseRunes();
            StartCoroutine(DoOfferRunesEffect());
        }
        else
        {
            notEnoughRunes.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Disables the offer button for the whole effect so the offering cannot be started twice. The
    /// glow fades in by 0.05 alpha every 0.12 seconds, about 20 steps or roughly 2.4 seconds. After
    /// that it re-runs CraftLegendaryClick to re-read the altar state.
    /// </summary>
    private IEnumerator DoOfferRunesEffect()
    {
        runeOfferingBtn.interactable = false;
        float lightAlpha = 0f;
        audioSource.PlayOneShot(afterRunesClip);
        foreach (Image rune in runes)
        {
            rune.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        while (lightAlpha < 1f)
        {
            foreach (Image rune in runes)
            {
                // Each glow's alpha goes up from its own current value, so all the glows rise
                // together after the reset above.
                rune.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, rune.transform.GetChild(0).GetComponent<Image>().color.a + 0.05f);
            }
            lightAlpha += 0.05f;
            yield return new WaitForSeconds(0.12f);
        }
        CraftLegendaryClick();
        runeOfferingBtn.interactable = true;
    }

    public void CutomizeButonTexts(string okText, string cancelText)
    {
        cancelBtn.GetComponentInChildren<Text>().text = cancelText;
    }

    /// <summary>
    /// Closes without clearing the owned artefact information, unlike CloseBtnClick.
    /// </summary>
    public void OkBtnClick()
    {
        DeactivateDecisionPopup();
    }

    public void CloseBtnClick()
    {
        selectedOwnedArtefactInformation.ClearTexts();
        DeactivateDecisionPopup();
    }

    /// <summary>
    /// Hides the popup, returns the game state to InGame and clears the keyboard selection object.
    /// </summary>
    public void DeactivateDecisionPopup()
    {
        this.gameObject.SetActive(false);
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
        ButtonKeyboardNavegator.DeactivateSelectionObject();
    }
}
