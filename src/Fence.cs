/*
 * Fence obstruction that, on Awake, instantiates one randomly chosen horizontal sprite variant and
 * one vertical variant as children. Start fixes their sorting. Each time RenderObstructionProperly
 * runs, it shows at most one of them, depending on which neighbouring tiles are missing or
 * obstructed. Hiding an outer fence turns off its dungeonBehind backdrop and shows neither
 * variant. Outer and active state round-trip through JsonFence.
 */
using UnityEngine;

public class Fence : Obstruction
{
    private GameObject horizontalFenceSpriteContainer;
    private GameObject verticalFenceSpriteContainer;

    public GameObject[] horizontalContainers;
    public GameObject[] verticalContainers;
    public bool hideOuterWall;

    public GameObject dungeonBehind;

    private void Awake()
    {
        // Runs at instantiation, so both sprite containers exist before Start or any render call
        // touches them.
        CreateSubWallOptions();
    }

    public override void Start()
    {
        base.Start();
        Vector3 parentPosition = transform.parent.position;
        // Sorting is computed against the parent's position, so a fence without a parent throws
        // here. The vertical container's children get 3, where the horizontal ones get 0.
        SortingLayersHelper.UpdateSortingLayers(horizontalFenceSpriteContainer, parentPosition, 0);
        SortingLayersHelper.UpdateSortingLayersInChieldren(horizontalFenceSpriteContainer, parentPosition, 0);

        SortingLayersHelper.UpdateSortingLayers(verticalFenceSpriteContainer, parentPosition, 0);
        SortingLayersHelper.UpdateSortingLayersInChieldren(verticalFenceSpriteContainer, parentPosition, 3);
    }

    private void CreateSubWallOptions()
    {
        // Random.Range with ints excludes the upper bound, so the index stays within 0..Length-1.
        // An empty array makes the indexing throw.
        GameObject go = horizontalContainers[UnityEngine.Random.Range(0, horizontalContainers.Length)];
        horizontalFenceSpriteContainer = Instantiate(go, transform.position + new Vector3(0, 0.0f, 0), Quaternion.identity);
        horizontalFenceSpriteContainer.transform.SetParent(transform);

        go = verticalContainers[UnityEngine.Random.Range(0, verticalContainers.Length)];
        // The vertical variant sits 0.3 units above the fence's own position; the horizontal one
        // sits exactly on it.
        verticalFenceSpriteContainer = Instantiate(go, transform.position + new Vector3(0.0f, 0.3f), Quaternion.identity);
        verticalFenceSpriteContainer.transform.SetParent(transform);
    }

    private void Update()
    {

    }

    public override void RenderObstructionProperly()
    {
        if (isActiveAndEnabled)
        {
            // Both variants are hidden first, so every exit path below leaves at most one of them
            // visible.
            horizontalFenceSpriteContainer.SetActive(false);
            verticalFenceSpriteContainer.SetActive(false);

            bool hideOuter = isOuter && hideOuterWall;

            if (hideOuter)
            {
                dungeonBehind.SetActive(false);
            }

            if (!hideOuter)
            {
                // A null neighbour counts the same as an obstructed one, so a tile at the grid
                // edge behaves as if bordered. Blocked on both left and right means the fence
                // continues a horizontal line.
                if (tile.leftNeighbour == null || tile.leftNeighbour.HasObstruction())
                {
                    if ((tile.rightNeighbour == null || tile.rightNeighbour.HasObstruction()))
                    {
                        horizontalFenceSpriteContainer.SetActive(true);
                        return;
                    }
                }

                if (tile.topNeighbour == null || tile.topNeighbour.HasObstruction())
                {
                    if ((tile.bottomNeighbour == null || tile.bottomNeighbour.HasObstruction()))
                    {
                        verticalFenceSpriteContainer.SetActive(true);
                        return;
                    }
                }

                // Only one side is blocked from here on. A wall above with open floor below picks
                // the vertical variant. A lone left wall falls through to horizontal, as does a
                // fence with no blocked neighbour at all.
                if (tile.topNeighbour == null || tile.topNeighbour.HasObstruction() || 
                    (tile.bottomNeighbour == null || tile.bottomNeighbour.HasObstruction()))
                {
                    verticalFenceSpriteContainer.SetActive(true);
                } else if (tile.leftNeighbour == null || tile.leftNeighbour.HasObstruction() ||
                    (tile.rightNeighbour == null || tile.rightNeighbour.HasObstruction()))
                {
                    horizontalFenceSpriteContainer.SetActive(true);
                } else {
                    horizontalFenceSpriteContainer.SetActive(true);
                }
            }
        }
    }

    public override void FillFromJson(JsonObstruction jsonObstruction)
    {
        base.FillFromJson(jsonObstruction);
        JsonFence f = jsonObstruction as JsonFence;
        isOuter = f.isOuter;
        this.gameObject.SetActive(f.isActive);
    }

    public override JsonObstruction GetJson()
    {
        return new JsonFence() {
            isOuter = isOuter,
            isActive = this.gameObject.activeSelf,
            decorId = decorationId,
            isDestructibleInGame = isIndestructibleInGame,
        };
    }

    public override float GetRangedPassThroughRate()
    {
        // Any rate above zero makes RangedCanPassThrough return true, so ranged attacks are not
        // blocked by fences.
        return 0.9f;
    }
}
