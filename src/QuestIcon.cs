/*
 * Shows a quest icon's tooltip once the pointer has rested on the parent tile's floor for over a
 * second. The handlers registered on that floor reset a timer on enter, add frame time while
 * hovering, and hide the tooltip on exit.
 */
using UnityEngine;

public class QuestIcon : MonoBehaviour
{
    private static readonly float TIME_TO_SHOW_TOOL_TIP = 1.0f;
    public ToolTip toolTip;
    public Tile parent;
    private float timeOverItem;

     

    // Use this for initialization
    void Start()
    {
        parent.tileFloor.RegisterMouseOverAction(OnMouseOver);
        parent.tileFloor.RegisterOnMouseEnterAction(OnMouseEnter);
        parent.tileFloor.RegisterOnMouseExitAction(OnMouseExit);
    }

    public void OnMouseEnter()
    {
        timeOverItem = 0;
    }

    public void OnMouseOver()
    {
        // Checked before this frame's time is added, and requested again on every later frame of
        // the hover.
        if (timeOverItem > TIME_TO_SHOW_TOOL_TIP)
        {
            toolTip.ShowIfPosible();
        }
        timeOverItem += Time.deltaTime;
    }

    public void OnMouseExit()
    {
        toolTip.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
