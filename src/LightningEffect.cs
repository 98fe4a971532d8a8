using UnityEngine;

/// <summary>
/// A jagged bolt drawn with a line from the source object to the target object; played and
/// destroyed like any other special effect.
/// </summary>
public class LightningEffect : BaseSpecialEffect {
    public LineRenderer line;
    public int segments = 8;
    public float jitter = 0.2f;

    /// <summary>
    /// Both ends sit on the objects' positions; the points between get a random sideways offset of
    /// up to jitter.
    /// </summary>
    public void SetUp(GameObject source, GameObject target) {
        Vector3 from = source.transform.position;
        Vector3 to = target.transform.position;
        line.positionCount = segments + 1;
        for (int i = 0; i <= segments; i++) {
            Vector3 point = from + (to - from) * ((float)i / segments);
            if (i > 0 && i < segments) {
                point += (Vector3)(Random.insideUnitCircle * jitter);
            }
            line.SetPosition(i, point);
        }
    }
}
