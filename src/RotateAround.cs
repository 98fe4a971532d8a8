/*
 * Rotates the object about its local z axis by rotationSpeed degrees each frame, resetting
 * periodically.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotateAround : MonoBehaviour {

    public GameObject relativeTo;
    public float rotationSpeed = 1.0f;
    public float maxGradesRotated = 120;
    private float gradesRotated;

	void Update () {
        transform.Rotate(0, 0, rotationSpeed);

        gradesRotated += rotationSpeed;

        if (gradesRotated >= maxGradesRotated)
        {
            // Undoing the accumulated turn returns the object to its starting angle.
            transform.Rotate(0, 0, -gradesRotated);
            gradesRotated = 0;
        }
	}
}
