/*
 * Reveals the assigned button's GameObject on pointer enter, but only while that button is
 * interactable. It hides the button again on exit regardless of state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnHoverButtonActivateGO : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Button button;

    // Use this for initialization
    void Start()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (button.interactable)
        {
            button.gameObject.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        button.gameObject.SetActive(false);
    }
}
