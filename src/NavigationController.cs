/*
 * Moves the object it is attached to. While the right mouse button is held, mouse motion pans it
 * in local space. When panFX is set, it also glides through panFXPoints in order, moving at most
 * moveStep per frame, and it clears the flag after the last point is reached.
 */
using UnityEngine;


public class NavigationController : MonoBehaviour
{
    public float horizontalSpeed = 40.0f;
    public float verticalSpeed = 40.0f;

    public bool panFX;
    public Vector3[] panFXPoints;
    public float moveStep;
    private int panStage;


    private void Awake()
    {
        ResetPanFX();
    }
    void Update()
    {
        
            if (Input.GetMouseButton(1))
            {
                // Mouse X drives local x and Mouse Y drives local y. Each is scaled by its speed
                // field.
                float h = horizontalSpeed * Input.GetAxis("Mouse Y");
                float v = verticalSpeed * Input.GetAxis("Mouse X");
                transform.Translate(v, h, 0);
            
        }
        
        if (panFX)
        {
            if(panStage < panFXPoints.Length)
            {
                if ((transform.position - panFXPoints[panStage]).magnitude < 0.01f)
                {
                    panStage += 1;
                }
            }
            
            if (panStage < panFXPoints.Length)
            {
                // MoveTowards never overshoots the target point. The 0.01 distance check therefore
                // ends each stage.
                transform.position = Vector3.MoveTowards(transform.position, panFXPoints[panStage], moveStep);
            }
            else
            {
                ResetPanFX();
            }
        }
        

        
    }

    private void ResetPanFX()
    {
        panFX = false;
        panStage = 0;
    }
}
