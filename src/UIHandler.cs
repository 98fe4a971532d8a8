/*
 * Central UI hub that holds references to every UI panel. It registers itself as
 * GameManager.instance.uiHandler in Awake, so other code reaches the panels through GameManager.
 * It also creates world-map event popups and contextual tile menus, and remembers the last tile
 * menu so it can be closed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIHandler : MonoBehaviour
{
    public UITopGameGUI uiTopGameGUI;
    public UIMenu uiMenu;
    public UIExpirienceBar uiExpirienceBar;
    public UIExtendedGUI uiExtendedGUI;
    public DebugConsole debugConsole;
    public GameObject debugConsoleInputGO;
    public UIGameOver uiGameOver;
    public UITimedGame uiTimedGame;
    public UISpeedRunTables uiSpeedRunTables;
    public AudioSource uiSFXAudioSource;
    public UIMerchantWindow uiMerchantWindow;
    public UIPickUpWindow uiPickUpWindow;
    public UIQuestReward uiQuestReward;
    public GameObject uiWorldMapEventPrefab;
    public GameObject uiWorldMapEventChoicePrefab;
    public UIDecisionPopup uiDecisionPopup;
    public UIAltarOfPowerPopUp uiAltarOfPowerPopUp;
    public GameObject contextualTileMenuPrefab;

    public UIDungeonDifficulty uiDungeonDifficulty;
    public LowHP lowHPUI;

    /// <summary>
    /// Set in Start only outside editor mode, so it stays null in editor mode. UIExtendedGUI reads
    /// it through uiHandler.player.
    /// </summary>
    [HideInInspector]
    public Player player;

    private Matrix4x4 matrix;
    public UIKeyBoardSelectedButton keyBoardSelectedButton;

    public Transform newUIObjectsContainerTransform;
    
    private ContextualTileMenu contextualTileMenu;

    private void Awake()
    {
        // Done in Awake, which Unity runs before any Start, so other components can use
        // GameManager.instance.uiHandler from their own Start.
        GameManager.instance.uiHandler = this;
        if (keyBoardSelectedButton != null)
            this.keyBoardSelectedButton.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        if (!GameManager.instance.inEditorMode)
        {
            player = GameManager.instance.player;
        }
       
        uiMenu.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void UpdateCharacterName(string name)
    {
        this.uiTopGameGUI.nameButton.GetComponentInChildren<Text>().text = name;
        uiExtendedGUI.uiCharacterInfo.characterName.SetValue(name);
    }
    
    public void OpenCloseDebugConsole()
    {
        if (debugConsole.gameObject.activeSelf)
        {
            this.debugConsole.gameObject.SetActive(false);
        }
        else
        {
            this.debugConsole.gameObject.SetActive(true);
            // Selects the console's input object, so keyboard input goes to it as soon as it
            // opens.
            EventSystem.current.SetSelectedGameObject(debugConsoleInputGO);
        }
    }

    public void InformWorldMapEvent(BaseExplorable baseExplorable, Entity actor)
    {
        // Only the player gets a popup; events for other actors are ignored. Explorables that
        // implement IExplorableCheck get the choice prefab, and all others get the plain event
        // prefab.
        if (actor is Player)
        {
            // After either branch, the popup is stretched to its parent and then anchored to a
            // band from 65% to 95% of the width and about 21% to 79% of the height. The two y
            // anchors add up to 1, so the band is centred vertically.
            GameObject uiWorldEventPopUp;
            if (baseExplorable is IExplorableCheck)
            {
                uiWorldEventPopUp = Instantiate(uiWorldMapEventChoicePrefab, this.gameObject.transform);
                uiWorldEventPopUp.GetComponent<UIWorldMapChoice>().SetUp(baseExplorable as IExplorableCheck, actor);
            }
            else
            {
                uiWorldEventPopUp = Instantiate(uiWorldMapEventPrefab, this.gameObject.transform);
                uiWorldEventPopUp.GetComponent<UIWorldEvent>().SetUp(baseExplorable, actor);
            }

            (uiWorldEventPopUp.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, 0f);
            (uiWorldEventPopUp.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 0f);
            (uiWorldEventPopUp.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, 0f);
            (uiWorldEventPopUp.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0f, 0f);
            (uiWorldEventPopUp.transform as RectTransform).anchorMax = new Vector2(.95f, 0.7883425f);
            (uiWorldEventPopUp.transform as RectTransform).anchorMin = new Vector2(.65f, 0.2116576f);
            (uiWorldEventPopUp.transform as RectTransform).localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void CreateContextualTileMenuAt(Tile t)
    {
        GameObject uiContextualTile = Instantiate(this.contextualTileMenuPrefab);
        // Converts the tile's world position to screen pixels with the main camera. That point
        // becomes the menu's position after reparenting.
        Vector3 pos = GameManager.instance.GetMainCamera().GetCameraObject().WorldToScreenPoint(t.transform.position);
        uiContextualTile.transform.SetParent(this.gameObject.transform);
        (uiContextualTile.transform as RectTransform).position = pos;

        ContextualTileMenu ctm = uiContextualTile.GetComponent<ContextualTileMenu>();
        ctm.SetUp(t);
        // Only the most recent menu is tracked. Creating a new one does not close an earlier one
        // here.
        this.contextualTileMenu = ctm;
    }

    public void CloseContextualTileMenu()
    {
        // Does nothing if no menu has been created yet.
        if(this.contextualTileMenu != null)
        {
            this.contextualTileMenu.CloseAndIgnoreNewState();
        }
    }
}
