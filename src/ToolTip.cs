/*
 * Collects IHasTooltip sources and shows their texts joined by a dashed separator line. The text
 * is rebuilt at Start and each time ShowIfPosible activates the tooltip, which it does only while
 * the current game state equals forGameState. Update hides the tooltip when that state changes,
 * scales it with the camera if asked, and sizes the background to match the text every frame.
 * ExtendedToolTip adds a title on top of this behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolTip : MonoBehaviour
{
    protected List<IHasTooltip> tooltips;
    public Text tooltipText;
    public Image background;

    public bool scaleForWorldSize;
    public Vector3 startingPosition;
    public bool notCentricPosition;

    private GameState forGameState = GameState.InGame;
    public float ORTOGRAPHIC_SCALE = 0.0015f;

    private void Start()
    {
        SetUpText();
    }

    public void SetTooltipText(string text) {
        tooltipText.text = text;
    }

    /// <summary>
    /// Virtual so subclasses can build the text differently. An empty or null list leaves the
    /// current text untouched.
    /// </summary>
    protected virtual void SetUpText()
    {
        string tooltipTxt = string.Empty;
        if (tooltips != null && tooltips.Count > 0)
        {
            for (int i = 0; i < tooltips.Count; i++)
            {
                // Each source is asked for its text with a null argument.
                tooltipTxt += tooltips[i].GetToolTip(null);
                tooltipTxt += TOOLTIP_SEPARATOR;
            }

            // A separator is added after every source, so exactly one separator's length is cut
            // from the end. For example, sources "A" and "B" give "A" + separator + "B". TrimEnd
            // then removes any line breaks left at the end of the last source's text.
            tooltipTxt = tooltipTxt.Remove(tooltipTxt.Length-NUM_CHARS_TO_REMOVE_AT_END); //Remove last jump of lines
            tooltipTxt = tooltipTxt.TrimEnd('\r', '\n');
            tooltipText.text = tooltipTxt;
        }
    }

    protected static readonly string TOOLTIP_SEPARATOR = "\n--------------------\n";
    /// <summary>
    /// Derived from the separator, so the trimming stays correct if the separator text changes.
    /// </summary>
    protected static readonly int NUM_CHARS_TO_REMOVE_AT_END = ToolTip.TOOLTIP_SEPARATOR.Length;

    /// <summary>
    /// Sets the gating game state. The default only fills an empty text, so text that is already
    /// present is kept.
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
            // Rebuilds the text on every show, so sources added or removed while hidden are picked
            // up.
            SetUpText();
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

        if (gameObject.activeSelf && scaleForWorldSize)
        {
            float orthographictSize = Camera.main.orthographicSize;
            transform.localScale = new Vector3(orthographictSize * ORTOGRAPHIC_SCALE, orthographictSize * ORTOGRAPHIC_SCALE, orthographictSize * ORTOGRAPHIC_SCALE);
            if (notCentricPosition)
            {
                transform.localPosition = new Vector3(orthographictSize * ORTOGRAPHIC_SCALE * startingPosition.x, orthographictSize * ORTOGRAPHIC_SCALE * startingPosition.y, orthographictSize * ORTOGRAPHIC_SCALE * startingPosition.z);
            }
        }

        // Copies the text's size to the background every frame, so the background tracks the text
        // as it grows or shrinks.
        if (background != null) {
            background.rectTransform.sizeDelta = tooltipText.rectTransform.sizeDelta;
        }
    }
        
    /// <summary>
    /// Changes only the list; the visible text changes at the next Start or show.
    /// </summary>
    public void RemoveItemToDescribe(IHasTooltip hasTooltip)
    {
        if (tooltips != null)
        {
            tooltips.Remove(hasTooltip);
        }
    }

    public void RemoveAll()
    {
        if (tooltips != null)
        {
            tooltips.Clear();
        }
    }

    /// <summary>
    /// Creates the list lazily, so sources can be added before Start.
    /// </summary>
    public void AddItemToDescribe(IHasTooltip hasTooltip)
    {
        CheckItemsList();
        tooltips.Add(hasTooltip);
    }

    public bool HasItemToDescribe()
    {
        return tooltips != null && tooltips.Count > 0;
    }

    private void CheckItemsList()
    {
        if (tooltips == null)
        {
            tooltips = new List<IHasTooltip>();
        }
    }
}
