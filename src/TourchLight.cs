/*
 * Makes a light flicker while its owning tile is visible: on each frame the light, with
 * probability changeChance, moves its intensity by plus or minus changeStep, clamped to the min
 * and max range. If ignoreIfTileIsVisible is set, the light flickers regardless of visibility.
 */
using UnityEngine;

public class TourchLight : MonoBehaviour {

    public Light lightSource;
    [Range(0f,8f)]
    public float minIntensity;
    [Range(0f, 8f)]
    public float maxIntensity;
    [Range(0f, 2f)]
    public float changeStep;
    [Range(0f, 1f)]
    public float changeChance;

    public bool ignoreIfTileIsVisible;

    private float[] changesPosible;

    private Tile owner;

	// Use this for initialization
	void Start () {
        // Holds the two possible steps, -changeStep and +changeStep, from which Update picks one
        // at random.
        changesPosible = new float[2];
        changesPosible[0] = -changeStep;
        changesPosible[1] = changeStep;
        if (!ignoreIfTileIsVisible)
        {
            // The owning Tile is expected three levels up the hierarchy.
            owner = transform.parent.parent.parent.GetComponent<Tile>();
        }
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so the parent check covers the first enable, when the
        // object has no parent yet.
        if(!ignoreIfTileIsVisible && transform.parent != null)
            owner = transform.parent.parent.parent.GetComponent<Tile>();
    }

    // Update is called once per frame
    void Update () {
        if (ignoreIfTileIsVisible || (owner != null && owner.IsVisible()))
        {
            lightSource.enabled = true;
            if (Random.value < changeChance)
            {
                // With a step of 0.5, an intensity of 7.8 and a maximum of 8, a step up clamps the
                // intensity to 8.
                lightSource.intensity = Mathf.Clamp(
                    lightSource.intensity + changesPosible[Random.Range(0, changesPosible.Length)], minIntensity,
                    maxIntensity);
            }
        }
        else
        {
            lightSource.enabled = false;
        }
    }
}
