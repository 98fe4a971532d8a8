using UnityEngine;

[ExecuteInEditMode]
public class ScaleTowards : MonoBehaviour {

    public Vector3 startingScale;
    public Vector3 finalScale;
    public float scaleTimeInSeconds;

    public bool restart;

    private float elapsedTime;

	// Use this for initialization
	void Start () {
        elapsedTime = 0;
        transform.localScale = startingScale;
	}
	
	// Update is called once per frame
	void Update () {
        elapsedTime += Time.deltaTime;

        if (elapsedTime < scaleTimeInSeconds)
        {
            // Scales from startingScale toward finalScale; once time passes, finalScale is
            // applied exactly.
            transform.localScale = Vector3.Lerp(startingScale, finalScale, elapsedTime / scaleTimeInSeconds);
        }
        else
        {
            transform.localScale = finalScale;
        }

        // Setting restart in the inspector resets the timer and scale on the next frame, then
        // clears itself.
        if (restart)
        {
            elapsedTime = 0;
            restart = false;
            transform.localScale = startingScale;
        }
	}
}
