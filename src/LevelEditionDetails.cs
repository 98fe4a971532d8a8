/*
 * Backs the level-editing panel. Awake fills the generation type and theme dropdowns from their
 * enum names and shows the current level id. Prefill copies the current level's meta info and size
 * into the input fields, and GenerateLevel parses those fields into a LevelMetaInfo and asks the
 * level manager to build it. LoadLevel and SaveLevel move level templates through GameSaver by
 * setting its static template extension. A separate mouse tool paints a set of tiles, and
 * SaveLayeredDungeon stores that set's bounding box in the public position and size fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelEditionDetails : MonoBehaviour {

    public InputField levelIdField;
    public InputField dungeonDepth;
    public InputField dungeonDangerLevel;
    public InputField goesToLevels;

    public Dropdown dungeonGenerationTypeDropDown;
    public Dropdown dungeonThemeDropDown;

    public InputField avgNumTrapsGenerated;
    public InputField trapsLevel;
    public InputField trapsLevelDeviation;
    public InputField avgEnemyCount;
    public InputField enemiesMinLvl;
    public InputField enemiesMaxLvl;
    public InputField floorDecorationChance;

    public InputField rows;
    public InputField columns;

    public InputField recursiveRoomGenerationDepth;
    public InputField doorCreationChanceOnPassageOpening;
    public InputField chanceNoSplit;
    public InputField minNumInitialSplits;
    public InputField roomGenSplitMinRatio;
    public InputField roomGenSplitMaxRatio;
    public InputField maxRoomWidth;
    public InputField maxRoomHeight;
    /// <summary>
    /// Objects shown only when the REG_CUSTOM generation type is picked; see
    /// OnDungeonGenerationChange.
    /// </summary>
    public GameObject[] onlyForCustumizedRegularDungeons;

    public InputField dungeonItemsLvl;
    public InputField minNumItems;
    public InputField maxNumItems;

    /// <summary>
    /// Multiplying a byte count by this gives mebibytes; for example, 52428800 bytes times
    /// 1/1048576 is 50.
    /// </summary>
    public static readonly float MB_DENOMINATOR = 1 / 1048576.0F;
    public static long bytesUsed;

    public string loadExtension = ".txt";

    public Button layeredDungeonToolBtn;
    /// <summary>
    /// Toggled by the tool button; while true, Update edits layeredDungeon from mouse input.
    /// </summary>
    bool layeredDungeonToolSelected;
    /// <summary>
    /// A set, so dragging over the same tile again adds it only once.
    /// </summary>
    HashSet<Tile> layeredDungeon;

    public int layeredDungeonWidth;
    public int layeredDungeonHeight;
    public int layeredDungeonPosX;
    public int layeredDungeonPosY;

    public void Prefill(){
        // Cleared first because nothing below fills goesToLevels from the meta info.
        goesToLevels.text = String.Empty;

        Level currentLevel = GameManager.instance.GetCurrentLevel();

        LevelMetaInfo levelMetaInfo = currentLevel.GetCorrespondingLevelMetaInfo();

        // For the world map or a level without meta info, only the size fields are refreshed.
        if (levelMetaInfo != null && levelMetaInfo != LevelMetaInfo.WORLD_MAP) {
            dungeonDangerLevel.text = levelMetaInfo.dungeonDangerLevel + "";
            dungeonDepth.text = levelMetaInfo.dungeonDepth + "";
            // Casting the enum id to a dropdown index relies on Awake listing options from
            // Enum.GetNames, so the two line up when the enum values run 0, 1, 2 without gaps.
            dungeonGenerationTypeDropDown.value = ((int) (levelMetaInfo.GetDungeonType().GetId()));
            dungeonThemeDropDown.value = ((int) (levelMetaInfo.GetDungeonTheme().themeId));

            avgNumTrapsGenerated.text = levelMetaInfo.avgNumTrapsGenerated + "";
            trapsLevelDeviation.text = levelMetaInfo.trapsLevelDeviation + "";
            trapsLevel.text = levelMetaInfo.trapsLevel + "";

            avgEnemyCount.text = levelMetaInfo.avgEnemyCount + "";

            if (levelMetaInfo.enemiesLvlRange != null) {
                enemiesMinLvl.text = levelMetaInfo.enemiesLvlRange.from + "";
                enemiesMaxLvl.text = levelMetaInfo.enemiesLvlRange.to + "";
            }
            floorDecorationChance.text = levelMetaInfo.floorDecorationChance + "";

            dungeonItemsLvl.text = levelMetaInfo.dungeonItemLvl + "";
            minNumItems.text = levelMetaInfo.minItemsLayingAround + "";
            maxNumItems.text = levelMetaInfo.maxItemsLayingAround + "";
        }

        // Rows come from the level height and columns from its width; GenerateLevel passes columns
        // before rows.
        if (currentLevel != null) {
            rows.text = currentLevel.height + "";
            columns.text = currentLevel.width + "";
        }
    }

    private void Awake() {
        layeredDungeon = new HashSet<Tile>();

        this.levelIdField.text = GameManager.instance.GetCurrentLevel().levelId;

        dungeonGenerationTypeDropDown.ClearOptions();
        dungeonThemeDropDown.ClearOptions();

        dungeonGenerationTypeDropDown.AddOptions(new List<string>(Enum.GetNames(typeof(DungeonGenerationType.Id))));
        dungeonThemeDropDown.AddOptions(new List<string>(Enum.GetNames(typeof(DungeonGenerationTheme.Id))));

        // Index 0 selects the first enum name in each list.
        dungeonGenerationTypeDropDown.value = 0;
        dungeonThemeDropDown.value = 0;
    }

    public void LoadLevel(){
        // The extension is swapped only around the load call and restored afterwards, so later
        // saves and loads keep the previous value.
        string prevExtension = GameSaver.templateExtension;

        GameSaver.templateExtension = loadExtension;

        GameManager.instance.LoadScene(levelIdField.text, null);

        GameManager.instance.GetCurrentLevel().ViewAllTiles();

        GameSaver.templateExtension = prevExtension;
        
        // GC.GetTotalMemory(true) forces a collection before measuring, so this log line can stall
        // the frame.
        Debug.Log("Memory Used: " + GC.GetTotalMemory(true) * MB_DENOMINATOR + " MB.");
    }

    public void SaveLevel(){
        GameManager.instance.GetCurrentLevel().levelId = levelIdField.text;

        // Unlike LoadLevel, the extension chosen here stays in place after saving.
        if (GameSaver.CompressSaveGameFilesEnabled()) {
            GameSaver.templateExtension = ".rec";
        } else {
            GameSaver.templateExtension = ".txt";
        }
        GameManager.instance.gameSaver.SaveLevelTemplate(GameManager.instance.GetCurrentLevel());
    }

    public void OnDungeonGenerationChange() {
        DungeonGenerationType.Id dungeonGenerationTypeId = (DungeonGenerationType.Id) Enum.Parse(typeof(DungeonGenerationType.Id), dungeonGenerationTypeDropDown.options[dungeonGenerationTypeDropDown.value].text, true);

        if (dungeonGenerationTypeId.Equals(DungeonGenerationType.Id.REG_CUSTOM)) {
            foreach (GameObject objToActive in onlyForCustumizedRegularDungeons) {
                objToActive.SetActive(true);
            }
        } else {
            foreach (GameObject objToActive in onlyForCustumizedRegularDungeons) {
                objToActive.SetActive(false);
            }
        }
    }

    public void GenerateLevel(){
        // Falls back to the id "aux" when the field is empty.
        string levelId = "aux";

        if (levelIdField.text != null && levelIdField.text != String.Empty) {
            levelId = levelIdField.text;
        }

        DungeonGenerationType.Id dungeonGenerationTypeId = 
                                (DungeonGenerationType.Id) Enum.Parse(typeof(DungeonGenerationType.Id), dungeonGenerationTypeDropDown.options[dungeonGenerationTypeDropDown.value].text, true);
        
        DungeonGenerationTypeOption dungeonGenTypeOption;
        if (dungeonGenerationTypeId.Equals(DungeonGenerationType.Id.REG_CUSTOM)) {
            
            // For REG_CUSTOM, the fetched dungeon type is configured from the eight custom fields
            // before use. Each int.Parse or float.Parse throws on empty or malformed text, which
            // stops generation.
            RegularDungeonType customRegularDungeonType = DungeonGenerationType.GetById(dungeonGenerationTypeId) as RegularDungeonType;  

            customRegularDungeonType.SetUp(int.Parse(recursiveRoomGenerationDepth.text), float.Parse(doorCreationChanceOnPassageOpening.text),
                float.Parse(chanceNoSplit.text), int.Parse(minNumInitialSplits.text), float.Parse(roomGenSplitMinRatio.text), 
                float.Parse(roomGenSplitMaxRatio.text), int.Parse(maxRoomWidth.text), int.Parse(maxRoomHeight.text));
            
            // The chosen generation type is wrapped as the only option, with weight 1.
            dungeonGenTypeOption = new DungeonGenerationTypeOption(new DungeonGenerationType[]{ customRegularDungeonType }, new float[]{ 1 });
        } else {
            dungeonGenTypeOption = new DungeonGenerationTypeOption(new DungeonGenerationType[]{ DungeonGenerationType.GetById(dungeonGenerationTypeId) }, new float[]{ 1 });
        }

        DungeonGenerationTheme.Id dungeonTheme = 
                                (DungeonGenerationTheme.Id) Enum.Parse(typeof(DungeonGenerationTheme.Id), dungeonThemeDropDown.options[dungeonThemeDropDown.value].text, true);
        DungeonGenerationTheme chosneDungeonTheme = DungeonGenerationTheme.ById(dungeonTheme);

        // The comma split does no trimming: "a,b" gives [a, b] while "a, b" gives [a, " b"]. Empty
        // text gives null instead of an array.
        string[] goesToLvls = goesToLevels.text == String.Empty ? null : goesToLevels.text.Split(',');

        LevelMetaInfo other = new LevelMetaInfo(levelId, float.Parse(floorDecorationChance.text))
                 .Generated(int.Parse(columns.text), int.Parse(rows.text), int.Parse(dungeonDepth.text), int.Parse(dungeonDangerLevel.text), dungeonGenTypeOption, chosneDungeonTheme, 
                            int.Parse(avgNumTrapsGenerated.text), int.Parse(trapsLevel.text), float.Parse(trapsLevelDeviation.text), int.Parse(avgEnemyCount.text), 
                            Range.Create(int.Parse(enemiesMinLvl.text), int.Parse(enemiesMaxLvl.text)))
                 .SetGoesToLevels(goesToLvls, null);

        other = other.SetDungeonItemLvl(int.Parse(dungeonItemsLvl.text)).SetMinItemsLayingAround(int.Parse(minNumItems.text)).SetMaxItemsLayingAround(int.Parse(maxNumItems.text));

        // The level manager builds the new level from this meta info, and all tiles are then
        // revealed for editing.
        GameManager.instance.levelManager.GenerateLevel(other, null);

        GameManager.instance.GetCurrentLevel().ViewAllTiles();
    }

    public void LayeredDungeonToolSelection() {
        layeredDungeonToolSelected = !layeredDungeonToolSelected;

        // Grey marks the tool as active; toggling again restores white.
        layeredDungeonToolBtn.GetComponent<Image>().color = layeredDungeonToolSelected ? Color.grey : Color.white;  
    }
    
    void Update() {
        if (layeredDungeonToolSelected) {
            // The left button paints tiles into the set with a faint white tint. The middle
            // button, checked only while the left is up, clears the tint and removes the tile.
            if (Input.GetMouseButton(0)) {
                Tile tileAtPoint = Tile.GetFromScreenPoint(Input.mousePosition);
                if (tileAtPoint != null) {
                    tileAtPoint.effects.color = new Color(1, 1, 1, 0.1f);
                    layeredDungeon.Add(tileAtPoint);
                }

            } else if (Input.GetMouseButton(2)) {
                Tile tileAtPoint = Tile.GetFromScreenPoint(Input.mousePosition);
                if (tileAtPoint != null) {
                    tileAtPoint.effects.color = new Color(1, 1, 1, 0);
                    layeredDungeon.Remove(tileAtPoint);
                }
            } 
        }
    }

    public void SaveLayeredDungeon() {
        // Starting at int.MaxValue lets the first tile set the minimum; with an empty set the
        // position stays int.MaxValue and the size stays 0.
        layeredDungeonPosX = int.MaxValue;
        layeredDungeonPosY = int.MaxValue;
        layeredDungeonHeight = 0;
        layeredDungeonWidth = 0;
        foreach (Tile tile in layeredDungeon) {
            layeredDungeonPosX = Mathf.Min(layeredDungeonPosX, tile.x);
            layeredDungeonPosY = Mathf.Min(layeredDungeonPosY, tile.y);
        }

        foreach (Tile tile in layeredDungeon) {
            // Size is the largest offset from the minimum corner, not a tile count: tiles at x 3
            // to 7 give posX 3 and width 4.
            layeredDungeonHeight = Mathf.Max(layeredDungeonHeight, tile.y - layeredDungeonPosY);
            layeredDungeonWidth = Mathf.Max(layeredDungeonWidth, tile.x - layeredDungeonPosX);
        }

        // The set is emptied after measuring, so the next selection starts from nothing.
        layeredDungeon.Clear();
    }
}
