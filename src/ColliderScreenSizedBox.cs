/*
 * Each frame sizes a 2D box collider to set fractions of the main orthographic camera's visible
 * area, and reports the view's world-space center.
 */
using UnityEngine;

public class ColliderScreenSizedBox : MonoBehaviour {

  public BoxCollider2D boxCollider2D;
  public float percOfSizeHeight;
  public float percOfSizeWidth;

  // Use this for initialization
  void Start() {

  }

  // Update is called once per frame
  void Update() {
    float boxHeight = Camera.main.orthographicSize * 2 * percOfSizeHeight;
    // Visible width is visible height times the screen aspect ratio; the float cast avoids integer
    // division.
    float boxWidth = Camera.main.orthographicSize * 2 * ((float)Screen.width / Screen.height) * percOfSizeWidth;
    boxCollider2D.size = new Vector2(boxWidth, boxHeight);
  }

  public Vector2 GetCenterScreenPointInWorldView() {
    Vector3 worldCameraPoint = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .5f, 0));
    return new Vector2(worldCameraPoint.x, worldCameraPoint.y);
  }

}
