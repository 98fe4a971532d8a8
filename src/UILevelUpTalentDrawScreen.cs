/*
 * Level-up screen where the player picks one of several drawn talent cards. Open deals talents
 * into the slots, locking those beyond the allowed count, and flips them over one after another;
 * ChooseOption toggles a single selection that GetTalentSelected reports. ReShuffle spends soul
 * essence for a fresh draw, animates the card container falling off screen in DoReshuffle and then
 * reopens with the new talents, with the cost rising each time until Close resets it. Keyboard
 * navigation starts on the first slot whenever the screen is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UILevelUpTalentDrawScreen : MonoBehaviour {
    private const string I18N_NO_TALENT_SELECTED = "UI.LevelUp.NoTalentSelected";
    private const string I18N_SOUL_ESSENCE_AMOUNT_1 = "UI.LevelUp.soulEssence.tooltip.1";
    private const string I18N_SOUL_ESSENCE_AMOUNT_2 = "UI.LevelUp.soulEssence.tooltip.2";
    public List<UILevelUpTalentSlot> slots;
    /// <summary>
    /// Index of the selected slot, or -1 when none is selected.
    /// </summary>
    private int slotSelected;

    public Text selectedTalentName;
    public Text selectedTalentDescription;

    public Sprite lockedSprite;
    public Sprite noMoreTalentsSprite;

    public Sprite commonFrameSprite;
    public Sprite uncommonFrameSprite;
    public Sprite rareFrameSprite;
    public Sprite legendaryFrameSprite;

    public Text informationText;

    public float timeBetweenTalentDiscoverFX;

    /// <summary>
    /// Static, so it is filled from the frame sprites of the first instance that calls
    /// GetTalentFrameSpritesByRarerty and reused by every later instance.
    /// </summary>
    private static Dictionary<TalentRarity, Sprite> talentFrameSpriteByRarerty;


    /// <summary>
    /// Reshuffle costs start at 250 and grow by 250 after each reshuffle: 250, 500, 750 and so on,
    /// back to 250 on Close.
    /// </summary>
    static readonly int BASE_RESHUFFLE_COST = 250;
    static readonly int BASE_RESHUFFLE_INCREMENT = 250;
    static readonly string I18N_RESHUFFLE_PREFIX = "talent.draw.reshuffle.prefix";
    static readonly string I18N_RESHUFFLE_SUFIX = "talent.draw.reshuffle.sufix";
    static readonly string I18N_CHOOSE_CARD = "level.up.choose.ability";

    public GameObject cardContianer;
    public AudioClip cardShuffle;
    public AudioClip throwAwayCards;
    public Button reShuffleBtn;
    public Text reShuffleBtnText;
    public Text reShuffleTooltip;


    private int reshuffleCost;

    Vector3 originalPostition;
    /// <summary>
    /// Stops a second reshuffle from starting while the animation runs.
    /// </summary>
    private bool isReshufling;

    private void Start() {
        RestoreInformationText();

        CleanTalentSelectionDescription();
        reshuffleCost = BASE_RESHUFFLE_COST;
        UpdateReshuffleUI();
    }

    private void RestoreInformationText() {
        informationText.text = string.Empty;
        informationText.color = Color.white;
    }

    public Dictionary<TalentRarity, Sprite> GetTalentFrameSpritesByRarerty() {
        if (talentFrameSpriteByRarerty == null) {
            talentFrameSpriteByRarerty = new Dictionary<TalentRarity, Sprite>();
            talentFrameSpriteByRarerty.Add(TalentRarity.COMMON, commonFrameSprite);
            talentFrameSpriteByRarerty.Add(TalentRarity.UNCOMMON, uncommonFrameSprite);
            talentFrameSpriteByRarerty.Add(TalentRarity.RARE, rareFrameSprite);
            talentFrameSpriteByRarerty.Add(TalentRarity.LEGENDARY, legendaryFrameSprite);
        }
        return talentFrameSpriteByRarerty;
    }

    private void SetUpAvailableSlots(List<Talent> talentChoices) {
        // Three slots are usable, four with the level-up draw enhancement. With five slots, two
        // talents and the enhancement, slots 0 and 1 get talents, 2 and 3 are unlocked but marked
        // empty, and 4 is locked.
        int maxSlots = 3;

        if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.IncreasedLevelUpTanlentDraw)) {
            maxSlots++;
        }

        for (int slotIndex = 0; slotIndex < slots.Count; slotIndex++) {
            // Every slot goes back face down first, so Open's discover effect can flip it again.
            slots[slotIndex].ShowCover();
            if (slotIndex < maxSlots) {
                slots[slotIndex].Unlock();
                if (slotIndex < talentChoices.Count) {
                    slots[slotIndex].SetNoMoreTalents(false);
                    slots[slotIndex].SetTalent(talentChoices[slotIndex]);
                } else {
                    slots[slotIndex].SetNoMoreTalents(true);
                }
            } else {
                slots[slotIndex].Lock();
            }
        }
    }

    /// <summary>
    /// Talents are drawn before the points are deducted and the cost raised; when points are short
    /// nothing is drawn, but the button UI is still refreshed.
    /// </summary>
    public void ReShuffle() {
        if (!isReshufling) {
            if (GameManager.instance.soulEssenceManager.GetTotalSoulPoints() >= reshuffleCost) {
                isReshufling = true;
                List<Talent> talentChoices = GameManager.instance.levelUpManager.DrawTalents(GameManager.instance.player);
                GameManager.instance.soulEssenceManager.AddPoints(-reshuffleCost);
                reshuffleCost += BASE_RESHUFFLE_INCREMENT;
                StartCoroutine(DoReshuffle(talentChoices));
            }
            UpdateReshuffleUI();
        }
    }

    public IEnumerator DoReshuffle(List<Talent> newTalentChoices) {
        originalPostition = cardContianer.transform.position;
        float accel = 0.5f;
        GameManager.instance.audioManager.PlayUISFX(throwAwayCards);
        // Speed grows by deltaTime each frame from 0.5 and the container falls accel*20 units per
        // frame; at 60 frames per second the first frame moves about 10.3 units. The loop ends
        // once it is below minus the screen height.
        yield return new WaitUntil(() => {
            accel += Time.deltaTime;

            cardContianer.transform.position = new Vector3(cardContianer.transform.position.x, cardContianer.transform.position.y - accel * 20, cardContianer.transform.position.z);
            return cardContianer.transform.position.y < -Screen.height;
        });
        GameManager.instance.audioManager.PlayUISFX(cardShuffle);

        yield return new WaitForSeconds(.8f);

        // The old selection is cleared and the container put back before Open deals the new cards.
        CleanSelection();
        cardContianer.transform.position = originalPostition;
        Open(newTalentChoices);
        isReshufling = false;
    }

    public void Open(List<Talent> talentChoices) {
        SetUpAvailableSlots(talentChoices);
        slotSelected = -1;
        gameObject.SetActive(true);
        RestoreInformationText();
        CleanTalentSelectionDescription();

        for (int slotIndex = 0; slotIndex < slots.Count; slotIndex++) {
            slots[slotIndex].DoDiscoverFX(timeBetweenTalentDiscoverFX * slotIndex);
        }
    }

    void OnEnable() {
        // Open activates the object after dealing the slots, so this runs with the slots already
        // set; positioning waits for the next Update so the marker lands on the laid-out card.
        ButtonKeyboardNavegator.SetCurrent(slots[0].buttonKeyboardNavigator);
        ButtonKeyboardNavegator.PositionCorrectlyAfterRender();
    }

    public void Close() {
        gameObject.SetActive(false);
        // Deactivating the object stops its coroutines, so a reshuffle cut short here would leave
        // the container off screen and the flag set; both are restored.
        if (isReshufling) {
            cardContianer.transform.position = originalPostition;
            isReshufling = false;
        }
        CleanSelection();
        reshuffleCost = BASE_RESHUFFLE_COST;
        UpdateReshuffleUI();
    }

    void UpdateReshuffleUI() {
        // The button appears only with the BendFate enhancement; its label shows the current cost
        // and the tooltip the current points, with one tooltip colour when affordable and another
        // when not.
        if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.BendFate)) {
            reShuffleBtn.gameObject.SetActive(true);
            reShuffleBtnText.text = LanguageManager.Instance.GetTextValue(I18N_RESHUFFLE_PREFIX) + reshuffleCost + LanguageManager.Instance.GetTextValue(I18N_RESHUFFLE_SUFIX);
            int soulEssenceAmount = GameManager.instance.soulEssenceManager.GetTotalSoulPoints();
            reShuffleTooltip.text = LanguageManager.Instance.GetTextValue(I18N_SOUL_ESSENCE_AMOUNT_1) + soulEssenceAmount + LanguageManager.Instance.GetTextValue(I18N_SOUL_ESSENCE_AMOUNT_2);
            if (soulEssenceAmount >= reshuffleCost) {
                reShuffleBtn.interactable = true;
                reShuffleTooltip.color = new Color(53f / 255f, 161f / 255f, 32f / 255f); ;
            } else {
                reShuffleBtn.interactable = false;
                reShuffleTooltip.color = new Color(201f / 255f, 43f / 255f, 43f / 255f);
            }
        } else {
            reShuffleBtn.gameObject.SetActive(false);
        }
    }

    private void CleanSelection() {
        slotSelected = -1;
        RestoreInformationText();
        CleanTalentSelectionDescription();

        foreach (UILevelUpTalentSlot slot in slots) {
            slot.ShowUnselected();
        }
    }

    /// <summary>
    /// Locked or empty slots are ignored apart from clearing the message. Choosing the selected
    /// slot again deselects it; choosing another moves the selection, so with slot 1 selected,
    /// choosing 2 unselects 1 and shows 2's description.
    /// </summary>
    public void ChooseOption(int slotNumber) { //correct talent is set in the button editor component
        RestoreInformationText();

        if (slots[slotNumber].IsValidOption()) {
            if (slotSelected == slotNumber) { //deselect
                slotSelected = -1;
                slots[slotNumber].ShowUnselected();
                CleanTalentSelectionDescription();
            } else { //select
                if (slotSelected >= 0) {
                    slots[slotSelected].ShowUnselected();
                }

                slotSelected = slotNumber;
                slots[slotNumber].ShowSelected();

                SetTalentSelectionDescription(slots[slotNumber].GetTalent());
            }
        }
    }

    private void SetTalentSelectionDescription(Talent talent) {
        selectedTalentName.text = talent.GetTalentTranslatedName();
        selectedTalentDescription.text = talent.GetTalentTranslatedDescription();
    }

    private void CleanTalentSelectionDescription() {
        selectedTalentName.text = string.Empty;
        selectedTalentDescription.text = LanguageManager.Instance.GetTextValue(I18N_CHOOSE_CARD);
    }

    /// <summary>
    /// Returns null when no slot is selected.
    /// </summary>
    public Talent GetTalentSelected() {
        if (slotSelected >= 0) {
            return slots[slotSelected].GetTalent();
        }
        return null;
    }

    public void InformTalentSelectionNeeded() {
        informationText.text = LanguageManager.Instance.GetTextValue(I18N_NO_TALENT_SELECTED);
        informationText.color = Color.red;
    }

    /// <summary>
    /// Each slot flashes through the UIFlashingOutline on its frame object;
    /// StopHighlightingAbilityCards stops it.
    /// </summary>
    public void HighlightAbilityCards() {
        for (int i = 0; i < slots.Count; i++) {
            slots[i].FlashFrame();
        }
    }

    public void StopHighlightingAbilityCards() {
        for (int i = 0; i < slots.Count; i++) {
            slots[i].StopFlashingFrame();
        }
    }
}
