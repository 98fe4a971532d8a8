/*
 * Draws the fog-edge overlays for one tile: it looks at the tile's eight neighbours and stacks
 * sprite objects inside the tile's innerFogTransitionContainer. Each of the four side neighbours
 * adds one distinct bit to a mask, and that mask looks up a single "main" sprite from the
 * configured table. A diagonal neighbour adds its own corner sprite only when the two sides next
 * to it don't already count. Renderer objects are recycled through a stack pool:
 * ClearAndInstantiateFog first returns the container's current children to the pool, then draws
 * from the pool. New objects are instantiated only when the pool is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class FogTransitionManager : MonoBehaviour {
    /// <summary>
    /// Each direction is one distinct bit, so any sum of different directions equals their bitwise
    /// OR and is unique: LEFT + TOP = 32 + 128 = 160 = TwoSidesTopLeft.
    /// </summary>
    const int TOP = 0b10000000;
    const int TOP_RIGHT = 0b1000000;
    const int RIGHT = 0b1000;
    const int BOTTOM_RIGHT = 0b0001;
    const int BOTTOM = 0b0010;
    const int BOTTOM_LEFT = 0b0100;
    const int LEFT = 0b100000;
    const int TOP_LEFT = 0b100000000;
    const int INITIAL_POOL_CAPACITY = 500;

    /// <summary>
    /// Enum values are the keys of the sprite table. The side members cover all 15 non-empty
    /// combinations of the four sides. The four corners are separate single bits. No member has the
    /// value 0.
    /// </summary>
    public enum InnerFogId {
        OneSideBottom = BOTTOM,
        OneSideLeft = LEFT,
        OneSideRight = RIGHT,
        OneSideTop = TOP,

        TwoSidesTopLeft = TOP | LEFT,
        TwoSidesLeftBottom = LEFT | BOTTOM,
        TwoSidesBottomRight = BOTTOM | RIGHT,
        TwoSidesRightTop = RIGHT | TOP,

        ThreeSidesTop = TOP | RIGHT | LEFT,
        ThreeSidesLeft = LEFT | TOP | BOTTOM,
        ThreeSidesBottom = BOTTOM | LEFT | RIGHT,
        ThreeSidesRight = RIGHT | TOP | BOTTOM,

        AcrossVertical = LEFT | RIGHT,
        AcrossHorizontal = TOP | BOTTOM,

        Surrounded = TOP | RIGHT | LEFT | BOTTOM,

        CornerBottomLeft = BOTTOM_LEFT,
        CornerBottomRight = BOTTOM_RIGHT,
        CornerTopLeft = TOP_LEFT,
        CornerTopRight = TOP_RIGHT
    }

    /// <summary>
    /// Inspector pairing of a mask id with the sprite drawn for it. Awake reads these into the
    /// lookup table.
    /// </summary>
    [System.Serializable]
    public struct InnerFogConfiguration {
        public InnerFogId id;
        public Sprite sprite;
    }

    //dependencies
    public GameObject fogRendererObjectPrefab;

    //local
    public InnerFogConfiguration[] configurations;
    /// <summary>
    /// Built once in Awake from configurations and keyed by the int mask. A combination with no
    /// entry simply draws no main sprite.
    /// </summary>
    private Dictionary<int, Sprite> innerFogTransitionsById;
    /// <summary>
    /// Inactive renderer objects shared by every tile this manager handles. 500 is only the
    /// starting capacity, and the stack grows past it.
    /// </summary>
    private Stack<GameObject> innerFogTransitionsObjPool;

    // Use this for initialization
    void Awake () {
        innerFogTransitionsById = new Dictionary<int, Sprite>();
        innerFogTransitionsObjPool = new Stack<GameObject>(INITIAL_POOL_CAPACITY);
        // Dictionary.Add throws on a repeated key, so two configurations with the same id stop
        // Awake part-way.
        foreach (InnerFogConfiguration conf in configurations) {
            innerFogTransitionsById.Add((int)conf.id, conf.sprite);
        }
    }

    public void Clear(Transform parent) {
        // Push does not reparent the child, so childCount stays constant during the loop. Every
        // child is unparented at once by DetachChildren afterwards.
        for (int i = 0; i < parent.childCount; i++) {
            GameObject transitionGameObj = parent.GetChild(i).gameObject;
            transitionGameObj.SetActive(false);
            innerFogTransitionsObjPool.Push(transitionGameObj);
        }
        parent.DetachChildren();
    }

    /// <summary>
    /// Pooled objects come back inactive and unparented. SetUpFogObject reparents and reactivates
    /// them.
    /// </summary>
    private GameObject GetFromPool() {
        if (innerFogTransitionsObjPool.Count > 0) {
            return innerFogTransitionsObjPool.Pop();
        }
        return Instantiate(fogRendererObjectPrefab);
    }

    /// <summary>
    /// Needs Awake to have run, because it uses the table and the pool. Calling it again on the
    /// same tile recycles the previous overlays before drawing the new ones.
    /// </summary>
    public void ClearAndInstantiateFog(Tile center) {
        Transform parentContainer = center.innerFogTransitionContainer.transform;
        Clear(parentContainer);

        //Main fogs
        int factor = 0;
        // Each side is added at most once, so += acts as |=. For example, left and bottom explored
        // gives 32 + 2 = 34 = TwoSidesLeftBottom.
        if (LeftNotVisible(center)) { factor += LEFT; }
        if (TopNotVisible(center)) { factor += TOP; }
        if (RightNotVisible(center)) { factor += RIGHT; }
        if (BottomNotVisible(center)) { factor += BOTTOM; }

        Sprite sprite = null;
        // A mask of 0 (no side counts) or a mask with no configured sprite leaves sprite null, and
        // no main overlay is created.
        innerFogTransitionsById.TryGetValue(factor, out sprite);
        if (sprite != null) {
            GameObject instance = GetFromPool();
            SetUpFogObject(sprite, instance, parentContainer);
        }

        //Corner fogs
        if (TopLeftNotVisible(center) && !TopNotVisible(center) && !LeftNotVisible(center)) {
            // Reached only when the diagonal counts and neither adjacent side does; otherwise the
            // main sprite already covers that corner. The indexer throws KeyNotFoundException if
            // no configuration uses CornerTopLeft, unlike the TryGetValue lookup above. The same
            // holds for the other three corners.
            sprite = innerFogTransitionsById[TOP_LEFT];
            if (sprite != null) {
                GameObject instance = GetFromPool();
                SetUpFogObject(sprite, instance, parentContainer);
            }
        }

        if (TopRightNotVisible(center) && !TopNotVisible(center) && !RightNotVisible(center)) {
            sprite = innerFogTransitionsById[TOP_RIGHT];
            if (sprite != null) {
                GameObject instance = GetFromPool();
                SetUpFogObject(sprite, instance, parentContainer);
            }
        }

        if (BottomRightNotVisible(center) && !BottomNotVisible(center) && !RightNotVisible(center)) {
            sprite = innerFogTransitionsById[BOTTOM_RIGHT];
            if (sprite != null) {
                GameObject instance = GetFromPool();
                SetUpFogObject(sprite, instance, parentContainer);
            }
        }

        if (BottomLeftNotVisible(center) && !BottomNotVisible(center) && !LeftNotVisible(center)) {
            sprite = innerFogTransitionsById[BOTTOM_LEFT];
            if (sprite != null) {
                GameObject instance = GetFromPool();
                SetUpFogObject(sprite, instance, parentContainer);
            }
        }
    }

    /// <summary>
    /// The prefab must carry a SpriteRenderer. Every overlay sits at the container's local origin,
    /// so the main sprite and the corner sprites layer on the same spot.
    /// </summary>
    private static void SetUpFogObject(Sprite sprite, GameObject instance, Transform parentContainer) {
        instance.transform.SetParent(parentContainer);
        instance.transform.localPosition = new Vector3(0f, 0f, 0f);
        instance.GetComponent<SpriteRenderer>().sprite = sprite;
        instance.SetActive(true);
    }

    /// <summary>
    /// True only when the neighbour exists and its visibleState is EXPLORED. A null neighbour at
    /// the map edge gives false, so no fog edge is drawn there. The other seven checks follow the
    /// same pattern for their own neighbour.
    /// </summary>
    private bool TopNotVisible(Tile center) {
        return center.topNeighbour != null && center.topNeighbour.visibleState == TileVisibilityState.EXPLORED;
    }

    private bool LeftNotVisible(Tile center) {
        return center.leftNeighbour != null && center.leftNeighbour.visibleState == TileVisibilityState.EXPLORED;
    }

    private bool RightNotVisible(Tile center) {
        return center.rightNeighbour != null && center.rightNeighbour.visibleState == TileVisibilityState.EXPLORED;
    }

    private bool BottomNotVisible(Tile center) {
        return center.bottomNeighbour != null && center.bottomNeighbour.visibleState == TileVisibilityState.EXPLORED;
    }

    private bool TopLeftNotVisible(Tile center) {
        return center.topLeftNeighbour != null && center.topLeftNeighbour.visibleState == TileVisibilityState.EXPLORED;
    }

    private bool TopRightNotVisible(Tile center) {
        return center.topRightNeighbour != null && center.topRightNeighbour.visibleState == TileVisibilityState.EXPLORED;
    }

    private bool BottomRightNotVisible(Tile center) {
        return center.bottomRightNeighbour != null && center.bottomRightNeighbour.visibleState == TileVisibilityState.EXPLORED;
    }

    private bool BottomLeftNotVisible(Tile center) {
        return center.bottomLeftNeighbour != null && center.bottomLeftNeighbour.visibleState == TileVisibilityState.EXPLORED;
    }
}
