/*
 * Wall obstruction that, on Awake, instantiates one random variant each for its top, right, bottom
 * and left faces and a standalone column, parenting them to itself. RenderObstructionProperly
 * hides them all, then shows the faces bordering a tile without a light blocker or with a door,
 * and toggles the dungeonBehind backdrop. When all four faces would show, it collapses them to the
 * column. A bottom-face decoration is decided at most once and persisted through JsonWall with its
 * id.
 */
using UnityEngine;

public class Wall : Obstruction, ILightBlocking
{
    private GameObject topWallSpriteContainer;
    private GameObject rightWallSpriteContainer;
    private GameObject bottomWallSpriteContainer;
    private GameObject leftWallSpriteContainer;
    private GameObject columnWallSpriteContainer;

    public GameObject[] topWallContainers;
    public GameObject[] rightWallContainers;
    public GameObject[] bottomWallContainers;
    public GameObject[] leftWallContainers;
    public GameObject[] columnWallContainers;
    public float decorationChance;
    public bool hideOuterWall;

    [HideInInspector]
    public bool isBottomWallDecorationDefined;

    public GameObject dungeonBehind;

    void Awake() 
    {
        // Cleared before any FillFromJson runs, so a freshly created wall starts with no
        // decoration decided.
        isBottomWallDecorationDefined = false;
        CreateSubWallOptions();
    }

    public override void Start()
    {
        base.Start();
        Vector3 parentPosition = transform.parent.position;
        SortingLayersHelper.UpdateSortingLayers(topWallSpriteContainer, parentPosition, 0);
        SortingLayersHelper.UpdateSortingLayersInChieldren(topWallSpriteContainer, parentPosition, 0);

        SortingLayersHelper.UpdateSortingLayers(rightWallSpriteContainer, parentPosition, 0);
        // The side faces and the column pass 3 for their children; the top and bottom pass 0. All
        // are relative to the parent's position.
        SortingLayersHelper.UpdateSortingLayersInChieldren(rightWallSpriteContainer, parentPosition, 3);
        SortingLayersHelper.UpdateSortingLayers(leftWallSpriteContainer, parentPosition, 0);
        SortingLayersHelper.UpdateSortingLayersInChieldren(leftWallSpriteContainer, parentPosition, 3);

        SortingLayersHelper.UpdateSortingLayers(bottomWallSpriteContainer, parentPosition, 0);
        SortingLayersHelper.UpdateSortingLayersInChieldren(bottomWallSpriteContainer, parentPosition, 0);

        SortingLayersHelper.UpdateSortingLayers(columnWallSpriteContainer, parentPosition, 0);
        SortingLayersHelper.UpdateSortingLayersInChieldren(columnWallSpriteContainer, parentPosition, 3);
    }

    private void CreateSubWallOptions()
    {
        GameObject go = topWallContainers[UnityEngine.Random.Range(0, topWallContainers.Length)];
        // The top, right and left faces sit 0.7 units up, the column 0.2 units up, and the bottom
        // face at the wall's own position.
        topWallSpriteContainer = Instantiate(go, transform.position + new Vector3(0, 0.7f, 0), Quaternion.identity);
        topWallSpriteContainer.transform.SetParent(transform);

        go = rightWallContainers[UnityEngine.Random.Range(0, rightWallContainers.Length)];
        rightWallSpriteContainer = Instantiate(go, transform.position + new Vector3(0, 0.7f, 0), Quaternion.identity);
        rightWallSpriteContainer.transform.SetParent(transform);

        go = bottomWallContainers[UnityEngine.Random.Range(0, bottomWallContainers.Length)];
        bottomWallSpriteContainer = Instantiate(go, transform.position, Quaternion.identity);
        bottomWallSpriteContainer.transform.SetParent(transform);

        go = leftWallContainers[UnityEngine.Random.Range(0, leftWallContainers.Length)];
        leftWallSpriteContainer = Instantiate(go, transform.position + new Vector3(0, 0.7f, 0), Quaternion.identity);
        leftWallSpriteContainer.transform.SetParent(transform);

        go = columnWallContainers[UnityEngine.Random.Range(0, columnWallContainers.Length)];
        columnWallSpriteContainer = Instantiate(go, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
        columnWallSpriteContainer.transform.SetParent(transform);
    }

    private void Update()
    {
    }

    public override void ActivateBehind()
    {
        // Turns the backdrop on unconditionally; a later RenderObstructionProperly may switch it
        // off again.
        dungeonBehind.SetActive(true);
    }

    public override void RenderObstructionProperly()
    {
        if (isActiveAndEnabled)
        {
            topWallSpriteContainer.SetActive(false);
            rightWallSpriteContainer.SetActive(false);
            bottomWallSpriteContainer.SetActive(false);
            leftWallSpriteContainer.SetActive(false);
            columnWallSpriteContainer.SetActive(false);

            // An outer wall with hideOuterWall set draws no faces. Its backdrop is turned off only
            // when there is no tile or no bottom neighbour, or the bottom neighbour is
            // unobstructed or itself outer; otherwise the backdrop keeps its previous state.
            bool hideOuter = isOuter && hideOuterWall;

            if (!hideOuter)
            {
                dungeonBehind.SetActive(true);
            } 
            else if (tile == null || tile.bottomNeighbour == null || !tile.bottomNeighbour.HasObstruction() || tile.bottomNeighbour.isOuter)
            {
                dungeonBehind.SetActive(false);
            }

            // When SurroundedByWalls is true, all faces stay hidden.
            if (!tile.SurroundedByWalls() && !hideOuter)
            {
                // Each face shows when that side has no light blocker or the neighbour there has a
                // door. For example, a wall with open floor above and walls on the other sides
                // shows only its top face.
                if (!tile.HasLightBlockerToTheTop() || tile.topNeighbour.HasDoor())
                {
                    topWallSpriteContainer.SetActive(true);
                }

                if (!tile.HasLightBlockerToTheRight() || tile.rightNeighbour.HasDoor())
                {
                    rightWallSpriteContainer.SetActive(true);
                }

                if (!tile.HasLightBlockerToTheBottom() || 
                    tile.bottomNeighbour.HasDoor() ||
                    (tile.bottomNeighbour.isOuter && hideOuterWall))
                 {
                    bottomWallSpriteContainer.SetActive(true);
                }

                if (!tile.HasLightBlockerToTheLeft() || tile.leftNeighbour.HasDoor())
                {
                    leftWallSpriteContainer.SetActive(true);
                }

                // All four faces open means a freestanding wall: the faces are swapped for the
                // single column sprite and the backdrop is hidden.
                if (topWallSpriteContainer.activeSelf && rightWallSpriteContainer.activeSelf
                    && bottomWallSpriteContainer.activeSelf && leftWallSpriteContainer.activeSelf)
                {
                    topWallSpriteContainer.SetActive(false);
                    rightWallSpriteContainer.SetActive(false);
                    bottomWallSpriteContainer.SetActive(false);
                    leftWallSpriteContainer.SetActive(false);
                    columnWallSpriteContainer.SetActive(true);
                    dungeonBehind.SetActive(false);
                }

                if (bottomWallSpriteContainer.activeSelf)
                {
                    // With a visible bottom face the backdrop is hidden, except on row height - 2
                    // (row 18 of a 20-high level). On that row the backdrop is raised to local y
                    // 0.7 and shown.
                    if (tile.y != GameManager.instance.GetCurrentLevel().height - 2)
                    {
                        dungeonBehind.SetActive(false);
                    } 
                    else
                    {
                        dungeonBehind.transform.localPosition = new Vector3(dungeonBehind.transform.localPosition.x, 0.7f, dungeonBehind.transform.localPosition.z);
                        dungeonBehind.SetActive(true);
                    }
                }
            }
        }
    }

    public override void FillFromJson(JsonObstruction jsonObstruction)
    {
        base.FillFromJson(jsonObstruction);
        JsonWall jw = jsonObstruction as JsonWall;
        isOuter = jsonObstruction.isOuter;
        this.gameObject.SetActive(jsonObstruction.isActive);
        decorationId = jw.decorId;
        isBottomWallDecorationDefined = jw.isDecorDef;

        // A restored decoration is rebuilt only when it was decided and given an id; -1 records a
        // roll that produced none.
        if (isBottomWallDecorationDefined && decorationId >= 0)
        {
            GameManager.instance.decorationManager.AddWallDecoration(bottomWallSpriteContainer, decorationId, GameManager.instance.GetCurrentLevel().GetTheme().themeId, tile);
        }
    }

    public override void DefineDecorationIfAny()
    {
        // Rolls at most once per wall: the flag is set before the roll, so a loaded or already
        // decided wall keeps its result. With decorationChance 0.25, about a quarter of walls get
        // a decoration, and its id is stored for saving.
        if (!isBottomWallDecorationDefined)
        {
            isBottomWallDecorationDefined = true;

            if (UnityEngine.Random.value <= decorationChance)
            {
                decorationId = GameManager.instance.decorationManager.AddWallDecoration(bottomWallSpriteContainer, GameManager.instance.GetCurrentLevel().GetTheme().themeId, tile);     
            } 
            else
            {
                decorationId = -1;
            }
        }
    }
    
    public override JsonObstruction GetJson()
    {
        return new JsonWall() {
            isOuter = isOuter,
            isActive = this.gameObject.activeSelf,
            decorId = decorationId,
            isDecorDef = isBottomWallDecorationDefined,
            isDestructibleInGame = isIndestructibleInGame,
        };
    }
}
