/*
 * A button for one of the player's talents. SetUp binds the talent and its panel, Click shows the
 * talent's name and description in UITalentsInfo and marks it selected, and a drag offers the
 * talent only when it is an ActiveTalent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITalent : UIDragAndCopyHandler {

	private Talent talent;

	public Image talentImage;
	public Text talentName;
	private UITalentsInfo talentsInfo;
	public Image selectedImage;
	public UnityEngine.UI.Outline outline;
    private ButtonKeyboardNavegator buttonKeyboardNavegator;
    
	
	// Use this for initialization
	void Awake () {
        buttonKeyboardNavegator = GetComponent<ButtonKeyboardNavegator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetUp(Talent talent, UITalentsInfo container) {
		this.talent = talent;
		this.talentsInfo = container;
		talentImage.sprite = talent.GetTalentIcon();
		talentName.text = talent.GetTalentTranslatedName();
	}

	/// <summary>
	/// SetUp must run first, since the top button links up to the panel's initial navigator; a null
	/// next leaves the down link empty.
	/// </summary>
	public void SetUpKeyboardNavegator(UITalent previus, UITalent next) {
        if (previus != null) {
            buttonKeyboardNavegator.upButton = previus.buttonKeyboardNavegator;
        } else {
            buttonKeyboardNavegator.upButton = talentsInfo.initialButtonKeyboardNavegator;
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
	/// All buttons are cleared first, so at most one shows the highlight, which is white at alpha
	/// 100/255.
	/// </summary>
	public void Click() {
		talentsInfo.ClearAllSelections();
		selectedImage.color = new Color(1,1,1,100f / 255);
		outline.enabled = true;

		talentsInfo.talentDescription.text = talent.GetTalentTranslatedDescription();
        talentsInfo.SetTalentTitle(talent.GetTalentTranslatedName());
        talentsInfo.welcomeText.SetActive(false);

		talentsInfo.selectedTalent = talent;
	}

	public void ClearSelection() {
		selectedImage.color = new Color(1,1,1, 1);
		outline.enabled = false;
	}

	protected override Image GetImageToCopyAndDrag() {
		return talentImage;
	}

	/// <summary>
	/// Talents that are not an ActiveTalent yield null here.
	/// </summary>
	public override IDraggable GetIDraggable() {
		if(talent is ActiveTalent) {
			return talent as ActiveTalent;
		}
		else {
			return null;
		}
	}
}
