/*
 * Draws a two-point line beam from a start position to a marker parented to a target object, so
 * the beam's far end follows the target. SetUp spawns the start marker, end marker and line
 * object, and ShootBeam places them. Update then keeps the line's second point, the markers'
 * facing and the scrolling texture in step each frame. With a positive duration everything is
 * destroyed on a timer, and destroying this object also destroys the three spawned objects.
 */
using UnityEngine;

public class BeamFx : BaseSpecialEffect
{
    [Header("Beam Prefabs")]
    public GameObject beamLineRendererPrefab;
    public GameObject beamStartPrefab;
    public GameObject beamEndPrefab;

    private GameObject beamStartGO;
    private GameObject beamEndGO;
    private GameObject beamGO;
    private LineRenderer line;

    [Header("Adjustable Beam Variables")]
    public float textureScrollSpeed = 8f;
    /// <summary>
    /// World length covered by one repeat of the texture.
    /// </summary>
    public float textureLengthScale = 3f;
    public float duration = 1f;

    // Use this for initialization
    void Start () {
        
    }
	
    // Update is called once per frame
    void Update()
    {
        if (line != null && beamEndGO != null)
        {
            line.SetPosition(1, beamEndGO.transform.position);
            beamEndGO.transform.LookAt(beamStartGO.transform.position);

            if (beamStartGO != null)
            {
                beamStartGO.transform.LookAt(beamEndGO.transform.position);

                float distance = Vector3.Distance(beamStartGO.transform.position, beamEndGO.transform.position);
                // Tiling follows length: a 6-unit beam with textureLengthScale 3 repeats the
                // texture twice. Changing sharedMaterial affects every renderer that uses this
                // material.
                line.sharedMaterial.mainTextureScale = new Vector2(distance / this.textureLengthScale, 1f);

                // Subtracting each frame scrolls the texture along the beam at textureScrollSpeed.
                line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * this.textureScrollSpeed, 0f);
            }                       

        }        
    }

    

    public void SetUp(Vector3 beamStartPosition, GameObject beamEndPosition, bool flipX) {
        // The start prefab's local offset is mirrored on x when flipX is set.
        Vector3 startOffset = new Vector3((flipX) ? -this.beamStartPrefab.transform.localPosition.x : this.beamStartPrefab.transform.localPosition.x, 
            this.beamStartPrefab.transform.localPosition.y, this.beamStartPrefab.transform.localPosition.z); 
        this.beamStartGO = Instantiate(this.beamStartPrefab, startOffset, Quaternion.identity);
        this.beamEndGO = Instantiate(this.beamEndPrefab, new Vector3(0,0,0) + this.beamEndPrefab.transform.localPosition, Quaternion.identity);
        this.beamGO = Instantiate(this.beamLineRendererPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        line = this.beamGO.GetComponent<LineRenderer>();

        // beamStartPosition is shifted by the same offset, so the start marker and the line's
        // first point coincide.
        ShootBeam(beamStartPosition + startOffset, beamEndPosition, this.beamEndPrefab.transform.localPosition);

        if (duration > 0) { 
            Destroy(this.beamGO, duration);
            // Needs an AudioSource on this object; its playback is scheduled to stop when the beam
            // line disappears.
            this.GetComponent<AudioSource>().SetScheduledEndTime(AudioSettings.dspTime + duration);
            // The markers and this object outlive the line by 0.2 s. A duration of 0 or less
            // schedules no destruction.
            Destroy(this.beamStartGO, duration + 0.2f);
            Destroy(this.beamEndGO, duration + 0.2f);
            Destroy(this.gameObject, duration + 0.2f);
        } 
    }

    void ShootBeam(Vector3 start, GameObject end, Vector3 endOffset)
    {
        line.positionCount = 2;
        line.SetPosition(0, start);
        this.beamStartGO.transform.position = start;

        // Parenting the end marker to the target makes it move with the target, and Update reads
        // its position back into the line. It sits 0.2 above the target plus the end prefab's own
        // offset.
        this.beamEndGO.transform.SetParent(end.transform);
        this.beamEndGO.transform.localPosition = new Vector3(0, 0.2f, 0) + endOffset;
        line.SetPosition(1, this.beamEndGO.transform.position);

        this.beamStartGO.transform.LookAt(this.beamEndGO.transform.position);
        this.beamEndGO.transform.LookAt(this.beamStartGO.transform.position);        

        float distance = Vector3.Distance(start, this.beamEndGO.transform.position);
        line.sharedMaterial.mainTextureScale = new Vector2(distance / this.textureLengthScale, 1f);

        line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * this.textureScrollSpeed, 0f);
    }

    private void OnDestroy()
    {
        Destroy(this.beamEndGO);
        Destroy(this.beamStartGO);
        Destroy(this.beamGO);
    }
}
