/*
 * Drag-and-drop base classes for UI elements. The two static fields are shared by every handler,
 * so other code can see what is being dragged. The copy variant spawns a floating clone of an
 * image that follows the mouse and is removed at drag end, unless the clone has a UIActionBarSlot.
 * The move variant drags an existing image, snaps it back to its start, and calls UnMap when the
 * drop is far enough away.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class UIBaseDragEnabled : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Shared by every drag handler instance. Begin-drag sets these two fields, and end-drag clears
    /// or resets them.
    /// </summary>
    public static IDraggable objectBeingDragged;
    public static GameObject draggedImageGO;


    public abstract void OnBeginDrag(PointerEventData eventData);

    public abstract void OnDrag(PointerEventData eventData);

    public abstract void OnEndDrag(PointerEventData eventData);

    public abstract IDraggable GetIDraggable();

}

public abstract class UIDragAndCopyHandler : UIBaseDragEnabled
{

    public GameObject draggableImagePrefab;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        objectBeingDragged = GetIDraggable();
        if (objectBeingDragged != null)
        {
            draggedImageGO = GetDragedImage();
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (draggedImageGO != null)
        {
            draggedImageGO.transform.position = Input.mousePosition;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        objectBeingDragged = null;
        // The clone is kept if it carries a UIActionBarSlot and destroyed otherwise. The field is
        // not reset here, but Unity's overloaded null check treats a destroyed object as null.
        if (draggedImageGO != null && draggedImageGO.GetComponent<UIActionBarSlot>() == null)
        {
            Destroy(draggedImageGO);
        }
    }

    void OnDisable()
    {
        // Ends any drag in progress when this handler is disabled mid-drag. Null is accepted
        // because OnEndDrag never reads eventData.
        this.OnEndDrag(null);
    }

    protected abstract Image GetImageToCopyAndDrag();

    protected GameObject GetDragedImage()
    {
        Image img = GetImageToCopyAndDrag();

        GameObject go = Instantiate(draggableImagePrefab);
        go.transform.position = img.transform.position;
        Image newImage = go.GetComponent<Image>();
        newImage.sprite = img.sprite;
        // Sizes the clone from the source's actual rect, so it matches the on-screen size whatever
        // the source's anchors are.
        newImage.rectTransform.sizeDelta = new Vector2(img.rectTransform.rect.width, img.rectTransform.rect.height);
        go.transform.SetParent(GameManager.instance.uiHandler.transform);
        return go;
    }
}

public abstract class UIDragAndMoveHandler : UIBaseDragEnabled
{
    protected Vector3 startPosition;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        objectBeingDragged = GetIDraggable();
        if (objectBeingDragged != null)
        {
            draggedImageGO = GetDragedImageGO();
            startPosition = this.gameObject.transform.position;
        }
        // Lets pointer raycasts pass through this element while it is dragged. This runs even when
        // there is nothing to drag, and OnEndDrag always restores it.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (draggedImageGO != null)
        {
            draggedImageGO.transform.position = Input.mousePosition;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (draggedImageGO != null)
        {
            objectBeingDragged = null;
            // Unmaps when the drop point is farther from the start than the image's own diagonal.
            // For example, with a sizeDelta of (40,40) the limit is about 56.6: a drop 60 units
            // away unmaps, and one 50 units away does not. Either way the image returns to
            // startPosition.
            if ((startPosition - draggedImageGO.transform.position).magnitude > (draggedImageGO.transform as RectTransform).sizeDelta.magnitude)
            {
                UnMap();
            }
            draggedImageGO.transform.position = startPosition;
            draggedImageGO = null;
        }
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    protected abstract GameObject GetDragedImageGO();

    protected abstract void RemoveOld();

    public abstract IUsable UnMap();

}
