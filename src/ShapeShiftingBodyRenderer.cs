/*
 * Swaps a body between listed forms, each with a sprite and an optional effect object set up in
 * the Inspector. ChangeForm starts a coroutine that records the requested form after a delay.
 * Update compares that form with currentBodyForm and performs the swap. Save data carries the form
 * through a JSON subclass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShapeShiftingBodyRenderer : BaseBodyRenderer
{
    
    public ShapeShiftingBodyRenderer.BodyForm currentBodyForm;

    private ShapeShiftingBodyRenderer.BodyForm newBodyForm;

    /// <summary>
    /// Each form in use must appear here exactly once. Awake's Add throws on a duplicate, and
    /// Update throws for a missing form.
    /// </summary>
    public ShapeShiftingBodyRenderer.SpriteRenderersByBodyForm[] availableBodySpriteRenderers;

    private Dictionary<ShapeShiftingBodyRenderer.BodyForm, ShapeShiftingBodyRenderer.SpriteRenderersByBodyForm> renderersByBodyForm;

    protected override void Awake()
    {
        base.Awake();

        renderersByBodyForm = new Dictionary<ShapeShiftingBodyRenderer.BodyForm, ShapeShiftingBodyRenderer.SpriteRenderersByBodyForm>();
        foreach(ShapeShiftingBodyRenderer.SpriteRenderersByBodyForm srbbf in availableBodySpriteRenderers)
        {
            renderersByBodyForm.Add(srbbf.bodyForm, srbbf);
        }

        // Starts with no pending change, so the first Update does nothing.
        newBodyForm = currentBodyForm;
    }

    public void ChangeForm(ShapeShiftingBodyRenderer.BodyForm newBodyForm, float delay)
    {
        // On an inactive object the request is dropped, because a coroutine can't start there.
        if (isActiveAndEnabled)
        {
            StartCoroutine(ChangeFormAfter(newBodyForm, delay));
        }
    }

    private IEnumerator ChangeFormAfter(ShapeShiftingBodyRenderer.BodyForm newBodyForm, float delay)
    {
        // Only records the target. The visible change happens in the next Update.
        yield return new WaitForSeconds(delay);
        this.newBodyForm = newBodyForm;
    }

    protected override void Update()
    {
        base.Update();

        if (newBodyForm != currentBodyForm)
        {
            // The old effect is turned off before the new one is turned on, and the sprite is
            // swapped last.
            if (renderersByBodyForm[currentBodyForm].fx != null)
            {
                renderersByBodyForm[currentBodyForm].fx.SetActive(false);
            }
            if (renderersByBodyForm[newBodyForm].fx != null)
            {
                renderersByBodyForm[newBodyForm].fx.SetActive(true);
            }
            currentBodyForm = newBodyForm;
            bodyRenderer.sprite = renderersByBodyForm[newBodyForm].sprite;
        }
    }

    /// <summary>
    /// Unity stores enum fields by their underlying value, so reordering these members changes
    /// which form saved Inspector values select.
    /// </summary>
    [System.Serializable]
    public enum BodyForm
    {
        TheAncientEagleDruidTharandumHumanoidForm, 
        TheAncientEagleDruidTharandumEagleForm
    }

    [System.Serializable]
    public struct SpriteRenderersByBodyForm
    {
        public ShapeShiftingBodyRenderer.BodyForm bodyForm;
        public GameObject fx;
        public Sprite sprite;
    }

    public override void FillFromJson(BaseBodyRenderer.JsonBodyRender json)
    {
        base.FillFromJson(json);
        if (json is JsonShapeShiftingBodyRenderer)
        {
            // Other JSON types carry no form, so they fall back to the humanoid form.
            newBodyForm = (json as JsonShapeShiftingBodyRenderer).currentBodyForm;
        }
        else
        {
            newBodyForm = ShapeShiftingBodyRenderer.BodyForm.TheAncientEagleDruidTharandumHumanoidForm;
        }
        // Before Awake, Awake copies currentBodyForm into newBodyForm; afterwards Update applies the change.
        if (renderersByBodyForm == null)
        {
            currentBodyForm = newBodyForm;
        }

        
    }

    public override BaseBodyRenderer.JsonBodyRender GetJson()
    {
        BaseBodyRenderer.JsonBodyRender ser = new JsonShapeShiftingBodyRenderer(this);
        return ser;
    }

    public class JsonShapeShiftingBodyRenderer : JsonBodyRender
    {
        public ShapeShiftingBodyRenderer.BodyForm currentBodyForm;

        /// <summary>
        /// A null source leaves the default value, which is the first enum member, the humanoid
        /// form.
        /// </summary>
        public JsonShapeShiftingBodyRenderer(ShapeShiftingBodyRenderer ssbr) : base(ssbr)
        {
            if (ssbr != null)
            {
                currentBodyForm = ssbr.currentBodyForm;
            }
        }
    }

}
