/*
 * Shows the whole level through a separate map camera. Open and ToggleMap size the orthographic
 * camera from the level width, centre it on the level and switch the input state. ToggleMap flips
 * camera, container and state between map and in-game without touching lighting. Open also
 * brightens the lighting, and Close restores it and turns camera and container off.
 */
using UnityEngine;

public class UIMapInfo : UIBaseInfo
{
    public Camera mapCamera;
    public GameObject mapContainer;

    public ButtonKeyboardNavegator initialButtonKeyboardNavegator;

    private void Start()
    {
    }
    private void Update()
    {
    }
    private void Awake()
    {

    }

    private void OnEnable()
    {
        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.ViewingMap);
    }

    public void ToggleMap()
    {
        // orthographicSize is half the visible height, so a level 40 wide gets size 20, showing 40
        // units vertically, and is centred at x 20 and half the height, with z fixed at -8.
        mapCamera.orthographicSize = GameManager.instance.GetCurrentLevel().width / 2f;
        mapCamera.transform.position = new Vector3(GameManager.instance.GetCurrentLevel().width / 2f, GameManager.instance.GetCurrentLevel().height / 2f, -8);
        if (mapCamera.enabled)
        {
            GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
            mapCamera.enabled = false;
            mapContainer.SetActive(false);
        }
        else
        {
            GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.ViewingMap);
            mapCamera.enabled = true;
            mapContainer.SetActive(true);
        }
    }

    public override void Open()
    {
        mapCamera.orthographicSize = GameManager.instance.GetCurrentLevel().width / 2f;
        mapCamera.transform.position = new Vector3(GameManager.instance.GetCurrentLevel().width / 2f, GameManager.instance.GetCurrentLevel().height / 2f, -8);
        if (!mapCamera.enabled)
        {
            mapCamera.enabled = true;
            mapContainer.SetActive(true);
        }
        base.Open();

        // Lighting stays brightened while the map is open and is restored in Close.
        GeneralLightManager.SetBrightestGameLighting();
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.ViewingMap);
    }

    public override void Close()
    {
        GeneralLightManager.SetUsualGameLighting();
        if (mapCamera.enabled)
        {
            mapCamera.enabled = false;
            mapContainer.SetActive(false);
        }
        base.Close();
    }
}
