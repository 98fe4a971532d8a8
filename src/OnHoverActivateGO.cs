/*
 * Shows the GameObject `go` while the pointer is over this UI element and hides it again once the
 * pointer leaves. If `timeToActivate` is above zero, showing waits that many seconds through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class OnHoverActivateGO : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public GameObject go;

    public float timeToActivate;

    /// <summary>
    /// Set on pointer exit and cleared on pointer enter. While it is true, Update hides `go` every
    /// frame, so a delayed activation that fires after the pointer has left is undone on the next
    /// frame.
    /// </summary>
    private bool deactivate;
    // Use this for initialization
    void Start()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        deactivate = false;
        if (timeToActivate <= 0f)
        {
            go.SetActive(true);
        }
        else
        {
            StartCoroutine(ShowPopupIn(timeToActivate));
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        deactivate = true;

    }

    // Update is called once per frame
    void Update()
    {
        if (deactivate)
        {
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }
    }

    IEnumerator ShowPopupIn(float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(true);
    }
}
