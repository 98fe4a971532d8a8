/*
 * Pooled floating text that appears at a world position, moves, fades and returns itself to the
 * pool. SetUp resets every field for reuse. SetIsBattleText, SetupDirection, AddBlock and
 * AddPoison then adjust it, and Show starts it. SetIsBattleText must follow SetUp, which
 * overwrites the same fields. Update fades the text in, holds it still briefly, then moves it.
 * Battle text rises and sinks while its sideways drift decays, and other text accelerates upward.
 * The text fades after timeBeforeFade and is released through UIDynamicWorldTextGroup after a
 * fixed total time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicWorldText : MonoBehaviour
{
    /// <summary>
    /// Bounds of the random multiplier applied to the drift direction in SetupDirection.
    /// </summary>
    private static readonly float TRANSLATION_VECTOR_MULTIPLIER_MIN = 5.5f;
    private static readonly float TRANSLATION_VECTOR_MULTIPLIER_MAX = 7.5f;
    public Text text;
    public Image graphicRepresentation;
    public Text secondText;
    public CanvasGroup canvasGroup;
    public Vector3 baseScale;
    public Vector3 scaleIncrementPerOrthogonalSizeIncrease;

    float elapsedTime = 0;
    float regularTextAceleration = 0.08f;
    /// <summary>
    /// With speed 0.1 and acceleration -0.5, the battle text's vertical step 0.1t - 0.25t² is
    /// positive until 0.4 s of elapsed time and negative after, so the text rises and then sinks.
    /// </summary>
    readonly float vSpeed = 0.1f;
    readonly float vAcceleration = -0.5f;
    float textSpeed = 0;
    int baseTextSize = 0;
    bool showText = false;
    bool isBattleText = false;
    Vector3 traslationVector;
    Vector3 offsetPosition;

    const float APEAR_TIME = 0.1f;
    const float TIME_NOT_MOVING = 0.1f;

    float timeNotMoving = TIME_NOT_MOVING;
    float randomTimeToApear = 0;
    float appearTime = 0;
    float fadeTime = 0;
    float timeBeforeFade = 0;

    public Sprite blockSprite;
    public Sprite poisonSprite;

    void Awake()
    {
        elapsedTime = 0;
        textSpeed = 0;
        appearTime = 0.1f;
        timeNotMoving = TIME_NOT_MOVING;
        isBattleText = false;
        showText = false;
        canvasGroup.alpha = 0;
        traslationVector = new Vector3(0, 0, 0);
        offsetPosition = new Vector3(0, 0, 0);
        randomTimeToApear = 0;

        fadeTime = 1f;
        timeBeforeFade = 1f;
        // Captured from the inspector font size, so SetUp and ChangeSizeAdditive add to a fixed
        // base instead of piling up.
        baseTextSize = text.fontSize;
        graphicRepresentation.gameObject.SetActive(false);
    }

    void Update()
    {
        if (showText)
        {
            elapsedTime += Time.deltaTime;
            // Alpha rises by deltaTime/appearTime, so with the default 0.1 s it reaches full in
            // about 0.1 s.
            if (elapsedTime < appearTime + randomTimeToApear)
            {
                if (canvasGroup.alpha <= 1)
                {
                    canvasGroup.alpha += Time.deltaTime / appearTime;
                }
            }
            else
            {
                // The alpha is set to full once the appear window ends, so a frame overshoot
                // can't leave it flickering below full; once the fade has begun it is left alone.
                if (canvasGroup.alpha <= 1 && elapsedTime <= timeBeforeFade) //avoid bug flash text
                {
                    canvasGroup.alpha = 1;
                }
            }

            // Movement starts only after the still period, the appear time and the random delay.
            if (elapsedTime > timeNotMoving + appearTime + randomTimeToApear)
            {
                float textMoveAmount = 0;
                if (isBattleText)
                {
                    // This term uses total elapsed time, not the frame time, and is added as a
                    // per-frame offset on top of the drift.
                    textMoveAmount = (this.elapsedTime * vSpeed) + (0.5f * vAcceleration * this.elapsedTime * this.elapsedTime);
                    base.transform.position += (traslationVector * Time.deltaTime) + new Vector3(0, textMoveAmount, 0);

                    //Slow down the text after some movement
                    if (elapsedTime > timeNotMoving + appearTime + randomTimeToApear + TIME_NOT_MOVING)
                    {
                        // The drift keeps 0.3 of itself per thirtieth of a second at any frame
                        // rate (0.3 a frame at 30 fps), so it dies out within a few frames.
                        traslationVector *= Mathf.Pow(0.3f, Time.deltaTime * 30f); // Normalized slow down speed
                    }
                }
                else
                {
                    // Speed grows by regularTextAceleration per second. Each step is added into
                    // traslationVector, and the whole vector moves the text every frame, so the
                    // displacement accumulates.
                    textSpeed += this.regularTextAceleration * Time.deltaTime;
                    textMoveAmount = Time.deltaTime * textSpeed;

                    this.traslationVector = this.traslationVector + new Vector3(0, textMoveAmount, 0);
                    base.transform.position = base.transform.position + traslationVector;
                }

                // Fades at 1/fadeTime per second once timeBeforeFade has passed.
                if (canvasGroup.alpha >= Single.Epsilon && elapsedTime > timeBeforeFade)
                {
                    canvasGroup.alpha -= Time.deltaTime / fadeTime;
                }
            }
            // With speedMod 1, regular text is released at 2.2 s plus the random delay. Battle
            // text is released at 0.5 s plus the delay.
            if (elapsedTime > fadeTime + timeNotMoving + TIME_NOT_MOVING + randomTimeToApear)
            {
                UIDynamicWorldTextGroup.ReleaseDynamicWorldTextToPool(this);
            }
        }
    }

    public void SetUp(string text, Color newColor, int incTextSize, float speedMod)
    {
        graphicRepresentation.gameObject.SetActive(false);
        elapsedTime = 0;
        textSpeed = 0;
        showText = false;
        isBattleText = false;
        canvasGroup.alpha = 0;
        traslationVector = new Vector3(0, 0, 0);
        offsetPosition = new Vector3(0, (0), 0);
        randomTimeToApear = 0;

        timeNotMoving = TIME_NOT_MOVING;
        appearTime = APEAR_TIME;
        this.text.text = text;
        this.secondText.text = String.Empty;
        (this.secondText.transform as RectTransform).anchoredPosition = new Vector2(0, 0);

        this.text.color = newColor;
        // incTextSize is an offset from the captured base size.
        this.text.fontSize = this.baseTextSize + incTextSize;

        // speedMod scales the base acceleration and divides the base fade times, so a pooled
        // instance does not carry over the values of its earlier uses.
        this.regularTextAceleration = 0.08f * speedMod;
        fadeTime = 2f;
        fadeTime /= speedMod;
        timeBeforeFade = 1f / speedMod;

        // The scale grows with the graphics manager's orthogonal scale.
        this.transform.localScale = this.baseScale + (this.scaleIncrementPerOrthogonalSizeIncrease * GameManager.instance.graphicsManager.GetOrthogonalScale());
    }

    public void SetIsBattleText()
    {
        // Battle text starts moving at once, starts fading at 0.4 s over 0.4 s, and spawns 1.5
        // units below its base position.
        isBattleText = true;
        timeNotMoving = 0;
        appearTime = 0;
        fadeTime = 0.4f;
        timeBeforeFade = 0.4f;
        offsetPosition = new Vector3(0, (-1.5f), 0);
    }

    public void ChangeSizeAdditive(int sizeChange)
    {
        this.text.fontSize =  this.baseTextSize + sizeChange;
    }

    /// <summary>
    /// Without a source the drift points straight up. With a source, toEntity must be set too. The
    /// direction runs from source to target, and if its y is below 0.5 the magnitude is multiplied
    /// by 1.5.
    /// </summary>
    public void SetupDirection(Entity fromEntity, Entity toEntity)
    {
        Vector3 prelimTraslation;
        float upScaleMult = 1;
        if(fromEntity != null)
        {
            prelimTraslation = (toEntity.transform.position - fromEntity.transform.position).normalized;
            if (prelimTraslation.y < 0.5f)
            {
                upScaleMult = 1.5f;
            }
        }
        else
        {
            prelimTraslation = Vector3.up;
        }
        
        // The int overload of Random.Range is used, so the tilt is a whole number of degrees from
        // -20 to 19.
        prelimTraslation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-20, 20)) * prelimTraslation;
        traslationVector = prelimTraslation * UnityEngine.Random.Range(TRANSLATION_VECTOR_MULTIPLIER_MIN, TRANSLATION_VECTOR_MULTIPLIER_MAX) * upScaleMult;
    }

    public void AddBlock(string text, Color newColor)
    {
        this.graphicRepresentation.sprite = this.blockSprite;
        this.graphicRepresentation.gameObject.SetActive(true);
        this.secondText.text = text;
        this.secondText.color = newColor;
    }

    public void AddPoison(string text, Color newColor)
    {
        this.graphicRepresentation.sprite = this.poisonSprite;
        this.graphicRepresentation.gameObject.SetActive(true);
        (this.secondText.transform as RectTransform).anchoredPosition = new Vector2(-6, 0);
        this.secondText.text = text;
        this.secondText.color = newColor;
    }

    public void Show(Vector3 basePosition)
    {
        // Unity's null check catches a destroyed object. An inactive one only logs a warning and
        // shows nothing.
        if (this != null && isActiveAndEnabled)
        {
            showText = true;
            this.transform.position = basePosition + offsetPosition;
            // A random delay of up to 0.15 s staggers texts shown at the same moment.
            this.randomTimeToApear = UnityEngine.Random.Range(0, TIME_NOT_MOVING * 1.5f);
        }
        else
        {
            Debug.LogWarning("Dynamic Text Object destroyed when still needed to show something");
        }
    }
}
