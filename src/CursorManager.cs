/*
 * Picks the hardware mouse cursor from what lies on the tile under the pointer and keeps the UI
 * playstyle setting in static fields. Awake builds the target sprite lookup, loads the playstyle
 * from PlayerPrefs once, and enables the in-game pointer for Classic and WithButtonCursor.
 * UpdateCursor chooses a texture by a fixed priority, while Update resets it to the default
 * whenever the game is not in the InGame state. Changing the playstyle saves it and refreshes the
 * keyboard-selected button highlight through SetupButtonCursor.
 */
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CursorManager : MonoBehaviour
{
    public Texture2D defaultCursorTexture;

    public Texture2D meleeAttackCursorTexture;

    public Texture2D rangedAttackCursorTexture;

    public Texture2D interactWithNPCTexture;

    public Texture2D lookCursorTexture;

    public Texture2D changelevelCursorTexture;

    public Texture2D interactTexture;

	public Texture2D stayPutCursorTexture;

	/// <summary>
	/// Caches the texture last passed to Cursor.SetCursor so it is set only on change.
	/// </summary>
	private Texture2D currentCursorTexture;

    /// <summary>
    /// Offset of the cursor's click point from the texture's top-left corner, in pixels.
    /// </summary>
    private Vector2 cursorHotspot;

    /// <summary>
    /// Static, so ShowCursor affects every instance and can be called without one.
    /// </summary>
    private static bool isShowingMousePointer = true;

    private static bool showsMousePointerInGameEnabled;

    private static readonly string PLAYSTYLE_KEY = "config.ui.playstyle";

    /// <summary>
    /// 0 is Classic.
    /// </summary>
    private static readonly int PLAYSTYLE_DEFAULT = 0;

    [Serializable]
    public struct TargetByType
    {
        public TargetType type;

        public Sprite targetSprite;
    }

    public TargetByType[] targetsAvailable;

    private Dictionary<TargetType, Sprite> targetSpritesByType;

    private TargetType currentTargetType;

    public enum TargetType
    {
        DefaultTarget,
        LookTarget,
        Ranged,
        SwapPosition,
    }

    /// <summary>
    /// The int values are what is stored in PlayerPrefs.
    /// </summary>
    public enum UIPlaystyleSupport
    {
        Classic = 0,

        NoPointer = 1,

        WithButtonCursor = 2,

        WithCursorNoPointer = 3,
    }

    private static UIPlaystyleSupport configuredUIPlaystyle;

    private static bool configuredUIKeyboardSupportSettingLoaded = false;

    // Use this for initialization
    void Awake()
    {
        this.cursorHotspot = new Vector2(1f, 1f);
        targetSpritesByType = new Dictionary<TargetType, Sprite>();
        foreach (TargetByType targetByType in targetsAvailable)
        {
            // Dictionary.Add throws if two entries in targetsAvailable share a type.
            targetSpritesByType.Add(targetByType.type, targetByType.targetSprite);
        }
        currentTargetType = TargetType.DefaultTarget;
        LoadConfiguredUIKeyboardSupport();
        showsMousePointerInGameEnabled = configuredUIPlaystyle == UIPlaystyleSupport.Classic || configuredUIPlaystyle == UIPlaystyleSupport.WithButtonCursor;
    }

    void Start()
    {
        SetupButtonCursor();
    }

	void Update()
	{
        // Outside InGame the cursor returns to the default once; the cache comparison stops it
        // being set again each frame.
        if (!GameManager.instance.inEditorMode && (currentCursorTexture != defaultCursorTexture) && !GameManager.instance.stateInputHandler.GetCurrentGameState().Equals(GameState.InGame))
		{
			currentCursorTexture = defaultCursorTexture;
			Cursor.SetCursor(currentCursorTexture, cursorHotspot, CursorMode.Auto);
		}
	}

    public void UpdateCursor(Player player, Tile tileCursorIsOn)
    {
        // Does nothing while the pointer is hidden, the playstyle has no in-game pointer, or there
        // is no tile.
        if (isShowingMousePointer && showsMousePointerInGameEnabled && tileCursorIsOn != null)
        {
            Texture2D cursorToUse;
            
            // Priority: a level change on an explored tile, then a visible entity, then a nearby
            // interactable on an explored tile, then the default.
            if(tileCursorIsOn.HasLevelChange() && !tileCursorIsOn.IsUnexplored())
            {
                cursorToUse = changelevelCursorTexture;
            }
            else if (tileCursorIsOn.IsVisible() && tileCursorIsOn.HasEntity())
            {
                // The player's own tile shows stay-put unless it holds a TileNearbyInteractable,
                // in which case the checks below run for the player.
                if((tileCursorIsOn.entity == player) && (!tileCursorIsOn.HasInteractable() || !(tileCursorIsOn.interactable is TileNearbyInteractable)))
                {
                    cursorToUse = stayPutCursorTexture;
                }
                else if (player.IsEnemy(tileCursorIsOn.entity))
                {
                    // An invisible enemy gets the same default cursor as an empty tile.
                    if (tileCursorIsOn.entity.IsInvisible())
                    {
                        cursorToUse = defaultCursorTexture;
                    }
                    else if (player.IsRanged())
                    {
                        cursorToUse = rangedAttackCursorTexture;
                    }
                    else
                    {
                        cursorToUse = meleeAttackCursorTexture;
                    }
                }
                else if (tileCursorIsOn.entity is NPC)
                {
                    cursorToUse = interactWithNPCTexture;
                }
                else
                {
                    cursorToUse = defaultCursorTexture;
                }
            }
            else if(tileCursorIsOn.HasInteractable() && tileCursorIsOn.interactable is TileNearbyInteractable && !tileCursorIsOn.IsUnexplored())
            {
                cursorToUse = interactTexture;
            }
            else
            {
                cursorToUse = defaultCursorTexture;
            }

            if(cursorToUse != currentCursorTexture)
            {
                currentCursorTexture = cursorToUse;
                Cursor.SetCursor(currentCursorTexture, cursorHotspot, CursorMode.Auto);
            }
        }
    }

    public void SetCurrentTargetType(TargetType type)
    {
        currentTargetType = type;
    }

    public Sprite GetCurrentTargetSprite()
    {
        // Throws KeyNotFoundException if targetsAvailable had no sprite for the current type.
        return targetSpritesByType[currentTargetType];
    }

    public static void ShowCursor(bool showCursor)
    {
        isShowingMousePointer = showCursor;

        if (showCursor)
        {
            Cursor.visible = true;
        }
        else
        {
            Cursor.visible = false;
        }
    }

    public static bool ShowsMousePointerInGame()
    {
        return showsMousePointerInGameEnabled;
    }

    public static void LoadConfiguredUIKeyboardSupport()
    {
        if (!configuredUIKeyboardSupportSettingLoaded)
        {
            // The stored int indexes the enum's values in declaration order, so 0 to 3 map to the
            // four playstyles and any other stored value throws IndexOutOfRangeException.
            configuredUIPlaystyle = (UIPlaystyleSupport) Enum.GetValues(typeof(UIPlaystyleSupport)).GetValue(PlayerPrefs.GetInt(PLAYSTYLE_KEY, PLAYSTYLE_DEFAULT));
            configuredUIKeyboardSupportSettingLoaded = true;
        }
    }

    public static UIPlaystyleSupport GetUIKeyboardSupportFromConfig()
    {
        return configuredUIPlaystyle;
    }

    /// <summary>
    /// Saves the choice, recomputes whether the in-game pointer shows, and refreshes the button
    /// highlight at once.
    /// </summary>
    public static void SetUIKeyboardSupportFromConfig(UIPlaystyleSupport newUIKeyboardSupport)
    {
        configuredUIPlaystyle = newUIKeyboardSupport;
        PlayerPrefs.SetInt(PLAYSTYLE_KEY, (int) configuredUIPlaystyle);
        PlayerPrefs.Save();
        showsMousePointerInGameEnabled = configuredUIPlaystyle == UIPlaystyleSupport.Classic || configuredUIPlaystyle == UIPlaystyleSupport.WithButtonCursor;
        SetupButtonCursor();
    }

    public static void SetupButtonCursor()
    {
        // Guards against calls before the GameManager or its UI handler exist.
        if (GameManager.instance != null && GameManager.instance.uiHandler != null)
        {
            Image selectedButtonImage = GameManager.instance.uiHandler.keyBoardSelectedButton.image;
            if (configuredUIPlaystyle == UIPlaystyleSupport.Classic || configuredUIPlaystyle == UIPlaystyleSupport.NoPointer)
            {
                // Classic and NoPointer make the selected-button highlight fully transparent; the
                // other playstyles make it opaque.
                selectedButtonImage.color = new Color(1, 1, 1, 0);
            }
            else
            {
                selectedButtonImage.color = new Color(1, 1, 1, 1);
            }
        }
    }
}
