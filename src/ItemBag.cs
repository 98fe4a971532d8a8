/*
 * Represents a pile of items lying on a map tile. The items sit on a stack whose top is the most
 * recently added one. Any item that implements IHasTTL is also tracked in a set, so each game tick
 * delivered by GameManager can count it down and drop it once it expires. After every change, the
 * sprite shows either the lone item or a shared bag sprite, and the floor tooltip is kept in step.
 * CheckRenderState destroys the GameObject when it finds the stack empty. SetUp must run before
 * Add, the pick methods or the first Update, because it creates the stack and supplies the tile.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;


public class ItemBag : MonoBehaviour, IJsonSerializable<JsonItemBag>, ICallOnGameTick, IDescribable
{
    
    
    private Stack<Item> items;
    private HashSet<IHasTTL> itemsWithTTL;
    private static readonly string MULTIPLE_ITEMS_SPRITE_LOCATION = "Items/itemBag";
    public ItemOnFloorTooltip itemsTooltip;
    public Outline outline;
    private Sprite itemsBagSprite;
    private Tile location;
    public SpriteRenderer render;
    public bool wasNotExploredFlag = true;
    /// <summary>
    /// Seconds of pointer hover, accumulated from Time.deltaTime in OnMouseOver, before the tooltip
    /// may appear.
    /// </summary>
    private static readonly float TIME_TO_SHOW_TOOL_TIP = 1f;
    private static readonly string I18N_ITEM_BAG_DESCRIBE_ONE = "describe.itembag.one";
    private static readonly string I18N_ITEM_BAG_DESCRIBE_SEVERAL = "describe.itembag.several";
    private static readonly string I18N_ITEM_BAG_DESCRIBE_SUFIX = "describe.itembag.sufix";

    
    void Awake()
    {
        itemsWithTTL = new HashSet<IHasTTL>();
        itemsBagSprite = Resources.Load<Sprite>(MULTIPLE_ITEMS_SPRITE_LOCATION);
        if (itemsBagSprite == null)
        {
            Debug.LogError("Could not load resource " + MULTIPLE_ITEMS_SPRITE_LOCATION);
        }
        // Registering makes CallOnTick run from the game's tick loop; RemoveSelf and OnDestroy
        // undo the registration.
        GameManager.instance.AddCallOnTick(this);
    }

    void Start()
    {
    }

    void Update()
    {
        if (location.IsUnexplored())
        {
            outline.StopShowing();
        }
        else
        {
            outline.StartShowing();
        }
    }

    private float timeOverItem;
    

    public void OnMouseEnter()
    {
        timeOverItem = 0f;
        outline.OnPointerEnter();
    }

    public void OnMouseOver()
    {
        if (location != null && !location.HasEntity() && !location.IsUnexplored())
        {
            if (timeOverItem > TIME_TO_SHOW_TOOL_TIP)
            {
                itemsTooltip.ShowIfPosible();
            }
        }

        // The timer grows on every frame the pointer stays over the bag, even while the tile is
        // occupied or unexplored. So after 1.2 s over an occupied tile, the tooltip appears on the
        // first frame after the entity leaves.
        timeOverItem += Time.deltaTime;
    }

    public void OnMouseExit()
    {
        itemsTooltip.gameObject.SetActive(false);
        outline.OnPointerExit();
    }

    public string Describe(Entity actor)
    {
        string name = string.Empty;
        // Returns an empty string for a null or empty stack. Otherwise it joins the one-or-several
        // prefix, the item names in stack order (newest first) separated by ", ", and the suffix.
        // With A added before B, the middle reads "B, A": each name gets a trailing separator, and
        // the last one is cut off afterwards.
        if (items != null && items.Count > 0)
        {
            if (items.Count == 1)
            {
                name += LanguageManager.Instance.GetTextValue(I18N_ITEM_BAG_DESCRIBE_ONE);
            }
            else
            {
                name += LanguageManager.Instance.GetTextValue(I18N_ITEM_BAG_DESCRIBE_SEVERAL);
            }
            foreach(Item item in items)
            {
                name += item.GetTranslatedName() + ", ";
            }
            name = name.Remove(name.Length - ", ".Length);
            name += LanguageManager.Instance.GetTextValue(I18N_ITEM_BAG_DESCRIBE_SUFIX);
        }
        return name;
    }




    public void OnMouseDown()
    {
        StartCoroutine(OnMouseDownCoroutine());
    }

    IEnumerator OnMouseDownCoroutine()
    {
        // After a 0.1 s pause, entering and then exiting resets the hover timer, hides the tooltip
        // and runs the outline's enter and exit handlers in turn.
        yield return new WaitForSeconds(0.1f);
        OnMouseEnter();
        OnMouseExit();
    }

    /// <summary>
    /// Pops and pushes back the top item only to read it, so the stack is left as it was. Two or
    /// more items show the shared bag sprite and exactly one shows that item's own sprite. An empty
    /// stack destroys the bag through RemoveSelf, so any caller that reaches here with no items
    /// ends the bag's life.
    /// </summary>
    private void CheckRenderState()
    {
        if (items.Count >= 2)
        {
            var firstItem = items.Pop();
            render.sprite = itemsBagSprite;
            items.Push(firstItem);
        }
        else if (items.Count == 1)
        {
            var ouniqueItem = items.Pop();
            render.sprite = ouniqueItem.GetSprite();
            items.Push(ouniqueItem);
        }
        else
        {
            RemoveSelf();
        }
    }

    public bool HasAny()
    {
        return items.Count > 0;
    }



    /// <summary>
    /// TTL items join the countdown set. Adding the same object twice puts it on the stack twice
    /// but in the set only once.
    /// </summary>
    public void Add(Item item)
    {
        if (item is IHasTTL)
        {
            itemsWithTTL.Add(item as IHasTTL);
        }
        items.Push(item);
        itemsTooltip.AddItemToDescribe(item);
        CheckRenderState();
    }

    /// <summary>
    /// Drains the stack and drops every entry that is the same object as item, so all duplicates
    /// go. Survivors are pushed onto a new stack in the order they were popped, which reverses
    /// them: top-to-bottom C, B, A minus B becomes A, C. The sprite is not refreshed here;
    /// CallOnTick does that after all removals.
    /// </summary>
    private void RemoveItem(Item item)
    {
        var toRestore = new Stack<Item>();
        while (items.Count > 0)
        {
            var currentItem = items.Pop();
            if (currentItem == item)
            {
                itemsTooltip.RemoveItemToDescribe(item);
                if (item is IHasTTL)
                {
                    itemsWithTTL.Remove(item as IHasTTL);
                }
            }
            else
            {
                toRestore.Push(currentItem);
            }
        }
        items = toRestore;
    }

    public void CallOnTick()
    {
        if (itemsWithTTL.Count > 0)
        {
            // Expired items are gathered first and removed afterwards, because RemoveItem deletes
            // from itemsWithTTL and changing a HashSet while enumerating it throws
            // InvalidOperationException.
            var toRemove = new HashSet<IHasTTL>();
            foreach (var itemWithTTL in itemsWithTTL)
            {
                
                // A true result from DecreaseTTL is what marks the item for removal.
                bool mustBeRemoved = itemWithTTL.DecreaseTTL();
                if (mustBeRemoved)
                {
                    toRemove.Add(itemWithTTL);
                }
            }
            foreach(var itemToRemove in toRemove)
            {
                RemoveItem(itemToRemove as Item);
            }
            CheckRenderState();
            if (items.Count <= 0)
            {
                RemoveSelf();
            }
        }
    }


    public Item PickSingleItem()
    {
        return PickSingleItem(true);
    }

    public Item PickSingleItem(
        bool checkRenderState
    )
    {
        // Takes the most recently added item. Pop throws InvalidOperationException on an empty
        // stack, so check HasAny first. With checkRenderState true, taking the last item destroys
        // the bag.
        var item = items.Pop();

        if (item is IHasTTL)
        {
            itemsWithTTL.Remove(item as IHasTTL);
        }

        itemsTooltip.RemoveItemToDescribe(item);

        if (checkRenderState)
        {
            CheckRenderState();
        }
        return item;
    }
    
    public List<Item> ListAll()
    {
        if (items == null)
        {
            return new List<Item>(0);
        }
        List<Item> itemsToList = new List<Item>(items.Count);
        var cache = items.GetEnumerator();
        while (cache.MoveNext())
        {
            itemsToList.Add(cache.Current);
        }
        return itemsToList;
    }

    public Item PickSpecificItem(Item specificItem)
    {
        if (specificItem != null)
        {
            Item itemToReturn = null;
            List<Item> itemsToRestore = new List<Item>();
            // Empties the whole bag without render checks, keeping the first item whose unique id
            // matches and collecting the rest. The rest are then re-added through Add, which
            // restores the TTL and tooltip state that PickSingleItem removed. Because re-adding
            // follows popped order, C, B, A picking B leaves A, C. If the match was the only item,
            // nothing is re-added and no render check runs, so the bag object and its sprite
            // remain.
            while (items.Count > 0)
            {
                var currentItem = PickSingleItem(false);
                if (itemToReturn == null &&currentItem.GetUniqueId() == specificItem.GetUniqueId())
                {
                    
                    itemToReturn = currentItem;
                }
                else
                {
                    itemsToRestore.Add(currentItem);
                }
            }
            if (itemsToRestore.Count > 0)
            {
                foreach (var item in itemsToRestore)
                {
                    Add(item);
                }
            }
            return itemToReturn;
        }
        return null;
    }

    public Item PickSpecificItem(ItemType itemType)
    {

        Item itemToReturn = null;
        List<Item> itemsToRestore = new List<Item>();
        while (items.Count > 0)
        {
            var currentItem = PickSingleItem(false);
            // Uses the same drain-and-restore steps as the overload above but matches on itemType,
            // so only the first item of that type found from the top is taken; with no match,
            // everything goes back and null is returned.
            if (itemToReturn == null && currentItem.itemType == itemType)
            {

                itemToReturn = currentItem;
            }
            else
            {
                itemsToRestore.Add(currentItem);
            }
        }
        if (itemsToRestore.Count > 0)
        {
            foreach (var item in itemsToRestore)
            {
                Add(item);
            }
        }
        return itemToReturn;
    }

    public Item PeekFirst()
    {
        // Returns the newest item without removing it; Peek throws on an empty stack.
        return items.Peek();
    }

    public int GetAmount()
    {
        return items.Count;
    }

    public void SetUp(Tile location)
    {
        this.location = location;
        // Replaces both collections, so calling SetUp again discards the contents without updating
        // the tooltip.
        items = new Stack<Item>();
        itemsWithTTL = new HashSet<IHasTTL>();
    }

    public void RemoveSelf()
    {
        // Clearing doFlashing ends the flashing coroutine's loop. Destroy only takes effect after
        // the current frame's update loop, so the renderer and sprite are cleared first to hide
        // the bag at once.
        doFlashing = false;
        transform.SetParent(null);
        render.enabled = false;
        GameManager.instance.RemoveCallOnTick(this);
        render.sprite = null;
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Covers destruction that does not go through RemoveSelf, so the tick loop stops calling
        // this bag either way.
        GameManager.instance.RemoveCallOnTick(this);
    }

    public void FillFromJson(JsonItemBag jsonItemBag)
    {
        // Items are added in list order, so the last entry ends up on top. GetJson writes the
        // stack top first, so saving and loading A, B, C (C on top) adds C, B, A in turn and
        // leaves A on top.
        foreach (var item in jsonItemBag.items)
        {
            var theItem = item.BuildOriginal();
            Add(theItem);
        }
    }

    public JsonItemBag GetJson()
    {
        var json = new JsonItemBag();
        json.items = new List<ISmartJson<Item>>();
        foreach (var item in items)
        {
            json.items.Add(item.GetJson());
        }
        return json;
    }

    private bool doFlashing = false;

    public void Flash()
    {
        doFlashing = true;
        StartCoroutine(OutlineItemCoroutine());
    }

    IEnumerator OutlineItemCoroutine()
    {
        var outline = GetComponent<Outline>();
        // Toggles the outline every 0.3 s until doFlashing is cleared, which RemoveSelf does.
        while (doFlashing)
        {
            if (outline.IsEnabled())
            {
                outline.DisableOutline();
            }
            else
            {
                outline.EnableOutline();
            }
            yield return new WaitForSeconds(0.3f);
        }
    }
}
