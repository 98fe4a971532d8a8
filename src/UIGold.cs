/*
 * Shows the player's gold and handles the prompt for dropping an amount. UpdateCoins stores the
 * amount and sets the text. ConfirmGoldDrop parses the typed value and checks it against the
 * stored amount before asking the player to drop it. Only if the drop succeeds does it subtract
 * the value and refresh the text.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


public class UIGold : MonoBehaviour
{

    public GameObject amountInquiry;

    public InputField amountToDropField;
    public Button confirmDropBtn;
    public Button cancelDropBtn;

    /// <summary>
    /// A local copy of the player's gold; only UpdateCoins and a successful drop change it.
    /// </summary>
    private int amount;
    public Text currentGoldAmountTxt;

    void Start()
    {
    }

    void Update()
    {
    }

    public void DropGoldAction()
    {
        amountInquiry.SetActive(true);
    }

    public void ConfirmGoldDrop()
    {

        // Text that is not a number is ignored, and the prompt stays open.
        if (Int32.TryParse(amountToDropField.text, out int amountToDrop))
        {
            // With amount 10, an input of 10 passes and leaves 0, while 11 is rejected. Zero and
            // negative inputs are rejected too, and in each rejected case the prompt stays open.
            if (amountToDrop > 0 && amount - amountToDrop >= 0)
            {
                Player player = GameManager.instance.player;
                bool coinsWereDropped = player.DropCoins(amountToDrop);
                if (coinsWereDropped)
                {
                    amount = amount - amountToDrop;
                    UpdateCoins(amount);
                }
                else
                {
                    // The player refused the drop, so the local amount is left as it was.
                    Debug.LogError("Droping of gold in inventory should match UI!");
                }
                amountInquiry.SetActive(false);
            }
        }
    }

    public void CancelGoldDrop()
    {
        amountInquiry.SetActive(false);
    }

    public void UpdateCoins(int gold)
    {
        amount = gold;
        // Only exactly 1 uses the singular, so 0 shows "0 coins".
        if (gold == 1)
        {
            currentGoldAmountTxt.text = gold + " coin";
        }
        else
        {
            currentGoldAmountTxt.text = gold + " coins";
        }
    }

}
