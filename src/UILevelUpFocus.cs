/*
 * Runs one selectable focus card on the level-up screen. SetUp fills the card's icon, its level
 * frame and its perk text from a contemplation option. ChooseFocus passes that option to the
 * handler, darkens this card's frame, and links keyboard navigation from the card to the screen's
 * closing button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelUpFocus : MonoBehaviour
{
    public Image icon;
    public Image frameImage;
    public Text description;
    public UILevelUpHandler uiLevelUpHandler;
    public ButtonKeyboardNavegator buttonKeyboardNavigator;

    private LvLUpContemplation option;

    /// <summary>
    /// Calls option.SetUpIfNeeded before reading its perk text, then keeps the option so
    /// ChooseFocus can pass it on.
    /// </summary>
    public void SetUp(UILevelUpHandler.FocusStruct focusStruct, LvLUpContemplation option, Sprite frame)
    {
        option.SetUpIfNeeded();
        icon.sprite = focusStruct.icon;
        frameImage.sprite = frame;
        description.text = option.GetPerkText();
        this.option = option;
    }

    public void ChooseFocus()
    {
        uiLevelUpHandler.ChooseFocus(option);
        // Runs after the handler has reset every active card to white, so this card ends up as the
        // only darkened one.
        ShowSelected();

        ButtonKeyboardNavegator buttonLeft = uiLevelUpHandler.GetButtonKeyboardNavigatorCloseOnFirstScreen();
        buttonKeyboardNavigator.rightButton = buttonLeft;
        buttonLeft.leftButton = buttonKeyboardNavigator;
    }

    public void ShowUnselected()
    {
        frameImage.color = new Color(1f, 1f, 1f, 1f);
    }

    public void ShowSelected()
    {
        frameImage.color = new Color(60f/255f, 60f/255f, 60f/255f, 1f);
    }

    public void FlashFrame()
    {
        UIFlashingOutline frameFlasher = frameImage.gameObject.GetComponent<UIFlashingOutline>();
        frameFlasher.FlashOutline();
    }

    public void StopFlashingFrame()
    {
        UIFlashingOutline frameFlasher = frameImage.gameObject.GetComponent<UIFlashingOutline>();
        frameFlasher.StopFlashingOutline();
    }
}
