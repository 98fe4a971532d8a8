/*
 * Body renderer for fixed objects. Its hit-point bar stays hidden and it never turns to face left.
 */
using UnityEngine;

public class StaticObjectBodyRenderer : BaseBodyRenderer
{

    protected override void Awake()
    {
        base.Awake();

        // The bar is hidden at creation and hidden again after FillFromJson, so loading saved data
        // also leaves it hidden.
        hitPointBarContainer.SetActive(false);
    }

    /// <summary>
    /// Facing left does nothing, while FaceRight keeps the base behaviour, so the object keeps one
    /// orientation.
    /// </summary>
    public override void FaceLeft()
    {

    }
    public override void FaceRight()
    {
        base.FaceRight();
    }

    public override void FillFromJson(BaseBodyRenderer.JsonBodyRender json)
    {
        base.FillFromJson(json);
        hitPointBarContainer.SetActive(false);
    }

    public override BaseBodyRenderer.JsonBodyRender GetJson()
    {
        BaseBodyRenderer.JsonBodyRender ser = new JsonStaticObjectBodyRenderer(this);
        return ser;
    }

    public class JsonStaticObjectBodyRenderer : JsonBodyRender
    {

        public JsonStaticObjectBodyRenderer(StaticObjectBodyRenderer br) : base(br)
        {

        }
    }

}
