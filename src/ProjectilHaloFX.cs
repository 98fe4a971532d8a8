/*
 * Flies a projectile object toward a marker spawned on the target, either straight or along a
 * randomized iTween path. On arrival it hides the projectile, fades the sound, spawns the optional
 * on-hit effects and destroys both objects after delays. SetUp must run first because it creates
 * the marker, and Update moves nothing while the marker is missing. If the marker vanishes
 * mid-flight, the same end steps run at the projectile's position unless doNotDestroyOnTargetDeath
 * is set.
 */
using UnityEngine;

public class ProjectilHaloFX : BaseSpecialEffect
{
    public AudioClip startingAudio;

    /// <summary>
    /// Lifetime in seconds of the target marker. A projectile still flying when the marker is
    /// destroyed ends in the target-lost branch.
    /// </summary>
    public float targetDestroyTime = 5;
    public GameObject fxTargetGOPrefab;
    public GameObject proyectile;
    public float speed;

    public bool randomizeTrajectory;
    private Vector3 whereToRandomizeStep;
    public float[] deviationDistances;
    private Vector3[] deviationPoints;
    public float projectilRandomForce;
    public Vector3 finalPositionDelta;
    /// <summary>
    /// The marker instance made in SetUp, parented to the target so it follows it.
    /// </summary>
    private GameObject whereTo;

    public int speedToDistanceMultiplier;

    public bool randomizeSpeed;
    public float minSpeed;
    public float maxSpeed;

    public bool destroyOnHitInmediate;

    public bool giggle;
    public float giggleSpeed;
    private int currentDeviationPlotting;
    private float initialDistance;

    public bool doNotDestroyOnTargetDeath;

    /// <summary>
    /// Set in the inspector, while onHitDoFX comes from SetUp. Both are spawned on a hit.
    /// </summary>
    public BaseSpecialEffect.Id onHitSpecialFX = BaseSpecialEffect.Id.NONE;
    protected BaseSpecialEffect.Id onHitDoFX = BaseSpecialEffect.Id.NONE;

    /// <summary>
    /// The path's last point, which is the target's position when SetUp ran.
    /// </summary>
    private Vector3 lastTrajectoryObjective;
    private bool addedToTrajectory;

    // Use this for initialization
    void Start()
    {
        if (startingAudio != null)
        {
            Tile tileHitted = Tile.GetFromWorldPoint(proyectile.transform.position);
            GameManager.instance.audioManager.PlaySFXAt(startingAudio, tileHitted);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (whereTo != null && proyectile != null)
        {
            Tile proyectileTile = Tile.GetFromWorldPoint(proyectile.transform.position);
            // The projectile is hidden over tiles that are missing or not visible.
            if (proyectileTile == null || !proyectileTile.IsVisible())
            {
                //Efecto ojo
                Hide();
            }
            else
            {
                Show();
            }

            Vector2 trueEndPos = (Vector2)(whereTo.transform.position + finalPositionDelta);

            if (randomizeTrajectory)
            {
                // When the path reaches its old end, one extra move toward the target's current
                // position is added, because the target may have moved meanwhile.
                if (!addedToTrajectory && proyectile != null && Vector3.Distance(lastTrajectoryObjective, proyectile.transform.position) < .2f)
                {
                    iTween.MoveTo(proyectile.gameObject, whereTo.transform.position, 1 / speed);
                    addedToTrajectory = true;
                }
                // Adding (.5,.5) to both points leaves the distance unchanged. This branch
                // measures to the target itself, without finalPositionDelta.
                float proyectileDistance = Vector2.Distance(new Vector2(proyectile.transform.position.x, proyectile.transform.position.y) + new Vector2(.5f, .5f), 
                    (Vector2)whereTo.transform.position + new Vector2(.5f, .5f));
                if (proyectileDistance < 0.2f)
                {
                    Hide();
                    ReduceVolumeOverTime(1.2f);
                    Destroy(proyectile.gameObject, destroyOnHitInmediate ? 0.2f : 1.5f);
                    Destroy(gameObject, destroyOnHitInmediate ? 0.2f : 2f);
                    // The jitter is cleared in the same step that nulls the projectile, so the
                    // giggle block below never translates a null.
                    giggle = false;
                    //evitar que se mueva el objetivo
                    proyectile = null;

                    if (destroyOnHitInmediate && soundSource != null)
                    {
                        soundSource.Stop();
                    }

                    if (onHitSpecialFX != BaseSpecialEffect.Id.NONE)
                    {
                        GameManager.instance.fxManager.CreateFXAt(onHitSpecialFX, whereTo.transform.position);
                    }

                    if (onHitDoFX != BaseSpecialEffect.Id.NONE)
                    {
                        GameManager.instance.fxManager.CreateFXAt(onHitDoFX, whereTo.transform.position);
                    }
                }
            }
            else
            {
                Vector3 finalPosition = whereTo.transform.position + finalPositionDelta;
                // The projectile moves at speed units per second toward the marker plus
                // finalPositionDelta.
                proyectile.transform.position = Vector2.MoveTowards(proyectile.transform.position, finalPosition, speed * Time.deltaTime);

                Vector3 diff = finalPosition - proyectile.transform.position;
                float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                // The -45 accounts for the sprite's resting angle. A Slerp with t 1 snaps straight
                // to that rotation.
                Quaternion endAngle = Quaternion.AngleAxis(angle - 45, Vector3.forward);
                proyectile.transform.rotation = Quaternion.Slerp(proyectile.transform.rotation, endAngle, 1);

                float distanceResult = Vector2.Distance(
                    new Vector2(proyectile.transform.position.x, proyectile.transform.position.y) + new Vector2(.5f, .5f),
                    trueEndPos + new Vector2(.5f, .5f));

                // After the projectile is nulled, later Updates skip both branches, since each
                // requires it.
                if (distanceResult < 0.2f)
                {
                    Hide();
                    ReduceVolumeOverTime(1.2f);
                    Destroy(proyectile.gameObject, 0.75f);
                    Destroy(gameObject, 2f);

                    if (destroyOnHitInmediate && soundSource != null)
                    {
                        soundSource.Stop();
                    }

                    giggle = false;
                    //Hack para evitar que se mueva el objetivo
                    proyectile = null;

                    if (onHitSpecialFX != BaseSpecialEffect.Id.NONE)
                    {
                        GameManager.instance.fxManager.CreateFXAt(onHitSpecialFX, finalPosition);
                    }

                    if (onHitDoFX != BaseSpecialEffect.Id.NONE)
                    {
                        GameManager.instance.fxManager.CreateFXAt(onHitDoFX, finalPosition);
                    }
                }
            }

            if (giggle)
            {
                Vector2 giggle = Random.insideUnitCircle * giggleSpeed;
                proyectile.transform.Translate(giggle * Time.deltaTime);
            }
        }
        else if (whereTo == null && proyectile != null && !doNotDestroyOnTargetDeath)
        {
            // Reached once the marker is gone, whether its lifetime ran out or it was destroyed
            // along with the target.
            if (onHitSpecialFX != BaseSpecialEffect.Id.NONE)
            {
                GameManager.instance.fxManager.CreateFXAt(onHitSpecialFX, proyectile.transform.position);
            }

            if (onHitDoFX != BaseSpecialEffect.Id.NONE)
            {
                GameManager.instance.fxManager.CreateFXAt(onHitDoFX, proyectile.transform.position);
            }

            Hide();
            ReduceVolumeOverTime(1.2f);
            Destroy(proyectile.gameObject, destroyOnHitInmediate ? 0.3f : 1.5f);
            Destroy(gameObject, destroyOnHitInmediate ? 0.8f : 2f);

            if (destroyOnHitInmediate && soundSource != null)
            {
                soundSource.Stop();
            }
        }
    }

    public void SetUp(Tile fromTile, GameObject whereTo)
    {
        SetUp(fromTile, whereTo, BaseSpecialEffect.Id.NONE);
    }

    public void SetUp(Tile fromTile, GameObject whereTo, BaseSpecialEffect.Id onHitDoFX)
    {
        this.onHitDoFX = onHitDoFX;

        if (fxTargetGOPrefab != null)
        {
            // The marker is parented to the target so it moves with it and is destroyed with it.
            this.whereTo = Instantiate(fxTargetGOPrefab, whereTo.transform.position, Quaternion.identity);
            //Encola la destrucción del fx
            this.whereTo.transform.SetParent(whereTo.transform);
            Destroy(this.whereTo, targetDestroyTime);
        } else
        {
            // A missing marker prefab stops setup here with ArgumentNullException.
            throw new System.ArgumentNullException("Deprecated. fxTargetGOPrefab must be defined!");
        }

        if (randomizeSpeed)
        {
            // Random.Range on floats can return any value from minSpeed up to maxSpeed, both
            // included.
            speed = Random.Range(minSpeed, maxSpeed);
        }

        if (randomizeTrajectory)
        {
            // Each deviation distance is a fraction of the start-to-target vector plus a random
            // offset of up to projectilRandomForce on x and y. For example, distance 0.5 from
            // (0,0) to (4,0) with force 1 gives a point near (2±1, ±1), and the final slot is the
            // target itself.
            deviationPoints = new Vector3[deviationDistances.Length + 1];
            for(int i = 0; i < deviationDistances.Length; i++)
            {
                Vector3 projectilForce = new Vector3(Random.Range(-projectilRandomForce, projectilRandomForce), Random.Range(-projectilRandomForce, projectilRandomForce), 0);
                whereToRandomizeStep = proyectile.transform.position +
                    ((whereTo.transform.position - proyectile.transform.position) * deviationDistances[i]) + projectilForce;
                deviationPoints[i] = whereToRandomizeStep;
            }
            deviationPoints[deviationPoints.Length - 1] = whereTo.transform.position;
            // The whole path takes 1/speed seconds, whatever its length.
            iTween.MoveTo(proyectile.gameObject, iTween.Hash("path", deviationPoints, "time", 1f / speed));
            lastTrajectoryObjective = deviationPoints[deviationPoints.Length - 1];
        }
    }

}
