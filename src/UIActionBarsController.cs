/*
 * Cycles which of GameManager's action bars is shown, wrapping around at both ends.
 */
using UnityEngine;

public class UIActionBarsController : MonoBehaviour {
	
    private int numActionBars;

    // Use this for initialization
    void Start () {
	    numActionBars = GameManager.instance.actionBars.Length;
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void GoToPreviusActionBar() {
        // Adding numActionBars keeps the left operand non-negative for C#'s %: with 3 bars at
        // index 0, (3+0-1)%3 = 2.
        int newIndex = (numActionBars + GameManager.instance.currentlyActiveActionBarIndex - 1) % numActionBars;
        UpdateCurrentActionBar(newIndex);
    }

    public void GoToNextActionBar() {
        int newIndex = (numActionBars + GameManager.instance.currentlyActiveActionBarIndex + 1) % numActionBars;
        UpdateCurrentActionBar(newIndex);
    }

    /// <summary>
    /// The old bar is hidden before the new one is shown, so with a single bar, where both indices
    /// match, that bar stays active.
    /// </summary>
    private static void UpdateCurrentActionBar(int newIndex) {
        GameManager.instance.GetCurrentlyActiveActionBar().gameObject.SetActive(false);
        GameManager.instance.GetActionBar(newIndex).gameObject.SetActive(true);
        GameManager.instance.currentlyActiveActionBarIndex = newIndex;

        GameManager.instance.GetActionBar(newIndex).UpdateCooldowns();
    }
}
