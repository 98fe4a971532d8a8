/*
 * Keeps a single editor-mode manager alive across scene loads and mirrors two inspector-editable
 * settings, save compression and campaign, into the game. Start snapshots their current values.
 * Each Update after that pushes a value to GameSaver or GameManager only when it differs from the
 * last snapshot, then refreshes the snapshot.
 */
using System.IO.Compression;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EditorManager : MonoBehaviour {
    public static EditorManager editorInstance = null;

    public GameManager instance;
    public GameSaver gameSaver;

    public NPCGenerator eg;
    public ItemGenerator ig;

    public GameObject IsNotDestructibleInGamePrefab;

    Text levelText;
    
    /// <summary>
    /// True while Start reads the initial values, so Update does not push settings before the
    /// snapshots exist.
    /// </summary>
    bool doingSetup;

    bool saveCompressedPreviusSetup;

    public bool saveCompressed;
    Campaign.Id preiusCampaignSet;
    public Campaign.Id campaign;

    void Awake() {
        //if exists other instance with reference destroy current.
        if (editorInstance == null){
            editorInstance = this;
        } else if(editorInstance != this) {
            // A second manager destroys its own object, leaving the first registered instance in
            // place.
            Destroy(gameObject);
        }

        //Keeps EditorManager when reloading scenes
        DontDestroyOnLoad(gameObject);
        instance.inEditorMode = true;
    }

    // This is where you should do all variables setup action otherwise bad things happen horribly
    void Start(){
        doingSetup = true;

        saveCompressed = GameSaver.CompressSaveGameFilesEnabled();
        saveCompressedPreviusSetup = saveCompressed;

        campaign = GameManager.instance.campaign.GetId();
        preiusCampaignSet = campaign;
        
        GameManager.instance.GetCurrentLevel().ViewAllTiles();
        
        GameManager.instance.gameName = null;

        doingSetup = false;
    }

    public void GameOver() {
        // Disabling the component stops Update, so setting changes are no longer pushed.
        enabled = false;
    }

    void Update() {
        if (doingSetup) {
            return;
        }
        // Comparing against the previous value means each setter runs once per change rather than
        // every frame.
        if (saveCompressed != saveCompressedPreviusSetup) {
            GameSaver.SetCompressGameSaveFilesEnabled(saveCompressed);
            saveCompressedPreviusSetup = saveCompressed;
        }
        if (campaign != preiusCampaignSet) {
            GameManager.instance.campaign = Campaign.GetById(campaign);
            preiusCampaignSet = campaign;
        }
    }

    public Level GetCurrentLevel(){
        return instance.levelManager.cl;
    }

    void OnApplicationQuit(){

    }
}
