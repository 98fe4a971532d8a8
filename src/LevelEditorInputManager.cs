/*
 * Drives the level editor's mouse and toolbar input for the level held by GameManager. Each
 * toolbar button calls a Select method that toggles one active tool in toolSelection, tints that
 * button grey and, for most tools, rebuilds a panel of detail widgets under toolDetails while
 * recording them in detailFields in a fixed order. Update turns a click on a tile into the active
 * tool's action, and the Create helpers read the widgets back by position, so the order fields are
 * added in and the indices read later must stay in step. Holding the button paints floor, river or
 * road graphics, and ConfirmCrop trims the tile grid, saves the level template and reloads the
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class LevelEditorInputManager : MonoBehaviour
{
	public LayerMask tileLayer;
    public RectTransform toolDetails;
    /// <summary>
    /// Holds the current tool's detail widgets in the order they were added. Dropdown, InputField
    /// and Toggle all implement ISubmitHandler, which lets one list hold every kind of widget;
    /// readers cast each entry back by index. Awake replaces whatever the inspector assigned with
    /// an empty list.
    /// </summary>
    public List<ISubmitHandler> detailFields;

	/// <summary>
	/// The single active tool. Only one tool can be selected at a time; NONE means clicks on tiles
	/// do nothing.
	/// </summary>
	private ToolSelectionState toolSelection = ToolSelectionState.NONE;

	/// <summary>
	/// These strings are both the captions shown in the decoration type dropdown and the keys that
	/// CreateDecoration, DecorationChanged and DecorationTypeChanged compare against, so a caption
	/// change must stay equal across all of them.
	/// </summary>
	private static readonly string FLOOR_DECORATION = "Floor Deco";
	private static readonly string OBSTACLE_DECORATION = "Obstacle Deco";
	private static readonly string SPECIAL_DECORATION = "Special Deco";

    public GameObject inputDetailPrefab;
    public GameObject dropdownDetailPrefab;
    public GameObject toggleDetailPrefab;

	public Button cropConfirmButton;
    /// <summary>
    /// Preview sprite for the selected option. The code shows and hides its parent object, not the
    /// image itself, so the whole preview frame appears and disappears together.
    /// </summary>
    public Image preview;

	public EditorItemCreation editorItemCreation;

    /// <summary>
    /// Toolbar buttons. Each Select method tints its own button, and CleanSelectionStateColors
    /// resets every one of them to white, so every field must be assigned in the inspector before
    /// any tool is used.
    /// </summary>
    public Button removeObj,
                  addWall,
                  addFence,
                  changeDestructibleObstacle,
				  lvlChange,
				  door,
				  monster,
				  tileFloor,
				  item,
				  level,
                  interactable,
				  decoration,
                  cropMap,
                  addRiverBtn,
                  addRoadBtn;
    public LevelEditionDetails levelEditionDetails;

    /// <summary>
    /// CROP_MAP and NONE do nothing on a tile click; TILE_FLOOR, ADD_RIVER and ADD_ROAD act only
    /// while the mouse button is held, and the rest act once per press.
    /// </summary>
    enum ToolSelectionState
	{
		REMOVE_OBJECT,
		ADD_WALL,
		ADD_FENCE,
		LEVEL_CHANGE,
		DOOR,
		MONSTER,
		ITEM,
		NONE,
		LEVEL,
        INTERACTABLE,
        TILE_FLOOR,
        CROP_MAP,
        CHANGE_DESTRUCTIBLE_STATE,
        ADD_RIVER,
        ADD_ROAD,
        DECORATION
	}

	/// <summary>
	/// Starts with an empty detail list, registers the id "Player" under the Player type and
	/// Champion tier in NPCRepository, and hides the preview frame until a tool shows it.
	/// </summary>
	void Awake()
	{
        detailFields = new List<ISubmitHandler>();
        NPCRepository.RegisterIdByTypeAndTier(EntityType.Player, EntityTier.Champion, "Player");
        preview.transform.parent.gameObject.SetActive(false);
    }
	/// <summary>
	/// Every Select method follows the same toggle pattern: first reset all button colours and hide
	/// the details panel, then, if this tool was already active, leave it white and clear the
	/// selection; otherwise tint it grey and make it the active tool.
	/// </summary>
	public void SelectRemoveTool()
	{
		CleanSelectionStateColors ();
		if(ToolSelectionState.REMOVE_OBJECT.Equals(toolSelection))
		{
			removeObj.GetComponent<Image>().color = Color.white;
			CleanSelectionState ();
			return;
		}
		removeObj.GetComponent<Image>().color = Color.grey;
		toolSelection = ToolSelectionState.REMOVE_OBJECT;
	}
	public void SelectAddFenceTool()
	{
		CleanSelectionStateColors ();
		if(ToolSelectionState.ADD_FENCE.Equals(toolSelection))
		{
			addFence.GetComponent<Image>().color = Color.white;
			CleanSelectionState ();
			return;
		}
		addFence.GetComponent<Image>().color = Color.grey;
		toolSelection = ToolSelectionState.ADD_FENCE;
	}
	public void SelectAddWallTool()
	{
		CleanSelectionStateColors ();
		if(ToolSelectionState.ADD_WALL.Equals(toolSelection))
		{
			addWall.GetComponent<Image>().color = Color.white;
			CleanSelectionState ();
			return;
		}
		addWall.GetComponent<Image>().color = Color.grey;
		toolSelection = ToolSelectionState.ADD_WALL;
	}
    public void SelectChangeDestructableStatusTool()
    {
        CleanSelectionStateColors();
        if (ToolSelectionState.CHANGE_DESTRUCTIBLE_STATE.Equals(toolSelection))
        {
            changeDestructibleObstacle.GetComponent<Image>().color = Color.white;
            CleanSelectionState();
            return;
        }
        changeDestructibleObstacle.GetComponent<Image>().color = Color.grey;
        toolSelection = ToolSelectionState.CHANGE_DESTRUCTIBLE_STATE;
    }
	/// <summary>
	/// Builds the level change panel with seven fields at fixed positions: 0 source level, 1 target
	/// level, 2 campaign, 3 change type, 4 one-way toggle, 5 coordinate X, 6 coordinate Y.
	/// CreateLevelChange reads exactly these indices.
	/// </summary>
	public void SelectAddLevelChange()
	{
		CleanSelectionStateColors ();
		if(ToolSelectionState.LEVEL_CHANGE.Equals(toolSelection))
		{
			lvlChange.GetComponent<Image>().color = Color.white;
			CleanSelectionState ();
			return;
		}
		lvlChange.GetComponent<Image>().color = Color.grey;
		toolSelection = ToolSelectionState.LEVEL_CHANGE;
	    ShowToolDetails();
        Dropdown sourceLvlDropDown = GetDropdownDetailInstance(toolDetails, "Source Level:");
        sourceLvlDropDown.gameObject.SetActive(true);
        // Source and target dropdowns both list the same ids from LevelMetaInfo; CreateLevelChange
        // later resolves the selected captions within the chosen campaign's world info.
        sourceLvlDropDown.AddOptions(new List<string>(LevelMetaInfo.GetLevelIds()));
        sourceLvlDropDown.value = 0;
        detailFields.Add(sourceLvlDropDown);

        Dropdown targetLvlDropDown = GetDropdownDetailInstance(toolDetails, "Target Level:");
        targetLvlDropDown.gameObject.SetActive(true);
        targetLvlDropDown.AddOptions(new List<string>(LevelMetaInfo.GetLevelIds()));
        targetLvlDropDown.value = 0;
        detailFields.Add(targetLvlDropDown);

        Dropdown campaignLvlChangeDropDown = GetDropdownDetailInstance(toolDetails, "Campaign:");
        campaignLvlChangeDropDown.gameObject.SetActive(true);
        // Options are the enum names, so the caption text can be turned back into a Campaign.Id
        // with Enum.Parse.
        campaignLvlChangeDropDown.AddOptions(new List<string>(Enum.GetNames(typeof(Campaign.Id))));
        campaignLvlChangeDropDown.value = 0;
        detailFields.Add(campaignLvlChangeDropDown);

        Dropdown typeDropDown = GetDropdownDetailInstance(toolDetails, "Lvl Change Type:");
        typeDropDown.gameObject.SetActive(true);
        typeDropDown.AddOptions(new List<string>(Enum.GetNames(typeof(LevelChange.LvlChangeType))));
        typeDropDown.value = 0;
        detailFields.Add(typeDropDown);

        // The toggle is added without an explicit SetActive call, unlike the dropdowns and inputs.
        Toggle oneWayToggle = GetToggleDetailInstance(toolDetails, "One Way:");
        detailFields.Add(oneWayToggle);

        // IntegerNumber content type restricts typing to integers, and the "0" default gives
        // int.Parse in CreateLevelChange a number to read when the user types nothing.
        InputField coordXInput = GetInputDetailInstance(toolDetails, "Coord X:");
        coordXInput.gameObject.SetActive(true);
        coordXInput.contentType = InputField.ContentType.IntegerNumber;
        coordXInput.text = "0";
        detailFields.Add(coordXInput);

        // The same variable is reused for the Y field; the list entry added below sits at index 6
        // and is read as the Y coordinate.
        coordXInput = GetInputDetailInstance(toolDetails, "Coord Y:");
        coordXInput.gameObject.SetActive(true);
        coordXInput.contentType = InputField.ContentType.IntegerNumber;
        coordXInput.text = "0";
        detailFields.Add(coordXInput);
	}

    /// <summary>
    /// Makes the details panel visible and empties both the list and the panel so a newly selected
    /// tool starts at index 0. Object.Destroy takes effect at the end of the frame, so the old
    /// widgets linger briefly but are no longer reachable through detailFields.
    /// </summary>
    private void ShowToolDetails()
    {
        toolDetails.gameObject.SetActive(true);
        detailFields.Clear();
        DestroyChildren(toolDetails);
    }

    /// <summary>
    /// Crops the current level to the range given by the crop panel: fields 0 to 3 are XStart,
    /// XEnd, YStart and YEnd, with ends exclusive. The ends are clamped to the grid size, the
    /// starts are not. Example: a 20 by 15 grid with 2, 30, 0, 10 clamps XEnd to 20 and yields an
    /// 18 by 10 grid, where old tile (5,3) lands at newTiles[3][3] with x 3 and y 3. int.Parse
    /// throws on empty text.
    /// </summary>
    public void ConfirmCrop(){

		int XStart = int.Parse(((InputField) this.detailFields[0]).text);
		int XEnd = int.Parse(((InputField) this.detailFields[1]).text);
		int YStart = int.Parse(((InputField) this.detailFields[2]).text);
		int YEnd = int.Parse(((InputField) this.detailFields[3]).text);
		XEnd = Math.Min(XEnd, GameManager.instance.GetCurrentLevel().tiles.Length);
		YEnd = Math.Min(YEnd, GameManager.instance.GetCurrentLevel().tiles[0].Length);


		// The new grid is column-major like the old one: XEnd-XStart columns, each YEnd-YStart
		// tiles long.
		Tile[][] newTiles = new Tile[XEnd-XStart][];
		for (int i=0; i < XEnd-XStart; ++i){
			newTiles[i] = new Tile[YEnd-YStart];
		}

		Tile[][] tiles = GameManager.instance.GetCurrentLevel().tiles;

		// Walks every old tile, taking the height from the first column, so the grid is treated as
		// rectangular.
		for (int i = 0 ; i < tiles.Length ; ++i){
			for(int j = 0 ; j < tiles[0].Length ; ++j){
				if (i >= XStart && i < XEnd && j >= YStart && j < YEnd){
					// Kept tiles are moved by reference and renumbered to their position in the
					// new grid, so their x and y match the newTiles indices.
					newTiles[i-XStart][j-YStart]=tiles[i][j];
					tiles[i][j].x = i-XStart;
					tiles[i][j].y = j-YStart;
				}

				// Tiles on the first and last kept row and column, and any obstruction on them,
				// are flagged as outer. The test is not limited to the kept range, so old tiles
				// outside it on those lines are flagged too; they are not part of newTiles.
				if (i == XStart || i == XEnd-1 || j == YStart || j == YEnd-1 ){
					Tile tile = tiles[i][j];
					tile.isOuter = true;
					if (tile.obstruction != null){
						tile.obstruction.isOuter =  true;
					}
				}

			}
		}
		// Width and height are set from the clamped range so they match the new array sizes.
		GameManager.instance.GetCurrentLevel().tiles = newTiles;
		GameManager.instance.GetCurrentLevel().width = XEnd-XStart;
		GameManager.instance.GetCurrentLevel().height = YEnd-YStart;

        // Only a level with exactly one room has that room's tiles replaced by the cropped grid;
        // with any other room count the rooms are left as they were.
        if (GameManager.instance.GetCurrentLevel().GetRooms().Count == 1)
        {
            GameManager.instance.GetCurrentLevel().GetRooms()[0].SetTiles(newTiles);
        }

		// Neighbours are rebuilt only after the whole new grid is filled and renumbered, so every
		// tile links against its final neighbours and grid reference.
		foreach(Tile[] tileArray in newTiles){
			foreach(Tile tile in tileArray)
			{
				tile.tiles =newTiles;
				tile.SetUpNeighbours ();
			}
		}
		// The id is read before saving and reloading, then used to reload the same level from the
		// saved template.
		string levelId = GameManager.instance.GetCurrentLevel().levelId;
		GameManager.instance.gameSaver.SaveLevelTemplate (GameManager.instance.GetCurrentLevel());
		GameManager.instance.LoadScene (levelId,null);


		// Called on whatever level GameManager reports as current after LoadScene returns.
		GameManager.instance.GetCurrentLevel().ViewAllTiles();

		// Ends the crop tool: the button goes back to white and the selection and confirm button
		// are cleared.
		cropMap.GetComponent<Image>().color = Color.white;
		CleanSelectionState();
    }

    /// <summary>
    /// Gives each interior tile a random floor graphic that keeps its current temperature and
    /// configuration. The theme's floor prefabs are grouped first into a
    /// temperature-to-configuration-to-list lookup; then each tile picks a random prefab from the
    /// list matching its own floor. A tile whose combination has no prefab makes the lookup throw
    /// KeyNotFoundException.
    /// </summary>
    public void RandomizeTileGraphics()
    {
        Level level = GameManager.instance.GetCurrentLevel();
        GameObject[] floorObjects = GameManager.instance.dungeonThemeManager.GetFloorTiles(level.GetTheme());

        Dictionary<Temperature, Dictionary<FloorConfiguration, List<TileFloor>>> floorTileByTemperatureAndConfiguration =
                new Dictionary<Temperature, Dictionary<FloorConfiguration, List<TileFloor>>>();

        for(int i=0; i < floorObjects.Length; i++)
        {
            TileFloor tempTileFloor = floorObjects[i].GetComponent<TileFloor>();
            // Writes the prefab's own floorGraphicalId as its index in the theme's floor array.
            // This is the same index the floor dropdown uses and that the floor painting in Update
            // stores, so ids from either path refer to the same array slot.
            tempTileFloor.floorGraphicalId = i;

            //preparing the floors
            if (!floorTileByTemperatureAndConfiguration.ContainsKey(tempTileFloor.GetFloorTemperature()))
            {
                floorTileByTemperatureAndConfiguration.Add(tempTileFloor.GetFloorTemperature(), new Dictionary<FloorConfiguration, List<TileFloor>>());
            }

            Dictionary<FloorConfiguration, List<TileFloor>> floorTileByConfiguration =
                floorTileByTemperatureAndConfiguration[tempTileFloor.GetFloorTemperature()];

            if (!floorTileByConfiguration.ContainsKey(tempTileFloor.GetFloorConfiguration()))
            {
                floorTileByConfiguration.Add(tempTileFloor.GetFloorConfiguration(), new List<TileFloor>());
            }

            List<TileFloor> floorsForConfiguration = floorTileByConfiguration[tempTileFloor.GetFloorConfiguration()];
            floorsForConfiguration.Add(tempTileFloor);
        }

        // Skips the outermost ring of tiles. Example: a 10 by 8 grid visits x 1 to 8 and y 1 to 6.
        // The height is taken from column 1, so the grid is treated as rectangular.
        for(int x = 1; x < level.tiles.Length - 1; x++)
        {
            for (int y = 1; y < level.tiles[1].Length - 1; y++)
            {
                Tile currentTile = level.tiles[x][y];
                List<TileFloor> possibleTiles = floorTileByTemperatureAndConfiguration[currentTile.tileFloor.GetFloorTemperature()]
                    [currentTile.tileFloor.GetFloorConfiguration()];

                // The integer overload of Random.Range excludes its upper bound, so the pick is an
                // index from 0 to Count-1.
                TileFloor selectedFloorTile = possibleTiles[UnityEngine.Random.Range(0, possibleTiles.Count)];

                // Only the id and the sprite are copied; the tile keeps its own TileFloor
                // component and other settings.
                currentTile.tileFloor.floorGraphicalId = selectedFloorTile.floorGraphicalId;
                currentTile.tileFloor.floorRenderer.sprite = selectedFloorTile.floorRenderer.sprite;
            }
        }
    }

    /// <summary>
    /// Instantiates the labelled input prefab, writes the label into its first Text child, parents
    /// it to the panel and returns its first InputField child. GetDropdownDetailInstance and
    /// GetToggleDetailInstance below follow the same steps with their own prefab and component
    /// type.
    /// </summary>
    private InputField GetInputDetailInstance(RectTransform parent, String label)
    {
        GameObject detailField = Instantiate(inputDetailPrefab);
        detailField.GetComponentInChildren<Text>().text = label;
        detailField.transform.SetParent(parent);

        return detailField.GetComponentInChildren<InputField>();
    }

    private Dropdown GetDropdownDetailInstance(RectTransform parent, String label)
    {
        GameObject detailField = Instantiate(dropdownDetailPrefab);
        detailField.GetComponentInChildren<Text>().text = label;
        detailField.transform.SetParent(parent);

        return detailField.GetComponentInChildren<Dropdown>();
    }

    private Toggle GetToggleDetailInstance(RectTransform parent, String label)
    {
        GameObject detailField = Instantiate(toggleDetailPrefab);
        detailField.GetComponentInChildren<Text>().text = label;
        detailField.transform.SetParent(parent);

        return detailField.GetComponentInChildren<Toggle>();
    }

	/// <summary>
	/// Builds the door panel with seven fields at fixed positions: 0 locked, 1 indestructible, 2
	/// cannot be unlocked, 3 specific key, 4 key type, 5 door graphics, 6 mirror. CreateDoor reads
	/// exactly these indices.
	/// </summary>
	public void SelectAddDoorTool()
	{
		CleanSelectionStateColors ();
		if(ToolSelectionState.DOOR.Equals(toolSelection))
		{
			door.GetComponent<Image>().color = Color.white;
			CleanSelectionState ();
			return;
		}
		door.GetComponent<Image>().color = Color.grey;
		toolSelection = ToolSelectionState.DOOR;


        ShowToolDetails();

        Toggle toggle = GetToggleDetailInstance(toolDetails, "Is locked:");
        detailFields.Add(toggle);

        toggle = GetToggleDetailInstance(toolDetails, "indestructible:");
        detailFields.Add(toggle);

        toggle = GetToggleDetailInstance(toolDetails, "Can't be unlocked:");
        detailFields.Add(toggle);

        toggle = GetToggleDetailInstance(toolDetails, "Specific key:");
        detailFields.Add(toggle);

        Dropdown keyTypeDropDown = GetDropdownDetailInstance(toolDetails, "Key type:");
        keyTypeDropDown.gameObject.SetActive(true);
        List<string> keyTypes = new List<string>();

        // Options are the enum names, so CreateDoor can find the selected key by comparing each
        // name with the caption.
        foreach (Key.KeyType keyType in Enum.GetValues(typeof(Key.KeyType)))
        {
            keyTypes.Add(keyType.ToString());
        }

        keyTypeDropDown.AddOptions(keyTypes);
        keyTypeDropDown.value = 0;
        detailFields.Add(keyTypeDropDown);

        Dropdown doorGraphicsDropDown = GetDropdownDetailInstance(toolDetails, "Door type:");
        doorGraphicsDropDown.gameObject.SetActive(true);
        List<string> doorGraphicTypes = new List<string>();

        foreach (Door.DoorGraphics doorGraphicType in Enum.GetValues(typeof(Door.DoorGraphics)))
        {
            doorGraphicTypes.Add(doorGraphicType.ToString());
        }

        doorGraphicsDropDown.AddOptions(doorGraphicTypes);
        // The door graphics dropdown starts on its second option, not the first, unlike the other
        // dropdowns in this class.
        doorGraphicsDropDown.value = 1;
        detailFields.Add(doorGraphicsDropDown);

        Toggle mirrorGraphics = GetToggleDetailInstance(toolDetails, "Mirror graphics:");
        detailFields.Add(mirrorGraphics);
	}

    /// <summary>
    /// Places a level change on the target tile from the seven level change fields. The campaign
    /// caption is parsed back with Enum.Parse, which throws if it is not a Campaign.Id name, and
    /// the source and target level ids are looked up inside that campaign's world info. changesRoom
    /// is always false here.
    /// </summary>
    private void CreateLevelChange(Tile target)
    {
        Campaign campaign = Campaign.GetById((Campaign.Id)Enum.Parse(typeof(Campaign.Id),
                ((Dropdown)detailFields[2]).captionText.text));

        LevelMetaInfo targetLevel = WorldMetaInfo.GetWorldInfo(campaign).GetLevelById(
			((Dropdown) this.detailFields[1]).captionText.text);

        LevelMetaInfo sourceLevel = WorldMetaInfo.GetWorldInfo(campaign).GetLevelById(
			((Dropdown) this.detailFields[0]).captionText.text);

        LevelChange.LvlChangeType type = (LevelChange.LvlChangeType)Enum.Parse(typeof(LevelChange.LvlChangeType),
			((Dropdown) this.detailFields[3]).captionText.text);
		
        bool isOneWay = ((Toggle) this.detailFields[4]).isOn;
		bool changesRoom = false;
        // Both coordinates are parsed even when the change is two-way, so either field being empty
        // makes int.Parse throw before any change is added.
        int coordX = int.Parse(((InputField)this.detailFields[5]).text); ;
        int coordY = int.Parse(((InputField)this.detailFields[6]).text); ;

        // A two-way change ignores the coordinates; only the one-way variant receives them.
        if (!isOneWay)
        {
            target.AddLevelChange(sourceLevel, targetLevel, type, changesRoom);
        }
        else
        {
            target.AddOneWayLevelChange(sourceLevel, targetLevel, type, new Coordinates(coordX,coordY), changesRoom);
        }
    }

	/// <summary>
	/// Places a door on the target tile from the seven door fields. The lock flags come from
	/// toggles 0 to 3, the key and graphics from dropdowns 4 and 5 matched by enum name, and the
	/// mirror flag from toggle 6.
	/// </summary>
	private void CreateDoor(Tile target)
	{
		bool isLocked = ((Toggle) this.detailFields[0]).isOn;
		bool isIndestructible = ((Toggle) this.detailFields[1]).isOn;
		bool strongLocked = ((Toggle) this.detailFields[2]).isOn;
		bool hasSpecificKey = ((Toggle) this.detailFields[3]).isOn;

        // BronzeRoundKey is kept only when a specific key is requested and no enum name matches
        // the caption.
        Key.KeyType doorKey = Key.KeyType.BronzeRoundKey;
        if (hasSpecificKey)
        {
            foreach (Key.KeyType keyType in Enum.GetValues(typeof(Key.KeyType)))
            {
                if (keyType.ToString().Equals(((Dropdown)this.detailFields[4]).captionText.text))
                {
                    doorKey = keyType;
                    break;
                }
            }
        }
        else
        {
            // Without a specific key, the key is drawn at random from the list
            // Key.GetRandomDoorKeyTypes returns; Random.Range's exclusive upper bound keeps the
            // index inside the list.
            List<Key.KeyType> possibleKeyTypes = Key.GetRandomDoorKeyTypes();
            doorKey = possibleKeyTypes[UnityEngine.Random.Range(0, possibleKeyTypes.Count)];
        }

        // Wooden is kept when no graphics name matches the caption.
        Door.DoorGraphics doorGraphicsType = Door.DoorGraphics.Wooden;
        foreach (Door.DoorGraphics doorGraphics in Enum.GetValues(typeof(Door.DoorGraphics)))
        {
            if (doorGraphics.ToString().Equals(((Dropdown)this.detailFields[5]).captionText.text))
            {
                doorGraphicsType = doorGraphics;
                break;
            }
        }

        bool mirrorDoor = ((Toggle) this.detailFields[6]).isOn;

        // The chained setters apply the cannot-be-unlocked and mirror flags to the created door
        // before the level generator's CreateDoor is called for the same tile.
        Door door = Door.Create(
            doorGraphicsType,
			target,
            isLocked, 
            doorKey,
            isIndestructible
        ).SetCanNotBeUnlocked(strongLocked).SetMirrorDoor(mirrorDoor);

        GameManager.instance.levelManager.levelGenerator.CreateDoor(target, isLocked);
	}

	/// <summary>
	/// Builds the monster panel with four fields: 0 entity type, 1 tier, 2 entity id, 3 level.
	/// Update reads fields 2 and 3 when placing an entity.
	/// </summary>
	public void SelectMonsterTool()
	{
		CleanSelectionStateColors ();
		if(ToolSelectionState.MONSTER.Equals(toolSelection))
		{
			monster.GetComponent<Image>().color = Color.white;
			CleanSelectionState();
			return;
		}
		monster.GetComponent<Image>().color = Color.grey;
		toolSelection = ToolSelectionState.MONSTER;

        ShowToolDetails();

        Dropdown entityTypeDropDown = GetDropdownDetailInstance(toolDetails, "Entity type:");
        entityTypeDropDown.gameObject.SetActive(true);
        List<string> typeIds = EntityType.GetIds();
        // The Player type id is taken out of the list, so the player type cannot be chosen here.
        typeIds.Remove("Player");
        entityTypeDropDown.AddOptions(typeIds);
        entityTypeDropDown.value = 0;
        detailFields.Add(entityTypeDropDown);

        Dropdown entityTierDropDown = GetDropdownDetailInstance(toolDetails, "Entity tier:");
        entityTierDropDown.gameObject.SetActive(true);
        entityTierDropDown.AddOptions(EntityTier.GetLabels());
        entityTierDropDown.value = 0;
        detailFields.Add(entityTierDropDown);

        Dropdown entityDropDown = GetDropdownDetailInstance(toolDetails, "Entity:");
        entityDropDown.gameObject.SetActive(true);
        // The entity list is filled from the captions of the first type and tier options, so it
        // matches what those two dropdowns show at start.
        entityDropDown.AddOptions(NPCRepository.GetIdsByTierAndType(EntityType.GetById(entityTypeDropDown.captionText.text), EntityTier.GetByLabel(entityTierDropDown.captionText.text)));
        entityDropDown.value = 0;
        detailFields.Add(entityDropDown);

        InputField intensityInput = GetInputDetailInstance(toolDetails, "Level:");
        intensityInput.gameObject.SetActive(true);
        intensityInput.contentType = InputField.ContentType.IntegerNumber;
        intensityInput.text = "1";
        detailFields.Add(intensityInput);

        // Changing the type or tier rebuilds the entity options for the new pair and then
        // refreshes the preview. Each selection of this tool creates fresh dropdowns, so these
        // listeners are not stacked on old widgets.
        entityTypeDropDown.onValueChanged.AddListener(delegate(int unused) {
            EntityTierOrTypeChanged(entityTypeDropDown, entityTierDropDown, entityDropDown);
            EntityChanged(entityDropDown);
        });

        entityTierDropDown.onValueChanged.AddListener(delegate (int unused) {
            EntityTierOrTypeChanged(entityTypeDropDown, entityTierDropDown, entityDropDown);
            EntityChanged(entityDropDown);
        });

        entityDropDown.onValueChanged.AddListener(delegate (int unused){
            EntityChanged(entityDropDown);
        });

        // The listeners are added after the values were set, so the first preview is produced by
        // this explicit call.
        EntityChanged(entityDropDown);

    }

    /// <summary>
    /// Builds a single dropdown of river types. Its option order follows worldMapRiverById, so the
    /// dropdown value is an index into that array, which the river painting in Update relies on.
    /// </summary>
    public void SelectAddRiverTool()
    {
        CleanSelectionStateColors();
        if (ToolSelectionState.ADD_RIVER.Equals(toolSelection))
        {
            addRiverBtn.GetComponent<Image>().color = Color.white;
            CleanSelectionState();
            return;
        }
        addRiverBtn.GetComponent<Image>().color = Color.grey;
        toolSelection = ToolSelectionState.ADD_RIVER;

        ShowToolDetails();

        DungeonThemeManager.WMRiverById[] riverOptions = GameManager.instance.dungeonThemeManager.worldMapRiverById;

        Dropdown riverIdDropDown = GetDropdownDetailInstance(toolDetails, "River ID:");
        riverIdDropDown.gameObject.SetActive(true);
        List<string> options = new List<string>();

        for (int i = 0; i < riverOptions.Length; i++)
        {
            options.Add(riverOptions[i].riverType.ToString());
        }

        riverIdDropDown.AddOptions(options);
        riverIdDropDown.value = 0;
        detailFields.Add(riverIdDropDown);

        riverIdDropDown.onValueChanged.AddListener(delegate (int unused)
        {
            RiverGraphicChanged(riverIdDropDown, riverOptions);
        });

        RiverGraphicChanged(riverIdDropDown, riverOptions);
    }

    /// <summary>
    /// Shows the preview frame and uses the sprite of the selected river prefab, or no sprite when
    /// that entry has no prefab. The dropdown value indexes the same array the options were built
    /// from.
    /// </summary>
    private void RiverGraphicChanged(Dropdown eDD, DungeonThemeManager.WMRiverById[] riverOptions)
    {
        preview.transform.parent.gameObject.SetActive(true);
        if (riverOptions[eDD.value].riverPrefab != null)
        {
            preview.sprite = riverOptions[eDD.value].riverPrefab.GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            preview.sprite = null;
        }
    }

    /// <summary>
    /// Builds a single dropdown of road types, with options in the order of worldMapRoadsById so
    /// the dropdown value indexes that array when Update paints roads.
    /// </summary>
    public void SelectAddRoadTool()
    {
        CleanSelectionStateColors();
        if (ToolSelectionState.ADD_ROAD.Equals(toolSelection))
        {
            addRoadBtn.GetComponent<Image>().color = Color.white;
            CleanSelectionState();
            return;
        }
        addRoadBtn.GetComponent<Image>().color = Color.grey;
        toolSelection = ToolSelectionState.ADD_ROAD;

        ShowToolDetails();

        DungeonThemeManager.WMRoadById[] roadOptions = GameManager.instance.dungeonThemeManager.worldMapRoadsById;

        Dropdown roadIdDropDown = GetDropdownDetailInstance(toolDetails, "Road ID:");
        roadIdDropDown.gameObject.SetActive(true);
        List<string> options = new List<string>();

        for (int i = 0; i < roadOptions.Length; i++)
        {
            options.Add(roadOptions[i].roadType.ToString());
        }

        roadIdDropDown.AddOptions(options);
        roadIdDropDown.value = 0;
        detailFields.Add(roadIdDropDown);

        roadIdDropDown.onValueChanged.AddListener(delegate (int unused)
        {
            RoadGraphicChanged(roadIdDropDown, roadOptions);
        });

        RoadGraphicChanged(roadIdDropDown, roadOptions);
    }

    /// <summary>
    /// Same preview rule as for rivers: the selected road prefab's sprite, or no sprite when the
    /// entry has no prefab.
    /// </summary>
    private void RoadGraphicChanged(Dropdown eDD, DungeonThemeManager.WMRoadById[] roadOptions)
    {
        preview.transform.parent.gameObject.SetActive(true);
        if (roadOptions[eDD.value].roadPrefab != null)
        {
            preview.sprite = roadOptions[eDD.value].roadPrefab.GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            preview.sprite = null;
        }
    }

    /// <summary>
    /// Builds the floor painting panel: field 0 lists the theme's floor prefabs by name in array
    /// order, field 1 a brush radius from 0 to 3. Update reads the value of field 0 as the prefab
    /// index and parses the caption of field 1 as the radius.
    /// </summary>
    public void SelectTileFloorTool()
    {
        CleanSelectionStateColors();
        if (ToolSelectionState.TILE_FLOOR.Equals(toolSelection))
        {
            tileFloor.GetComponent<Image>().color = Color.white;
            CleanSelectionState();
            return;
        }
        tileFloor.GetComponent<Image>().color = Color.grey;
        toolSelection = ToolSelectionState.TILE_FLOOR;

        ShowToolDetails();

        Level level = GameManager.instance.GetCurrentLevel();

        GameObject[] floorTiles = GameManager.instance.dungeonThemeManager.GetFloorTiles(level.GetTheme());

        Dropdown floorIdDropDown = GetDropdownDetailInstance(toolDetails, "Floor graphics ID:");
        floorIdDropDown.gameObject.SetActive(true);
        List<string> options = new List<string>();

        for (int i = 0; i < floorTiles.Length; i++)
        {
            options.Add(floorTiles[i].name);
        }

        floorIdDropDown.AddOptions(options);
        floorIdDropDown.value = 0;
        detailFields.Add(floorIdDropDown);

        Dropdown radiusDD = GetDropdownDetailInstance(toolDetails, "Radius");
        // The radius options are digit strings so their captions can be parsed directly as
        // integers.
        radiusDD.AddOptions(new List<string> { "0", "1", "2", "3"});
        radiusDD.value = 0;
        detailFields.Add(radiusDD);

        floorIdDropDown.onValueChanged.AddListener(delegate (int unused)
        {
            FloorGraphicChanged(floorIdDropDown, floorTiles);
        });

        FloorGraphicChanged(floorIdDropDown, floorTiles);
    }

    /// <summary>
    /// Previews the floor prefab at the dropdown's index, taking the sprite from its TileFloor
    /// renderer.
    /// </summary>
    private void FloorGraphicChanged(Dropdown eDD, GameObject[] floorTiles)
    {
        int floorIdx = eDD.value;
        preview.transform.parent.gameObject.SetActive(true);
        preview.sprite = floorTiles[floorIdx].GetComponent<TileFloor>().floorRenderer.sprite;
    }

    /// <summary>
    /// Builds the decoration panel with two fields: 0 decoration type, 1 decoration. For floor and
    /// obstacle types the options are index strings "0" up to count minus one over the theme's
    /// prefabs; for special decorations they are the enum names other than None.
    /// </summary>
    public void SelectDecorationTool()
    {
        CleanSelectionStateColors();
        if (ToolSelectionState.DECORATION.Equals(toolSelection))
        {
            this.decoration.GetComponent<Image>().color = Color.white;
            CleanSelectionState();
            return;
        }
        this.decoration.GetComponent<Image>().color = Color.grey;
        toolSelection = ToolSelectionState.DECORATION;

        ShowToolDetails();

        Dropdown decorationTypeDropDown = GetDropdownDetailInstance(toolDetails, "Decoration type:");
        decorationTypeDropDown.gameObject.SetActive(true);
        List<string> decorTypes = new List<string>();
        decorTypes.Add(FLOOR_DECORATION);
        decorTypes.Add(OBSTACLE_DECORATION);
        decorTypes.Add(SPECIAL_DECORATION);
        
        decorationTypeDropDown.AddOptions(decorTypes);
        decorationTypeDropDown.value = 0;
        detailFields.Add(decorationTypeDropDown);

        Dropdown decoration = GetDropdownDetailInstance(toolDetails, "Decoration:");
        decoration.gameObject.SetActive(true);

        List<string> decorations = new List<string>();
        // The type dropdown was just set to its first option, so its caption is the floor type and
        // the first branch runs when the tool is selected; the branches match
        // DecorationTypeChanged.
        if (decorationTypeDropDown.captionText.text.Equals(FLOOR_DECORATION))
        {
            GameObject[] floorDecs = GameManager.instance.decorationManager.posibleFloorDecorationsByTheme
                [GameManager.instance.GetCurrentLevel().GetTheme().themeId].decoPrefabs;

            for (int c = 0; c < floorDecs.Length; c++)
            {
                decorations.Add(c.ToString());
            }

            decoration.AddOptions(decorations);
        }
        else if (decorationTypeDropDown.captionText.text.Equals(OBSTACLE_DECORATION))
        {
            GameObject[] obsDecs = GameManager.instance.decorationManager.posibleWallDecorationsByTheme
                [GameManager.instance.GetCurrentLevel().GetTheme().themeId].decoPrefabs;

            for (int c = 0; c < obsDecs.Length; c++)
            {
                decorations.Add(c.ToString());
            }

            decoration.AddOptions(decorations);
        }
        else
        {
            decorations = new List<string>();
            foreach (DecorationManager.SpecialDecorationId decorationId in Enum.GetValues(typeof(DecorationManager.SpecialDecorationId)))
            {
                if(decorationId != DecorationManager.SpecialDecorationId.None)
                    decorations.Add(decorationId.ToString());
            }
            decoration.AddOptions(decorations);
        }


        decoration.value = 0;
        detailFields.Add(decoration);

        // A type change rebuilds the decoration options before refreshing the preview, so the
        // preview reads a caption from the new list.
        decorationTypeDropDown.onValueChanged.AddListener(delegate(int unused){
            DecorationTypeChanged(decorationTypeDropDown, decoration);
            DecorationChanged(decoration, decorationTypeDropDown);
        });

        // No preview is drawn when the tool is first selected; the frame appears only after one of
        // the two dropdowns changes.
        decoration.onValueChanged.AddListener(delegate (int unused) {
            DecorationChanged(decoration, decorationTypeDropDown);
        });
    }

    /// <summary>
    /// Attaches the chosen decoration to the target. Floor and obstacle options are index strings,
    /// so the caption is parsed back to an int and used to index the theme's prefab array; special
    /// options are enum names, parsed with Enum.Parse and looked up in the special decoration map.
    /// The created object is stored on the tile in every case.
    /// </summary>
    private void CreateDecoration(Tile target)
    {
        DecorationManager deco = GameManager.instance.decorationManager;
        String decoType = ((Dropdown)this.detailFields[0]).captionText.text;

        if (decoType.Equals(FLOOR_DECORATION))
        {
            // A floor decoration stores its index on the tile. An obstacle decoration stores it on
            // the obstruction, and nothing is placed if the tile has no obstruction.
            target.SetDecorationId(int.Parse(((Dropdown)this.detailFields[1]).captionText.text));
            GameObject decoPrefab = deco.posibleFloorDecorationsByTheme
                [GameManager.instance.GetCurrentLevel().GetTheme().themeId].decoPrefabs[target.GetDecorationId()];

            target.decoration = deco.CreateDecorationAndAttach(decoPrefab, target.gameObject);

        }
        else if (decoType.Equals(OBSTACLE_DECORATION))
        {
            if (!target.HasObstruction())
            {
                return;
            }
            target.obstruction.decorationId = int.Parse(((Dropdown)this.detailFields[1]).captionText.text);
            GameObject decoPrefab = deco.posibleWallDecorationsByTheme
                [GameManager.instance.GetCurrentLevel().GetTheme().themeId].decoPrefabs[target.obstruction.decorationId];

            // The decoration object is parented to the obstruction, yet the tile's decoration
            // field still holds it.
            target.decoration = deco.CreateDecorationAndAttach(decoPrefab, target.obstruction.gameObject);
        }
        else
        {
            DecorationManager.SpecialDecorationId specDecorId = (DecorationManager.SpecialDecorationId)Enum.Parse(
                typeof(DecorationManager.SpecialDecorationId), ((Dropdown)this.detailFields[1]).captionText.text);
            // The special id is recorded on the tile alongside the created decoration object.
            GameObject decoPrefab = deco.posibleSpecialDecorationsById[specDecorId].decoPrefab;
            target.SetSpecialDecorationId(specDecorId);
            target.decoration = deco.CreateDecorationAndAttach(decoPrefab, target.gameObject);
        }
        
    }

    /// <summary>
    /// Refreshes the preview from the current decoration choice, using the same index-or-enum
    /// parsing as CreateDecoration. The frame is shown and updated only when the prefab's
    /// SpriteRenderer has a sprite; otherwise the preview is left unchanged.
    /// </summary>
    private void DecorationChanged(Dropdown decorationDD, Dropdown decorationTypeDropDown){
        Sprite decorationSprite = null;
        if (decorationTypeDropDown.captionText.text.Equals(FLOOR_DECORATION))
        {
            int decoIdx = int.Parse(decorationDD.captionText.text);
            decorationSprite = GameManager.instance.decorationManager.posibleFloorDecorationsByTheme
                [GameManager.instance.GetCurrentLevel().GetTheme().themeId].decoPrefabs[decoIdx].GetComponent<SpriteRenderer>().sprite;
        }
        else if (decorationTypeDropDown.captionText.text.Equals(OBSTACLE_DECORATION))
        {
            int decoIdx = int.Parse(decorationDD.captionText.text);
            decorationSprite = GameManager.instance.decorationManager.posibleWallDecorationsByTheme
                [GameManager.instance.GetCurrentLevel().GetTheme().themeId].decoPrefabs[decoIdx].GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            DecorationManager.SpecialDecorationId specDecorId = (DecorationManager.SpecialDecorationId)Enum.Parse(
                typeof(DecorationManager.SpecialDecorationId), decorationDD.captionText.text);
            decorationSprite = GameManager.instance.decorationManager.posibleSpecialDecorationsById[specDecorId].decoPrefab.GetComponent<SpriteRenderer>().sprite;
        }

        if(decorationSprite != null)
        {
            preview.transform.parent.gameObject.SetActive(true);
            preview.sprite = decorationSprite;
        }
    }

    /// <summary>
    /// Clears the decoration options and refills them for the newly selected type with the same
    /// rules used when the tool was selected.
    /// </summary>
    public void DecorationTypeChanged(Dropdown decoTypeDD, Dropdown decorationDD)
    {
        decorationDD.ClearOptions();

        List<string> decorations = new List<string>();
        if (decoTypeDD.captionText.text.Equals(FLOOR_DECORATION))
        {
            GameObject[] floorDecs = GameManager.instance.decorationManager.posibleFloorDecorationsByTheme
                [GameManager.instance.GetCurrentLevel().GetTheme().themeId].decoPrefabs;

            for (int c = 0; c < floorDecs.Length; c++)
            {
                decorations.Add(c.ToString());
            }

            decorationDD.AddOptions(decorations);
        }
        else if (decoTypeDD.captionText.text.Equals(OBSTACLE_DECORATION))
        {
            GameObject[] obsDecs = GameManager.instance.decorationManager.posibleWallDecorationsByTheme
                [GameManager.instance.GetCurrentLevel().GetTheme().themeId].decoPrefabs;

            for (int c = 0; c < obsDecs.Length; c++)
            {
                decorations.Add(c.ToString());
            }

            decorationDD.AddOptions(decorations);
        }
        else
        {
            decorations = new List<string>();
            foreach (DecorationManager.SpecialDecorationId decorationId in Enum.GetValues(typeof(DecorationManager.SpecialDecorationId)))
            {
                if (decorationId != DecorationManager.SpecialDecorationId.None)
                    decorations.Add(decorationId.ToString());
            }
            decorationDD.AddOptions(decorations);
        }
    }

    /// <summary>
    /// Builds the interactable panel: field 0 lists the TileInteractable ids except None, and
    /// InteractableChanged adds any fields that a type needs starting at index 1.
    /// </summary>
    public void SelectInteractableTool()
    {
        CleanSelectionStateColors();
        if (ToolSelectionState.INTERACTABLE.Equals(toolSelection))
        {
            interactable.GetComponent<Image>().color = Color.white;
            CleanSelectionState();
            return;
        }
        interactable.GetComponent<Image>().color = Color.grey;
        toolSelection = ToolSelectionState.INTERACTABLE;

        ShowToolDetails();

        Dropdown interactableTypeDropDown = GetDropdownDetailInstance(toolDetails, "Interactable type:");
        interactableTypeDropDown.gameObject.SetActive(true);
        List<string> interactableTypes = new List<string>();
        foreach (TileInteractable.Id interactableType in Enum.GetValues(typeof(TileInteractable.Id)))
        {
            interactableTypes.Add(interactableType.ToString());
        }

        interactableTypes.Remove(TileInteractable.Id.None.ToString());

        interactableTypeDropDown.AddOptions(interactableTypes);
        interactableTypeDropDown.value = 0;
        detailFields.Add(interactableTypeDropDown);

        interactableTypeDropDown.onValueChanged.AddListener(delegate (int unused) {
            InteractableChanged(interactableTypeDropDown);
        });

        // Adds the type-specific fields for the initial type, since no value change happens on
        // creation.
        InteractableChanged(interactableTypeDropDown);
    }

    /// <summary>
    /// Trims detailFields back to the type dropdown alone so a type-specific field always lands at
    /// index 1, then adds the Shelter location dropdown when the type is Shelter. Other types add
    /// nothing.
    /// </summary>
    private void InteractableChanged(Dropdown iDD){
        TileInteractable.Id typeId = TileInteractable.GetByIdText(iDD.captionText.text);

        if (detailFields.Count > 1)
        {
            detailFields.RemoveRange(1, detailFields.Count - 1);
        }

        switch (typeId)
        {
            case TileInteractable.Id.Shelter:
                Dropdown shelterLocationDropDown = GetDropdownDetailInstance(toolDetails, "Shelter Location:");
                shelterLocationDropDown.gameObject.SetActive(true);
                List<string> locationIds = new List<string>();
                foreach (Shelter.ShelterLocation interactableType in Enum.GetValues(typeof(Shelter.ShelterLocation)))
                {
                    locationIds.Add(interactableType.ToString());
                }

                shelterLocationDropDown.AddOptions(locationIds);
                shelterLocationDropDown.value = 0;
                detailFields.Add(shelterLocationDropDown);

                break;
        }
    }

    /// <summary>
    /// Loads the selected entity's sprite from Resources and shows it. When the id has no template,
    /// the preview stays as it was.
    /// </summary>
    private void EntityChanged(Dropdown eDD){
        NPCTemplate npcSelected = NPCRepository.GetBaseEntityById(eDD.captionText.text);

        if (npcSelected != null)
        {
            preview.transform.parent.gameObject.SetActive(true);
            preview.sprite = Resources.Load<Sprite>(npcSelected.entitySpriteresourceLocation);
        }
    }

    /// <summary>
    /// Replaces the entity options with the ids registered for the current type and tier captions.
    /// </summary>
    public void EntityTierOrTypeChanged(Dropdown typeDD, Dropdown tierDD, Dropdown eDD)
    {
        eDD.ClearOptions();
        eDD.AddOptions(NPCRepository.GetIdsByTierAndType(EntityType.GetById(typeDD.captionText.text), EntityTier.GetByLabel(tierDD.captionText.text)));
    }

    /// <summary>
    /// The item tool has no detail fields of its own; it shows the item creation panel and empties
    /// the details panel. Deselecting it hides the item creation panel again.
    /// </summary>
    public void SelectItemTool()
    {
        CleanSelectionStateColors();
        if (ToolSelectionState.ITEM.Equals(toolSelection))
        {
            item.GetComponent<Image>().color = Color.white;
            editorItemCreation.gameObject.SetActive(false);
            CleanSelectionState();
            return;
        }
        item.GetComponent<Image>().color = Color.grey;
        toolSelection = ToolSelectionState.ITEM;
        editorItemCreation.gameObject.SetActive(true);
        toolDetails.gameObject.SetActive(true);
		detailFields.Clear();
        DestroyChildren(toolDetails);
    }

    /// <summary>
    /// Builds the crop panel: inputs 0 to 3 are XStart, XEnd, YStart and YEnd, defaulting to the
    /// full level (0, width, 0, height). ConfirmCrop reads these indices when the confirm button
    /// shown here is pressed.
    /// </summary>
    public void SelectCropMapTool()
    {
        CleanSelectionStateColors();
        if (ToolSelectionState.CROP_MAP.Equals(toolSelection))
        {
            cropMap.GetComponent<Image>().color = Color.white;
            CleanSelectionState();
            return;
        }
        cropMap.GetComponent<Image>().color = Color.grey;
        toolSelection = ToolSelectionState.CROP_MAP;

        ShowToolDetails();

        InputField xStart = GetInputDetailInstance(toolDetails, "XStart:");
        xStart.gameObject.SetActive(true);
        xStart.contentType = InputField.ContentType.IntegerNumber;
        xStart.text = "0";
        detailFields.Add(xStart);

        InputField xEnd = GetInputDetailInstance(toolDetails, "XEnd:");
        xEnd.gameObject.SetActive(true);
        xEnd.contentType = InputField.ContentType.IntegerNumber;
        xEnd.text = GameManager.instance.GetCurrentLevel().width.ToString();
        detailFields.Add(xEnd);

        InputField yStart = GetInputDetailInstance(toolDetails, "YStart:");
        yStart.gameObject.SetActive(true);
        yStart.contentType = InputField.ContentType.IntegerNumber;
        yStart.text = "0";
        detailFields.Add(yStart);

        InputField yEnd = GetInputDetailInstance(toolDetails, "YEnd:");
        yEnd.gameObject.SetActive(true);
        yEnd.contentType = InputField.ContentType.IntegerNumber;
        yEnd.text = GameManager.instance.GetCurrentLevel().height.ToString();
        detailFields.Add(yEnd);

        cropConfirmButton.gameObject.SetActive(true);
    }

	/// <summary>
	/// Shows the level settings panel and fills it from the current level; this tool uses no detail
	/// fields.
	/// </summary>
	public void SelectLevelTool()
	{
		CleanSelectionStateColors ();
		if(ToolSelectionState.LEVEL.Equals(toolSelection))
		{
			level.GetComponent<Image>().color = Color.white;
			CleanSelectionState ();
			return;
		}
		level.GetComponent<Image>().color = Color.grey;
		toolSelection = ToolSelectionState.LEVEL;
		levelEditionDetails.gameObject.SetActive (true);
		levelEditionDetails.Prefill ();
    }

    /// <summary>
    /// Collects every child of toolDetails first and then destroys each one. The loop walks
    /// toolDetails itself, which is the transform every caller passes.
    /// </summary>
    void DestroyChildren(RectTransform transform)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in toolDetails)
            children.Add(child.gameObject);

        children.ForEach(child => Destroy(child));
    }

	/// <summary>
	/// Resets every toolbar button to white and hides the crop confirm button, the details panel
	/// and the preview frame. toolSelection is left untouched, so callers decide whether a tool
	/// stays selected.
	/// </summary>
	void CleanSelectionStateColors(){
		removeObj.GetComponent<Image>().color = Color.white;
        changeDestructibleObstacle.GetComponent<Image>().color = Color.white;
        addWall.GetComponent<Image>().color = Color.white;
		addFence.GetComponent<Image>().color = Color.white;
		lvlChange.GetComponent<Image>().color = Color.white;
		door.GetComponent<Image>().color = Color.white;
		monster.GetComponent<Image>().color = Color.white;
		item.GetComponent<Image>().color = Color.white;
        interactable.GetComponent<Image>().color = Color.white;
        decoration.GetComponent<Image>().color = Color.white;
        tileFloor.GetComponent<Image>().color = Color.white;
		level.GetComponent<Image>().color = Color.white;
        cropMap.GetComponent<Image>().color = Color.white;
        addRiverBtn.GetComponent<Image>().color = Color.white;
        addRoadBtn.GetComponent<Image>().color = Color.white;
        cropConfirmButton.gameObject.SetActive(false);
        toolDetails.gameObject.SetActive(false);
        preview.transform.parent.gameObject.SetActive(false);
    }

	/// <summary>
	/// Clears the active tool and hides the preview, level settings and crop confirm button. It
	/// does not hide the details panel, which CleanSelectionStateColors handles.
	/// </summary>
	private void CleanSelectionState(){
		toolSelection = ToolSelectionState.NONE;
        preview.transform.parent.gameObject.SetActive(false);
        levelEditionDetails.gameObject.SetActive (false);
		cropConfirmButton.gameObject.SetActive (false);
	}

	void Start () 
	{
       
	}
	
	/// <summary>
	/// On the frame the button goes down, one-shot tools act on the clicked tile and the method
	/// returns, so holding the button paints floor, river or road only from the next frame on.
	/// Clicks over any UI element are ignored, keeping toolbar clicks from reaching the tiles.
	/// </summary>
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(EventSystem.current.IsPointerOverGameObject())
			{
				return;
			}
			Tile target = Tile.GetFromScreenPoint(Input.mousePosition);
			if(null != target)
			{
				switch (toolSelection) 
				{
				case ToolSelectionState.ADD_WALL:
					// Walls and fences are only added to tiles without an obstruction, so clicking
					// a blocked tile does nothing.
					if(!target.HasObstruction())
					{
						target.CreateObstruction(GameManager.instance.GetCurrentLevel().GetObstructionPrefab(), true);
					}
					break;
				case ToolSelectionState.ADD_FENCE:
					if(!target.HasObstruction())
					{
                        target.AddNoneLightBlockingObstructionAndRerender();
					}
					break;
				case ToolSelectionState.REMOVE_OBJECT:
					RemoveObject(target);
					break;
                case ToolSelectionState.CHANGE_DESTRUCTIBLE_STATE:
                    ChangeDestructibleState(target);
                    break;
			case ToolSelectionState.LEVEL_CHANGE:
					if(!target.HasObstruction())
					{
                        CreateLevelChange(target);
					}
					break;
			case ToolSelectionState.DOOR:
					if(!target.HasObstruction())
					{
                        CreateDoor(target);
					}
					break;
			case ToolSelectionState.MONSTER:
					if(!target.HasEntity())
					{
                        // Uses the monster panel's field 2 for the entity id and field 3 for its
                        // level; an empty level field makes int.Parse throw.
                        NPCTemplate entity = NPCRepository.GetBaseEntityById(((Dropdown)this.detailFields[2]).captionText.text);
                        Entity entityToAdd = EditorManager.editorInstance.eg.CreateEntity(entity, int.Parse(((InputField)this.detailFields[3]).text));
                        target.AddEntity(entityToAdd);
                    }
					break;
                case ToolSelectionState.INTERACTABLE:
                    if (!target.HasInteractable())
                    {
                        CreateInteractable(target);
                    }
                    break;
				case ToolSelectionState.DECORATION:
					// Decorations are placed only when the tile's decoration id is negative.
					if(target.GetDecorationId() < 0)
                    {
						CreateDecoration(target);
					}
					break;
				case ToolSelectionState.ITEM:
			editorItemCreation.CreateItem (target);
				    break;
				case ToolSelectionState.CROP_MAP:
					break;
				case ToolSelectionState.NONE:
					break;
				}
			}
            return;
        }


		// Held-button tools repeat every frame while the pointer stays over tiles and off the UI,
		// so dragging paints each tile passed over.
		if(Input.GetMouseButton (0))
		{
			if(EventSystem.current.IsPointerOverGameObject())
			{
				return;
			}
			Tile target = Tile.GetFromScreenPoint(Input.mousePosition);
			if (null != target)
            {
                if (toolSelection == ToolSelectionState.TILE_FLOOR)
                {
                    Level level = GameManager.instance.GetCurrentLevel();
                    GameObject[] floorTiles = GameManager.instance.dungeonThemeManager.GetFloorTiles(level.GetTheme());

                    // The dropdown value is the prefab's index in the theme's floor array and is
                    // stored as the tile's graphical id, matching the ids RandomizeTileGraphics
                    // assigns.
                    int index = ((Dropdown)detailFields[0]).value;
                    int radius = int.Parse(((Dropdown)detailFields[1]).captionText.text);

                    HashSet<Tile> allAround;

                    // Radius 0 touches only the clicked tile; larger radii take the set from
                    // Tile.GetAround with its last argument false.
                    if (radius == 0)
                    {
                        allAround = new HashSet<Tile>();
                        allAround.Add(target);
                    }
                    else
                    {
                        allAround = Tile.GetAround(target, radius, false);
                    }

                    foreach (Tile aroundTile in allAround)
                    {
                        // Entries without a tile or without a floor are skipped.
                        if (aroundTile != null && aroundTile.tileFloor != null)
                        {
                            aroundTile.tileFloor.floorGraphicalId = index;
                            // The sprite comes from the prefab's root SpriteRenderer.
                            aroundTile.tileFloor.floorRenderer.sprite = floorTiles[index].GetComponent<SpriteRenderer>().sprite;
                        }
                    }
                }
                else if (toolSelection == ToolSelectionState.ADD_RIVER)
                {
                    DungeonThemeManager.WMRiverById[] riverOptions = GameManager.instance.dungeonThemeManager.worldMapRiverById;
                    int riverIdx = ((Dropdown)detailFields[0]).value;

                    // Only world map tiles can hold a river; the dropdown value indexes
                    // worldMapRiverById as set up by SelectAddRiverTool.
                    if (target is WorldMapTile)
                    {
                        ((WorldMapTile)target).riverId = riverOptions[riverIdx].riverType;
                        ((WorldMapTile)target).SetUpRiver();
                    }
                }
                else if (toolSelection == ToolSelectionState.ADD_ROAD)
                {
                    DungeonThemeManager.WMRoadById[] roadOptions = GameManager.instance.dungeonThemeManager.worldMapRoadsById;
                    int roadIdx = ((Dropdown)detailFields[0]).value;

                    // Only world map tiles can hold a road; the dropdown value indexes
                    // worldMapRoadsById.
                    if (target is WorldMapTile)
                    {
                        ((WorldMapTile)target).roadId = roadOptions[roadIdx].roadType;
                        ((WorldMapTile)target).SetUpRoad();
                    }
                }
            }
		}
	}

    /// <summary>
    /// Creates the interactable named by field 0 through the tile interactable manager, applies the
    /// Shelter location from field 1 when the type is Shelter, and then adds it to the tile.
    /// </summary>
    private void CreateInteractable(Tile target)
    {
        TileInteractableManager interactableManager = GameManager.instance.tileInteractableManager;
        TileInteractable.Id interactableType = TileInteractable.GetByIdText(((Dropdown)this.detailFields[0]).captionText.text);
        TileInteractable newInteractable = interactableManager.CreateNewInteractable(target, interactableType);

        switch(interactableType){
            case TileInteractable.Id.Shelter:
                    Shelter.ShelterLocation location = Shelter.GetLocationByText(((Dropdown)this.detailFields[1]).captionText.text);
                    ((Shelter)newInteractable).shelterLocation = location;
            break;
        }

        target.AddInteractable(newInteractable);
    }

    /// <summary>
    /// Flips the obstruction's indestructible flag and asks it to refresh how that state is shown;
    /// a tile without an obstruction is left alone.
    /// </summary>
    private void ChangeDestructibleState(Tile target)
    {
        if (target.HasObstruction())
        {
            target.obstruction.isIndestructibleInGame = !target.obstruction.isIndestructibleInGame;
            target.obstruction.CheckAndShowIndestructible();
        }
    }

    /// <summary>
    /// Removes one thing per click, in this priority: door, level change, destructible obstruction,
    /// entity, interactable, item, trap, and otherwise the decoration. An indestructible
    /// obstruction is skipped, so the click falls through to the next kind present.
    /// </summary>
    private void RemoveObject(Tile target)
	{
		if (target.HasDoor())
		{
			target.RemoveDoor ();
		}
		else if (target.HasLevelChange()) 
		{
			target.RemoveLevelChange ();
		}
		else if(target.HasObstruction() && !target.obstruction.isIndestructibleInGame)
		{
			target.RemoveObstruction();
		}
		else if(target.HasEntity())
		{
			target.RemoveEntity();
		}
        else if(target.HasInteractable())
        {
            target.RemoveInteractable();
        }
		else if(target.HasAnyItem())
		{
			// An item is removed by picking it up, one call per click.
			target.PickUpItem();
		}
		else if(target.HasTrap())
		{
			target.RemoveTrap();
        }
        else
        {
            target.RemoveDecoration();
        }
	}
}
