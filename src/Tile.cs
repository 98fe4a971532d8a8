using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single square of the level grid. It owns its wall, door, trap, interactable, item bag and one
/// main entity, and keeps direct links to its eight neighbours.
/// </summary>
public class Tile : MonoBehaviour, IJsonSerializable<JsonTile> {
    // Fixed components of the Tile Prefab (these will be used a lot so we cache them)
    public Animator actionAnimator;
    public SpriteRenderer effects;

    // Tile Elements
    public Obstruction obstruction;
    public Door door;
    public Trap trap;
    public TileInteractable interactable;

    // The level that this tile is attached. Note that src should never be null.
    [HideInInspector] public static Level cl;
    [HideInInspector] public LevelChange levelChange;
    public DungeonRoom room;

    // One main entity is how it will be handled
    public Entity _entity;

    public int x;
    public int y;

    // The tile retains information about its neighbours so we can know the walls surrounding it
    // Walls should not be null themselves, but may heave inact false blackPrefab
    public Tile topNeighbour;
    public Tile topRightNeighbour;
    public Tile topLeftNeighbour;
    public Tile bottomNeighbour;
    public Tile bottomRightNeighbour;
    public Tile bottomLeftNeighbour;
    public Tile leftNeighbour;
    public Tile rightNeighbour;
    // This bool is marked to true if this tile is one of the outer level graphicalPositions
    public bool isOuter;
    public TileFloor tileFloor;
    public GameObject targetSquare;

    /// <summary>
    /// This is static: only one targeting highlight exists at a time across all tiles. Static
    /// methods compare against it and clear it.
    /// </summary>
    protected static List<Tile> oldTargetingPath;

    private ItemBag items;
    public int obstructionMask;
    [HideInInspector] public int decorationId;
    [HideInInspector] public DecorationManager.SpecialDecorationId specialDecorationId;

    // This index will allow the Tile to know some of its surroundings. This should work along the maskings at TileFloor at a later stage.
    public Tile[][] tiles;
    public TileVisibilityState visibleState;
    [HideInInspector] public SpriteRenderer unexploredRender;
    [HideInInspector] public SpriteRenderer exploredRenderer;

    public GameObject innerFogTransitionContainer;
    // These values will be used to check "obstructionMask" against a specific condition
    private const int TOP = 128;
    private const int TOP_RIGHT = 64;
    private const int RIGHT = 8;
    private const int BOTTOM_RIGHT = 1;
    private const int BOTTOM = 2;
    private const int BOTTOM_LEFT = 4;
    private const int LEFT = 32;
    private const int TOP_LEFT = 256;
    /// <summary>
    /// This is the sum of all eight neighbour bits: 256+128+64+32+8+4+2+1 = 495. The centre bit 16
    /// is left out.
    /// </summary>
    private const int ALL = 495;

    /// <summary>
    /// Setting this value also updates the debug TextMesh when one is attached.
    /// GetNextNeighbourForAutoexlpore reads it.
    /// </summary>
    public int diskraValue {
        get { return _autoExploreDiskraValue; }
        set {
            _autoExploreDiskraValue = value;
            if (disktraText != null) {
                disktraText.text = value.ToString();
            }
        }
    }

    public TextMesh disktraText;

    protected int _autoExploreDiskraValue;
    public Entity entity {
        get { return _entity; }
        // A size-3 entity covers its anchor tile and all eight neighbours. The tiles around its
        // previous tile are cleared first, then this tile's neighbours are pointed at it.
        // Reversing these two loops would clear tiles that the new footprint shares with the old
        // one.
        set {
            // If this is a big entity, correct the neighbours if needed
            if (value != null && value.GetSize() == 3) {
                var nextTiles = value.tile.GetNeighbors();
                foreach (var tile in nextTiles) {
                    if (tile._entity == value) {
                        tile._entity = null;
                    }
                }

                foreach (var tile in GetNeighbors()) {
                    tile._entity = value;
                }
            }

            _entity = value;
        }
    }

    public GameObject decoration;
    [HideInInspector] public GameObject specialDecoration;

    private const float EXPLORED_ALPHA = 0.65f;
    public ParticleSystem fxParticleSystem;

    private HashSet<Tile> neighbours;
    private HashSet<Tile> orthogonalNeighbours; // Neighbours visually, no diagonals


    // This method will get the neighbour with lesser DiskraValue
    public Tile GetNextNeighbourForAutoexlpore() {
        var nextTile = this;
        foreach (var tile in neighbours) {
            // Just don't scan tiles with enemies or closed doors
            if ((tile.HasEntity() && GameManager.instance.player.IsEnemy(tile.entity))) continue;
            if (tile.HasObstruction() && !tile.HasInteractable()) continue;
            if (tile.HasDoor() && !tile.door.IsOpenOrBroken() && tile.door.IsLocked()) continue;

            if (tile.diskraValue < nextTile.diskraValue) {
                nextTile = tile;
            }
        }

        return nextTile;
    }


    private void Awake() {
        decorationId = -1;
        // oldTargetingPath is static, so waking any tile drops the cached highlight list for every
        // tile.
        oldTargetingPath = null;
        specialDecorationId = DecorationManager.SpecialDecorationId.None;
    }

    // Update is called once per frame
    private void Update() {
    }

    public void SetSpecialDecorationId(DecorationManager.SpecialDecorationId specialDecorationId) {
        this.specialDecorationId = specialDecorationId;
    }

    public void SetDecorationId(int id) {
        decorationId = id;
    }

    public void RemoveDecoration() {
        decorationId = -1;
        specialDecorationId = DecorationManager.SpecialDecorationId.None;
        obstruction.decorationId = -1;
        Destroy(decoration);
        Destroy(specialDecoration);
    }

    public int GetDecorationId() {
        return decorationId;
    }

    #region Wall Management

    private void AnimateRightKick() {
        actionAnimator.gameObject.SetActive(true);
        actionAnimator.gameObject.GetComponent<SpriteRenderer>().flipX = true;
        actionAnimator.SetTrigger("KickAction");
    }

    private void AnimateLeftKick() {
        actionAnimator.gameObject.SetActive(true);
        actionAnimator.gameObject.GetComponent<SpriteRenderer>().flipX = false;
        actionAnimator.SetTrigger("KickAction");
    }

    public void PlayCollapseWarningAnimation(float delay) {
        try {
            actionAnimator.gameObject.SetActive(true);
            actionAnimator.gameObject.transform.localScale = new Vector3(1, 1, 1);
            // A tile whose animator has already been destroyed throws MissingReferenceException.
            // It is logged instead of aborting the caller's loop.
            StartCoroutine(PlayCollapseWarningAnimationCoroutine(delay));
        } catch (MissingReferenceException) {
            Debug.LogWarning("Unclean tile: " + x + ", " + y);
        }
    }

    public void PlayCollapseAnimation(float delay) {
        try {
            actionAnimator.gameObject.SetActive(true);
            actionAnimator.gameObject.transform.localScale = new Vector3(1, 1, 1);
            StartCoroutine(PlayCollapseAnimationCoroutine(delay));
        } catch (MissingReferenceException) {
            Debug.LogWarning("Unclean tile: " + x + ", " + y);
        }
    }

    private IEnumerator PlayCollapseAnimationCoroutine(float delay) {
        yield return new WaitForSeconds(delay);
        actionAnimator.SetTrigger("Collapse");
        // The sound trails the animation trigger by 0.15 s. The warning variant below uses 0.5 s.
        yield return new WaitForSeconds(0.15f); //sound delay
        GameManager.instance.audioManager.PlayRandomSFXAt(GameManager.instance.audioManager.largeRockFallingAudio, this);
    }

    public IEnumerator PlaceEntity(Entity npc, float delay) {
        yield return new WaitForSeconds(delay);
        AddEntity(npc);
    }

    private IEnumerator PlayCollapseWarningAnimationCoroutine(float delay) {
        yield return new WaitForSeconds(delay);
        actionAnimator.SetTrigger("CollapseWarning");
        yield return new WaitForSeconds(0.5f); //sound delay
        GameManager.instance.audioManager.PlayRandomSFXAt(GameManager.instance.audioManager.smallRockFallingAudio, this);
    }

    /// This method will deactivate the wall that is in this tile. If this tile has no wall, it will return false.
    /// It will also make the Obstruction object inactive, and will update this tile mask and all the neighbours masks
    /// It will return false if this wall is not destructible
    public bool RemoveObstructionByCharacter(Entity actor) {
        // This is read before the removal, so that a failure on an existing wall can be told apart
        // from a tile that never had one.
        var hadObstruction = this.HasObstruction();
        var success = RemoveObstruction(false);
        if (success) {
            // Has chance to create new item when the wall is removed
            var info = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
            if (UnityEngine.Random.value < info.GetCreateItemOnRemoveObstructionChance()) {
                var newItem = GameManager.instance.ig.CreateNewItem(Mathf.Max(0, info.dungeonItemLvl - 2),
                    info.dungeonDangerLevel,
                    1f, 0.5f);
                AddItem(newItem);
            }

            if (actor != null) {
                actor.UpdateLoS();
            }

            GameManager.instance.player.UpdateLoS();
        } else {
            if (actor != null && hadObstruction) {
                actor.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_WALL_INDESTRUCTIBLE);
            }
        }

        return success;
    }

    public bool RemoveObstruction() {
        return RemoveObstruction(true);
    }

    /// This method will deactivate the wall that is in this tile. If this tile has no wall, it will return false.
    /// It will also make the Obstruction object inactive, and will update this tile mask and all the neighbours masks
    /// If upperTileCanHaveObstructionDecoration == true, it will remove the wall decoration of the upper tile.
    /// It will return false if this wall is not destructible
    public bool RemoveObstruction(bool upperTileCanHaveObstructionDecoration) {
        // Do not destroy outer wall
        if (!obstruction.isActiveAndEnabled || obstruction.isIndestructibleInGame || obstruction.isOuter) {
            return false;
        }

        // Neighbour masks are cleared before the wall is deactivated, and the neighbours are
        // re-rendered only after. The renderers therefore read the updated masks.
        UpdateNeighboursObstructionMask();
        obstruction.gameObject.SetActive(false);
        RenderWallAndNeighboursProperly();

        cl.InformTileHasNoWallNorEntity(this);

        // No diagonal lateral decorations
        if (upperTileCanHaveObstructionDecoration && topNeighbour != null && topNeighbour.obstruction != null) {
            topNeighbour.obstruction.DefineDecorationIfAny();
        }

        return true;
    }

    /// <summary>
    /// This reverses RemoveObstruction. The neighbours get their bits pointing at this tile set
    /// again before re-rendering. The level is told about the wall even when it was already active.
    /// </summary>
    public void UndoRemoveWall() {
        if (!obstruction.isActiveAndEnabled) {
            obstruction.gameObject.SetActive(true);
            obstruction.Reactivate();
            LetNeighbourWallsKnowTileClosed();
            RenderWallAndNeighboursProperly();
            obstruction.RenderObstructionProperly();
        }

        cl.InformWallAddedToTile(this); //is repeated but to be safe
    }

    public void AddNoneLightBlockingObstructionAndRerender() {
        CreatePassingLightObstruction(true);
        UpdateNeighboursObstructionMask();
        RenderWallAndNeighboursProperly();
    }

    /// <summary>
    /// This only ORs bits in. Bits for neighbours that have since lost their wall are never cleared
    /// here.
    /// </summary>
    public void UpdateObstructionMaskWithoutNeighbourMask() {
        if (topNeighbour != null && topNeighbour.HasObstruction()) {
            obstructionMask |= TOP;
        }

        if (topRightNeighbour != null && topRightNeighbour.HasObstruction()) {
            obstructionMask |= TOP_RIGHT;
        }

        if (rightNeighbour != null && rightNeighbour.HasObstruction()) {
            obstructionMask |= RIGHT;
        }

        if (bottomRightNeighbour != null && bottomRightNeighbour.HasObstruction()) {
            obstructionMask |= BOTTOM_RIGHT;
        }

        if (bottomNeighbour != null && bottomNeighbour.HasObstruction()) {
            obstructionMask |= BOTTOM;
        }

        if (bottomLeftNeighbour != null && bottomLeftNeighbour.HasObstruction()) {
            obstructionMask |= BOTTOM_LEFT;
        }

        if (leftNeighbour != null && leftNeighbour.HasObstruction()) {
            obstructionMask |= LEFT;
        }

        if (topLeftNeighbour != null && topLeftNeighbour.HasObstruction()) {
            obstructionMask |= TOP_LEFT;
        }
    }

    /// <summary>
    /// Each neighbour clears the bit that points back at this tile. For example, the top neighbour
    /// clears BOTTOM and the bottom-right neighbour clears TOP_LEFT.
    /// </summary>
    public void UpdateNeighboursObstructionMask() {
        if (topNeighbour != null) {
            topNeighbour.obstructionMask &= ~BOTTOM;
        }

        if (topRightNeighbour != null) {
            topRightNeighbour.obstructionMask &= ~BOTTOM_LEFT;
        }

        if (rightNeighbour != null) {
            rightNeighbour.obstructionMask &= ~LEFT;
        }

        if (bottomRightNeighbour != null) {
            bottomRightNeighbour.obstructionMask &= ~TOP_LEFT;
        }

        if (bottomNeighbour != null) {
            bottomNeighbour.obstructionMask &= ~TOP;
        }

        if (bottomLeftNeighbour != null) {
            bottomLeftNeighbour.obstructionMask &= ~TOP_RIGHT;
        }

        if (leftNeighbour != null) {
            leftNeighbour.obstructionMask &= ~RIGHT;
        }

        if (topLeftNeighbour != null) {
            topLeftNeighbour.obstructionMask &= ~BOTTOM_RIGHT;
        }
    }

    /// <summary>
    /// This is the mirror of UpdateNeighboursObstructionMask: it sets the bit in each neighbour
    /// that points back at this tile.
    /// </summary>
    public void LetNeighbourWallsKnowTileClosed() {
        if (topNeighbour != null) {
            topNeighbour.obstructionMask |= BOTTOM;
        }

        if (topRightNeighbour != null) {
            topRightNeighbour.obstructionMask |= BOTTOM_LEFT;
        }

        if (rightNeighbour != null) {
            rightNeighbour.obstructionMask |= LEFT;
        }

        if (bottomRightNeighbour != null) {
            bottomRightNeighbour.obstructionMask |= TOP_LEFT;
        }

        if (bottomNeighbour != null) {
            bottomNeighbour.obstructionMask |= TOP;
        }

        if (bottomLeftNeighbour != null) {
            bottomLeftNeighbour.obstructionMask |= TOP_RIGHT;
        }

        if (leftNeighbour != null) {
            leftNeighbour.obstructionMask |= RIGHT;
        }

        if (topLeftNeighbour != null) {
            topLeftNeighbour.obstructionMask |= BOTTOM_RIGHT;
        }
    }

    /// <summary>
    /// Neighbour obstructions are dereferenced without a null check, so every existing neighbour is
    /// expected to own an Obstruction component, even an inactive one.
    /// </summary>
    public void RenderWallAndNeighboursProperly() {
        if (topNeighbour != null) {
            topNeighbour.obstruction.RenderObstructionProperly();
        }

        if (topRightNeighbour != null) {
            topRightNeighbour.obstruction.RenderObstructionProperly();
        }

        if (rightNeighbour != null) {
            rightNeighbour.obstruction.RenderObstructionProperly();
        }

        if (bottomRightNeighbour != null) {
            bottomRightNeighbour.obstruction.RenderObstructionProperly();
        }

        if (bottomNeighbour != null) {
            bottomNeighbour.obstruction.RenderObstructionProperly();
        }

        if (bottomLeftNeighbour != null) {
            bottomLeftNeighbour.obstruction.RenderObstructionProperly();
        }

        if (leftNeighbour != null) {
            leftNeighbour.obstruction.RenderObstructionProperly();
        }

        if (topLeftNeighbour != null) {
            topLeftNeighbour.obstruction.RenderObstructionProperly();
        }

        if (obstruction != null) {
            obstruction.RenderObstructionProperly();
        }
    }

    #endregion

    #region Level Methods

    /// <summary>
    /// Only one level change is stored per tile. A second call replaces the reference without
    /// destroying the first.
    /// </summary>
    public LevelChange AddLevelChange(LevelMetaInfo thisLevelMetaInfo, LevelMetaInfo targetLevelMetaInfo, LevelChange.LvlChangeType type, bool drawOnTopOfPlayer) {
        var lc = LevelChange.Create(
            thisLevelMetaInfo,
            targetLevelMetaInfo,
            this,
            type,
            drawOnTopOfPlayer
        );

        this.levelChange = lc;

        return lc;
    }

    // One Way --> Only trigger change to struct in one way
    public LevelChange AddOneWayLevelChange(LevelMetaInfo thisLevelMetaInfo, LevelMetaInfo targetLevelMetaInfo, LevelChange.LvlChangeType type, Coordinates endCoordinates,
        bool drawOnTopOfPlayer) {
        var lc = LevelChange.CreateOneWay(
            thisLevelMetaInfo,
            targetLevelMetaInfo,
            this,
            type,
            endCoordinates,
            drawOnTopOfPlayer
        );

        this.levelChange = lc;

        return lc;
    }

    public bool HasLevelChange() {
        return levelChange != null;
    }

    /// This method will remove a level change. MIGHT BE DANGEROUS
    public void RemoveLevelChange() {
        var lc = levelChange;
        levelChange = null;
        Destroy(lc.gameObject);
        cl.InformRemoveExit(this);
    }


    /// This method will be called by spells like reveal all and also by the stealth (if present) to mark a tile and its contents as reveales
    /// See stealth for the method used
    public void RevealAll(Entity forWhom, int cooldownOnAbilities) {
        if (HasTrap()) {
            trap.AddEntityThatKnows(forWhom);
        }

        if (HasEntity() && entity.IsEnemy(forWhom) && entity.IsInvisible()) {
            entity.RemoveStealthOrInvisibility(cooldownOnAbilities);
            entity.uiDynamicWorldTextGroup.GenericInform(Stealth.I18N_STEALTH_REMOVED);
        }
    }

    #endregion

    /// <summary>
    /// This method will look for neighbors of this tile and store them in their corresponding slots
    /// Neighbours --> top,bottomRight,etc. You can check Tile's class fields.
    /// </summary>
    public void SetUpNeighbours() {
        // Both sets are rebuilt from scratch. For an outer tile, every direction first points at
        // the tile itself and the mask is set to ALL. Real neighbours found in the grid then
        // replace those self-links.
        neighbours.Clear();
        orthogonalNeighbours.Clear();
        if (isOuter) {
            topNeighbour = topRightNeighbour = rightNeighbour =
                bottomRightNeighbour = bottomNeighbour = bottomLeftNeighbour =
                    leftNeighbour = topLeftNeighbour = this;
            obstructionMask = ALL;
        }

        // Each block links both ways and sets the mask bit on both tiles. Only the four orthogonal
        // directions are added to orthogonalNeighbours.
        if (y + 1 < tiles[0].Length && tiles[x][y + 1] != null) {
            topNeighbour = tiles[x][y + 1];
            topNeighbour.obstructionMask |= BOTTOM;
            obstructionMask |= TOP;
            topNeighbour.bottomNeighbour = this;
            neighbours.Add(topNeighbour);
            orthogonalNeighbours.Add(topNeighbour);
        }

        if (y + 1 < tiles[0].Length && x + 1 < tiles.Length && tiles[x + 1][y + 1] != null) {
            topRightNeighbour = tiles[x + 1][y + 1];
            topRightNeighbour.obstructionMask |= BOTTOM_LEFT;
            obstructionMask |= TOP_RIGHT;
            topRightNeighbour.bottomLeftNeighbour = this;
            neighbours.Add(topRightNeighbour);
        }

        if (x + 1 < tiles.Length && tiles[x + 1][y] != null) {
            rightNeighbour = tiles[x + 1][y];
            rightNeighbour.obstructionMask |= LEFT;
            obstructionMask |= RIGHT;
            rightNeighbour.leftNeighbour = this;
            neighbours.Add(rightNeighbour);
            orthogonalNeighbours.Add(rightNeighbour);
        }

        if (y - 1 >= 0 && x + 1 < tiles.Length && tiles[x + 1][y - 1] != null) {
            bottomRightNeighbour = tiles[x + 1][y - 1];
            bottomRightNeighbour.obstructionMask |= TOP_LEFT;
            obstructionMask |= BOTTOM_RIGHT;
            bottomRightNeighbour.topLeftNeighbour = this;
            neighbours.Add(bottomRightNeighbour);
        }

        if (y - 1 >= 0 && tiles[x][y - 1] != null) {
            bottomNeighbour = tiles[x][y - 1];
            bottomNeighbour.obstructionMask |= TOP;
            obstructionMask |= BOTTOM;
            bottomNeighbour.topNeighbour = this;
            neighbours.Add(bottomNeighbour);
            orthogonalNeighbours.Add(bottomNeighbour);
        }

        if (y - 1 >= 0 && x - 1 >= 0 && tiles[x - 1][y - 1] != null) {
            bottomLeftNeighbour = tiles[x - 1][y - 1];
            bottomLeftNeighbour.obstructionMask |= TOP_RIGHT;
            obstructionMask |= BOTTOM_LEFT;
            bottomLeftNeighbour.topRightNeighbour = this;
            neighbours.Add(bottomLeftNeighbour);
        }

        if (x - 1 >= 0 && tiles[x - 1][y] != null) {
            leftNeighbour = tiles[x - 1][y];
            leftNeighbour.obstructionMask |= RIGHT;
            obstructionMask |= LEFT;
            leftNeighbour.rightNeighbour = this;
            neighbours.Add(leftNeighbour);
            orthogonalNeighbours.Add(leftNeighbour);
        }

        if (y + 1 < tiles[0].Length && x - 1 >= 0 && tiles[x - 1][y + 1] != null) {
            topLeftNeighbour = tiles[x - 1][y + 1];
            topLeftNeighbour.obstructionMask |= BOTTOM_RIGHT;
            obstructionMask |= TOP_LEFT;
            topLeftNeighbour.bottomRightNeighbour = this;
            neighbours.Add(topLeftNeighbour);
        }
    }

    public void CreateObstruction() {
        CreateObstruction(cl.GetObstructionPrefab(), false);
    }

    /// <summary>
    /// With replaceOldOne, Destroy is called on the Obstruction component rather than its
    /// GameObject. SetUpNeighbours runs after the new wall is attached so that the masks are
    /// rebuilt.
    /// </summary>
    public void CreateObstruction(GameObject obstructionPrefab, bool replaceOldOne) {
        if (replaceOldOne && obstruction != null) {
            Destroy(obstruction);
            obstruction = null;
        }

        if (obstruction == null) {
            var newObstractionObject = Instantiate(obstructionPrefab, transform.position, Quaternion.identity);
            newObstractionObject.transform.SetParent(transform);

            var ob = newObstractionObject.GetComponent<Obstruction>();
            this.obstruction = ob;
            obstruction.tile = this;
            obstruction.gameObject.SetActive(true);
            obstruction.isOuter = isOuter;
            SetUpNeighbours();
            cl.InformWallAddedToTile(this);
        }
    }

    public void CreatePassingLightObstruction(bool replaceOldOne) {
        CreateObstruction(cl.GetPassingLightObstructionPrefab(), replaceOldOne);
    }

    public void InformReleased() {
        if (HasObstruction()) {
            cl.InformTileHasNoWallNorEntity(this);
        }

        if (entity != null) {
            cl.InformEntityRemoved(this, entity);
        }

        if (HasLevelChange()) {
            cl.InformRemoveExit(this);
        }
    }

    /// <summary>
    /// Destroying a tile tells the level that its wall, entity and exit are gone, so level
    /// bookkeeping does not keep references to it.
    /// </summary>
    private void OnDestroy() {
        InformReleased();
    }

    public void RenderWallProperlyIfNeeded() {
        obstruction.RenderObstructionProperly();
    }

    /// <summary>
    /// These checks are true when a light-blocking wall or a closed door is on that side. A missing
    /// neighbour counts as blocking when the mask bit is set. The door half of the check
    /// dereferences the neighbour without a null check.
    /// </summary>
    public bool HasLightBlockerToTheTop() {
        return ((obstructionMask & TOP) > 0 && (topNeighbour == null || !topNeighbour.obstruction.doesNotBlockLight)) ||
               (topNeighbour.HasDoor() && topNeighbour.door.IsClosedOrLocked());
    }

    public bool HasLightBlockerToTheRight() {
        return ((obstructionMask & RIGHT) > 0 && (rightNeighbour == null || !rightNeighbour.obstruction.doesNotBlockLight)) ||
               (rightNeighbour.HasDoor() && rightNeighbour.door.IsClosedOrLocked());
    }

    public bool HasLightBlockerToTheBottom() {
        return ((obstructionMask & BOTTOM) > 0 && (bottomNeighbour == null || !bottomNeighbour.obstruction.doesNotBlockLight)) ||
               (bottomNeighbour.HasDoor() && bottomNeighbour.door.IsClosedOrLocked());
    }

    public bool HasLightBlockerToTheLeft() {
        return ((obstructionMask & LEFT) > 0 && (leftNeighbour == null || !leftNeighbour.obstruction.doesNotBlockLight)) ||
               (leftNeighbour.HasDoor() && leftNeighbour.door.IsClosedOrLocked());
    }

    public bool SurroundedByWalls() {
        return obstructionMask == ALL;
    }

    /// <summary>
    /// Light is blocked by a wall that blocks light, a closed or locked door, or a floor
    /// configuration that blocks light. tileFloor must therefore be set.
    /// </summary>
    public virtual bool BlocksLight() {
        return (HasObstruction() && !obstruction.doesNotBlockLight) ||
               (HasDoor() && door.IsClosedOrLocked()) ||
               (tileFloor.GetFloorConfiguration().BlocksLight());
    }


    /// <summary>
    /// This method will determine if this tile has a walking-friendly configuration of its adjacent tiles
    /// </summary>
    /// <returns></returns>
    public bool IsPassageOpening() {
        // Ground Walkable Openings
        if (obstructionMask == 459) {
            return true;
        }

        if (obstructionMask == 199) {
            return true;
        }

        if (obstructionMask == 195) {
            return true;
        }

        if (obstructionMask == 454) {
            return true;
        }

        if (obstructionMask == 390) {
            return true;
        }

        if (obstructionMask == 391) {
            return true;
        }

        if (obstructionMask == 109) {
            return true;
        }

        if (obstructionMask == 45) {
            return true;
        }

        if (obstructionMask == 301) {
            return true;
        }

        if (obstructionMask == 361) {
            return true;
        }

        if (obstructionMask == 360) {
            return true;
        }

        if (obstructionMask == 364) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The Carve methods remove the neighbour's wall and return that neighbour so calls can be
    /// chained. The neighbour must exist. Only CarveUp lets the caller choose whether the tile
    /// above gets its decoration recalculated.
    /// </summary>
    public Tile CarveRight() {
        rightNeighbour.RemoveObstruction();
        return rightNeighbour;
    }

    public Tile CarveLeft() {
        leftNeighbour.RemoveObstruction();
        return leftNeighbour;
    }

    public Tile CarveUp(bool upperTileCanHaveObstructionDecoration) {
        topNeighbour.RemoveObstruction(upperTileCanHaveObstructionDecoration);
        return topNeighbour;
    }

    public Tile CarveDown() {
        bottomNeighbour.RemoveObstruction();
        return bottomNeighbour;
    }

    /// Just destroys so far, could be customizable?
    private static bool AdditionalHeuristic(Tile t) {
        return false;
    }

    /// <summary>
    /// This guarantees a walkable corridor between two tiles. Both ends are opened first. A* then
    /// runs with a 500-tile limit, and every walled tile on the path is removed.
    /// </summary>
    public static void CarveTowardTileUntilRechable(LevelMetaInfo levelInfo, Tile fromTile, Tile toTile) {
        var originTile = fromTile;

        if (fromTile == null) {
            Debug.LogError("CarveTowardTileUntilRechable failed, fromTile was null.");
            return;
        }

        if (toTile == null) {
            Debug.LogError("CarveTowardTileUntilRechable failed, toTile was null.");
            return;
        }

        if (fromTile == toTile) {
            return;
        }

        // Clean unwanted obstacles first, just to get random entrances from time to time. noicer
        if (fromTile.HasObstruction()) {
            fromTile.RemoveObstruction();
        }

        if (toTile.HasObstruction()) {
            toTile.RemoveObstruction();
        }

        var path = AStarPathfinding.GetPathTo(originTile, toTile, MAX_CARVING_CHECK_DISTANCE,
            AdditionalHeuristic);

        // No path within MAX_CARVING_CHECK_DISTANCE is logged and nothing further is carved. The
        // two end tiles stay opened.
        if (path == null || path.Count <= 0) {
            Debug.LogError("CarveTowardTileUntilRechable failed as no path was found. fromTile: [" + fromTile.x + ", " + fromTile.y + "], toTile: [" + toTile.x + ", " + toTile.y + "]");
            return;
        }

        // Remove current tile and end path
        if (path[0].HasObstruction()) {
            path[0].RemoveObstruction();
        }

        if (path[path.Count - 1].HasObstruction()) {
            path[path.Count - 1].RemoveObstruction();
        }

        // Remove the rest, but also one more to uncross other paths if possible
        if (path.Count > 2) {
            // The loop stops before the last index, so path[idx + 1] always exists. For each
            // carved tile, orthogonal walls are also removed, except the next path tile, which the
            // loop carves on its next pass.
            for (var idx = 1; idx < path.Count - 1; idx++) {
                if (path[idx].HasObstruction()) {
                    path[idx].RemoveObstruction();

                    // Also try at least once to clean other tiles that might cross our path
                    var orthogonals = path[idx].GetOrthogonalNeighbours();

                    foreach (var orthogonal in orthogonals) {
                        if (orthogonal.HasObstruction() && orthogonal != path[idx + 1]) {
                            orthogonal.RemoveObstruction();
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// This walks up to amountToCarve steps toward toTile, picking at random among the straight and
    /// diagonal steps that reduce the offset, and removes each wall it steps on. It returns early
    /// once it is on the target. Positions come from transforms cast to int, but indexing uses x
    /// and y, so the two must match.
    /// </summary>
    public Tile CarveTowardsIgnoringFreeTiles(Tile toTile, int amountToCarve) {
        var carvingDirections = new List<Tile>();
        var currentTile = this;
        var targetX = (int) toTile.transform.position.x;
        var targetY = (int) toTile.transform.position.y;

        while (amountToCarve-- > 0) {
            carvingDirections.Clear();

            var currentX = (int) currentTile.transform.position.x;
            var currentY = (int) currentTile.transform.position.y;

            if (targetX - currentX > 0) {
                carvingDirections.Add(tiles[currentTile.x + 1][currentTile.y]);

                if (targetY - currentY > 0) {
                    carvingDirections.Add(tiles[currentTile.x + 1][currentTile.y + 1]);
                } else if (targetY - currentY < 0) {
                    carvingDirections.Add(tiles[currentTile.x + 1][currentTile.y - 1]);
                }
            } else if (targetX - currentX < 0) {
                carvingDirections.Add(tiles[currentTile.x - 1][currentTile.y]);

                if (targetY - currentY > 0) {
                    carvingDirections.Add(tiles[currentTile.x - 1][currentTile.y + 1]);
                } else if (targetY - currentY < 0) {
                    carvingDirections.Add(tiles[currentTile.x - 1][currentTile.y - 1]);
                }
            } else if (targetY - currentY > 0) {
                carvingDirections.Add(tiles[currentTile.x][currentTile.y + 1]);
            } else if (targetY - currentY < 0) {
                carvingDirections.Add(tiles[currentTile.x][currentTile.y - 1]);
            } else {
                return currentTile;
            }

            var nextTile = carvingDirections[UnityEngine.Random.Range(0, carvingDirections.Count)];
            nextTile.RemoveObstruction();
            currentTile = nextTile;
        }

        return currentTile;
    }


    #region Entity Management

    /// <summary>
    /// This refuses when the tile is occupied. Only NPCs are registered with the level and the
    /// global entity registry.
    /// </summary>
    public bool AddEntity(Entity newEntity) {
        if (entity != null) {
            return false;
        }

        newEntity.transform.SetParent(gameObject.transform);
        newEntity.transform.position = transform.position;
        newEntity.tile = this;
        entity = newEntity;

        if (newEntity is NPC) {
            cl.InformNewNPC(this, newEntity as NPC);
            GameManager.instance.RegisterEntityInWorld(newEntity.GetUniqueId(), newEntity);
        }

        return true;
    }

    /// Removes a normal entity. Probably does not work otherwise
    public bool RemoveEntity() {
        if (entity == null) {
            return false;
        }

        entity.DoBeforeDestroy();

        Destroy(entity.gameObject);

        if (entity is NPC) {
            cl.InformNPCRemoved(this, entity as NPC);
        } else {
            cl.InformEntityRemoved(this, entity);
        }

        return true;
    }

    #endregion

    /// <summary>
    /// This is true once at least two of the eight neighbours are not walkable by a size-1 entity.
    /// It exits early on the second one found.
    /// </summary>
    public bool CouldBePathBlocking() {
        var neighbours = GetNeighbors();
        int notWalkable = 0;

        foreach (var n in neighbours) {
            if (!n.EntityCanWalkTo()) {
                notWalkable++;
            }

            if (notWalkable > 1) {
                return true;
            }
        }

        return false;
    }

    public HashSet<Tile> GetNeighbors() {
        return neighbours;
    }

    /// <summary>
    /// Sets up a pooled hollow tile.
    /// 
    /// Assumes a hollow tile called pooledTile, which is not part of it is given, as well as the current level
    /// The trigger object associated to this component must be active already
    /// </summary>
    public static Tile SetUp(Tile pooledTile, Level currentlevel, int x, int y) {
        pooledTile.decorationId = -1;
        oldTargetingPath = null;
        pooledTile.specialDecorationId = DecorationManager.SpecialDecorationId.None;

        pooledTile.SetUpInLevel(currentlevel, x, y);
        pooledTile.ClearNeighbourFields();

        SortingLayersHelper.UpdateSortingLayers(pooledTile.actionAnimator.gameObject, pooledTile.transform.position, SortingLayersHelper.PLAYER_PRIORITY + 1);
        return pooledTile;
    }

    /// Avoids cleaning inconsistently proper neighbours info from old tile. 
    public void ClearNeighbourFields() {
        // orthogonalNeighbours is not cleared here; it is left to SetUpInLevel or SetUpNeighbours.
        neighbours.Clear();
        topNeighbour = rightNeighbour = leftNeighbour = bottomNeighbour = topRightNeighbour = bottomLeftNeighbour = bottomRightNeighbour = topLeftNeighbour = null;
    }

    /// <summary>
    /// Creates a new tile instance from the tile prefab provided. A tile given is assumed to
    /// have a transform and a TileFloor component,
    /// </summary>
    /// <param name="tilePrefab">GameObject must have a Tile component</param>
    /// <param name="currentlevel"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static Tile Create(GameObject tilePrefab, Level currentlevel, int x, int y) {
        // Instantiate tilePrefab at grid position boardOffset + x, y
        GameObject tileObject = Instantiate(tilePrefab, new Vector3(x, y, 0f), Quaternion.identity);
        Tile tile = tileObject.GetComponent<Tile>();

        tile.SetUpInLevel(currentlevel, x, y);

        SortingLayersHelper.UpdateSortingLayers(tile.actionAnimator.gameObject, tile.transform.position, SortingLayersHelper.PLAYER_PRIORITY + 1);
        return tile;
    }

    /// <summary>
    /// This places the tile in the grid at [x][y], sets the static level, and starts it unexplored.
    /// It creates fresh neighbour sets, so SetUpNeighbours must run afterwards to fill them.
    /// </summary>
    public void SetUpInLevel(Level currentLevel, int x, int y) {
        unexploredRender.enabled = true;
        neighbours = new HashSet<Tile>();
        orthogonalNeighbours = new HashSet<Tile>();

        tiles = currentLevel.tiles;

        // Stablish x,y values in this tile, and get a reference to the level too
        this.x = x;
        this.y = y;
        cl = currentLevel;
        visibleState = TileVisibilityState.UNEXPLORED;
        RenderVisibleStateProperly();
        cl.tiles[x][y] = this;
    }

    public bool HasPlayer() {
        return entity != null && entity.tag.Equals("Player");
    }


    /// <summary>
    /// This functioin will set the situation of this tile as visible
    /// </summary>
    public void LightenUp() {
        // IsVisible is also true in editor mode, so in the editor this returns without changing
        // the state.
        if (IsVisible()) {
            return;
        }

        visibleState = TileVisibilityState.VISIBLE;
        RenderVisibleStateProperly();
    }

    /// <summary>
    /// This functioin will set the situation of this tile as explored, which means only nont-clear vision, explored tiles
    /// </summary>
    public void SetExplored() {
        if (visibleState == TileVisibilityState.EXPLORED) {
            return;
        }

        visibleState = TileVisibilityState.EXPLORED;
        RenderVisibleStateProperly();
    }


    private static void CleanTransitionStates(Tile t) {
        if (t != null) {
            GameManager.instance.fogManager.Clear(t.innerFogTransitionContainer.transform);
        }
    }

    /// <summary>
    /// This functioin will render the renderers according to the visibility state of this tile.
    /// </summary>
    protected virtual void RenderVisibleStateProperly() {
        // Leaving the unexplored state removes the fog transition children under
        // innerFogTransitionContainer.
        switch (visibleState) {
            case TileVisibilityState.VISIBLE:
                unexploredRender.enabled = false;
                exploredRenderer.enabled = false;
                // Do not render transitions no more
                CleanTransitionStates(this);
                break;
            case TileVisibilityState.EXPLORED:
                unexploredRender.enabled = false;
                exploredRenderer.enabled = true;
                // Do not render transitions no more
                CleanTransitionStates(this);
                break;
            case TileVisibilityState.UNEXPLORED:
                unexploredRender.enabled = true;
                exploredRenderer.enabled = false;
                break;
        }
    }

    public void AdjustNeigbourVisibilityTransitionsOfVisible() {
        if (IsVisible()) {
            GameManager.instance.fogManager.ClearAndInstantiateFog(this);
        }
    }


    public bool IsUnexplored() {
        return visibleState == TileVisibilityState.UNEXPLORED;
    }

    public bool IsVisible() {
        // Editor mode makes every tile report as visible, whatever visibleState holds.
        return visibleState == TileVisibilityState.VISIBLE || GameManager.instance.inEditorMode;
    }


    /// <summary>
    /// Wont be called in build, will just allow to call this method on a tile.
    /// </summary>
    /// <param name="t"></param>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void DebugMode(Tile t) {
        t.LightenUp();
    }

    //To be obbserved for efficiency
    public bool TryToChangeLevel(Player p) {
        LevelChange levelChange = GetComponentInChildren<LevelChange>();

        if (levelChange != null) {
            return levelChange.TryToChangeLevel(p);
        }

        return false;
    }

    /// <summary>
    /// Checks if an entity can walk to this tile. This accounts for its size
    /// </summary>
    public bool EntityCanWalkTo(MovingObject actor) {
        if (actor.GetSize() == 1) {
            var canWalk = true;
            canWalk = canWalk && (!HasEntity() || entity == actor as Entity);
            // HasObstruction(actor.tile) returns false when the actor is already standing inside a
            // wall, which lets it step out.
            canWalk = canWalk && !HasObstruction(actor.tile);
            canWalk = canWalk && (!HasDoor() || door.IsOpenOrBroken());
            canWalk = canWalk && (!HasInteractable() || !interactable.CanInteract(actor as Entity, true));
            return canWalk;
        } else {
            foreach (var neighbour in this.GetNeighbors()) {
                if (neighbour.entity != null)
                // Allow to walk if its the same actor entity
                {
                    if ((actor as Entity).GetUniqueId() != neighbour.entity.GetUniqueId()) {
                        return false;
                    }
                }

                if (neighbour.HasObstruction()) {
                    return false;
                }

                if (neighbour.HasDoor() && neighbour.door.IsClosedOrLocked()) {
                    return false;
                }

                if (neighbour.HasDoor() && neighbour.door.IsClosedOrLocked()) {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Checks checks none of the tiles are occupied
    /// </summary>
    /// <returns></returns>
    public bool IsTotalyFree() {
        return !HasEntity() &&!HasObstruction() &&
                !HasDoor() && !HasInteractable() && !HasLevelChange();
    }

    /// <summary>
    /// Checks if an entity can walk to this tile, simply by taking a look on tile obstructions. This does not 
    /// account for size, only for size 1 characters / entities.
    /// </summary>
    public bool EntityCanWalkTo() {
        // This is the size-1 check only. Interactables are ignored here, unlike in the actor
        // overload.
        return !HasEntity() && !HasObstruction() && (!HasDoor() || door.IsOpenOrBroken());
    }

    public virtual bool HasObstruction(Tile fromTile) {
        if (fromTile != null && fromTile.HasObstruction()) {
            Debug.LogError("Entity got stucked in obstruction in: " + fromTile);
            return false;
        }

        return HasObstruction();
    }

    public virtual bool HasObstruction() {
        return obstruction != null && obstruction.gameObject.activeSelf;
    }

    public bool HasDoor() {
        return door != null && door.gameObject.activeSelf;
    }

    public bool HasClosedDoor() {
        return HasDoor() && door.IsClosedOrLocked();
    }


    /// <summary>
    /// Rates multiply. A closed door sets the rate to 0, and the entity and wall factors are then
    /// applied on top.
    /// </summary>
    public float GetRangedPassThroughRate() {
        var rate = 1f;

        if (HasDoor() && door.IsClosedOrLocked()) {
            rate = 0f;
        }

        if (HasEntity()) {
            rate *= entity.GetRangedPassThroughRate();
        }

        if (HasObstruction()) {
            rate *= obstruction.GetRangedPassThroughRate();
        }

        return rate;
    }


    /// <summary>
    /// This is the product of every tile's pass-through rate. For example, rates 1, 0.5 and 0.5
    /// give a 0.25 base hit chance. The source tile is included if it is in the list.
    /// </summary>
    public static float GetPathRangedBaseHitChance(List<Tile> path) {
        var hitRate = 1f;

        foreach (var tile in path) {
            hitRate *= tile.GetRangedPassThroughRate();
        }

        return hitRate;
    }


    /// <summary>
    /// This method will verify if this tile has a entity using it
    /// </summary>
    public bool HasEntity() {
        // A size-1 entity whose own tile points elsewhere is treated as stale. The field is
        // cleared and false is returned, so this check can mutate state. Larger entities
        // legitimately sit on tiles other than their anchor.
        if (entity != null) {
            if (entity.tile != this && entity.GetSize() <= 1) {
                //Corrects the entity position if inconsistent one found
                Debug.LogWarning("For some reason entity in " + entity.tile + " does not correspond to entity in this location: " + this.ToString() + "Correcting defensively. \nStack was: \n\n" +
                                 StackTraceUtility.ExtractStackTrace());
                entity = null;
                return false;
            }

            return true;
        }

        return false;
    }

    public bool HasAnyItem() {
        if (items != null) {
            return items.HasAny();
        }

        return false;
    }

    /// <summary>
    /// The item bag is created the first time an item is added and is parented to this tile.
    /// </summary>
    public virtual void AddItem(Item item) {
        if (items == null) {
            items = GameManager.instance.ig.CreateEmptyBag(this);
            items.transform.position = transform.position;
            items.transform.SetParent(transform);
        }

        items.Add(item);
    }

    public ItemBag GetItemBag() {
        return items;
    }

    #region Door Management
    /// <summary>
    /// Door.Create is expected to attach the door to this tile. This method only reports whether
    /// one was missing.
    /// </summary>
    public bool CreateSimpleDoor(bool isLocked) {
        if (!HasDoor()) {
            Door.Create(Door.DoorGraphics.Wooden, this, isLocked);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A second door is logged and ignored. Otherwise the door is parented here and the surrounding
    /// walls are re-rendered.
    /// </summary>
    public void AddDoor(Door door) {
        if (!HasDoor()) {
            this.door = door;
            this.door.transform.position = transform.position;
            this.door.gameObject.transform.SetParent(transform);
            RenderWallAndNeighboursProperly();
            cl.InformNewDoor(this, door);
        } else {
            Debug.LogError("There is already a door in this tile");
        }
    }
    #endregion

    #region Trap Management

    public bool HasTrap() {
        return trap != null;
    }

    public bool HasInteractable() {
        return interactable != null;
    }

    public void RemoveTrap() {
        if (HasTrap()) {
            Destroy(trap.gameObject);

            trap = null;
        }
    }

    public void SetUpTrap(Trap trap) {
        if (!HasTrap()) {
            this.trap = trap;
            this.trap.transform.position = transform.position;
            this.trap.gameObject.transform.SetParent(transform);
        } else {
            Debug.LogWarning("There is already a trap in this tile");
        }
    }

    #endregion

    /// <summary>
    /// The field is nulled before Destroy, then neighbour wall bits pointing at this tile are
    /// cleared and the area is re-rendered.
    /// </summary>
    public void RemoveDoor() {
        if (HasDoor()) {
            var door = this.door;

            this.door = null;
            Destroy(door.gameObject);
            UpdateNeighboursObstructionMask();
            RenderWallAndNeighboursProperly();
        }
    }


    public Item PickUpItem() {
        return PickUpItem(null);
    }

    /// <summary>
    /// A null itemType picks any single item. An emptied bag removes itself, but the items field
    /// keeps its reference, and HasAnyItem then reports false through it.
    /// </summary>
    public Item PickUpItem(ItemType itemType) {
        if (HasAnyItem()) {
            Item item = null;
            if (itemType == null) {
                item = items.PickSingleItem();
            } else {
                item = items.PickSpecificItem(itemType);
            }

            if (!HasAnyItem()) {
                items.RemoveSelf();
            }

            return item;
        }

        return null;
    }

    public void AddInteractable(TileInteractable tInteractable) {
        interactable = tInteractable;
    }

    public void RemoveInteractable() {
        Destroy(interactable.gameObject);
        interactable = null;
    }

    public Coordinates GetCoordinates() {
        return new Coordinates(x, y);
    }

    /// <summary>
    /// This gives the direction by the sign of each axis only, so tiles that are not neighbours
    /// still map to one of the 8 directions. The same tile maps to Self.
    /// </summary>
    public static Direction GetDirection(Tile source, Tile targetNeighbour) {
        var xDif = targetNeighbour.x - source.x;
        var yDif = targetNeighbour.y - source.y;

        if (xDif > 0) {
            if (yDif > 0) {
                return Tile.Direction.TopRight;
            } else if (yDif < 0) {
                return Tile.Direction.BottomRight;
            } else {
                return Tile.Direction.Right;
            }
        } else if (xDif < 0) {
            if (yDif > 0) {
                return Tile.Direction.TopLeft;
            } else if (yDif < 0) {
                return Tile.Direction.BottomLeft;
            } else {
                return Tile.Direction.Left;
            }
        } else {
            if (yDif > 0) {
                return Tile.Direction.Top;
            } else if (yDif < 0) {
                return Tile.Direction.Bottom;
            } else {
                return Tile.Direction.Self;
            }
        }
    }

    #region Getter from objects

    /// <summary>
    /// This funciton will render the tile found inside the level matrix at the screen point requested.
    /// </summary>
    public static Tile GetFromScreenPoint(Vector2 screenPoint) {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(screenPoint);

        return GetFromWorldPoint(worldPoint);
    }

    /// <summary>
    /// This funciton will render the tile found inside the level matrix at the point provided. To get it from ScreenPoint, first you must
    /// call camera.ScreenToWorldPoint, and then come back for this function.
    /// </summary>
    public static Tile GetFromWorldPoint(Vector2 worldPoint) {
        // Tiles are centred on integer coordinates, so 0.5 is added before flooring. For example,
        // x = 2.4 gives 2 and x = 2.6 gives 3. Points outside the level give null.
        int x = Mathf.FloorToInt(worldPoint.x + 0.5f); //use 0.5 pivot
        int y = Mathf.FloorToInt(worldPoint.y + 0.5f);

        if (x >= 0 && x < GameManager.instance.GetCurrentLevel().width && y >= 0 && y < GameManager.instance.GetCurrentLevel().height) {
            return GameManager.instance.GetCurrentLevel().tiles[x][y];
        }

        return null;
    }

    #endregion

    #region Static Distance calculators

    /// should refactored, for now just won't
    public static int EightSideDistance(Tile from, Tile to) {
        if (from == null || to == null) {
            Debug.LogWarning("Distance calculated with null tiles, from: " + from + ", to: " + to);
            return int.MaxValue;
        }

        int xDif = Mathf.Abs(from.x - to.x);
        int yDif = Mathf.Abs(from.y - to.y);

        return Mathf.Max(xDif, yDif);
    }

    /// <summary>
    /// Euclidean distance. For example, (0,0) to (3,1) gives sqrt(10) ≈ 3.16. Null tiles give
    /// int.MaxValue as a float.
    /// </summary>
    public static float StdDistance(Tile from, Tile to) {
        if (from == null || to == null) {
            Debug.LogWarning("Distance calculated with null tiles, from: " + from + ", to: " + to);
            return int.MaxValue;
        }

        int xDif = Mathf.Abs(from.x - to.x);
        int yDif = Mathf.Abs(from.y - to.y);

        return Mathf.Sqrt(Mathf.Pow(xDif, 2) + Mathf.Pow(yDif, 2));
    }

    /// <returns>
    /// Returns true if both tiles are adjacent
    /// </returns>
    public static bool AreNeighbours(Tile t1, Tile t2) {
        if (t1 == null || t2 == null) {
            return false;
        }

        return EightSideDistance(t1, t2) == 1;
    }

    #endregion

    /// <summary>
    /// Imagine source Tile(3,3) target Tile(4,4) and positionsBehind 0. The result will be the entity behind one space at this position (3,3)
    /// result is (2,2). This method will work in the diagonals too.
    /// </summary>
    public static Tile GetTileBehind(Tile source, Tile target, int positionsBehind) {
        // This weird calculation is because else it won't work in the diagonals, this will get a number as close to one as possible
        int xDif = Mathf.RoundToInt(1.15f * ((target.x - source.x) / (float) (Mathf.Abs(target.x - source.x) + Mathf.Abs(target.y - source.y))));
        int yDif = Mathf.RoundToInt(1.15f * ((target.y - source.y) / (float) (Mathf.Abs(target.x - source.x) + Mathf.Abs(target.y - source.y))));

        Level cLevel = GameManager.instance.GetCurrentLevel();

        if (cLevel.IsInside(target.x + xDif * positionsBehind, target.y + yDif * positionsBehind)) {
            return cLevel.tiles[target.x + xDif * positionsBehind][target.y + yDif * positionsBehind];
        }

        return null;
    }

    /// <summary>
    /// This function will return the middle tile between 2 tiles. If the tiles are closer than 3 spaces
    /// it will return the closest one. Is recursive.
    /// </summary>
    public static Tile GetMiddleTile(Tile source, Tile target) {
        // This checks the distance before the null test, because EightSideDistance already returns
        // int.MaxValue for nulls. Each recursion moves both ends one neighbour closer until they
        // are less than 2 apart.
        var distance = EightSideDistance(source, target);

        if (distance < 2) {
            return target;
        }

        if (distance == int.MaxValue) {
            return null;
        }

        if (source == null) {
            return null;
        }
        var sourceMinDistanceToTarget = source.GetNearestNeighborTo(target);
        var targetMinDistanceToSource = target.GetNearestNeighborTo(source);
        return GetMiddleTile(targetMinDistanceToSource, sourceMinDistanceToTarget);
    }

    public static List<Tile> GetFromToPathOld(Tile source, Tile target) {
        List<Tile> path = new List<Tile>();
        path.Add(source);
        path.AddRange(GetFromToPathSourceExcludedOld(source, target));

        return path;
    }


    public static bool FollowTargetingPath(bool pathCanBeBlocked, bool ignoreObstaclesThatAllowPassBy, List<Tile> targetingPath, bool canTargetSelf, int targetMinDistance, int targetMaxDistance, bool targetTileNeedsToBeFree, bool ignoreSelf,
        bool targetsEntities, bool canPassThroughObjectsWithPenalty, bool noPenaltyIfCanPassThrough, bool targetTileNeedsToViewed, Func<Tile, Tile, bool> CustomIsValidFunc) {
        return FollowTargetingPath(pathCanBeBlocked, ignoreObstaclesThatAllowPassBy, targetingPath, canTargetSelf, targetMinDistance, targetMaxDistance, targetTileNeedsToBeFree, ignoreSelf, targetsEntities,
            false, canPassThroughObjectsWithPenalty, noPenaltyIfCanPassThrough, targetTileNeedsToViewed, CustomIsValidFunc);
    }

    public void UIInformTerrain() {
        GameManager.instance.uiHandler.uiTopGameGUI.currentStatusEffects.InformTileChange(this);
    }

    /// <summary>
    /// This draws the targeting path FX and returns whether any tile was shown as valid. The result
    /// is cached in the static oldTargetingPath, so repeated calls with the same tiles return true
    /// without redrawing.
    /// </summary>
    public static bool FollowTargetingPath(bool pathCanBeBlocked, bool ignoreObstaclesThatAllowPassBy, List<Tile> targetingPath, bool canTargetSelf, int targetMinDistance, int targetMaxDistance, bool targetTileNeedsToBeFree,
        bool ignoreSelf, bool targetsEntities, bool ignoreHighlightOnValidTargetPath, bool canPassThroughObjectsWithPenalty, bool noPenaltyIfCanPassThrough, bool targetTileNeedsToViewed,
        Func<Tile, Tile, bool> CustomIsValidFunc = null) {
        bool targetInPath = false;

        // Is the old path the same? Then do not spend resources trying to show it again
        if (oldTargetingPath != null) {
            var pathIsTheSame = true;

            // The cache comparison checks only the count and membership, not order. A reordered
            // path therefore still counts as the same.
            if (oldTargetingPath.Count != targetingPath.Count) {
                pathIsTheSame = false;
            } else {
                foreach (var tile in oldTargetingPath) {
                    if (!targetingPath.Contains(tile)) {
                        pathIsTheSame = false;
                        break;
                    }
                }
            }

            if (!pathIsTheSame) {
                // Something is different, clean the path and start over
                CleanPath();
            } else {
                // Nothing is different, use the old path
                return true;
            }
        }

        var sourceTile = targetingPath[0];
        var targetTile = targetingPath[targetingPath.Count - 1];
        int targetDistanceToSource = EightSideDistance(sourceTile, targetTile);

        // A source equal to the target caches the path and returns according to canTargetSelf,
        // with no FX drawn.
        if (targetDistanceToSource == 0) {
            if (canTargetSelf) {
                oldTargetingPath = targetingPath;
                return true;
            } else {
                oldTargetingPath = targetingPath;
                return false;
            }
        }


        // If its an entity, allow to target at a greater distance
        if (targetTile.HasEntity() && (!(targetTile.entity is Player) || canTargetSelf) || (targetTileNeedsToBeFree || !targetTileNeedsToBeFree && !targetsEntities)) {
            if (targetDistanceToSource >= targetMinDistance) {
                if (!targetTileNeedsToViewed || GameManager.instance.player.canView.Contains(targetTile)) {
                    if (CustomIsValidFunc == null || CustomIsValidFunc(sourceTile, targetTile)) {
                        // Range bigger than max range? Only print the path
                        if (targetDistanceToSource > targetMaxDistance) {
                            // When the target is beyond max range, only the path is drawn, in
                            // yellow between min and max index and in red outside. targetInPath
                            // stays false.
                            var idx = 0;

                            foreach (var tile in targetingPath) {
                                if (!(ignoreSelf && tile.Equals(sourceTile))) {
                                    if (idx <= targetMaxDistance && idx >= targetMinDistance) {
                                        tile.ShowRangeRestrictionPathFX();
                                    } else {
                                        tile.ShowInvalidPathFX();
                                    }
                                }

                                idx++;
                            }
                        } else {
                            // If its within range, proceed to check if it has no obstacles
                            // Many things must be satisfied:
                            //    1) Path to be blocked?
                            //    2)If not --> Check each tile just before shooting
                            var expDistanceTargetingPath = targetingPath.GetRange(1, targetingPath.Count - 1);

                            // For all path checks, remember that we check here if it can be or not rangetargetable. Therefore we may start range 1 tile away the actor, because
                            // he can not range target himself, thus we must remove the first tile of the targetting path.
                            if (pathCanBeBlocked ||
                                IsPathClear(expDistanceTargetingPath.GetRange(0, expDistanceTargetingPath.Count - 1), null, ignoreObstaclesThatAllowPassBy)) {
                                if (!ignoreHighlightOnValidTargetPath) {
                                    foreach (var tile in expDistanceTargetingPath) {
                                        if (!(ignoreSelf && tile.Equals(sourceTile))) {
                                            tile.ShowValidPathFX();
                                            targetInPath = true;
                                        }
                                    }
                                }
                            } else {
                                bool alreadyRangeBlocked = false;
                                bool rangeBlockedWarningGiven = false;

                                // Else, dont allow to do it, and give a hint to the player, but do not blcok the option. Look for the first tile in the path that can not be walked on.
                                foreach (var tile in targetingPath) {
                                    if (!(ignoreSelf && tile.Equals(sourceTile))) {
                                        if (!alreadyRangeBlocked && tile.EntityCanWalkTo() || tile.Equals(sourceTile)) {
                                            tile.ShowValidPathFX();
                                            targetInPath = true;
                                        } else {
                                            if (rangeBlockedWarningGiven || (canPassThroughObjectsWithPenalty && targetTile.GetRangedPassThroughRate() <= 0.999f)) {
                                                if (noPenaltyIfCanPassThrough) {
                                                    tile.ShowValidPathFX();
                                                } else {
                                                    tile.ShowRangeRestrictionPathFX();
                                                }

                                                rangeBlockedWarningGiven = true;
                                            } else {
                                                tile.ShowInvalidPathFX();
                                            }

                                            alreadyRangeBlocked = true;
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        foreach (var tile in targetingPath) {
                            if (!(ignoreSelf && tile.Equals(sourceTile))) {
                                tile.ShowInvalidPathFX();
                            }
                        }
                    }
                } else {
                    foreach (var tile in targetingPath) {
                        if (!(ignoreSelf && tile.Equals(sourceTile))) {
                            tile.ShowInvalidPathFX();
                        }
                    }
                }
            } else {
                foreach (var tile in targetingPath) {
                    if (!(ignoreSelf && tile.Equals(sourceTile))) {
                        tile.ShowInvalidPathFX();
                    }
                }
            }
        } else {
            foreach (var tile in targetingPath) {
                if (!(ignoreSelf && tile.Equals(sourceTile))) {
                    tile.ShowInvalidPathFX();
                }
            }
        }

        // Every path that reaches this point replaces the cache, so the next call compares against
        // it.
        oldTargetingPath = targetingPath;
        return targetInPath;
    }

    public bool HasObstructionOrDoorAround() {
        foreach (var neighbour in neighbours) {
            if (neighbour != null) {
                if (neighbour.HasDoor() || neighbour.HasObstruction()) {
                    return true;
                }
            }
        }

        return false;
    }

    public bool HasObstructionOrClosedDoorAround() {
        foreach (var neighbour in neighbours) {
            if (neighbour != null) {
                if (neighbour.HasObstruction() || (neighbour.HasDoor() && neighbour.door.IsClosedOrLocked())) {
                    return true;
                }
            }
        }

        return false;
    }

    // Clean tiles only if vision
    public static void CleanPath() {
        // Particle systems go back to the pool and each tile's reference is dropped, so the next
        // Show call takes a fresh one.
        if (oldTargetingPath != null) {
            var fxManager = GameManager.instance.fxManager;

            foreach (var tile in oldTargetingPath) {
                if (tile.fxParticleSystem != null) {
                    tile.fxParticleSystem.Stop(false);
                    fxManager.ReleaseTilePathFXToPool(tile.fxParticleSystem.gameObject);
                    tile.fxParticleSystem = null;
                }
            }
        }

        oldTargetingPath = null;
    }

    public static void AddToPathFX(Tile t) {
        if (oldTargetingPath == null) {
            oldTargetingPath = new List<Tile>();
        }

        oldTargetingPath.Add(t);
    }


    /// <summary>
    /// Each Show call takes a new pooled particle system and overwrites fxParticleSystem. CleanPath
    /// only returns the last one per tile, so a tile should be shown once per path.
    /// </summary>
    public void ShowValidPathFX() {
        fxParticleSystem = GameManager.instance.fxManager.GetTilePathFXFromPool().GetComponent<ParticleSystem>();
        fxParticleSystem.transform.transform.SetParent(transform);
        fxParticleSystem.transform.localPosition = Vector3.zero;
        var psMain = fxParticleSystem.main;
        psMain.startColor = new ParticleSystem.MinMaxGradient(Color.green);

        fxParticleSystem.Play(false);
    }

    protected void ShowRangeRestrictionPathFX() {
        fxParticleSystem = GameManager.instance.fxManager.GetTilePathFXFromPool().GetComponent<ParticleSystem>();
        fxParticleSystem.transform.transform.SetParent(transform);
        fxParticleSystem.transform.localPosition = Vector3.zero;
        var psMain = fxParticleSystem.main;
        psMain.startColor = new ParticleSystem.MinMaxGradient(Color.yellow);

        fxParticleSystem.Play(false);
    }

    protected void ShowInvalidPathFX() {
        fxParticleSystem = GameManager.instance.fxManager.GetTilePathFXFromPool().GetComponent<ParticleSystem>();
        fxParticleSystem.transform.transform.SetParent(transform);
        fxParticleSystem.transform.localPosition = Vector3.zero;
        var psMain = fxParticleSystem.main;
        psMain.startColor = new ParticleSystem.MinMaxGradient(Color.red);

        fxParticleSystem.Play(false);
    }

    /// <summary>
    /// A better algorithm has been found to calculate following paths to linear targets. It does not need recursion at all.
    /// It uses the Bresenham line algorithm.
    /// </summary>
    public static List<Tile> GetFromToPath(Tile source, Tile target) {
        var path = new List<Tile>();
        GetFromToPath(source, target, ref path);

        return path;
    }


    ///<summary>
    /// This algorithm is the fastest known for the problem. Works in integers too.
    ///</summary>
    public static void GetFromToPath(Tile source, Tile target, ref List<Tile> path) {
        int x0 = source.x;
        int y0 = source.y;

        int x1 = target.x;
        int y1 = target.y;

        int dx = x1 - x0;
        int dy = y1 - y0;


        var xSign = 0;
        var ySign = 0;
        var maxIncrement = 0;

        var xIncrementIfBigger = 0;
        var yIncrementIfBigger = 0;

        if (dx < 0) {
            xSign = -1;
        } else if (dx > 0) {
            xSign = 1;
        }

        if (dy < 0) {
            ySign = -1;
        } else if (dy > 0) {
            ySign = 1;
        }

        if (dx < 0) {
            xIncrementIfBigger = -1;
        } else if (dx > 0) {
            xIncrementIfBigger = 1;
        }

        int longest = Mathf.Abs(dx);
        int shortest = Mathf.Abs(dy);

        // On ties and steep lines the major axis becomes y, and the non-diagonal step moves only
        // in y.
        if (!(longest > shortest)) {
            longest = Mathf.Abs(dy);
            shortest = Mathf.Abs(dx);
            if (dy < 0) {
                maxIncrement = -1;
            } else if (dy > 0) {
                maxIncrement = 1;
            }

            xIncrementIfBigger = 0;
        }

        var longestHalved = longest >> 1;

        var levelMap = GameManager.instance.GetCurrentLevel().tiles;
        // This runs longest + 1 times, so the list holds one tile per major-axis step plus the
        // start.
        for (var a = 0; a <= longest; a++) {
            path.Add(levelMap[x0][y0]);

            longestHalved += shortest;
            if (longestHalved >= longest) {
                longestHalved -= longest;
                x0 += xSign;
                y0 += ySign;
            } else {
                x0 += xIncrementIfBigger;
                y0 += maxIncrement;
            }
        }
    }

    /// <summary>
    /// This method is recursive. Finds between 2 tiles the tile in the threshold line. This is, finds all the tiles between the path. If
    /// the tiles are closer than 3 spaces, it will return an empty list. This is used in GetFromToPath.
    /// </summary>
    public static List<Tile> GetFromToPathSourceExcluded(Tile source, Tile target) {
        // The full Bresenham line minus its first element, so the target is kept and the source is
        // dropped.
        var path = GetFromToPath(source, target);
        path.RemoveAt(0);

        return path;
    }

    // This function is just sloww and uses recursion

    /// <summary>
    /// This method is recursive. Finds between 2 tiles the tile in the threshold line. This is, finds all the tiles between the path. If
    /// the tiles are closer than 3 spaces, it will return an empty list. This is used in GetFromToPath.
    /// </summary>
    public static List<Tile> GetFromToPathSourceExcludedOld(Tile source, Tile target) {
        List<Tile> path = new List<Tile>();

        if (source.Equals(target)) {
            return path;
        }

        Tile middleTile = GetMiddleTile(source, target);
        if (middleTile == null) {
            return path;
        }

        if (middleTile.Equals(target)) {
            path.Add(target);
            return path;
        }

        path.AddRange(GetFromToPathSourceExcludedOld(source, middleTile));
        path.AddRange(GetFromToPathSourceExcludedOld(middleTile, target));

        return path;
    }

    // This method should be used when the colition is in current tile, to solve bugs
    public Tile GetNearestNeighborTo(Tile target) {
        // This returns the neighbour with the smallest Euclidean distance to target. Ties keep the
        // first one found in set order. A tile with no neighbours gives null.
        float currentMax = float.MaxValue;
        float helper;

        Tile maxTile = null;

        foreach (var t in GetNeighbors()) {
            helper = StdDistance(t, target);

            if (helper < currentMax) {
                maxTile = t;
                currentMax = helper;
            }
        }

        return maxTile;
    }


    public bool CanPlaceLevelChange() {
        return EntityCanWalkTo() && !HasLevelChange() && !HasDoor();
    }

    /// <summary>
    /// This structure will show a surface with a radius passed by parameter. 0 is just the tile, 1 is the neighors, and so on
    /// If excludeCenter = true, the center will not be returned.
    /// </summary>
    public static HashSet<Tile> GetAround(Tile center, int radius = 1, bool excludeCenter = true) {
        var tilesAround = new HashSet<Tile>();

        if (radius == 0) {
            if (!excludeCenter) {
                tilesAround.Add(center);
            }

            return tilesAround;
        }

        // We may recursively get the neighbours here for free, instead of having to recall the GetOrthogonalAround method
        foreach (var tile in center.GetNeighbors()) {
            tilesAround.Add(tile);
        }

        tilesAround = GetOrthogonalAround(tilesAround, radius - 1); //we already have a neighbour

        if (excludeCenter) {
            tilesAround.Remove(center);
        } else {
            if (!tilesAround.Contains(center)) {
                tilesAround.Add(center);
            }
        }

        return tilesAround;
    }

    /// <summary>
    /// This recurses into every neighbour with no visited set, so the cost grows as 8^distance. The
    /// start tile comes back in through its neighbours.
    /// </summary>
    public static HashSet<Tile> GetTilesDistanceAway(Tile from, int distance) {
        var distanceAwayTiles = new HashSet<Tile>();

        if (distance > 0) {
            distanceAwayTiles.UnionWith(from.neighbours);

            foreach (var neighbour in from.neighbours) {
                distanceAwayTiles.UnionWith(GetTilesDistanceAway(neighbour, distance - 1));
            }
        }

        return distanceAwayTiles;
    }

    /// <summary>
    /// This method will return the tile more away from the tiles passed, starting with from. Useful to station away from a player when it walks
    /// towards a specfic place
    /// </summary>
    public static Tile GetFurthest(Tile from, IEnumerable<Tile> tiles) {
        Tile furthestTile = null;
        var currentDistance = 0;
        var furthestDistanceValue = -1;

        foreach (var tile in tiles) {
            currentDistance = Tile.EightSideDistance(from, tile);

            if (currentDistance > furthestDistanceValue) {
                furthestDistanceValue = currentDistance;
                furthestTile = tile;
            }
        }

        return furthestTile;
    }

    /// <summary>
    /// The starting minimum is 99999, so tiles farther than that are never picked. An empty
    /// sequence gives null.
    /// </summary>
    public static Tile GetNearest(Tile from, IEnumerable<Tile> tiles) {
        Tile nearestTile = null;
        var currentDistance = 0;
        var nearestDistance = 99999;

        foreach (var tile in tiles) {
            currentDistance = Tile.EightSideDistance(from, tile);

            if (currentDistance < nearestDistance) {
                nearestDistance = currentDistance;
                nearestTile = tile;
            }
        }

        return nearestTile;
    }

    /// recursive
    public static HashSet<Tile> GetOrthogonalAround(HashSet<Tile> tiles, int radius) {
        // This is recursive
        if (radius > 0) {
            var tilesCopy = new HashSet<Tile>(tiles);

            foreach (var tile in tilesCopy) {
                var neighbours = tile.GetOrthogonalNeighbours();
                tiles.UnionWith(neighbours);
            }

            return GetOrthogonalAround(tiles, radius - 1);
        } else {
            return tiles;
        }
    }

    /// <summary>
    /// This default radius will be used in the GetOrthognalAround
    /// </summary>
    public static List<Tile> GetAroundAtDistance(Tile tile, int distance) {
        var tilesAround = new HashSet<Tile>();
        tilesAround.Add(tile);

        if (distance == 0) {
            return new List<Tile>(tilesAround);
        }
        return GetAroundAtDistanceRecursive(tilesAround, distance);
    }

    /// <summary>
    /// This counts as recursive
    /// </summary>
    private static List<Tile> GetAroundAtDistanceRecursive(HashSet<Tile> tiles, int distance) {
        // This is recursive
        if (distance > 1) {
            var tilesCopy = new HashSet<Tile>(tiles);

            foreach (var tile in tilesCopy) {
                var neighbours = tile.GetOrthogonalNeighbours();
                tiles.UnionWith(neighbours);
            }

            return GetAroundAtDistanceRecursive(tiles, distance - 1);
        }

        if (distance == 1) {
            var filteredSet = new List<Tile>();

            foreach (var tile in tiles) {
                var neighbours = tile.GetOrthogonalNeighbours();

                foreach (var neighbour in neighbours) {
                    if (!tiles.Contains(neighbour)) {
                        filteredSet.Add(neighbour);
                    }
                }
            }

            return filteredSet;
        }

        return null;
    }

    public HashSet<Tile> GetOrthogonalNeighbours() {
        return orthogonalNeighbours;
    }


    /// <summary>
    /// By default there won't be any entities to ignore.
    /// </summary>
    public static bool IsPathBetweenClear(List<Tile> path, bool ignoreObstaclesThatAllowPassBy) {
        return IsPathBetweenClear(path, null, ignoreObstaclesThatAllowPassBy);
    }

    /// <summary>
    /// Just checks if the tiles from the path are made of rubber
    /// </summary>
    public static bool IsPathBetweenClear(List<Tile> path, HashSet<Entity> ignoreThisEntities, bool ignoreObstaclesThatAllowPassBy) {
        return IsPathClear(path.GetRange(1, path.Count - 2), ignoreThisEntities, ignoreObstaclesThatAllowPassBy);
    }

    public static bool IsPathClear(List<Tile> path) {
        return IsPathClear(path, null, false);
    }

    /// <summary>
    /// Checks if a path is clear. WARNING, source tile is not checked
    /// </summary>
    public static bool IsPathClear(List<Tile> path, HashSet<Entity> ignoreThisEntities, bool ignoreObstaclesThatAllowRangePassBy) {
        foreach (var tile in path) {
            if (!tile.EntityCanWalkTo()) {
                if (!tile.HasEntity() || ignoreThisEntities == null || !ignoreThisEntities.Contains(tile.entity)) {
                    if (!ignoreObstaclesThatAllowRangePassBy || tile.GetRangedPassThroughRate() <= 0.001f) {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// A customObject may be involved in the IntoTileAllowed function. any object may be a customObject.
    /// </summary>
    public static List<Tile> BFSFlood(Tile startingTile, Func<object, Tile, bool> IntoTileAllowed, int maxDepth, object customObjectForEvaluationFunction) {
        HashSet<Tile> visited = new HashSet<Tile>();
        Queue<Tile> tilesToProcess = new Queue<Tile>();
        Dictionary<Tile, int> tilesDistances = new Dictionary<Tile, int>();

        tilesToProcess.Enqueue(startingTile);
        tilesDistances.Add(startingTile, 0);

        while (tilesToProcess.Count > 0) {
            var tile = tilesToProcess.Dequeue();

            if (visited.Contains(tile)) {
                continue;
            }

            visited.Add(tile);

            foreach (var neighbour in tile.neighbours) {
                if (!visited.Contains(neighbour) && IntoTileAllowed(customObjectForEvaluationFunction, neighbour)) {
                    var dist = tilesDistances[tile] + 1;
                    if (dist <= maxDepth) {
                        tilesToProcess.Enqueue(neighbour);

                        if (!tilesDistances.ContainsKey(neighbour)) {
                            tilesDistances.Add(neighbour, dist);
                        }
                    }
                }
            }
        }

        return new List<Tile>(visited);
    }


    /// <summary>
    /// Gets the value of the farthermost tile found with the IntoTileAllowed function
    /// </summary>
    public static int BFSFloodLargest(Tile startingTile, Func<Tile, bool> FloodIntoTileAllowed, int maxDepth) {
        HashSet<Tile> visited = new HashSet<Tile>();
        Queue<Tile> tilesToProcess = new Queue<Tile>();
        Dictionary<Tile, int> tilesDistances = new Dictionary<Tile, int>();

        var maxDistance = 0;

        tilesToProcess.Enqueue(startingTile);
        tilesDistances.Add(startingTile, 0);

        while (tilesToProcess.Count > 0) {
            var tile = tilesToProcess.Dequeue();

            if (visited.Contains(tile)) {
                continue;
            }

            visited.Add(tile);

            foreach (var neighbour in tile.neighbours) {
                if (!visited.Contains(neighbour) && FloodIntoTileAllowed(neighbour)) {
                    var dist = tilesDistances[tile] + 1;

                    if (dist < maxDepth) {
                        tilesToProcess.Enqueue(neighbour);

                        if (!tilesDistances.ContainsKey(neighbour)) {
                            tilesDistances.Add(neighbour, dist);
                            maxDistance = Mathf.Max(maxDistance, dist);
                        }
                    } else {
                        maxDistance = dist;
                        break;
                    }
                }
            }
        }

        return maxDistance;
    }


    #region uncategorized

    /// <summary>
    /// This method will return true if the aTile is at  the right of the instance calling this method
    /// </summary>
    public bool IsToTheRight(Tile aTile) {
        return x > aTile.x;
    }

    /// <summary>
    /// This method will return true if the aTile is at  the left of the instance calling this method
    /// </summary>
    public bool IsToTheLeft(Tile aTile) {
        return x < aTile.x;
    }

    /// <summary>
    /// This method will return the unlockable element of this tile if present. WARNING: Only can be used when knowing before if exist an unlockable element contained
    /// in this tile, or it will return null.
    /// </summary>
    public IUnlockable GetUnlockable() {
        if (HasDoor()) {
            return door;
        }

        if (HasInteractable() && interactable is IUnlockable) {
            return interactable as IUnlockable;
        }

        return null;
    }

    /// returns true if the tile has an unlockable element.
    public bool HasUnlockable() {
        return HasDoor() || (HasInteractable() && interactable is IUnlockable);
    }

    /// <summary>
    /// This method will tell you the tile that is placed alligned to the first and second ones received, in the 8 positions
    /// around the circle.
    /// </summary>
    public static Tile GetFollowingTile(Tile firstTile, Tile secondTile) {
        var xDif = Mathf.Clamp(secondTile.x - firstTile.x, -1, 1);
        var yDif = Mathf.Clamp(secondTile.y - firstTile.y, -1, 1);

        var followingTile = Tile.cl.tiles[secondTile.x + xDif][secondTile.y + yDif];

        return followingTile;
    }


    /// <summary>
    /// This will return a 9bit number in the form of a string (first bit wont exist, quite a mess) containing info about what
    /// surrondings exists around this tile. See the mask available doc.
    /// </summary>
    public static string GetObstructionMasInBinaryString(Tile t) {
        int mask = t.obstructionMask;
        string binString = Convert.ToString(mask, 2);

        if (binString.Length == 9) {
            return binString.Substring(0, 3) + "\n" + binString.Substring(3, 3) + "\n" + binString.Substring(6);
        } else if (binString.Length == 8) {
            return "0" + binString.Substring(0, 2) + "\n" + binString.Substring(2, 3) + "\n" + binString.Substring(5);
        } else if (binString.Length == 7) {
            return "00" + binString.Substring(0, 1) + "\n" + binString.Substring(1, 3) + "\n" + binString.Substring(4);
        } else if (binString.Length == 6) {
            return "000" + "\n" + binString.Substring(0, 3) + "\n" + binString.Substring(3);
        } else if (binString.Length == 5) {
            return "000" + "\n" + "0" + binString.Substring(0, 2) + "\n" + binString.Substring(2);
        } else if (binString.Length == 4) {
            return "000" + "\n" + "00" + binString.Substring(0, 1) + "\n" + binString.Substring(1);
        } else if (binString.Length == 3) {
            return "000" + "\n" + "000" + "\n" + binString.Substring(0, 3);
        } else if (binString.Length == 2) {
            return "000" + "\n" + "000" + "\n" + "0" + binString.Substring(0, 2);
        } else if (binString.Length == 1) {
            return "000" + "\n" + "000" + "\n" + "00" + binString.Substring(0, 1);
        } else {
            return "000" + "\n" + "000" + "\n" + "000";
        }
    }

    #endregion

    /// <summary>
    /// This returns true when walls or doors sit on both opposite sides along one axis while at
    /// least one side on the other axis is open. A tile that lacks any orthogonal neighbour gives
    /// false.
    /// </summary>
    public static bool IsPathBlockingIfBlocked(Tile t) {
        if (t == null || t.bottomNeighbour == null || t.leftNeighbour == null || t.topNeighbour == null || t.rightNeighbour == null) {
            return false;
        }

        // Horizontal blocked check
        if (t.bottomNeighbour.HasObstruction() || t.bottomNeighbour.HasDoor()) {
            if (t.topNeighbour.HasDoor() || t.topNeighbour.HasObstruction()) {
                if (((!t.leftNeighbour.HasObstruction() && !t.leftNeighbour.HasDoor()) || (!t.rightNeighbour.HasDoor() && !t.rightNeighbour.HasObstruction()))) {
                    return true;
                }
            }
        }

        // Vertical bloked check
        if ((!t.bottomNeighbour.HasObstruction() && !t.bottomNeighbour.HasDoor()) || (!t.topNeighbour.HasDoor() && !t.topNeighbour.HasObstruction())) {
            if (t.leftNeighbour.HasObstruction() || t.leftNeighbour.HasDoor()) {
                if (t.rightNeighbour.HasDoor() || t.rightNeighbour.HasObstruction()) {
                    return true;
                }
            }
        }

        return false;
    }

    public virtual void DisableOwnColliders() {
        if (obstruction != null && !obstruction.doesNotBlockLight) {
            obstruction.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    public virtual void EnableOwnColliders() {
        if (obstruction != null && !obstruction.doesNotBlockLight) {
            obstruction.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Kick effects are tried in order: door, chest, items, then entity, then wall. A door kick
    /// decides whether the animation plays. A chest or item is pushed to the tile behind, in line
    /// with the actor, only when that tile can take it.
    /// </summary>
    public void KickByEntity(Entity actor) {
        var shouldAnimate = true;

        // If closed door, interact with it!
        if (HasDoor() && door.IsClosedOrLocked()) {
            shouldAnimate = door.KickDoor(actor);
        }
        // Try to move the chest if no obstruction behind
        else if (HasInteractable() && interactable is Chest) {
            var tileBehind = GetFollowingTile(actor.tile, this);

            if (!tileBehind.HasObstruction() && !tileBehind.HasInteractable() && !tileBehind.HasDoor() && !tileBehind.HasLevelChange()) {
                (interactable as Chest).MoveTo(this, tileBehind);
            }
        } else if (EntityCanWalkTo()) {
            // Move a tile at a time
            if (HasAnyItem()) {
                var tileBehind = GetFollowingTile(actor.tile, this); //get next tile after the one marked when clicked in the direction given bu the first and last tiles received

                if (!tileBehind.HasObstruction() && !tileBehind.HasInteractable() && (!tileBehind.HasDoor() || !tileBehind.door.IsClosedOrLocked())) {
                    // Only one item moves per kick.
                    var itemReleased = PickUpItem();

                    tileBehind.AddItem(itemReleased); //does not choose the first taked, instead it comprises all the system
                }
            } else {
                // Animate the actor kick? like he just want to kick the air
                actor.KickInTheAir();
            }
        } else if (HasEntity()) {
            entity.GetKickedBy(actor);
        } else if (HasObstruction()) {
            actor.KicksObstruction();
        }

        // Update LoS
        actor.UpdateLoS();
        actor.FaceToward(this);

        if (shouldAnimate) {
            // The sprite faces left when this tile is to the actor's left, and right otherwise,
            // including straight up or down.
            if (x < actor.tile.x) {
                AnimateLeftKick();
            } else {
                AnimateRightKick();
            }

            if (actor.kickSounds != null && actor.kickSounds.Length > 0) {
                GameManager.instance.audioManager.PlayRandomSFXAt(actor.kickSounds, this);
            }
        }
    }

    #region serialization

    /// <summary>
    /// MUST be overriden in sun classes that need it
    /// </summary>
    public virtual void SetUpTileFloor(int floorGraphicalId, GameObject tileGO) {
        tileFloor = tileGO.GetComponent<TileFloor>();
        tileFloor.floorGraphicalId = floorGraphicalId;
    }

    public void AddSpecialDecoration(DecorationManager.SpecialDecorationId decorationId) {
        specialDecorationId = decorationId;
        GameManager.instance.decorationManager.AddSpecialDecoration(gameObject, decorationId, this);
    }

    /// <summary>
    /// Restores the tile from save data. The visibility state is set before rendering. Outer tiles
    /// get no floor. The entity, door, decorations, trap and interactable are then rebuilt from the
    /// JSON.
    /// </summary>
    public virtual void FillFromJson(JsonTile jsonTile) {
        isOuter = jsonTile.isOuter;
        visibleState = jsonTile.visibleState;

        // Visible tiles are re-lit through the player outside the editor, so that fog and
        // line-of-sight state match the saved state.
        if (IsVisible() && !GameManager.instance.inEditorMode) {
            GameManager.instance.player.LightenTileUp(this);
        }
        RenderVisibleStateProperly();

        //Render tile floor
        if (isOuter) {
            gameObject.transform.SetParent(Tile.cl.outerWallHolderHolder);
        } else {
            gameObject.transform.SetParent(Tile.cl.boardHolder);

            if (jsonTile.floorGraphicalId != TileFloor.NO_FLOOR_ID) {
                var floorTiles = GameManager.instance.dungeonThemeManager.GetFloorTiles(cl.GetTheme());
                GameObject tileSelected = floorTiles[jsonTile.floorGraphicalId];
                GameObject toInstantiate = Instantiate(tileSelected, new Vector3(x, y, 0f), Quaternion.identity);

                SetUpTileFloor(jsonTile.floorGraphicalId, toInstantiate);
                toInstantiate.transform.SetParent(gameObject.transform);
            }
        }

        //Place LevelChange if any
        if (jsonTile.levelChange != null) {
            var jsonChange = jsonTile.levelChange;
            var lc = jsonChange.InstantiateLevelChange(this);
            this.levelChange = lc;
        }

        //Place ItemBag if any
        if (jsonTile.itemBag != null) {
            items = GameManager.instance.ig.CreateEmptyBag(this);
            items.transform.position = transform.position;
            items.transform.SetParent(transform);
            items.FillFromJson(jsonTile.itemBag);
        }

        if (jsonTile.entity != null) {
            var jsonEnemy = jsonTile.entity as JsonEnemy;
            // This treats the entity as a JsonEnemy. Editor templates are regenerated from their
            // NPC template and level during play, while saved NPCs are restored as stored.
            if (!jsonEnemy.isEditorTemplate || GameManager.instance.inEditorMode) {
               var npc = NPC.InstatiateNew();
               npc.FillFromJson(jsonTile.entity);
               AddEntity(npc);
            } else {
                var entity = GameManager.instance.eg.CreateEntity(NPCTemplate.GetNPCTemplateById(jsonEnemy.npcTemplateId), jsonEnemy.level);
                AddEntity(entity);
            }
        }

        //Place Door if any
        if (jsonTile.door != null) {
            var jsonDoor = jsonTile.door;

            // Saves that have no door graphics get Special or Wooden, depending on isSpecial.
            if (jsonDoor.doorGraphics == Door.DoorGraphics.Legacy) {
                if (jsonDoor.isSpecial) {
                    jsonDoor.doorGraphics = Door.DoorGraphics.Special;
                } else {
                    jsonDoor.doorGraphics = Door.DoorGraphics.Wooden;
                }
            }

            this.door = Door.Create(
                jsonDoor.doorGraphics,
                this,
                jsonDoor.doorType,
                jsonDoor.doorState,
                jsonDoor.keyType,
                jsonDoor.isIndestructible
            )
            .SetCanNotBeUnlocked(jsonDoor.canNotBeUnlocked)
            .SetMirrorDoor(jsonDoor.mirror);
        }

        if (jsonTile.decoId >= 0) {
            decorationId = jsonTile.decoId;
            GameManager.instance.decorationManager.AddFloorDecoration(gameObject, decorationId, Tile.cl.GetTheme().themeId, this);
        }

        if (jsonTile.specialDecorationId != DecorationManager.SpecialDecorationId.None) {
            specialDecorationId = jsonTile.specialDecorationId;
            GameManager.instance.decorationManager.AddSpecialDecoration(gameObject, specialDecorationId, this);
        }

        //Place Trap if any
        if (!jsonTile.trapId.Equals(Trap.Id.None)) {
            var trap = GameManager.instance.trapsManager.CreateNewFloorTrap(this, jsonTile.trapId, jsonTile.entityIdsThatKnowAboutTrap, jsonTile.trapIsActive);

            if (trap.HasAdditionalPersistanceInformation()) {
                trap.SetUpFromAdditionalPersistanceInformation(jsonTile.additionalTrapInformation);
            }

            Tile.cl.InformNewTrap(trap);
        }
        //Place Interactable if any
        if (!jsonTile.interactableType.Equals(TileInteractable.Id.None)) {
            TileInteractable tileInteractable = GameManager.instance.tileInteractableManager.CreateNewInteractable(this, jsonTile.interactableType);
            tileInteractable.SetUpPersistantInformation(jsonTile.interactablePersistentInformation);
            AddInteractable(tileInteractable);
        }
    }

    public void FillObstructionInfoFromJson(JsonObstruction jsonObstruction) {
        // On a floor that is itself an obstruction, a simple wall prefab is used and the JSON wall
        // state is not applied. Otherwise a fence becomes a light-passing wall, and only active
        // JSON walls fill their state.
        if (!isOuter && tileFloor.floorIsAnObstruction)
        {
            CreateObstruction(cl.GetSimpleObstructionPrefab(), false);
        } else { 
            if (jsonObstruction is JsonFence) {
                CreatePassingLightObstruction(false);
            } else {
                CreateObstruction();
            }

            if (jsonObstruction != null && jsonObstruction.isActive) {
                this.obstruction.FillFromJson(jsonObstruction);
                RenderWallProperlyIfNeeded();
            }
        }
    
    }

    protected virtual JsonTile NewJsonTile() {
        return new JsonTile();
    }
    #endregion


    #region Effects

    private static readonly string I18N_RESISTED_FREEZE = "freeze.resisted";
    private static readonly int MAX_CARVING_CHECK_DISTANCE = 500;

    public void ApplyFreeze(Entity actor, int freezeTurnsAmount, int damage, bool wasCritical) {
        ApplyFreeze(actor, freezeTurnsAmount, damage, wasCritical, 0);
    }

    /// <summary>
    /// The actor's modifiers change the freeze length and multiply the damage before it is applied.
    /// An ice-immune target takes nothing. A random roll against ice resistance can cancel the
    /// freeze. The freeze is applied after fxDelay through a coroutine.
    /// </summary>
    public void ApplyFreeze(Entity actor, int freezeTurnsAmount, int damage, bool wasCritical, float fxDelay) {
        if (actor != null) {
            freezeTurnsAmount += ModifiersUtils.GetValueToAdd(actor, actor.GetFixedModifiers(FixedModifierType.ChangeFreezeLength));

            // Check if the actor can increase the freezing power
            var increasedFreezings = actor.GetFixedModifiers(FixedModifierType.IIncreasedFreezingDamage);

            if (increasedFreezings != null) {
                foreach (var item in increasedFreezings) {
                    var increasedFreeze = item as IIncreasedFreezingDamage;

                    if (increasedFreeze != null) {
                        damage = Mathf.RoundToInt(damage * increasedFreeze.GetFreezeDamageModifier());
                    }
                }
            }
        }

        if (HasEntity()) {
            if (entity.IsImmuneTo(DamageType.Id.Ice)) {
                entity.uiDynamicWorldTextGroup.InformImmune(actor);
                return;
            }

            var hasDied = false;
            entity.ReduceHitPointsFromMagic(actor, DamageType.Ice, damage, 0, wasCritical);

            // Duplicate freeze on crit
            if (wasCritical) {
                freezeTurnsAmount *= 2;
            }
            var effect = new FreezeEffect(freezeTurnsAmount, ModifierId.FreezedModifier);

            if (!hasDied && entity != null) {
                if (UnityEngine.Random.value < Formulas.GetDamageTypeResistance(entity, DamageType.Ice)) {
                    entity.uiDynamicWorldTextGroup.GenericInform(I18N_RESISTED_FREEZE, ColorUtils.Orange, true);
                } else {
                    StartCoroutine(FreezeApplyCoroutine(effect, fxDelay));
                }
            }
        }
    }

    private IEnumerator FreezeApplyCoroutine(FreezeEffect effect, float delay) {
        // The entity's scheduling is locked while the FX delay runs, so it cannot act before the
        // freeze lands, and the same entity's lock is released after it. The tile's entity is read
        // again after the wait, because it may have died or left the tile in the meantime.
        int lockedEntityId = entity.GetUniqueId();
        GameManager.instance.entityScheduler.LockShedulling(lockedEntityId);
        yield return new WaitForSeconds(delay);
        GameManager.instance.entityScheduler.UnlockShedulling(lockedEntityId);
        effect.DoInitialFX(this);

        if (entity != null && !entity.IsDead()) {
            entity.AddTemporalModifier(effect);
        }
    }

    /// <summary>
    /// This applies Nature damage and then an armour-reduction effect; a critical hit doubles the reduction.
    /// </summary>
    public void ApplyAcid(Entity actor, int armorReduction, int damage, bool wasCritical, int ttl, int maxStacks) {
        if (HasEntity()) {
            GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ACID_IMPACT, gameObject);

            // Analize critical
            var hasDied = entity.ReduceHitPoints(actor, DamageType.Nature, damage, 0, wasCritical, WeaponType.DamageType.NOT_PHYSICAL);

            if (wasCritical) {
                // Double armor reduction
                armorReduction *= 2;
            }
            var reductionEffect = new ArmorChangeAdditiveEffect(StatusEffect.Id.ArmorReduced, -armorReduction, ttl, maxStacks, ModifierId.AcidArmorReduction);

            if (!hasDied) {
                entity.AddTemporalModifier(reductionEffect);
            }
        }
    }

    /// <summary>
    /// The actor's modifiers scale the stun and multiply the damage. A critical hit doubles the
    /// stun. The stun is taken as energy only when the target survives.
    /// </summary>
    public void ApplyLightningShock(Entity actor, int stunAmount, int damage, bool wasCritical) {
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.LIGHTNING_HIT, gameObject);

        if (HasEntity()) {
            if (actor != null) {
                float ratio = ModifiersUtils.GetValueToMultiply(actor, actor.GetFixedModifiers(FixedModifierType.ChangeLightningShockAmount));
                stunAmount = Mathf.RoundToInt(stunAmount * ratio);
                // Check if the actor can increase the lightning damage
                var increasedLightning = actor.GetFixedModifiers(FixedModifierType.IIncreasedLightningDamage);

                if (increasedLightning != null) {
                    foreach (var item in increasedLightning) {
                        var increasedOne = item as IIncreasedLightningDamage;

                        if (increasedOne != null) {
                            damage = Mathf.RoundToInt(damage * increasedOne.GetLightningDamageModifier());
                        }
                    }
                }
            }

            var hasDied = entity.ReduceHitPointsFromMagic(actor, DamageType.Electrical, damage, 0, wasCritical);

            if (wasCritical) {
                stunAmount *= 2;
            }

            if (!hasDied) {
                entity.ChangeEnergyAndInform(-stunAmount);
            }
        }
    }

    /// <summary>
    /// Fire damage hits every entity in GetAround's shape. The returned set holds those for which
    /// ReduceHitPointsFromMagic returned true.
    /// </summary>
    public HashSet<Entity> Explotion(Entity actor, int radius, int damage, bool wasCritical, bool excludeCenter) {
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.FIRE_EXPLOTION_SPHERE, gameObject);
        var ret = new HashSet<Entity>();
        var tilesAround = GetAround(this, radius, excludeCenter);

        foreach (var tile in tilesAround) {
            if (tile.HasEntity()) {
                if (tile.entity.ReduceHitPointsFromMagic(actor, DamageType.Fire, damage, 0, wasCritical)) {
                    ret.Add(tile.entity);
                }
            }
        }

        return ret;
    }

    #endregion

    #region IInspectable
    public virtual bool HasAnotherDescription() {
        return false;
    }

    public virtual string GetSpecificDescription(Entity entity) {
        return string.Empty;
    }
    #endregion

    public virtual JsonTile GetJson() {
        var jsonTile = NewJsonTile();

        if (obstruction != null) {
            jsonTile.obstruction = obstruction.GetJson();
        }

        jsonTile.isOuter = isOuter;

        // Also place monster
        if (entity != null && entity is NPC && entity.tile == this) {
            jsonTile.entity = (entity as NPC).GetJson();
        }
        // Also place levelchange if a level is given
        if (levelChange != null) {
            jsonTile.levelChange = levelChange.GetJson();
        }

        if (HasAnyItem()) {
            jsonTile.itemBag = items.GetJson();
        }

        if (HasDoor()) {
            jsonTile.door = door.GetJson();
        }

        if (HasTrap()) {
            jsonTile.trapId = trap.id;
            // A trap is saved as active when it has not been triggered; the level editor shows every trap as
            // triggered, so a trap saved there stays active.
            jsonTile.trapIsActive = GameManager.instance.inEditorMode || !trap.WasTriggered();
            jsonTile.entityIdsThatKnowAboutTrap = trap.GetIdsOfEntitiesThatKnow();

            if (trap.HasAdditionalPersistanceInformation()) {
                jsonTile.additionalTrapInformation = trap.GetAdditionalPersistanceInformation();
            }
        }

        jsonTile.visibleState = this.visibleState;
        jsonTile.decoId = decorationId;
        jsonTile.specialDecorationId = specialDecorationId;

        if (HasInteractable()) {
            jsonTile.interactableType = interactable.GetInteractableId();
            jsonTile.interactablePersistentInformation = interactable.GetPersistantInformation();
        } else {
            jsonTile.interactableType = TileInteractable.Id.None;
        }

        if (tileFloor == null) {
            jsonTile.floorGraphicalId = TileFloor.NO_FLOOR_ID;
        } else {
            jsonTile.floorGraphicalId = tileFloor.floorGraphicalId;
        }

        return jsonTile;
    }

    /// returns the vector needed to go from this tile to the one received by parameter.
    public int[] GetVectorToTile(Tile toTile) {
        return new int[]
        {
            toTile.x - this.x,
            toTile.y - this.y
        };
    }

    /// <summary>
    /// This offsets a tile by {dx, dy}. It returns null for an array that is not length 2, or for a
    /// result outside the grid.
    /// </summary>
    public static Tile operator +(Tile tile, int[] xyCoord) {
        if (xyCoord == null || xyCoord.Length != 2) {
            return null;
        }

        if (tile.x + xyCoord[0] < 0 || tile.x + xyCoord[0] >= Tile.cl.tiles.Length) {
            return null;
        }

        if (tile.y + xyCoord[1] < 0 || tile.y + xyCoord[1] >= Tile.cl.tiles[0].Length) {
            return null;
        }

        var targetTile = Tile.cl.tiles[tile.x + xyCoord[0]][tile.y + xyCoord[1]];
        return targetTile;
    }

    public override string ToString() {
        return ((string.Format("[x: {0}, y: {1}]", x, y)));
    }

    /// <summary>
    /// This function should be refactored. Many methods already exists addressing the problem we want to solve:
    /// A) space is 1x1: we should check neighbors around by GetAround if generic enough.
    /// B) Entity is normal: we should check AreFoes or AreNeutral
    /// </summary>
    public static HashSet<Entity> AdquireTargetsInRange(Entity actor, int range) {
        return AdquireTargetsInRange(actor, range, false);
    }

    /// <summary>
    /// This function should be refactored. Many methods already exists addressing the problem we want to solve:
    /// A) space is 1x1: we should check neighbors around by GetAround if generic enough.
    /// B) Entity is normal: we should check AreFoes or AreNeutral
    /// </summary>
    public static HashSet<Entity> AdquireTargetsInRange(Entity actor, int range, bool includeObjects) {
        HashSet<Tile> possibleTargets = null;

        if (actor.GetSize() == 3) {
            possibleTargets = new HashSet<Tile>();

            foreach (var t in actor.tile.neighbours) {
                possibleTargets.UnionWith(GetAround(t, range, true));
            }
        } else {
            possibleTargets = GetAround(actor.tile, range, true);
        }

        possibleTargets.IntersectWith(actor.canView);
        var filteredFoes = new HashSet<Entity>();

        foreach (var t in possibleTargets) {
            if (t.HasEntity() && actor.IsEnemy(t.entity) && !filteredFoes.Contains(t.entity)) {
                if (t.entity.entityTier.id != EntityTier.Id.Object || includeObjects) {
                    filteredFoes.Add(t.entity);
                }
            }
        }

        return filteredFoes;
    }

    #region EnumsAndDelegates

    /// <summary>
    /// This direction is calculated by alligning a moving and a target object to the target object.
    /// </summary>
    public enum Direction {
        Top = 0,
        TopRight = 1,
        Right = 2,
        BottomRight = 3,
        Bottom = 4,
        BottomLeft = 5,
        Left = 6,
        TopLeft = 7,
        Self = 8
    }

    #endregion
}
