/*
 * Picks one of several body sprites at random and keeps the choice across save and load. Awake
 * draws an index from 0 to 3 unless one is already set, and FillFromJson replaces it with the
 * saved index.
 */
using UnityEngine;

/// <summary>
/// Class for hanging onto an array of sprites an choosing one of the 
/// sprites for rendering.
/// </summary>
public class MultiplePossibleRendersBodyRenderer : BaseBodyRenderer
{
    public Sprite[] posibleSprites;
    /// <summary>
    /// -1 means no choice yet; posibleSprites needs at least four entries for the random pick.
    /// </summary>
    protected int bodyOption = -1;

    protected override void Awake()
    {
        base.Awake();
        if (bodyOption < 0)
            bodyOption = Random.Range(0, 4);
        bodyRenderer.sprite = posibleSprites[bodyOption];
    }

    public override void FillFromJson(JsonBodyRender json)
    {
        base.FillFromJson(json);
        bodyOption = (json as JsonMultiplePossibleRendersBodyRenderer).bodyOption;
        // A saved -1 keeps the sprite Awake chose.
        if (bodyOption >= 0)
        bodyRenderer.sprite = posibleSprites[bodyOption];
    }

    public override JsonBodyRender GetJson()
    {
        JsonBodyRender json = new JsonMultiplePossibleRendersBodyRenderer(this);
        return json;
    }

    public class JsonMultiplePossibleRendersBodyRenderer : JsonBodyRender
    {
        public int bodyOption;

        public JsonMultiplePossibleRendersBodyRenderer(MultiplePossibleRendersBodyRenderer br) : base(br)
        {
            if (br != null)
            {
                bodyOption = br.bodyOption;
            }
        }
    }
}
