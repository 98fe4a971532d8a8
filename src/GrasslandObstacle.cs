/*
 * Grassland obstacle that shows one prefab variant, chosen by the index renderOption, where -1
 * means none chosen yet. Start builds the variant only for a non-outer obstacle that has none, and
 * keeps an index restored by FillFromJson. Reactivate always rolls a new index and replaces the
 * current render object.
 */
using System;
using UnityEngine;

public class GrasslandObstacle : Obstruction, ILightBlocking
{
    public GameObject[] obstructionOptions;
    private GameObject obstructionRenderObject;

    public int renderOption;

    void Awake() 
    {
        renderOption = -1;
    }

    public override void Reactivate() 
    {
        renderOption = UnityEngine.Random.Range(0, obstructionOptions.Length);
        Destroy(obstructionRenderObject);

        GameObject go = obstructionOptions[renderOption];
        // The prefab's own position is added to this obstacle's position, so it acts as a
        // placement offset.
        obstructionRenderObject = Instantiate(go, transform.position + go.transform.position, Quaternion.identity);
        obstructionRenderObject.transform.SetParent(transform);
    }

    public override void Start()
    {
        base.Start();
        Vector3 parentPosition = transform.parent.position;

        if (!isOuter && obstructionRenderObject == null)
        {
            // Awake set -1, so a variant is rolled here unless JSON supplied an index before Start
            // ran.
            if (renderOption < 0)
            {
                renderOption = UnityEngine.Random.Range(0, obstructionOptions.Length);
            } 

            GameObject go = obstructionOptions[renderOption];
            obstructionRenderObject = Instantiate(go, transform.position + go.transform.position, Quaternion.identity);
            obstructionRenderObject.transform.SetParent(transform);
        }

        SortingLayersHelper.UpdateSortingLayersInChieldren(gameObject, parentPosition, 0);
    }

    public override void RenderObstructionProperly()
    {
    }

    public override void FillFromJson(JsonObstruction jsonObstruction)
    {
        base.FillFromJson(jsonObstruction);
        JsonTree jgo = jsonObstruction as JsonTree;
        isOuter = jsonObstruction.isOuter;
        this.gameObject.SetActive(jsonObstruction.isActive);
        // The cast yields null for any JsonObstruction that is not a JsonTree, and this read then
        // throws.
        renderOption = jgo.renderOption;
    }

    public override JsonObstruction GetJson()
    {
        return new JsonTree() {
            isOuter = isOuter,
            isActive = this.gameObject.activeSelf,
            renderOption = renderOption,
            isDestructibleInGame = isIndestructibleInGame,
        };
    }
}
