/*
 * A button for one known spell. SetUp binds it to the spell and its UISpellsInfo panel, Click
 * writes the spell's details into that panel and marks the spell as selected, and a drag offers
 * the spell itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpell : UIDragAndCopyHandler {
	
	private Spell spell;

	public Image spellImage;
	public Text spellName;
	private UISpellsInfo spellsInfo;
	public Image selectedImage;
	public UnityEngine.UI.Outline outline;
    private ButtonKeyboardNavegator buttonKeyboardNavegator;


    // Use this for initialization
    void Awake() {
        buttonKeyboardNavegator = GetComponent<ButtonKeyboardNavegator>();
    }

    public void SetUp(Spell spell, UISpellsInfo container) {
		this.spell = spell;
		this.spellsInfo = container;
		spellImage.sprite = spell.GetSpellIcon();
		spellName.text = spell.GetName();
	}

    /// <summary>
    /// SetUp must run first, because the top button links upward to the panel's initial navigator;
    /// a null next leaves the down link empty.
    /// </summary>
    public void SetUpKeyboardNavegator(UISpell previus, UISpell next) {
        if (previus != null) {
            buttonKeyboardNavegator.upButton = previus.buttonKeyboardNavegator;
        } else {
            buttonKeyboardNavegator.upButton = spellsInfo.initialButtonKeyboardNavegator;
        }

        if (next != null) {
            buttonKeyboardNavegator.downButton = next.buttonKeyboardNavegator;
        } else {
            buttonKeyboardNavegator.downButton = null;
        }
    }

    public ButtonKeyboardNavegator GetKeyboardNavegator() {
        return buttonKeyboardNavegator;
    }

    /// <summary>
    /// Every button is cleared before this one is highlighted, so at most one is selected; the
    /// highlight is white at alpha 100/255.
    /// </summary>
    public void Click() {
		spellsInfo.ClearAllSelections();
		selectedImage.color = new Color(1,1,1,100f / 255);
		outline.enabled = true;

		spellsInfo.spellDescription.text = spell.GetDescription(GameManager.instance.player);
        spellsInfo.SetSpellTitle(spell.GetName());
        spellsInfo.welcomeText.SetActive(false);

        spellsInfo.selectedSpell = spell;
	}

	/// <summary>
	/// Restores the image to fully opaque white.
	/// </summary>
	public void ClearSelection() {
		selectedImage.color = new Color(1,1,1, 1);
		outline.enabled = false;
	}

	protected override Image GetImageToCopyAndDrag() {
		return spellImage;
	}

	public override IDraggable GetIDraggable() {
		return spell;
	}
}
