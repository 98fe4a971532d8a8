/*
 * Builds a bar of NUM_ACTION_BUTTONS slots from a prefab and ties each slot index to a fixed key,
 * Alpha1 through Alpha0 and then F1 through F10. A press is stored as a pending slot index, and
 * GetInputValuePressed reads it once and returns a copy of that slot's key value. The other
 * methods run over the slots to map, unmap, refresh or cancel usables. Awake builds the slot array
 * and key table, so it must run before any of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIActionBar : MonoBehaviour {

	public GameObject actionButtonPrefab;
	/// <summary>
	/// Overwritten in Awake, so any Inspector assignment is discarded; index j holds the slot that
	/// received number j in SetUp.
	/// </summary>
	public UIActionBarSlot[] actionButtons;
	public readonly int NUM_ACTION_BUTTONS = 20;

	/// <summary>
	/// Static, so every bar shares these key objects; GetInputValueForSlot returns Copy() results
	/// rather than handing them out.
	/// </summary>
	public static InputValue Alpha1 = new InputValue(KeyValue.Alpha1);
	public static InputValue Alpha2 = new InputValue(KeyValue.Alpha2);
	public static InputValue Alpha3 = new InputValue(KeyValue.Alpha3);
	public static InputValue Alpha4 = new InputValue(KeyValue.Alpha4);
	public static InputValue Alpha5 = new InputValue(KeyValue.Alpha5);
	public static InputValue Alpha6 = new InputValue(KeyValue.Alpha6);
	public static InputValue Alpha7 = new InputValue(KeyValue.Alpha7);
	public static InputValue Alpha8 = new InputValue(KeyValue.Alpha8);
	public static InputValue Alpha9 = new InputValue(KeyValue.Alpha9);
	public static InputValue Alpha0 = new InputValue(KeyValue.Alpha0);
	public static InputValue F1 = new InputValue(KeyValue.F1);
	public static InputValue F2 = new InputValue(KeyValue.F2);
	public static InputValue F3 = new InputValue(KeyValue.F3);
	public static InputValue F4 = new InputValue(KeyValue.F4);
	public static InputValue F5 = new InputValue(KeyValue.F5);
	public static InputValue F6 = new InputValue(KeyValue.F6);
	public static InputValue F7 = new InputValue(KeyValue.F7);
	public static InputValue F8 = new InputValue(KeyValue.F8);
	public static InputValue F9 = new InputValue(KeyValue.F9);
	public static InputValue F10 = new InputValue(KeyValue.F10);

    public static InputValue PreviousActionBar = new InputValue(KeyValue.PreviousActionBar);
    public static InputValue NextActionBar = new InputValue(KeyValue.NextActionBar);
    

    /// <summary>
    /// Maps slot index to key: the post-increment starts at 0, so slot 0 is Alpha1, slot 9 is
    /// Alpha0, slot 10 is F1 and slot 19 is F10.
    /// </summary>
    private Dictionary<int, InputValue> actionSlotsToInputs;

	/// <summary>
	/// Pending slot press; -1 means none is pending.
	/// </summary>
	private int actionSlotToExecute;
	private bool setOriginalPositions;

	private void Awake() {
		actionButtons = new UIActionBarSlot[NUM_ACTION_BUTTONS];

		actionSlotsToInputs = new Dictionary<int, InputValue>();
        int i = 0;
        actionSlotsToInputs.Add(i++, Alpha1);
        actionSlotsToInputs.Add(i++, Alpha2);
        actionSlotsToInputs.Add(i++, Alpha3);
        actionSlotsToInputs.Add(i++, Alpha4);
        actionSlotsToInputs.Add(i++, Alpha5);
        actionSlotsToInputs.Add(i++, Alpha6);
        actionSlotsToInputs.Add(i++, Alpha7);
        actionSlotsToInputs.Add(i++, Alpha8);
        actionSlotsToInputs.Add(i++, Alpha9);
        actionSlotsToInputs.Add(i++, Alpha0);
        actionSlotsToInputs.Add(i++, F1);
        actionSlotsToInputs.Add(i++, F2);
        actionSlotsToInputs.Add(i++, F3);
        actionSlotsToInputs.Add(i++, F4);
        actionSlotsToInputs.Add(i++, F5);
        actionSlotsToInputs.Add(i++, F6);
        actionSlotsToInputs.Add(i++, F7);
        actionSlotsToInputs.Add(i++, F8);
        actionSlotsToInputs.Add(i++, F9);
        actionSlotsToInputs.Add(i++, F10);
        

        actionSlotToExecute = -1;

        // The prefab must carry a UIActionBarSlot, since the GetComponent result is stored and
        // used without a check.
        for(int j = 0; j < NUM_ACTION_BUTTONS; j++) {
			GameObject actionButton = Instantiate(actionButtonPrefab);
			RectTransform imageTransform = actionButton.transform as RectTransform;
			// Passing false keeps the prefab's local layout instead of preserving its world
			// position under the new parent.
			imageTransform.transform.SetParent(gameObject.transform as RectTransform, false);
			UIActionBarSlot slot = actionButton.GetComponent<UIActionBarSlot>();
			actionButtons[j] = slot;

            slot.SetUp(this, j);
		}
	}

	private void Start(){
		GameManager.instance.levelManager.SubscribeEventOnLevelLoadFinish(UpdateCooldowns);
	}

	private void Update () {

	}

	public void InformUsableRemoved(IUsable usable, bool greyOutInsteadOfRemove) {
		UnMap(usable, greyOutInsteadOfRemove);
	}

	/// <summary>
	/// pos must be 0 to 19 or the array index throws; the old mapping is cleared before the new one
	/// is set.
	/// </summary>
	public void MapUsable(IUsable usable, int pos) {
		actionButtons[pos].UnMap();
		actionButtons[pos].MapUsable(usable);
	}

	/// <summary>
	/// Takes the lowest-index empty slot; when all 20 are mapped, the usable is not placed and
	/// nothing is reported.
	/// </summary>
	public void MapToFreeSlot(IUsable usable) {
		foreach(UIActionBarSlot slot in actionButtons) {
			if(!slot.HasMapping()) {
				slot.MapUsable(usable);
				return;
			}
		}
	}

	public bool HasUsableMapped(IUsable usable) {
		foreach(UIActionBarSlot slot in actionButtons) {
			if(slot.HasMapping() && slot.HasUsable(usable)) {
				return true;
			}
		}

		return false;
	}

    public void UnMap(IUsable usable, bool greyOutInsteadOfRemove = false) {
        UnMap(usable, greyOutInsteadOfRemove, 0);
    }

    /// <summary>
    /// Every slot holding the usable is unmapped, not just the first, so a usable placed twice is
    /// cleared from both.
    /// </summary>
    public void UnMap(IUsable usable, bool greyOutInsteadOfRemove, int itemsLeft) {
		foreach(UIActionBarSlot slot in actionButtons) {
    		if(slot.HasMapping() && slot.HasUsable(usable)) {
				slot.UnMap(greyOutInsteadOfRemove, itemsLeft);	    
    		}
    	}
    }

	public void SetActionSlotToExecute(int slot) {
		actionSlotToExecute = slot;
	}

	/// <summary>
	/// Consumes the pending press: after PressAction(3), the first call returns a copy of Alpha4's
	/// value and a second call returns null.
	/// </summary>
	public InputValue GetInputValuePressed() {
		if(actionSlotToExecute >= 0) {
			InputValue inputValue = GetInputValueForSlot(actionSlotToExecute);
			actionSlotToExecute = -1;
			return inputValue;
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// Indexes outside 0 to 19 throw KeyNotFoundException from the dictionary.
	/// </summary>
	public InputValue GetInputValueForSlot(int slotIndex) {
		return actionSlotsToInputs[slotIndex].Copy();
	}

	public void PressAction(int actionNum) {
		actionSlotToExecute = actionNum;
	}

	/// <summary>
	/// Skips empty slots; runs after each level load and whenever the bars controller shows this
	/// bar.
	/// </summary>
	public void UpdateCooldowns() {
		foreach(UIActionBarSlot slot in actionButtons) {
    		if(slot.HasMapping()) {
				slot.UpdateUsableState();
    		}
    	}
	}

	public void UpdateInformation() {
		foreach(UIActionBarSlot slot in actionButtons) {
    		if(slot.HasMapping()) {
    			slot.UpdateItemAmounts();
    		}
    	}
	}

	public void CancelAllActions() {
    	foreach(UIActionBarSlot slot in actionButtons) {
    		if(slot.HasMapping()) {
    			slot.CancelAction();
    		}
    	}
	}
}
