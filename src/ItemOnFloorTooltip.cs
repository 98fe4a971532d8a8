/*
 * Keeps a list of items and shows one text row per item in a floating panel. The rows are built
 * from the list each time the object is enabled, and they are destroyed again when it is disabled.
 * ShowIfPosible only activates the panel while the current game state equals forGameState. Update
 * hides the panel as soon as that state changes, and can rescale and reposition it to follow the
 * main camera's orthographic size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemOnFloorTooltip : MonoBehaviour
{
    protected List<Item> itemsToTooltip;
    private GameState forGameState = GameState.InGame;
    public float ORTOGRAPHIC_SCALE = 0.0015f;

    public GameObject singleItemHolderPrefab;
    public Transform itemContainer;
	public bool scaleForWorldSize;
	public Vector3 startingPosition;
    public bool notCentricPosition;


	 /// <summary>
	 /// Creates the list here because OnEnable, which Unity calls right after Awake, walks the list
	 /// without a null check.
	 /// </summary>
	 private void Awake()
    {
        CheckItemsList();
    }

    private void OnEnable()
    {  
        // Clears first so that re-enabling never stacks new rows on top of rows from an earlier
        // activation.
        ClearContainer();
        foreach (Item item in itemsToTooltip)
        {            
            GameObject go = Instantiate(singleItemHolderPrefab, itemContainer);
            
            Text goText = go.GetComponentInChildren<Text>();
            goText.text = item.GetTranslatedName();
            // Each row's text colour comes from the item itself, through Formulas.
            goText.color = Formulas.GetItemTextColor(item);
        }
    }
    
    private void OnDisable()
    {
        ClearContainer();
    }

    private void ClearContainer()
    {
        // The children are copied into a list before detaching, because after DetachChildren the
        // container no longer enumerates them.
        List<Transform> childrenList = new List<Transform>();

        foreach (Transform child in itemContainer)
        {
            childrenList.Add(child);
        }
        // Detaching empties the container at once, since Destroy only takes effect at the end of
        // the frame.
        itemContainer.DetachChildren();

        foreach (Transform child in childrenList)
        {
            Destroy(child.gameObject);
        } 
    }

    public void ShowIfPosible()
    {
        // Activates only an inactive panel, and only in the matching game state. Unlike Update,
        // this does not check GameManager.instance for null.
        if (!gameObject.activeSelf && forGameState == GameManager.instance.stateInputHandler.GetCurrentGameState())
        {
            gameObject.SetActive(true);            
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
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

        // The scale follows the camera zoom. For example, orthographicSize 5 times 0.0015 gives a
        // uniform scale of 0.0075. With notCentricPosition set, a startingPosition of (100, 50, 0)
        // becomes a local position of (0.75, 0.375, 0).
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
    /// Changes only the list; the rows on screen change the next time the panel is enabled.
    /// </summary>
    public void RemoveItemToDescribe(Item item)
    {
        if (itemsToTooltip != null)
        {
            itemsToTooltip.Remove(item);
        }
    }

    public void RemoveAll()
    {
        if (itemsToTooltip != null)
        {
            itemsToTooltip.Clear();
        }
    }

    public void AddItemToDescribe(Item item)
    {
        // Creates the list lazily, so items can be added before Awake has run.
        CheckItemsList();
        itemsToTooltip.Add(item);
    }

    public bool HasItemToDescribe()
    {
        return itemsToTooltip != null && itemsToTooltip.Count > 0;
    }

    private void CheckItemsList()
    {
        if (itemsToTooltip == null)
        {
            itemsToTooltip = new List<Item>();
        }
    }
}
