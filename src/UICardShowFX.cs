/*
 * Card flip effect: Reset turns the element to resetAngles about Y, and after DoFX or DoFXAndHide
 * each Update eases the rotation linearly back to zero over fxTime, optionally deactivating the
 * object at the end.
 */
using UnityEngine;

public class UICardShowFX : MonoBehaviour {
    public float fxTime;
    public float resetAngles;
    public AudioSource audioSource;

    bool doFX;
    bool deactivate;
    float elapsedTime;

    void Update() {
        if (doFX) {
            // With resetAngles 90 and fxTime 0.5, after 0.25 seconds the Y angle is 45.
            if (elapsedTime < fxTime) {
                (transform as RectTransform).localRotation = Quaternion.Euler(new Vector3(0, resetAngles - (elapsedTime / fxTime)*resetAngles, 0));
            } else {
                doFX = false;
                (transform as RectTransform).localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                if (deactivate) {
                    gameObject.SetActive(false);
                }
            }
            elapsedTime += Time.deltaTime;

        }
    }

    public void Reset() {
        gameObject.SetActive(true);
        (transform as RectTransform).localRotation = Quaternion.Euler(new Vector3(0, resetAngles, 0));
        elapsedTime = 0;
        doFX = false;
        deactivate = false;
    }

    /// <summary>
    /// elapsedTime is cleared only by Reset, so Reset must come before a replay.
    /// </summary>
    public void DoFX() {
        doFX = true;
        if (audioSource != null) {
            audioSource.Play();
        }
    }

    public void DoFXAndHide() {
        doFX = true;
        deactivate = true;
    }
}
