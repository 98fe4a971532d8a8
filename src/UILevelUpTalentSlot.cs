/*
 * One talent card slot on the level-up screen: it holds the drawn talent, shows its name, icon and
 * rarity frame, tracks whether it is locked or empty, and runs a two-stage flip from the card back
 * to the front. Lock and Unlock also switch its keyboard navigator, so navigation walks past
 * locked slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILevelUpTalentSlot : MonoBehaviour {
    public Text talentName;
    public Image talentIcon;
    public Image slotFrame;
    public UICardShowFX uiCardShowBackFX;
    public UICardShowFX uiCardShowFrontFX;

    public ButtonKeyboardNavegator buttonKeyboardNavigator;

    public UILevelUpTalentDrawScreen uiLevelUpTalentDrawScreen;

    private bool isLocked;
    private bool noMoreTalentsAvailable;
    private Talent talent;

    public void DoDiscoverFX(float startAnimationTime) {
        StartCoroutine(HideUnderCoverAndDiscoverFXCoroutine(startAnimationTime));
    }

    public void ShowCover() {
        uiCardShowBackFX.Reset();
        uiCardShowFrontFX.Reset();
    }

    /// <summary>
    /// After the stagger delay the back face rotates away and hides itself; only after its full
    /// fxTime does the front face rotate in.
    /// </summary>
    IEnumerator HideUnderCoverAndDiscoverFXCoroutine(float startAnimationTime) {
        yield return new WaitForSeconds(startAnimationTime);
        uiCardShowBackFX.DoFXAndHide();
        yield return new WaitForSeconds(uiCardShowBackFX.fxTime);
        uiCardShowFrontFX.DoFX();
    }

    public void Unlock() {
        isLocked = false;
        buttonKeyboardNavigator.enabled = true;
        // Starts with the empty-slot frame; SetTalent replaces it with the rarity frame when a
        // talent is dealt.
        slotFrame.sprite = uiLevelUpTalentDrawScreen.noMoreTalentsSprite;
    }

    public void Lock() {
        isLocked = true;
        buttonKeyboardNavigator.enabled = false;
        slotFrame.sprite = uiLevelUpTalentDrawScreen.lockedSprite;
    }

    public void SetNoMoreTalents(bool value) {
        noMoreTalentsAvailable = value;
    }

    public void SetTalent(Talent talent) {
        talentName.text = talent.GetTalentTranslatedName();
        talentIcon.sprite = talent.GetTalentIcon();
        // The rarity, and so the frame, depends on the player's class.
        slotFrame.sprite = uiLevelUpTalentDrawScreen.GetTalentFrameSpritesByRarerty()[talent.GetRarity(GameManager.instance.player.entityClass)];
        this.talent = talent;
    }

    public bool IsValidOption() {
        return !isLocked && !noMoreTalentsAvailable;
    }

    public Talent GetTalent() {
        return talent;
    }

    public void ShowUnselected() {
        slotFrame.color = new Color(1, 1, 1, 1);
    }

    public void ShowSelected() {
        // Darkens the frame tint; ShowUnselected restores full white.
        slotFrame.color = new Color(60 / 255f, 60 / 255f, 60 / 255f, 1f);

        //HACK to get OK button on keyboard navigation
        ButtonKeyboardNavegator buttonKeyboardNavigator = GameManager.instance.levelUpManager.uiLevelUpHandler.finishLevelUpButton.GetComponent<ButtonKeyboardNavegator>();
        // Links this slot and the finish button both ways, so Left from the finish button returns
        // to the last selected slot.
        this.buttonKeyboardNavigator.rightButton = buttonKeyboardNavigator;
        buttonKeyboardNavigator.leftButton = this.buttonKeyboardNavigator;
    }

    public void FlashFrame() {
        UIFlashingOutline uIFlashingOutline = slotFrame.gameObject.GetComponent<UIFlashingOutline>();
        uIFlashingOutline.FlashOutline();
    }

    public void StopFlashingFrame() {
        UIFlashingOutline uIFlashingOutline = slotFrame.gameObject.GetComponent<UIFlashingOutline>();
        uIFlashingOutline.StopFlashingOutline();
    }
}
