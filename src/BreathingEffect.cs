/*
 * Makes a set of objects pulse in scale between minScale and maxScale along a sine wave, and moves
 * their local y up and down with it so they look like they are breathing. Rest scales and
 * positions are captured at start and whenever breathing starts, and StopBreathing writes them
 * back.
 */
using UnityEngine;

public class BreathingEffect : MonoBehaviour {
    public Vector3 minScale;
    public Vector3 maxScale;

    public bool adjustToOriginalScales = false;

    /// <summary>
    /// maxScale minus minScale, computed once in Start, so later edits to either field are ignored.
    /// </summary>
    Vector3 currentMinMaxDiff;

    public float scaleChangeSpeed;

    public float adjustment = 1f;

    public GameObject[] gameObjectsAffected;

    Vector3[] gameObjectsBaseScales = null;
    Vector3[] gameObjectsBasePositions = null;

    public bool breathing = false;

    /// <summary>
    /// A phase between 0 and 2π, drawn once per component, so all of its objects pulse together.
    /// </summary>
    float randomBreathingSync;

    void Start () {
        currentMinMaxDiff = maxScale - minScale;

        if(gameObjectsAffected != null) {
            gameObjectsBaseScales = new Vector3[gameObjectsAffected.Length];
            gameObjectsBasePositions = new Vector3[gameObjectsAffected.Length];
            SetUpBaseScalesAndPositions();
        }

        randomBreathingSync = Random.Range(0, Mathf.PI*2);
	}

    void SetUpBaseScalesAndPositions() {
        for(int i = 0; i < gameObjectsAffected.Length; i++) {
            gameObjectsBaseScales[i] = gameObjectsAffected[i].transform.localScale;
            gameObjectsBasePositions[i] = gameObjectsAffected[i].transform.localPosition;
        }
    }

    void ResetBaseScalesAndPositions() {
        for(int i = 0; i < gameObjectsAffected.Length; i++) {
            gameObjectsAffected[i].transform.localScale = gameObjectsBaseScales[i];
            gameObjectsAffected[i].transform.localPosition = gameObjectsBasePositions[i];
        }
    }

    void Update () {
        if(!breathing || gameObjectsAffected == null)
            return;

        for(int i = 0; i < gameObjectsAffected.Length; i++) {
            // Grows from zero to the full difference as the sine goes from -1 to 1; for example,
            // min (1,1,1) and max (1,1.2,1) make newScale.y run from 1 to 1.2.
            Vector3 xd = currentMinMaxDiff / 2 * (1 + Mathf.Sin(scaleChangeSpeed * Time.time + randomBreathingSync));
            Vector3 newScale = minScale + xd;

            // Uses newScale as a factor on each captured scale, so a base y of 2 becomes 2.4 at
            // the peak.
            if(adjustToOriginalScales) {
                gameObjectsAffected[i].transform.localScale = new Vector3(newScale.x * gameObjectsBaseScales[i].x,
                                                                          newScale.y * gameObjectsBaseScales[i].y,
                                                                          newScale.z * gameObjectsBaseScales[i].z);
            }
            else {
                gameObjectsAffected[i].transform.localScale = newScale;
            }

            // Only y moves: it is the base y plus adjustment times a quarter of the y difference
            // times the sine, so a 0.2 difference swings it by ±0.05·adjustment, and x and z stay
            // where they are.
            gameObjectsAffected[i].transform.localPosition = new Vector3(gameObjectsAffected[i].transform.localPosition.x,
                                                                         gameObjectsBasePositions[i].y + adjustment * ((currentMinMaxDiff / 2 *
                                                                         (Mathf.Sin(scaleChangeSpeed * Time.time + randomBreathingSync))) / 2).y, 
                                                                         gameObjectsAffected[i].transform.localPosition.z);
        }
	}

    public void StopBreathing() {
        breathing = false;
        if(gameObjectsAffected != null) {
            // If Start has not run yet, the current transforms are captured first, so the reset
            // leaves them unchanged.
            if(gameObjectsBaseScales == null) {
                gameObjectsBaseScales = new Vector3[gameObjectsAffected.Length];
                gameObjectsBasePositions = new Vector3[gameObjectsAffected.Length];
                SetUpBaseScalesAndPositions();
            }
            ResetBaseScalesAndPositions();
        }
    }

    public void StartBreathing() {
        breathing = true;
        if(gameObjectsAffected != null) {
            if(gameObjectsBaseScales == null) {
                gameObjectsBaseScales = new Vector3[gameObjectsAffected.Length];
                gameObjectsBasePositions = new Vector3[gameObjectsAffected.Length];
            }
            // The current pose is captured again on every call and becomes the rest pose for this
            // breathing cycle.
            SetUpBaseScalesAndPositions();
        }
    }

}
