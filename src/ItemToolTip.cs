/*
 * Describes a single Item with its translated name, its colour and its description. The text is
 * applied at Start and again each time ShowIfPosible activates the tooltip, so an item assigned
 * while it is hidden shows up on the next show. Update hides the tooltip when the game state
 * leaves forGameState and, if enabled, scales it with the camera's orthographic size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemToolTip : MonoBehaviour
{
    private Item itemToDescribe;
    public Text itemName;
    public Text tooltipText;
    public Image background;

    private GameState forGameState = GameState.InGame;
    public float ORTOGRAPHIC_SCALE = 0.0015f;
    public bool scaleForWorldSize;
    public Vector3 startingPosition;
    public bool notCentricPosition;

    void Start()
    {
        SetUpText();
    }

    private void SetUpText()
    {
        // With no item set, the texts are left as they are, so a default from SetUp or earlier
        // text stays visible.
        if (itemToDescribe != null)
        {
            itemName.text = itemToDescribe.GetTranslatedName();
            itemName.color = Formulas.GetItemTextColor(itemToDescribe);
            tooltipText.text = itemToDescribe.GetTranslatedDescription();
        }
    }

    /// <summary>
    /// Sets the game state that gates visibility. The default description only fills an empty text,
    /// so a description that is already set is kept.
    /// </summary>
    public void SetUp(string defaultDescription, GameState gameState)
    {
        forGameState = gameState;
        if (tooltipText.text == string.Empty)
        {
            tooltipText.text = defaultDescription;
        }
    }

    public void ShowIfPosible()
    {
        if (!gameObject.activeSelf && forGameState == GameManager.instance.stateInputHandler.GetCurrentGameState())
        {
            // Refreshes the text before activating, so it matches whichever item is set at that
            // moment.
            SetUpText();
            gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (gameObject.activeSelf)
        {
            if (GameManager.instance != null)
            {
                if (forGameState != GameManager.instance.stateInputHandler.GetCurrentGameState())
                {
                    gameObject.SetActive(false);
                }
            }
        }

        // Applies the same scaling as the other tooltips: scale = orthographicSize ×
        // ORTOGRAPHIC_SCALE, and with notCentricPosition the position is startingPosition times
        // that same factor.
        if (gameObject.activeSelf && scaleForWorldSize)
        {
            float orthographictSize = Camera.main.orthographicSize;
            transform.localScale = new Vector3(orthographictSize * ORTOGRAPHIC_SCALE, orthographictSize * ORTOGRAPHIC_SCALE, orthographictSize * ORTOGRAPHIC_SCALE);
            if(notCentricPosition){
                transform.localPosition = new Vector3(orthographictSize * ORTOGRAPHIC_SCALE * startingPosition.x, orthographictSize * ORTOGRAPHIC_SCALE * startingPosition.y, orthographictSize * ORTOGRAPHIC_SCALE * startingPosition.z);
            }
        }
    }

    /// <summary>
    /// Empties both texts as well as the item, so a later SetUp can put its default description
    /// back in.
    /// </summary>
    public void RemoveItemToDescribe()
    {
        if (itemToDescribe != null)
        {
            itemToDescribe = null;
            this.tooltipText.text = string.Empty;
            this.itemName.text = string.Empty;
        }
    }

    /// <summary>
    /// Only stores the item; the text is written at Start or at the next ShowIfPosible.
    /// </summary>
    public void AddItemToDescribe(Item itemToDescribe)
    {
        this.itemToDescribe = itemToDescribe;
    }

    public bool HasItemToDescribe()
    {
        return itemToDescribe != null;
    }
}
