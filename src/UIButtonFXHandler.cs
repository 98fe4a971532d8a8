/*
 * Gives buttons hover and click feedback through sounds on shared audio sources, a shadow or
 * outline toggled on hover, and an optional icon fade. Start fills any unassigned reference from
 * components on the same object, from Resources and from the GameManager's audio manager, so the
 * pointer handlers depend on Start having run. Clicks play on buttonsAudioSource while hover
 * sounds play on buttonsHoverAudioSource, and the enter handler inspects the click source so that
 * a hover does not cut off a click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Used in all buttons to control their sound effects and outline.
/// </summary>
public class UIButtonFXHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public AudioSource buttonsAudioSource;
    public AudioSource buttonsHoverAudioSource;

    /// <summary>
    /// Each member names a suffix for the sound resource paths. Adding one requires matching Click
    /// and Hover clips under Audio/UI/Buttons.
    /// </summary>
    public enum SoundId
    {
        Default
    }

    /// Asign sound clips as resources and load them on runtime
    private AudioClip hoverSound;
    private AudioClip clickSound;
    private readonly string CLICK_SOUND_PATH = "Audio/UI/Buttons/Click";
    private readonly string HOVER_SOUND_PATH = "Audio/UI/Buttons/Hover";

    // Outline when mouse hovers
    public UnityEngine.UI.Outline outline;
    public Shadow shadow;

    // Lighten button image on hover if enabled
    public bool lightenButtonOnHover = false;
    public Image btnIcon;
    public float hoverAlphaColor = 0.6f;


    public SoundId soundId;

    // Use this for initialization
    void Start()
    {
        if (outline == null)
        {
            outline = GetComponent<UnityEngine.UI.Outline>();
        }
        if (shadow == null)
        {
            shadow = GetComponent<Shadow>();
        }

        if (clickSound == null)
        {
            // The enum name is appended to the path, so SoundId.Default loads
            // Audio/UI/Buttons/ClickDefault, and Hover resolves the same way.
            clickSound = Resources.Load<AudioClip>(CLICK_SOUND_PATH + soundId);
        }

        if (hoverSound == null)
        {
            hoverSound = Resources.Load<AudioClip>(HOVER_SOUND_PATH + soundId);
        }

        // The shared sources are only used as a fallback when a GameManager exists. Without one
        // they stay null, and clicks and hovers produce nothing.
        if (buttonsAudioSource == null && GameManager.instance != null)
        {
            buttonsAudioSource = GameManager.instance.audioManager.uiDefaultAudioSource;
        }
        if (buttonsHoverAudioSource == null && GameManager.instance != null)
        {
            buttonsHoverAudioSource = GameManager.instance.audioManager.uiDefaultButtonsHoverAudioSource;
        }

        // When no icon is assigned, the button's own Image is the one faded on hover.
        if (lightenButtonOnHover && btnIcon == null)
        {
            btnIcon = gameObject.GetComponent<Image>();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A source whose GameObject is switched off is skipped. Stop followed by Play restarts the
        // clip from the beginning on rapid clicks.
        if (buttonsAudioSource != null && clickSound != null && buttonsAudioSource.gameObject.activeSelf)
        {
            buttonsAudioSource.Stop();
            buttonsAudioSource.clip = clickSound;
            buttonsAudioSource.Play();
        }
        else
        {
            // The warning fires only when a usable source exists but no clip loaded.
            if (buttonsAudioSource != null && buttonsAudioSource.gameObject.activeSelf)
            {
                Debug.LogWarning("No click sound asigned!");
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit stops buttonsAudioSource, the source that click sounds play through.
        if (hoverSound != null && buttonsAudioSource != null)
        {
            buttonsAudioSource.Stop();
        }
        else
        {
            Debug.LogWarning("No hover sound asigned!");
        }

        if (lightenButtonOnHover && btnIcon != null)
        {
            // Restores full opacity, undoing the hoverAlphaColor applied on enter.
            btnIcon.color = new Color(btnIcon.color.r, btnIcon.color.g, btnIcon.color.b, 1f);
        }

        // The shadow takes precedence, so only one of shadow and outline is ever toggled. Enter
        // follows the same order.
        if (shadow != null)
        {
            shadow.enabled = false;
        }
        else
        {
            if (outline != null)
            {
                outline.enabled = false;
            }
            else
            {
                Debug.LogWarning("No outline or shadow elements asigned!");
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // With no click source, enter does nothing at all, visual feedback included.
        if (buttonsAudioSource != null)
        {
            // Don't play hover sound when click sound is already playing
            if (!buttonsAudioSource.isPlaying || buttonsAudioSource.clip != clickSound)
            {
                if (hoverSound != null)
                {
                    buttonsHoverAudioSource.Stop();
                    buttonsHoverAudioSource.clip = hoverSound;
                    buttonsHoverAudioSource.Play();
                }
                else
                {
                    Debug.LogWarning("No hover sound asigned!");
                }

                // When the click clip is still playing, this whole block is skipped, so the icon
                // fade and the outline are skipped too.
                if (lightenButtonOnHover && btnIcon != null)
                {
                    btnIcon.color = new Color(btnIcon.color.r, btnIcon.color.g, btnIcon.color.b, hoverAlphaColor);
                }

                if (shadow != null)
                {
                    shadow.enabled = true;
                }
                else
                {
                    if (outline != null)
                    {
                        outline.enabled = true;
                    }
                    else
                    {
                        Debug.LogWarning("No outline or shadow elements asigned!");
                    }
                }
            }
        }
    }
}
