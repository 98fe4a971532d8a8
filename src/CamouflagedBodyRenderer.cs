/*
 * Renders an entity that can start hidden under a camouflage body until revealed. Awake rolls
 * camouflagedAtStartChance. A revealed roll, DeCamouflage or a loaded uncamouflaged save sets
 * triggerVisible, and the next Update performs the reveal: full alpha, HP bar shown, camouflage
 * body hidden. While camouflaged, the body counts as not visible and the champion aura stays off,
 * and the camouflage state is kept in the JSON snapshot.
 */
using System.Collections;
using UnityEngine;

public class CamouflagedBodyRenderer : BaseBodyRenderer
{
    /// <summary>
    /// Pending reveal request, set from Awake, DeCamouflageAfter or FillFromJson and consumed by
    /// the next Update.
    /// </summary>
    private bool triggerVisible;

    [Range(0f, 1f)]
    public float camouflagedAtStartChance;

    public GameObject CamouflagedBody;

    public GameObject HPBar;

    public bool isCurrentlyCamouflaged = true;

    /// <summary>
    /// On the first Update a camouflaged body also fades the special icon, which may be created
    /// after Awake.
    /// </summary>
    private bool firstUpdate;

    protected override void Awake()
    {
        base.Awake();
        // A chance of 0.3 camouflages roughly 30% of spawns; 0 never does, since Random.value is
        // never below 0.
        if (Random.value < camouflagedAtStartChance)
        {
            isCurrentlyCamouflaged = true;
            hitPointBarContainer.SetActive(false);
        }
        else
        {
            isCurrentlyCamouflaged = false;
            triggerVisible = true;
        }
        firstUpdate = true;
    }

    public void DeCamouflage(float delay)
    {
        // The object is reactivated first because coroutines cannot start on an inactive one.
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        StartCoroutine(DeCamouflageAfter(delay));
    }

    IEnumerator DeCamouflageAfter(float delay)
    {
        // The delay is waited only when the graphics manager says this tile's animation should
        // show; otherwise the reveal is queued at once.
        if(GraphicsManager.ShouldDisplayAnimationAndWait(owner == null ? null : owner.tile))
        {
            yield return new WaitForSeconds(delay);
        }

        triggerVisible = true;
        isCurrentlyCamouflaged = false;
        // Line of sight is refreshed so the player sees the change.
        if (GameManager.instance.player != null)
            GameManager.instance.player.UpdateLoS();
    }

    protected override void Update()
    {
        base.Update();

        if(triggerVisible)
        {
            isCurrentlyCamouflaged = false;

            triggerVisible = false;
            hitPointBarContainer.SetActive(true);
            bodyRenderer.color = new Color(bodyRenderer.color.r, bodyRenderer.color.g, bodyRenderer.color.b, 1);
            CamouflagedBody.SetActive(false);
			if (specialIcon != null)
			{
				SpriteRenderer renderer = specialIcon.GetComponent<SpriteRenderer>();
				if (renderer != null)
				{
					renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 1);
				}
			}
        }

        if(firstUpdate)
        {
            firstUpdate = false;
            if(isCurrentlyCamouflaged)
            {
                hitPointBarContainer.SetActive(false);
				if (specialIcon != null)
				{
					SpriteRenderer renderer = specialIcon.GetComponent<SpriteRenderer>();
					if (renderer != null)
					{
						renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 0f);
					}
				}
            }
        }
    }

    /// <summary>
    /// json must be a JsonCamouflagedBodyRenderer as produced by GetJson, or the cast yields null
    /// and throws. A saved uncamouflaged state queues a reveal for the next Update.
    /// </summary>
    public override void FillFromJson(JsonBodyRender json)
    {
        base.FillFromJson(json);
        isCurrentlyCamouflaged = (json as JsonCamouflagedBodyRenderer).isCurrentlyCamouflaged;
        triggerVisible = !isCurrentlyCamouflaged;
        if(isCurrentlyCamouflaged)
        {
            hitPointBarContainer.SetActive(false);
        }
    }

    public override JsonBodyRender GetJson()
    {
        JsonBodyRender json = new JsonCamouflagedBodyRenderer(this);
        return json;
    }

    public class JsonCamouflagedBodyRenderer : JsonBodyRender
    {
        public bool isCurrentlyCamouflaged;

        public JsonCamouflagedBodyRenderer(CamouflagedBodyRenderer br) : base(br)
        {
            if (br != null)
            {
                isCurrentlyCamouflaged = br.isCurrentlyCamouflaged;
            }
        }
    }

    /// <summary>
    /// Only camouflage counts here; the owner's invisibility is not checked.
    /// </summary>
    public override bool IsVisible()
    {
        return !isCurrentlyCamouflaged;
    }

    /// <summary>
    /// Camouflage keeps the aura off before any champion check runs.
    /// </summary>
    protected override void CheckChampionAuraRender()
    {
        if(isCurrentlyCamouflaged)
        {
            owner.championAura.SetActive(false);
        }
        else
        {
            base.CheckChampionAuraRender();
        }
    }
}
