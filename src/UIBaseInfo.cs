/*
 * Panel base whose Open and Close only toggle the GameObject's active state.
 */
using UnityEngine;

public class UIBaseInfo : MonoBehaviour {

    public virtual void Close() {
        gameObject.SetActive(false);
    }

    public virtual void Open() {
        gameObject.SetActive(true);
    }
}
