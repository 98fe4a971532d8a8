/*
 * Turns the object each frame by rotationSpeed degrees per second, in edit mode too, optionally
 * counter-rotating the main camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotatingExtended : MonoBehaviour {

    public bool rotateCamera;
    public Vector3 rotationSpeed = Vector3.zero;
    public Space relativeTo = Space.Self;

	// Update is called once per frame
	void Update () {
        var rotationAmount = rotationSpeed * Time.deltaTime;
        transform.Rotate(rotationAmount, relativeTo);
        if ( rotateCamera )
        {
            Camera.main.transform.Rotate(-rotationSpeed * Time.deltaTime, relativeTo);
        }
    }

    public void ForcedRotation(float time)
    {
        // Jumps ahead by time seconds of rotation, without moving the camera.
        transform.Rotate(rotationSpeed * time, relativeTo);
    }
}
