using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row for one signed reward amount; used for attribute gains and for experience.
/// </summary>
public class UIAttributeRewardItem : MonoBehaviour {

    public Text amountText;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetUp(int amount){
        // Zero counts as negative here, so SetUp(0) shows "- 0"; callers skip zero attributes.
        // Example: -3 shows "- 3", 5 shows "+ 5".
        this.amountText.text = (amount > 0 ? "+ " : "- ") + Mathf.Abs(amount);
        // Reset scale after the caller reparents the row, so it is not drawn at the parent's
        // scale.
        this.transform.localScale = new Vector3(1, 1, 1);
    }

}
