/*
 * Switches its GameObject off time seconds after toggle is set, in edit mode too. Start sets
 * toggle, so a countdown begins on the first Update, and setting toggle again starts another one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode()]
public class DeactivateGameObjectAfterTime : MonoBehaviour
{
    public float time;
    public bool toggle;

    // Use this for initialization
    void Start()
    {
        toggle = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (toggle)
        {
            toggle = false;
            StartCoroutine(Deactivate());
        }
    }

    IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }
}
