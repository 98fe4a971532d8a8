/*
 * Ramps a light's intensity linearly from zero up to maxIntensity over firstDuration seconds, then
 * down over secondDuration seconds, timed by accumulated frame time.
 */
using UnityEngine;

public class RadiatingLight : MonoBehaviour {

    public Light lightSource;
    public float maxIntensity;
    public float firstDuration;
    public float secondDuration;

    private float elapsedTime;


    // Use this for initialization
    void Start () {
        elapsedTime = 0;   
	}
	
	// Update is called once per frame
	void Update () {
        elapsedTime += Time.deltaTime;

        if (elapsedTime < firstDuration)
        {
            lightSource.intensity = maxIntensity * (elapsedTime / firstDuration);
        } else
        {
            // Reaches zero when elapsedTime equals firstDuration plus secondDuration.
            lightSource.intensity = maxIntensity * (1 - ((elapsedTime - firstDuration) / secondDuration));
        }
    }
}
