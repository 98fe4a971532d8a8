/*
 * Keeps per-theme tables of wall and floor decoration prefabs and an id table of special
 * decoration prefabs, all built once in Awake from the serialized arrays. It instantiates these
 * prefabs as sprite children of tile objects and stores the new object on the passed Tile. Every
 * new instance goes through CreateDecorationAndAttach, which offsets the copy by the prefab's own
 * position and sorts it one step above its father. Only wall decorations are recycled:
 * ReleaseWallDecorationToPool parks them inactive in a stack keyed by theme and prefab index, and
 * the id-based AddWallDecoration pops from that stack before it instantiates a new one. The Add
 * methods return the chosen prefab index, or -1 on failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecorationManager : MonoBehaviour
{
    /// <summary>
    /// Compares ids with == and hashes each id by its integer value, so OfflinePortal hashes to 4.
    /// </summary>
    public struct SpecialDecorationIdEnumComparer : IEqualityComparer<SpecialDecorationId>
    {
        public bool Equals(SpecialDecorationId x, SpecialDecorationId y)
        {
            return x == y;
        }

        public int GetHashCode(SpecialDecorationId obj)
        {
            return (int)obj;
        }
    }

    /// <summary>
    /// Pairs a theme with the prefabs it may use; a prefab's index in decoPrefabs is the decoration
    /// id that the Add methods and the wall pool use.
    /// </summary>
    [System.Serializable]
    public struct DecorationContainer
    {
        public DungeonGenerationTheme.Id theme;
        public GameObject[] decoPrefabs;
    }
    [System.Serializable]
    public struct SpecialDecorationContainer
    {
        public SpecialDecorationId id;
        public GameObject decoPrefab;
    }

    public enum SpecialDecorationId
    {
        /// <summary>
        /// None stands for no special decoration, and AddSpecialDecoration does nothing when given
        /// it.
        /// </summary>
        None = 0,
        BrokenBarril = 1,
        BrokenWoodenCrate = 2,
        BrokenPylon = 3,
        OfflinePortal = 4
    }

    public DecorationContainer[] posibleWallDecorations;
    public DecorationContainer[] posibleFloorDecorations;
    public SpecialDecorationContainer[] posibleSpecialDecorations;

    /// <summary>
    /// These lookups are empty until Awake fills them, so no Add method may run before Awake.
    /// </summary>
    public Dictionary<DungeonGenerationTheme.Id, DecorationContainer> posibleWallDecorationsByTheme;
    public Dictionary<DungeonGenerationTheme.Id, DecorationContainer> posibleFloorDecorationsByTheme;
    public Dictionary<SpecialDecorationId, SpecialDecorationContainer> posibleSpecialDecorationsById;

    /// <summary>
    /// Maps each theme to a map from prefab index to a stack of inactive wall decorations that are
    /// ready for reuse.
    /// </summary>
    public Dictionary<DungeonGenerationTheme.Id, Dictionary<int, Stack<GameObject>>>
    posibleWallDecorationsByThemeObjectPool;

    private void Awake()
    {
        posibleWallDecorationsByTheme = new Dictionary<DungeonGenerationTheme.Id, DecorationContainer>(
            new DungeonGenerationTheme.IdEnumComparer());
        posibleFloorDecorationsByTheme = new Dictionary<DungeonGenerationTheme.Id, DecorationContainer>(
            new DungeonGenerationTheme.IdEnumComparer());
        posibleSpecialDecorationsById = new Dictionary<SpecialDecorationId, SpecialDecorationContainer>(
            new SpecialDecorationIdEnumComparer());
        // The inner pool maps only exist for themes listed in posibleWallDecorations, with one
        // stack per prefab index.
        posibleWallDecorationsByThemeObjectPool =
            new Dictionary<DungeonGenerationTheme.Id, Dictionary<int, Stack<GameObject>>>
                (new DungeonGenerationTheme.IdEnumComparer());

        foreach (var wallDeco in posibleWallDecorations)
        {
            // Dictionary.Add throws on a repeated key, so each theme may appear only once in each
            // serialized array, and each special id only once.
            posibleWallDecorationsByTheme.Add(wallDeco.theme, wallDeco);
            posibleWallDecorationsByThemeObjectPool.Add(wallDeco.theme, new Dictionary<int, Stack<GameObject>>());
            // For a theme with three prefabs this creates empty stacks under the keys 0, 1 and 2.
            // Any other index is not a pool key, and the pooled methods reject it.
            for (var i = 0; i < wallDeco.decoPrefabs.Length; i++)
                posibleWallDecorationsByThemeObjectPool[wallDeco.theme][i] = new Stack<GameObject>();
        }
        foreach (var floorDeco in posibleFloorDecorations) posibleFloorDecorationsByTheme.Add(floorDeco.theme, floorDeco);
        foreach (var specialDeco in posibleSpecialDecorations) posibleSpecialDecorationsById.Add(specialDeco.id, specialDeco);
    }

    /// <summary>
    /// This adds a decoration and returns the id of the chosen decoration from the
    /// GameObjects from the options array.
    /// Returns -1 if failed
    /// </summary>
    protected int AddDecoration(GameObject father, GameObject[] options, int decorationId, Tile referenceHolder)
    {
        // An empty array returns -1 before the id is used, so the -1 that the random overload
        // passes for an empty array never reaches the indexer.
        if (options.Length <= 0 || decorationId >= options.Length) return -1;

        var chosenDeco = options[decorationId];
        //Instantiate the decoration as child of the parent GameObject
        referenceHolder.decoration = CreateDecorationAndAttach(chosenDeco, father);
        return decorationId;
    }

    public GameObject CreateDecorationAndAttach(GameObject prefab, GameObject father)
    {
        // The prefab's own position acts as an offset from the father: a father at (3, 4, 0) and a
        // prefab at (0, 0.5, 0) give (3, 4.5, 0).
        var deco = Instantiate(prefab, father.transform.position + prefab.transform.position, Quaternion.identity);
        return SortAndFatherDecoration(deco, father);
    }

    private GameObject SortAndFatherDecoration(GameObject decoration, GameObject father)
    {
        // SetParent keeps the world position here, so the offset set at instantiation is
        // preserved.
        decoration.transform.SetParent(father.transform);
        // Both the father and the decoration must carry a SpriteRenderer, or GetComponent returns
        // null and the access throws.
        var fatherSortingOrder = father.GetComponent<SpriteRenderer>().sortingOrder;
        // One above the father's order makes the decoration render over the tile it sits on.
        decoration.GetComponent<SpriteRenderer>().sortingOrder = fatherSortingOrder + 1;
        return decoration;
    }

    /// <summary>
    /// Adds a random decoration
    /// </summary>
    private int AddDecoration(GameObject father, GameObject[] options, Tile referenceHolder)
    {
        // Random.Range with integers excludes the maximum, so three options give an index of 0, 1
        // or 2.
        return AddDecoration(father, options, options.Length > 0 ? Random.Range(0, options.Length) : -1,
            referenceHolder);
    }

    /**
     * checks if a given tile has any descriptable decoration
     */
    public bool HasDecorationDescription(Tile tile)
    {
        //Both have a description, first decoration then special decoration
        return tile.decoration != null && tile.decoration.GetComponent<SimpleDescribableObject>() != null ||
               tile.specialDecoration != null && tile.specialDecoration.GetComponent<SimpleDescribableObject>() != null;
    }

    /// <summary>
    /// Joins the decoration description and the special decoration description with a newline, but
    /// only when both exist. A decoration without a SimpleDescribableObject is skipped.
    /// </summary>
    public string GetDecorationDescription(Entity actor, Tile tile)
    {
        var retValue = string.Empty;
        // Either slot may be empty, and a decoration without a SimpleDescribableObject counts as
        // having no description. With neither, the empty string is returned.
        var decoDescribable = tile.decoration != null ? tile.decoration.GetComponent<SimpleDescribableObject>() : null;
        var specialDescribable = tile.specialDecoration != null ? tile.specialDecoration.GetComponent<SimpleDescribableObject>() : null;
        if (decoDescribable != null)
        {
            retValue += decoDescribable.Describe(actor);
            if (specialDescribable != null) retValue += "\n";
        }
        if (specialDescribable != null)
            retValue += specialDescribable.Describe(actor);

        return retValue;
    }

    public int AddFloorDecoration(GameObject father, DungeonGenerationTheme.Id themeId,Tile referenceHolder)
    {
        // The indexer throws KeyNotFoundException for an unknown theme, while the id overload
        // below logs an error and returns -1 instead. The returned index can be passed to that
        // overload to recreate the same prefab.
        var themedDecorations = posibleFloorDecorationsByTheme[themeId].decoPrefabs;
        return AddDecoration(father, themedDecorations, referenceHolder);
    }

    public int AddFloorDecoration(GameObject father, int decorationId, DungeonGenerationTheme.Id themeId, Tile referenceHolder)
    {
        if (posibleFloorDecorationsByTheme.ContainsKey(themeId))
        {
            return AddDecoration(father, posibleFloorDecorationsByTheme[themeId].decoPrefabs, decorationId, referenceHolder);
        }
        else
        {
            Debug.LogError("No posibleFloorDecorations for theme " + themeId);
        }
        return -1;
    }

    /// <summary>
    /// Special decorations are never pooled, and an id missing from posibleSpecialDecorationsById
    /// throws KeyNotFoundException.
    /// </summary>
    public void AddSpecialDecoration(GameObject father, SpecialDecorationId id, Tile referenceHolder)
    {
        if (id != SpecialDecorationId.None)
        {
            referenceHolder.specialDecoration = CreateDecorationAndAttach(posibleSpecialDecorationsById[id].decoPrefab, father);
        }
    }

    public int AddWallDecoration(GameObject father, DungeonGenerationTheme.Id themeId, Tile referenceHolder)
    {
        var themedDecorations = posibleWallDecorationsByTheme[themeId].decoPrefabs;
        // An empty prefab array yields -1, which is not a pool key, so the id overload logs an
        // error and returns -1.
        return AddWallDecoration(father, themedDecorations.Length > 0 ? Random.Range(0, themedDecorations.Length) : -1, themeId, referenceHolder);
    }

    /// <summary>
    /// Parking the object under this manager keeps it alive when its former father is destroyed,
    /// because Unity destroys children along with their parent.
    /// </summary>
    public void ReleaseWallDecorationToPool(GameObject decoration, DungeonGenerationTheme.Id themeId,int decorationId)
    {
        if (posibleWallDecorationsByThemeObjectPool.ContainsKey(themeId) && 
            posibleWallDecorationsByThemeObjectPool[themeId].ContainsKey(decorationId))
        {
            decoration.SetActive(false);
            decoration.transform.SetParent(transform);
            posibleWallDecorationsByThemeObjectPool[themeId][decorationId].Push(decoration);
        }
        else
        {
            // Unknown theme or id pairs are destroyed instead of pooled; the error is logged only
            // when running in the editor.
            if(Application.isEditor)
                Debug.LogError("No pool found for wall decoration with theme " + themeId + " and id " + decorationId +
                               ". GO was: " + decoration);
            Destroy(decoration);
        }
    }

    /// <summary>
    /// Adds a wall decoration, reusing a pooled one when available
    /// </summary>
    /// <param name="father">The father of the decoration</param>
    /// <param name="themeId">The id of the theme of the decoration</param>
    /// <param name="decorationId">Decoration id</param>
    /// <param name="referenceHolder">The wall Tile</param>
    /// <returns>The id of the chosen decoration, -1 if failed</returns>
    public int AddWallDecoration(GameObject father, int decorationId, DungeonGenerationTheme.Id themeId,Tile referenceHolder)
    {
        if (posibleWallDecorationsByThemeObjectPool.ContainsKey(themeId))
        {
            if (posibleWallDecorationsByThemeObjectPool[themeId].ContainsKey(decorationId))
            {
                //Retrieve decoration from pool
                var pooledDecorations = posibleWallDecorationsByThemeObjectPool[themeId][decorationId];
                // The pool keys were built from this array's indices, so decorationId is a valid
                // index here.
                var decoOptions = posibleWallDecorationsByTheme[themeId].decoPrefabs;

                if (pooledDecorations.Count > 0)
                {
                    referenceHolder.decoration = pooledDecorations.Pop();
                    // SetParent kept the pooled object's old world position, so the local position
                    // must be reset right after.
                    SortAndFatherDecoration(referenceHolder.decoration, father);
                    // Puts the reused object at the prefab's stored position relative to its new
                    // father.
                    referenceHolder.decoration.transform.localPosition =
                        Vector3.zero + decoOptions[decorationId].transform.position;
                    referenceHolder.decoration.SetActive(true);
                    return decorationId;
                }
                //Allocate a new one
                else if (decoOptions.Length > 0 && decorationId < decoOptions.Length)
                {
                    var chosenDeco = decoOptions[decorationId];
                    referenceHolder.decoration = CreateDecorationAndAttach(chosenDeco, father);
                    return decorationId;
                }
            }
            else
            {
                Debug.LogError("No decoration for theme " + themeId + " with id " + decorationId);
            }

        }
        else
        {
            Debug.LogError("No posibleWallDecorations for theme " + themeId);
        }
        return -1;
    }

}
