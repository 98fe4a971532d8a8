/*
 * Represents one entry in the spell panel. SetUp binds a spell and its panel. Click clears every
 * entry's selection and then marks this one with a translucent highlight and outline. It also
 * fills the panel's title and description, hides its welcome text and records the spell as the
 * selected one. Hovering turns the outline on and leaving turns it off, and dragging copies the
 * spell icon and hands over the spell itself as the draggable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISpell : UIDragAndCopyHandler, IPointerEnterHandler, IPointerExitHandler
{
    public UnityEngine.UI.Image spellImage;
    public UnityEngine.UI.Image selectedImage;
    public Text spellName;
    public UnityEngine.UI.Outline outline;
    Spell spell;
    UISpellsInfo spellsInfo;

    private ButtonKeyboardNavegator buttonKeyboardNavegator;

    private void Awake()
    {
        buttonKeyboardNavegator = GetComponent<ButtonKeyboardNavegator>();
    }

    private void Update()
    {

    }

    /// <summary>
    /// The first entry's up key leads to the panel's initial navigator; a null next leaves down
    /// unlinked.
    /// </summary>
    public void SetUpKeyboardNavegator(UISpell previus, UISpell next)
    {
        if (previus != null)
        {
            buttonKeyboardNavegator.upButton = previus.buttonKeyboardNavegator;
        }
        else
        {
            buttonKeyboardNavegator.upButton = spellsInfo.initialButtonKeyboardNavegator;
        }

        if (next != null)
        {
            buttonKeyboardNavegator.downButton = next.buttonKeyboardNavegator;
        }
        else
        {
            buttonKeyboardNavegator.downButton = null;
        }
    }

    public ButtonKeyboardNavegator GetKeyboardNavegator()
    {
        return buttonKeyboardNavegator;
    }

    public void SetUp(Spell spell, UISpellsInfo container)
    {
        this.spell = spell;
        this.spellsInfo = container;

        this.spellImage.sprite = spell.GetIcon();
        this.spellName.text = spell.GetName();
    }

    public void Click()
    {
        spellsInfo.ClearAllSelections();
        // An alpha of 100/255, about 0.39, marks the selected entry; ClearSelection restores full
        // opacity.
        selectedImage.color = new Color(1.0f, 1.0f, 1.0f, 100.0f / 255.0f);
        outline.enabled = true;
        spellsInfo.spellDescription.text = spell.GetDescription();
        spellsInfo.SetSpellTitle(spell.GetName());
        spellsInfo.welcomeText.SetActive(false);
        spellsInfo.selectedSpell = spell;
    }

    public void ClearSelection()
    {
        selectedImage.color = new Color(1.0f, 1.0f, 1.0f, 255.0f / 255.0f);
        outline.enabled = false;
    }

    protected override Image GetImageToCopyAndDrag()
    {
        return spellImage;
    }

    /// <summary>
    /// The spell is returned as the draggable.
    /// </summary>
    public override IDraggable GetIDraggable()
    {
        return spell;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        outline.enabled = true;
    }

    /// <summary>
    /// Turns the outline off regardless of selection.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        outline.enabled = false;
    }
}
