using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Used to make an outline blink on a game object.
/// </summary>
public class UIFlashingOutline : MonoBehaviour
{
    // ? = leave selectable true, if false = wont be able to select the button
    // ? Create an empty game object as a child and check 'ignore layout'
    // ? Add the Outline component

    private bool flashing = false;
    private float timeEalpsed = 0;
    UnityEngine.UI.Outline outline;
    public float flashFrequency;

    /// <summary>
    /// Requires an Outline on this same object; without one, Update and the public methods do
    /// nothing to it.
    /// </summary>
    void Awake()
    {
        outline = gameObject.GetComponent<UnityEngine.UI.Outline>();

        if (outline == null)
        {
            Debug.LogError("outline not found in game object<" + name + ">, please report!");
        }
    }

    // Use this for initialization
    void Start()
    {
        // Covers FlashOutline being called before Start ran.
        if (flashing)
        {
            outline.enabled = true;
        }
    }

    void Update()
    {
        if (outline != null && flashing)
        {
            timeEalpsed += Time.deltaTime;
            // flashFrequency is the seconds between toggles; 0.5 gives one full on/off blink per
            // second.
            if (timeEalpsed > flashFrequency)
            {
                timeEalpsed = 0;
                // IsActive is false when the component is disabled or the object is inactive.
                if (outline.IsActive())
                {
                    outline.enabled = false;
                }
                else
                {
                    outline.enabled = true;
                }
            }
        }
    }

    public void FlashOutline()
    {
        // Restarting the timer gives the first toggle a full interval after the outline is shown.
        timeEalpsed = 0;
        flashing = true;
        if (outline != null)
        {
            outline.enabled = true;
        }
    }

    public void StopFlashingOutline()
    {
        flashing = false;
        if (outline != null)
        {
            outline.enabled = false;
        }
    }
}
