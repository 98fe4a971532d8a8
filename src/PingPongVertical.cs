/*
 * Bobs the object's local y between 0 and pingPongLenght in timed steps. It starts on the first
 * Update, and because OnDisable clears the flag, it starts again after being disabled and
 * re-enabled.
 */
using UnityEngine;
using System.Collections;

public class PingPongVertical : MonoBehaviour
{

    public float pingPongLenght;
    public float pingPongDuration;

    private float totalLenght;
    private bool started;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!started)
        {
            StartCoroutine(PingPongCoroutine());
            started = true;
            totalLenght = 0;
        }
    }

    IEnumerator PingPongCoroutine()
    {
        while (true)
        {
            // Each step adds a tenth of the length every tenth of the duration, so one rise takes
            // pingPongDuration seconds. For example, length 1 and duration 2 climb 0.1 every 0.2 s
            // and peak at 2 s.
            totalLenght += (pingPongLenght * 0.1f);
            transform.localPosition = new Vector3(transform.localPosition.x, Mathf.PingPong(totalLenght, pingPongLenght), transform.localPosition.z);
            yield return new WaitForSeconds(pingPongDuration * 0.1f);
        }
    }

    void OnDisable()
    {
        started = false;
    }
}
