/*
 * One button in the contextual tile menu. SetUp fills the tooltip title and description from
 * localization keys built from the option's Id name, loads an icon sprite by the same name, and
 * stores the click action and owning menu. Pointer enter and exit events together with Update show
 * the tooltip only after the pointer has rested on the button for timeToShowTooltip seconds. Click
 * runs the stored action and then closes the owning menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;

public class ContextualTileMenuOption : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image menuIcon;

    public ExtendedToolTip tooltip;

    public float timeToShowTooltip;

    private ContextualTileMenu menu;

    private Action OnClickAction;

    /// <summary>
    /// Read by the owning menu to decide whether a click lands on an option.
    /// </summary>
    private bool pointerIsOver;

    private float elapsedTime;

    public UIFlashingOutline uiFlashingOutline;

    private static readonly string I18N_TOOLTIP_TILTE_PREFIX = "contextual.tile.menu.tooltip.title.";
    private static readonly string I18N_TOOLTIP_DESCRIPTION_PREFIX = "contextual.tile.menu.tooltip.description.";
    private static readonly string TILE_MENU_ICON_RESOURCE_LOCATION = "TileMenuIcons/";

    /// <summary>
    /// Each member's name is joined to the localization prefixes and the icon folder, so renaming
    /// one needs matching keys and a sprite of the same name.
    /// </summary>
    public enum Id
    {
        Look,           // Starts at 0
        Move,           // Starts at 1    
        Rest,           // Starts at 2
        MeleeAttack,    // Starts at 3
        RangedAttack,   // Starts at 4
        Open,           // Starts at 5
        Enter,          // Starts at 6
        Trade,          // Starts at 7
        Speak,          // Starts at 8
        Interact,       // Starts at 9
        SwapWeaponSet,  // Starts at 10
        PickUp,         // Starts at 11
        Close,          // Starts at 12
        Kick,           // Starts at 13
        UseTool,        // Starts at 14
        StayPut,        // Starts at 15
        SwapPosition,   // Starts at 16
        PickUpDetails,  // Starts at 17
    }

    private void Start()
    {
        elapsedTime = 0f;
        tooltip.SetUp("", GameState.InContextualTileMenu);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        pointerIsOver = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving hides the tooltip and resets the timer, so the next hover waits the full delay
        // again.
        tooltip.gameObject.SetActive(false);
        pointerIsOver =  false;
        elapsedTime = 0f;
    }

    void Update()
    {
        if (pointerIsOver)
        {
            elapsedTime += Time.deltaTime;
            // With timeToShowTooltip at 0.5, the tooltip appears on the first frame where hovering
            // has lasted more than 0.5 seconds.
            if (!tooltip.gameObject.activeSelf && (elapsedTime > timeToShowTooltip))
            {
                tooltip.gameObject.SetActive(true);
            }
        }
    }

    public bool HasMouseOver()
    {
        return pointerIsOver;
    }

    public void SetUp(Id id, Action OnClickAction, ContextualTileMenu menu, KeyValue hotKey)
    {
        tooltip.SetTooltipText(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TOOLTIP_DESCRIPTION_PREFIX + id.ToString()));
        string tooltipTitle = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TOOLTIP_TILTE_PREFIX + id.ToString());
        
        if (hotKey != null)
        {
            // Adds the hot key's text and a closing parenthesis to the title.
            tooltipTitle += hotKey.ToString() + ")";
        }

        tooltip.SetTooltipTitle(tooltipTitle);
        
        Sprite sprite = Resources.Load<Sprite>(TILE_MENU_ICON_RESOURCE_LOCATION + id.ToString());
        // A missing sprite is logged and the prefab's icon is kept.
        if(sprite == null){
            Debug.LogError("Could not load resource "+id.ToString());
        }else{
            this.menuIcon.sprite = sprite;
        }
        this.OnClickAction = OnClickAction;
        this.menu = menu;

        if (id == Id.Kick)
        {
            // Creating a Kick option checks the locked-door tutorial step, passing this option.
            GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.DOOR_LOCKED, this);
        }
    }

    public void Click()
    {
        this.StopFlashingButton();
        // The action runs before the menu closes, so flags set by the Trade and Interact delegates
        // are already raised when Close reads them.
        this.OnClickAction();
        menu.CloseAndIgnoreNewState();
    }

    public void FlashButton()
    {
        uiFlashingOutline.FlashOutline();
    }

    public void StopFlashingButton()
    {
        uiFlashingOutline.StopFlashingOutline();
    }
}
