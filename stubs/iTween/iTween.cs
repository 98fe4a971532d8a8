// Stand-in for the iTween asset: MoveTo moves a GameObject along its path, at an even speed, over the given time in the frame loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3[] path;
    private float time;
    private float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("path", new Vector3[] { position }, "time", time));
    }

    /// <summary>
    /// Reads "path" (Vector3[]) and "time" (seconds for the whole path). A new move replaces the
    /// one the object is making.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
            tween = target.AddComponent<iTween>();
        Vector3[] points = (Vector3[])args["path"];
        tween.path = new Vector3[points.Length + 1];
        tween.path[0] = target.transform.position;
        points.CopyTo(tween.path, 1);
        tween.time = Convert.ToSingle(args["time"]);
        tween.elapsed = 0f;
    }

    private void Update()
    {
        if (path == null)
            return;
        elapsed += Time.deltaTime;
        float done = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
        transform.position = PointAt(done);
        if (done >= 1f)
            path = null;
    }

    private Vector3 PointAt(float fraction)
    {
        float length = 0f;
        for (int i = 1; i < path.Length; i++)
            length += Vector3.Distance(path[i - 1], path[i]);
        float left = fraction * length;
        for (int i = 1; i < path.Length; i++)
        {
            float segment = Vector3.Distance(path[i - 1], path[i]);
            if (segment > 0f && left <= segment)
                return path[i - 1] + (path[i] - path[i - 1]) * (left / segment);
            left -= segment;
        }
        return path[path.Length - 1];
    }
}
