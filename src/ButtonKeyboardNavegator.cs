/*
 * Keyboard navigation across UI controls: each component links to up to four neighbour navigators,
 * and one static current selection is moved by the static Move methods, activated by Execute, and
 * marked by a shared highlight object placed on the selected element's bottom-left corner. A
 * pointer release, or enabling an element marked as default, makes that element current, so keys
 * continue from wherever the user last clicked or from the screen's default. Sliders and open
 * dropdowns use the arrow keys themselves instead of moving the selection. The marker can be
 * repositioned at once, on the next Update through a static flag, or by a coroutine once the
 * element has no pending Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//Simple classe that stores a link to a ui element like a button, input, slider, etc
//A pointer up on the element sets the current button selection to it, so key presses are correctly updated based on last pointer location

public class ButtonKeyboardNavegator : MonoBehaviour, IPointerUpHandler {
    /// <summary>
    /// Fraction of a slider's full range applied per Left or Right key press; for a 0 to 10 slider
    /// one press moves the value by 0.5.
    /// </summary>
    private static readonly float SLIDER_CHANGE = 0.05f;

    public Selectable button; //any button inside unity minus the dropdown

    /// <summary>
    /// Neighbour links followed by the Move methods; a null link means that direction does nothing,
    /// and links to inactive or disabled navigators are walked past.
    /// </summary>
    public ButtonKeyboardNavegator leftButton;
    public ButtonKeyboardNavegator rightButton;
    public ButtonKeyboardNavegator upButton;
    public ButtonKeyboardNavegator downButton;
    /// <summary>
    /// When set, arriving at this element through a Move call also runs Execute on it.
    /// </summary>
    public bool autoExecuteOnNavigate;
    /// <summary>
    /// Makes this element current every time it is enabled, through OnEnable.
    /// </summary>
    public bool setAsDefault;
    /// <summary>
    /// When set, Execute on a Button hides the shared selection marker after the click; the next
    /// SetCurrent shows it again.
    /// </summary>
    public bool deactivateSelectionOnExecution;


    /// <summary>
    /// Single selection shared by all instances; the Move methods rewrite it while walking past
    /// disabled neighbours.
    /// </summary>
    private static ButtonKeyboardNavegator currentButtonSelection;
    /// <summary>
    /// Optional callbacks run on the navigator that was just moved to, with that navigator as the
    /// argument; set through SetOnMoveActions.
    /// </summary>
    private Action<ButtonKeyboardNavegator> OnMoveUp;
    private Action<ButtonKeyboardNavegator> OnMoveDown;
    private Action<ButtonKeyboardNavegator> OnMoveLeft;
    private Action<ButtonKeyboardNavegator> OnMoveRight;

    /// <summary>
    /// Marker lookup cached for scenes without a GameManager; Unity's null comparison also treats a
    /// destroyed cached object as null, so it is looked up again in that case.
    /// </summary>
    private static UIKeyBoardSelectedButton mainMenuUIKeyBoardSelectedButtonCache;
    /// <summary>
    /// Set by PositionCorrectlyAfterRender and consumed by the first enabled navigator whose Update
    /// runs next.
    /// </summary>
    public static bool positionAfterRender;
    /// <summary>
    /// Time accumulated by PositionCorrectlyCoroutine while it waits; reset to zero once the wait
    /// ends.
    /// </summary>
    private float timeUpdatingPosition;
    private readonly float MAX_TIME_TO_UPDATE_POSITION = 0.5f;
    
    /// <summary>
    /// Tracks whether Execute last opened this dropdown, so the next Execute closes it and MoveUp
    /// and MoveDown change its value instead of moving the selection.
    /// </summary>
    private bool dropDownShowing;

    private void OnEnable() {
        if (setAsDefault) {
            SetCurrent(this);
        }
    }

    /// <summary>
    /// Clicking an element makes it the keyboard selection, so the next arrow key moves from where
    /// the pointer was released.
    /// </summary>
    public void OnPointerUp(PointerEventData pointerEventData) {
        SetCurrent(this);
    }

    private void Start() {

    }

    public static void SetCurrent(ButtonKeyboardNavegator current) {
        SetCurrent(current, -1f);
    }

    /// <summary>
    /// Only hides the marker object; SetCurrent reactivates it.
    /// </summary>
    public static void DeactivateSelectionObject() {
        if (GetKeyBoardSelectedButton().gameObject != null) {
            GetKeyBoardSelectedButton().gameObject.SetActive(false);
        }
    }

    public void SetOnMoveActions(Action<ButtonKeyboardNavegator> OnMoveUp, Action<ButtonKeyboardNavegator> OnMoveDown, Action<ButtonKeyboardNavegator> OnMoveLeft, Action<ButtonKeyboardNavegator> OnMoveRight) {
        this.OnMoveUp = OnMoveUp;
        this.OnMoveDown = OnMoveDown;
        this.OnMoveLeft = OnMoveLeft;
        this.OnMoveRight = OnMoveRight;
    }

    /// <summary>
    /// With a GameManager present the marker comes from its UI handler; otherwise the MainMenu in
    /// the scene supplies it, found with FindObjectOfType and cached.
    /// </summary>
    private static UIKeyBoardSelectedButton GetKeyBoardSelectedButton() {
        if (GameManager.instance != null) {
            return GameManager.instance.uiHandler.keyBoardSelectedButton;
        } else {
            if (mainMenuUIKeyBoardSelectedButtonCache == null) {
                mainMenuUIKeyBoardSelectedButtonCache = FindObjectOfType<MainMenu>().uiKeyBoardSelectedButton;
            }
            return mainMenuUIKeyBoardSelectedButtonCache;
        }
    }

    /// <summary>
    /// The marker is activated before positioning so it shows at its new place. A non-negative
    /// delay with a GameManager present runs the waiting coroutine on the GameManager rather than
    /// on the navigator; the delay value only chooses this path. The single-argument overload
    /// passes -1, which positions at once.
    /// </summary>
    public static void SetCurrent(ButtonKeyboardNavegator current, float repostitionDelay) {
        currentButtonSelection = current;
        GetKeyBoardSelectedButton().gameObject.SetActive(true);
        if (repostitionDelay >= 0 && GameManager.instance != null) {
            GameManager.instance.StartCoroutine(currentButtonSelection.PositionCorrectlyCoroutine());
        } else {
            PositionCorrectly();
        }

    }

    public static void PositionCorrectly() {
        Vector3[] fourCornersArray = new Vector3[4];
        // GetWorldCorners fills the array clockwise from the bottom-left corner, so index 0 puts
        // the marker's pivot on the element's bottom-left in world space, unrotated. With no
        // current selection nothing moves.
        if (currentButtonSelection != null) {
            (currentButtonSelection.transform as RectTransform).GetWorldCorners(fourCornersArray);
            (GetKeyBoardSelectedButton().transform as RectTransform).SetPositionAndRotation(fourCornersArray[0], Quaternion.identity);
        }
    }


    /// <summary>
    /// Defers repositioning to the next Update so the marker lines up with the element after layout
    /// has settled.
    /// </summary>
    public static void PositionCorrectlyAfterRender() {
        positionAfterRender = true;
    }

    void Update() {
        // Every enabled navigator checks the static flag, but the first to run clears it, so the
        // marker is shown and positioned once per request.
        if (positionAfterRender) {
            positionAfterRender = false;
            ShowCurrent();
            PositionCorrectly();
        }
    }


    /// <summary>
    /// Hides the marker image while the element's pending Invoke calls run, then shows and
    /// positions it. The wait ends when the Selectable has no pending Invoke or when more than 0.5
    /// seconds have accumulated, whichever comes first.
    /// </summary>
    IEnumerator PositionCorrectlyCoroutine() {
        UIKeyBoardSelectedButton uIKeyBoardSelectedButton = GetKeyBoardSelectedButton();
        if (uIKeyBoardSelectedButton != null) {
            uIKeyBoardSelectedButton.image.enabled = false;
        }

        yield return new WaitUntil(() => {
            timeUpdatingPosition += Time.deltaTime;
            return !button.IsInvoking() || timeUpdatingPosition > MAX_TIME_TO_UPDATE_POSITION;
        });

        timeUpdatingPosition = 0;
        if (uIKeyBoardSelectedButton != null) {
            uIKeyBoardSelectedButton.image.enabled = true;
        }

        PositionCorrectly();
    }

    IEnumerator PositionCorrectlyCoroutine(float time) {
        yield return new WaitForSeconds(time);
        PositionCorrectly();
    }

    /// <summary>
    /// Activates the element according to its concrete Selectable type; a type matched by no branch
    /// does nothing.
    /// </summary>
    public void Execute() {
        if (button != null) {

            if (button is Button) {
                (button as Button).onClick.Invoke();
                if (deactivateSelectionOnExecution) {
                    DeactivateSelectionObject();
                }
                // The click handler may change the layout, so the marker is repositioned after it:
                // through the coroutine when this component is active, and immediately otherwise,
                // since StartCoroutine needs an active component.
                if (isActiveAndEnabled) {
                    StartCoroutine(PositionCorrectlyCoroutine());
                } else {
                    PositionCorrectly();
                }
            } else if (button is Toggle) {
                (button as Toggle).isOn = !(button as Toggle).isOn;
            } else if (button is InputField) {
                (button as InputField).Select();
            } else if (button is Dropdown) {
                Dropdown dropDown = (button as Dropdown);
                // Opening also selects the dropdown in the EventSystem; closing clears the
                // EventSystem selection, and the flag keeps the next Execute and the Up and Down
                // keys in step with the open state.
                if (dropDownShowing) {
                    dropDownShowing = false;
                    dropDown.Hide();
                    EventSystem.current.SetSelectedGameObject(null);
                } else {
                    dropDown.Show();
                    dropDown.Select();
                    dropDownShowing = true;
                }
            }
        } else {
            Debug.LogError(currentButtonSelection.name + " has no ui object configured!");
        }
    }

    /// <summary>
    /// Returns the selection after the move, which is unchanged when there is no selection, its
    /// element is missing, or the current navigator is inactive or disabled.
    /// </summary>
    public static ButtonKeyboardNavegator MoveLeft() {
        int giveup = 200; //to avoid infinite loops
        if (currentButtonSelection != null) {
            if (currentButtonSelection.button != null) {
                // Clears the EventSystem's own selection so Unity's built-in navigation does not
                // also act on the key; in MoveLeft and MoveRight this happens for sliders too.
                EventSystem.current.SetSelectedGameObject(null);
                if (currentButtonSelection.button is Slider) { //the slider support navigation in the slider itself
                    Slider slider = (currentButtonSelection.button as Slider);
                    if (slider.direction == Slider.Direction.LeftToRight) {
                        // For a LeftToRight slider Left lowers the value, otherwise it raises it,
                        // clamped to the range; with range 0 to 10 and value 3, Left gives 2.5,
                        // and from 0.2 it stops at 0.
                        slider.value = Mathf.Max(slider.minValue, slider.value - (slider.maxValue - slider.minValue) * SLIDER_CHANGE);
                    } else {
                        slider.value = Mathf.Min(slider.maxValue, slider.value + (slider.maxValue - slider.minValue) * SLIDER_CHANGE);
                    }
                } else {
                    if (currentButtonSelection.isActiveAndEnabled) {
                        // Walks past inactive or disabled neighbours, up to 200 steps, then takes
                        // one more step if a neighbour exists. With A.left = B disabled and B.left
                        // = C enabled, the walk stops at B and the selection lands on C. If the
                        // chain ends at a disabled navigator with no further link, the selection
                        // stays on that navigator.
                        while (currentButtonSelection.leftButton != null && !currentButtonSelection.leftButton.isActiveAndEnabled && giveup-- > 0) {
                            currentButtonSelection = currentButtonSelection.leftButton;
                        }
                        if (currentButtonSelection.leftButton != null) {
                            currentButtonSelection = currentButtonSelection.leftButton;
                        }
                        SetCurrent(currentButtonSelection);
                        // Auto-execute and the move callback apply to the navigator that was
                        // landed on, after SetCurrent has placed the marker.
                        if (currentButtonSelection.autoExecuteOnNavigate) {
                            currentButtonSelection.Execute();
                        }
                        if (currentButtonSelection.OnMoveLeft != null) {
                            currentButtonSelection.OnMoveLeft.Invoke(currentButtonSelection);
                        }
                    }
                }
            } else {
                Debug.LogError(currentButtonSelection + " has no ui object configured!");
            }
        } else {
            Debug.LogError("currentButtonSelection is NULL !");
        }

        return currentButtonSelection;
    }

    /// <summary>
    /// Same walk as MoveLeft using rightButton; for a LeftToRight slider Right raises the value by
    /// 5% of the range, clamped to maxValue.
    /// </summary>
    public static ButtonKeyboardNavegator MoveRight() {
        int giveup = 200;
        if (currentButtonSelection != null) {
            if (currentButtonSelection.button != null) {
                EventSystem.current.SetSelectedGameObject(null);
                if (currentButtonSelection.button is Slider) { //the slider support navigation in the slider itself
                    Slider slider = (currentButtonSelection.button as Slider);
                    if (slider.direction == Slider.Direction.LeftToRight) {
                        slider.value = Mathf.Min(slider.maxValue, slider.value + (slider.maxValue - slider.minValue) * SLIDER_CHANGE);
                    } else {
                        slider.value = Mathf.Max(slider.minValue, slider.value - (slider.maxValue - slider.minValue) * SLIDER_CHANGE);
                    }
                } else {
                    if (currentButtonSelection.isActiveAndEnabled) {
                        while (currentButtonSelection.rightButton != null && !currentButtonSelection.rightButton.isActiveAndEnabled && giveup-- > 0) {
                            currentButtonSelection = currentButtonSelection.rightButton;
                        }
                        if (currentButtonSelection.rightButton != null) {
                            currentButtonSelection = currentButtonSelection.rightButton;
                        }

                        SetCurrent(currentButtonSelection);
                        if (currentButtonSelection.autoExecuteOnNavigate) {
                            currentButtonSelection.Execute();
                        }
                        if (currentButtonSelection.OnMoveRight != null) {
                            currentButtonSelection.OnMoveRight.Invoke(currentButtonSelection);
                        }
                    }
                }
            } else {
                Debug.LogError(currentButtonSelection + " has no ui object configured!");
            }
        } else {
            Debug.LogError("currentButtonSelection is NULL !");
        }

        return currentButtonSelection;
    }

    /// <summary>
    /// While this navigator's dropdown is open, Up selects the previous option, stopping at index
    /// 0; otherwise it follows upButton the same way MoveLeft follows leftButton.
    /// </summary>
    public static ButtonKeyboardNavegator MoveUp() {
        int giveup = 200;
        if (currentButtonSelection != null) {
            if (currentButtonSelection.button != null) {
                if (currentButtonSelection.button is Dropdown && currentButtonSelection.dropDownShowing) { //dropdown supports internal navigation
                    (currentButtonSelection.button as Dropdown).value = Mathf.Max(0, (currentButtonSelection.button as Dropdown).value - 1);
                    
                } else {
                    if (currentButtonSelection.isActiveAndEnabled) {
                        EventSystem.current.SetSelectedGameObject(null);
                        while (currentButtonSelection.upButton != null && !currentButtonSelection.upButton.isActiveAndEnabled && giveup-- > 0) {
                            currentButtonSelection = currentButtonSelection.upButton;
                        }
                        if (currentButtonSelection.upButton != null) {
                            currentButtonSelection = currentButtonSelection.upButton;
                        }
                        SetCurrent(currentButtonSelection);
                        if (currentButtonSelection.autoExecuteOnNavigate) {
                            currentButtonSelection.Execute();
                        }
                        if (currentButtonSelection.OnMoveUp != null) {
                            currentButtonSelection.OnMoveUp.Invoke(currentButtonSelection);
                        }
                    }
                }
            } else {
                Debug.LogError(currentButtonSelection + " has no ui object configured!");
            }
        } else {
            Debug.LogError("currentButtonSelection is NULL !");
        }

        return currentButtonSelection;
    }

    public static ButtonKeyboardNavegator MoveDown() {
        int giveup = 200;
        if (currentButtonSelection != null) {
            if (currentButtonSelection.button != null) {
                if (currentButtonSelection.button is Dropdown && currentButtonSelection.dropDownShowing) { //dropdown supports internal navigation
                    Dropdown c = (currentButtonSelection.button as Dropdown);
                    // Next option, capped at the last index; with four options and value 3 it
                    // stays at 3.
                    c.value = Mathf.Min(c.options.Count - 1, c.value + 1);
                } else {
                    if (currentButtonSelection.isActiveAndEnabled) {
                        EventSystem.current.SetSelectedGameObject(null);
                        while (currentButtonSelection.downButton != null && !currentButtonSelection.downButton.isActiveAndEnabled && giveup-- > 0) {
                            currentButtonSelection = currentButtonSelection.downButton;
                        }
                        if (currentButtonSelection.downButton != null) {
                            currentButtonSelection = currentButtonSelection.downButton;
                        }
                        SetCurrent(currentButtonSelection);
                        if (currentButtonSelection.autoExecuteOnNavigate) {
                            currentButtonSelection.Execute();
                        }
                        if (currentButtonSelection.OnMoveDown != null) {
                            currentButtonSelection.OnMoveDown.Invoke(currentButtonSelection);
                        }
                    }
                }
            } else {
                Debug.LogError(currentButtonSelection + " has no ui object configured!");
            }
        } else {
            Debug.LogError("currentButtonSelection is NULL !");
        }
        return currentButtonSelection;
    }

    /// <summary>
    /// Runs Execute only when the current navigator exists and is active and enabled; otherwise it
    /// only logs a warning.
    /// </summary>
    public static void ExecuteKeyBoardActionOnCurrent() {
        if (currentButtonSelection != null && currentButtonSelection.isActiveAndEnabled) {
            currentButtonSelection.Execute();
        } else {
            Debug.LogWarning("Keyboard navegation error: currentButtonSelection is NULL");
        }
    }

    /// <summary>
    /// HideCurrent and ShowCurrent toggle only the marker image, and only when a GameManager
    /// exists.
    /// </summary>
    public static void HideCurrent() {
        if (GameManager.instance != null) {
            GetKeyBoardSelectedButton().image.enabled = false;
        }
    }

    public static void ShowCurrent() {
        if (GameManager.instance != null) {
            GetKeyBoardSelectedButton().image.enabled = true;
        }
    }
}
