/*
 * Backs the settings window: Start copies stored values from audio, graphics, PlayerPrefs and
 * several static managers into the controls, and each handler writes a changed control back to its
 * store. Most handlers do nothing while inSetUp is set, so values Start loads are not written
 * straight back. Done applies the frame rate and streaming settings and, in game, returns to the
 * menu state. The seasonal easter egg flag is cached in statics so other code can read it without
 * this window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettings : MonoBehaviour
{
    public bool isMainMenu;
    public AudioManager musicManager;
    public Slider masterVolumeSlider;
    public Slider musicVolumeSlider;
    public Slider ambientVolumeSlider;
    public Slider sfxVolumeSlider;
    public Slider movingAnimationSpeedSlider;
    public Slider meleeAnimationSpeedSlider;
    public Text songName;
    public GraphicsManager graphicsManager;
    public InputField frameRate;
    public Slider cameraDistanceSlider;
    public Toggle shakingEnabled;
    public Toggle tutorialEnabled; 
    public Button restartTutorial;
    public Toggle showEnergyBar;
    public Toggle enableAutoUnlockUnlockables;
    public Dropdown battleTextsDropDown;
    public Dropdown uiKeyboardSupportDropDown;
    public Toggle compressGameSaveFiles;
    public Toggle enableSeasonalEasterEggs;
    public TwitchManager twitchConfig;
    public ButtonKeyboardNavegator defaultButtonKeyboardNavegator;

    private void OnEnable()
    {
        if (defaultButtonKeyboardNavegator != null)
        {
            ButtonKeyboardNavegator.SetCurrent(defaultButtonKeyboardNavegator);
        }
    }

    private static readonly string CAMERA_DISTANCE_SLIDER_VALUE_KEY = "camera.distance.slider.value";
    public static readonly string IS_ENERGY_BAR_ENABLED_KEY = "energy.bar.enabled";

    /// <summary>
    /// PrefrencesKey -- enable.seasonal.easter.eggs
    /// values
    /// 1-Enabled
    /// 0-Disabled
    /// </summary>
    private static readonly string ENABLE_SEASONAL_EASTER_EGGS = "enable.seasonal.easter.eggs";

    /// <summary>
    /// Set only by Start; until then AreSeasonalEasterEggEnabled reads PlayerPrefs on each call.
    /// </summary>
    private static bool seasonalEasterEggEnabledLoaded = false;
    
    private static bool seasonalEasterEggEnabled;

    /// <summary>
    /// True only while Start fills the controls; handlers check it to ignore the change events that
    /// filling raises.
    /// </summary>
    private bool inSetUp;

    // Use this for initialization
    void Awake()
    {
        
        if (!isMainMenu)
        {
            ((CustomOutOfGameGS) GameState.InMenuSettings).SetCloseStateAction(GameManager.instance.uiHandler.uiMenu.gameSettigns.Done, new InputValue(KeyValue.Cancel));
            
        }
    }

    void Start()
    {
        // Setting slider, toggle and dropdown values here raises their change events.
        inSetUp = true;
        
        songName.text = musicManager.GetSongPlaying();
        masterVolumeSlider.value = musicManager.GetMasterVolume();
        ambientVolumeSlider.value = musicManager.GetAmbientVolume();
        musicVolumeSlider.value = musicManager.GetMusicVolume();
        sfxVolumeSlider.value = musicManager.GetSFXVolume();
        if (!isMainMenu)
        {
            cameraDistanceSlider.maxValue = graphicsManager.maxTileSize;
            cameraDistanceSlider.minValue = graphicsManager.minTileSize;
            // With no stored value the camera distance defaults to the midpoint of the tile size
            // range, e.g. min 32 and max 64 give 48.
            cameraDistanceSlider.value = PlayerPrefs.GetFloat(CAMERA_DISTANCE_SLIDER_VALUE_KEY, (graphicsManager.maxTileSize + graphicsManager.minTileSize)/2);
        }

        movingAnimationSpeedSlider.value = MovingObject.GetMovementAnimationSpeed();
        meleeAnimationSpeedSlider.value = BaseBodyRenderer.GetMeleeAnimationSpeed();
        
        // A missing key means the tutorial is on; a stored 1 means on and any other number off.
        if (PlayerPrefs.HasKey(TutorialManager.IS_ENABLED_KEY))
        {
            tutorialEnabled.isOn = PlayerPrefs.GetInt(TutorialManager.IS_ENABLED_KEY) == 1;
        }
        else
        {
            tutorialEnabled.isOn = true;
        }
        
        showEnergyBar.isOn = HasEnergyBarEnabled();

        enableAutoUnlockUnlockables.isOn = Key.IsAutoUnlockUnlockablesEnabled();

        CursorManager.LoadConfiguredUIKeyboardSupport();
        // The dropdown index is the enum's numeric value; OnKeyboardSupportSettingChange maps the
        // index back by position in the enum's value list, and the two agree when the values run
        // 0, 1, 2 in order.
        uiKeyboardSupportDropDown.value = (int) CursorManager.GetUIKeyboardSupportFromConfig();


        twitchConfig.Setup();
        shakingEnabled.isOn = SmartCamera.LoadShakingEnabledProperty();
        
        UIDynamicWorldTextGroup.LoadBattleTextsAreEnabledSetting();
        battleTextsDropDown.value = (int) UIDynamicWorldTextGroup.GetBattleTextsSetting();

        compressGameSaveFiles.isOn = GameSaver.CompressSaveGameFilesEnabled();
        
        // A missing key defaults to 1, so the feature is on unless turned off.
        int loadedSeasonalEasterEggs = PlayerPrefs.GetInt(ENABLE_SEASONAL_EASTER_EGGS, 1);
        enableSeasonalEasterEggs.isOn = loadedSeasonalEasterEggs == 1;
        seasonalEasterEggEnabled = enableSeasonalEasterEggs.isOn;
        seasonalEasterEggEnabledLoaded = true;

        frameRate.text = GameManager.GetCurrentFrameRate().ToString();
        inSetUp = false;
    }

    /// <summary>
    /// Flips the cached flag rather than reading the toggle, keeping the toggle, the static cache
    /// and PlayerPrefs (1 on, 0 off) in step.
    /// </summary>
    public void ToggleSeasonalEasterEggEnabled()
    {
        if (!inSetUp && seasonalEasterEggEnabledLoaded)
        {
            if (AreSeasonalEasterEggEnabled())
            {
                enableSeasonalEasterEggs.isOn = false;
                seasonalEasterEggEnabled = false;
                PlayerPrefs.SetInt(ENABLE_SEASONAL_EASTER_EGGS, 0);
            }
            else
            {
                enableSeasonalEasterEggs.isOn = true;
                seasonalEasterEggEnabled = true;
                PlayerPrefs.SetInt(ENABLE_SEASONAL_EASTER_EGGS, 1);
            }
        }
    }

    /// <summary>
    /// Before Start has run, reads PlayerPrefs (missing key means on) on every call without setting
    /// the loaded flag.
    /// </summary>
    public static bool AreSeasonalEasterEggEnabled()
    {
        if (seasonalEasterEggEnabledLoaded)
        {
            return seasonalEasterEggEnabled;
        }
        else
        {
            int loadedSeasonalEasterEggs = PlayerPrefs.GetInt(ENABLE_SEASONAL_EASTER_EGGS, 1);
            seasonalEasterEggEnabled = loadedSeasonalEasterEggs == 1;
            return seasonalEasterEggEnabled;
        }
    }

    public void SaveCameraDistanceSliderValue(float value)
    {
        if (!inSetUp)
        {
            PlayerPrefs.SetFloat(CAMERA_DISTANCE_SLIDER_VALUE_KEY, value);
        }
    }

    public void ToggleCameraShaking()
    {
        if (!inSetUp)
        {
            if (shakingEnabled.isOn)
            {
                SmartCamera.SetShakingEnabled(true);
            }
            else
            {
                SmartCamera.SetShakingEnabled(false);
            }
        }
    }

    public void ToggleTutorial()
    {
        if (!inSetUp)
        {
            if (tutorialEnabled.isOn)
            {
                TutorialManager.SetTutorialEnabled(true);
            }
            else
            {
                TutorialManager.SetTutorialEnabled(false);
            }
        }
    }
    
    

    public void OnBattleTextsSettingChange()
    {
        if (!inSetUp)
        {
            // The dropdown index selects the enum value at that position; an index past the last
            // value throws.
            UIDynamicWorldTextGroup.BattleTextSetting battleTextSetting =
                (UIDynamicWorldTextGroup.BattleTextSetting) System.Enum.GetValues(typeof (UIDynamicWorldTextGroup.BattleTextSetting)).GetValue(battleTextsDropDown.value);
            UIDynamicWorldTextGroup.SetBattleTextsSetting(battleTextSetting);
        }
    }

    public void ToggleCompressGameSaveFiles()
    {
        if (!inSetUp)
        {
            if (compressGameSaveFiles.isOn)
            {
                GameSaver.SetCompressGameSaveFilesEnabled(true);
            }
            else
            {
                GameSaver.SetCompressGameSaveFilesEnabled(false);
            }
        }
    }

    /// <summary>
    /// A missing key means off; only a stored 1 turns the bar on.
    /// </summary>
    public static bool HasEnergyBarEnabled()
    {
        return PlayerPrefs.HasKey(IS_ENERGY_BAR_ENABLED_KEY) && PlayerPrefs.GetInt(IS_ENERGY_BAR_ENABLED_KEY) == 1;
    }

    public void ToggleEnergyBar()
    {
        if (!inSetUp)
        {
            if (showEnergyBar.isOn)
            {
                PlayerPrefs.SetInt(IS_ENERGY_BAR_ENABLED_KEY, 1);
                // The top game GUI exists only in game, so the main menu just stores the choice.
                if (!isMainMenu)
                {
                    GameManager.instance.uiHandler.uiTopGameGUI.ShowEnergy();
                }
            }
            else
            {
                PlayerPrefs.SetInt(IS_ENERGY_BAR_ENABLED_KEY, 0);
                if (!isMainMenu)
                {
                    GameManager.instance.uiHandler.uiTopGameGUI.HideEnergy();
                }
            }
        }
    }

    public void ToggleAutoUnlockUnlockables()
    {
        if (!inSetUp)
        {
            if (enableAutoUnlockUnlockables.isOn)
            {
                Key.SetAutoUnlockUnlockables(true);
            }
            else
            {
                Key.SetAutoUnlockUnlockables(false);
            }
        }
    }

    public void OnKeyboardSupportSettingChange()
    {
        if (!inSetUp)
        {
            CursorManager.UIPlaystyleSupport uiKeyboardSupportSetting =
                (CursorManager.UIPlaystyleSupport) System.Enum.GetValues(typeof (CursorManager.UIPlaystyleSupport)).GetValue(uiKeyboardSupportDropDown.value);
            CursorManager.SetUIKeyboardSupportFromConfig(uiKeyboardSupportSetting);
        }
    }

    /// <summary>
    /// Runs even during setup; clears the record of played tutorial messages and turns the tutorial
    /// on if it was off, so the messages show again.
    /// </summary>
    public void RestartTutorialMessages()
    {
        TutorialManager.CleanPlayed();
        if (!tutorialEnabled.isOn)
        {
            tutorialEnabled.isOn = true;
            TutorialManager.SetTutorialEnabled(true);
        }
    }

    public void PlayMusic()
    {
        musicManager.PlayMusic(null);
        // Removes the type suffix Unity adds when an AudioClip is turned into a string.
        songName.text = musicManager.GetSongPlaying().Replace("(UnityEngine.AudioClip)", string.Empty);
    }

    public void Done()
    {
        if (!isMainMenu)
        {
            GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InMenu);
            ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiMenu.settingsButtonKeyboardNavegator);
            //update race class animation
            Player player = GameManager.instance.player;
            ((PlayerBodyRenderer)player.bodyHandler).SetUpRendererByRaceAndClass(player.race, player.entityClass, player.GetGender());
        }
        
        // An empty field resets to 30; text that does not parse as a number leaves the frame rate
        // as it was.
        if (!string.IsNullOrEmpty(frameRate.text))
        {
            int fr;
            if (int.TryParse(frameRate.text, out fr))
            {
                GameManager.SetNewFrameRate(fr);
            }
        }
        else
        {
            GameManager.SetNewFrameRate(30);
        }
        
        twitchConfig.ApplyConfiguration();
        gameObject.SetActive(false);
    }
    

    public void ChangeMeleeAnimationSpeed(float value)
    {
        BaseBodyRenderer.ChangeMeleeAnimationSpeed(value);
    }

    public void ChangeMovementAnimationSpeed(float value)
    {
        MovingObject.ChangeMovementAnimationSpeed(value);
    }


    public void Open()
    {
        gameObject.SetActive(true);
        if (!isMainMenu)
        {
            GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InMenuSettings);    
        }
    }


}
