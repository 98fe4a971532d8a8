/*
 * Fills one item reward row with "x" and the amount, the item's translated name and its sprite,
 * and resets the row's scale, logging any exception instead of throwing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemReward : MonoBehaviour {

    public Text amountText;
    public Text itemName;
    public Image icon;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetUp(int amount, Item item){
		try{
			this.amountText.text = "x" + amount;
			this.itemName.text = item.GetTranslatedName();
			this.icon.sprite = item.GetSprite();

			this.transform.localScale = new Vector3(1, 1, 1);
		}catch(System.Exception e){
			Debug.LogError(e);
		}
	}

}
