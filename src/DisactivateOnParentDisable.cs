/*
 * Deactivates its own GameObject whenever disabled, so reactivating the parent leaves it hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisactivateOnParentDisable : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {

    }

    private void OnDisable()
    {
        gameObject.SetActive(false);
    }
}
