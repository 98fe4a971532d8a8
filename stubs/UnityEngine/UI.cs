// Stands in for Unity's UnityEngine.UI (graphics, text, selectables, layout and effects) and the UnityEngine types they use.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum HorizontalWrapMode { Wrap, Overflow }

    public enum VerticalWrapMode { Truncate, Overflow }

    /// <summary>The lines a Text lays out: each line break starts one, and a wrapping Text adds one for each width of its rect the line fills.</summary>
    public class TextGenerator
    {
        /// <summary>The width of an average glyph as a share of the font size.</summary>
        private const float GlyphWidth = 0.5f;

        private readonly UI.Text owner;

        internal TextGenerator(UI.Text owner) { this.owner = owner; }

        /// <summary>
        /// Recomputed from the glyph-width estimate on each read, whereas Unity reports the lines
        /// of the last text it generated with the font's real glyph widths.
        /// </summary>
        public int lineCount
        {
            get
            {
                string shown = owner.supportRichText ? Regex.Replace(owner.text, "<[^>]*>", "") : owner.text;
                RectTransform rectTransform = owner.rectTransform;
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                bool wrap = owner.horizontalOverflow == HorizontalWrapMode.Wrap && width > 0f;
                int lines = 0;
                foreach (string line in shown.Split('\n'))
                {
                    lines += wrap ? System.Math.Max(1, (int)System.Math.Ceiling(line.Length * owner.fontSize * GlyphWidth / width)) : 1;
                }
                return lines;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        private float alphaValue = 1f;

        public bool interactable = true;
        public bool blocksRaycasts = true;

        public float alpha
        {
            get { return alphaValue; }
            set { alphaValue = System.Math.Clamp(value, 0f, 1f); }
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color colorValue = Color.white;

        public virtual Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        private string textValue = string.Empty;
        private TextGenerator generator;

        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;
        public bool supportRichText = true;

        /// <summary>What the text shows; null is kept as empty.</summary>
        public virtual string text
        {
            get { return textValue; }
            set { textValue = value ?? string.Empty; }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return generator ?? (generator = new TextGenerator(this)); }
        }
    }

    public class Image : Graphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        private Graphic targetGraphicValue;

        public bool interactable = true;

        /// <summary>The graphic that shows the state; when none is set, the object's own graphic.</summary>
        public Graphic targetGraphic
        {
            get
            {
                if (targetGraphicValue == null)
                {
                    targetGraphicValue = GetComponent<Graphic>();
                }
                return targetGraphicValue;
            }
            set { targetGraphicValue = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        public virtual bool IsInteractable() { return interactable; }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        /// <summary>A left press selects an interactable selectable.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable())
            {
                Select();
            }
        }
    }

    /// <summary>Runs onClick's listeners on a left click or a submit, while active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public UnityEvent onClick = new UnityEvent();

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    /// <summary>isOn raises onValueChanged when it changes; a left click or a submit flips it while active and interactable.</summary>
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        private bool isOnValue;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue != value)
                {
                    isOnValue = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        private void Flip()
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Flip();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData) { Flip(); }
    }

    /// <summary>value stays within minValue and maxValue (whole when wholeNumbers) and raises onValueChanged when it changes.</summary>
    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        private float minValueValue;
        private float maxValueValue = 1f;
        private float valueValue;
        private bool wholeNumbersValue;

        public Direction direction = Direction.LeftToRight;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float minValue
        {
            get { return minValueValue; }
            set { minValueValue = value; Set(valueValue); }
        }

        public float maxValue
        {
            get { return maxValueValue; }
            set { maxValueValue = value; Set(valueValue); }
        }

        public bool wholeNumbers
        {
            get { return wholeNumbersValue; }
            set { wholeNumbersValue = value; Set(valueValue); }
        }

        public virtual float value
        {
            get { return valueValue; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float newValue = input < minValueValue ? minValueValue : input > maxValueValue ? maxValueValue : input;
            if (wholeNumbersValue)
            {
                newValue = (float)System.Math.Round(newValue);
            }
            if (newValue != valueValue)
            {
                valueValue = newValue;
                onValueChanged.Invoke(newValue);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        private float valueValue;
        private float sizeValue = 0.2f;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>The handle's position, 0 to 1; raises onValueChanged when it changes.</summary>
        public float value
        {
            get { return valueValue; }
            set
            {
                float newValue = System.Math.Clamp(value, 0f, 1f);
                if (newValue != valueValue)
                {
                    valueValue = newValue;
                    onValueChanged.Invoke(newValue);
                }
            }
        }

        public float size
        {
            get { return sizeValue; }
            set { sizeValue = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    /// <summary>
    /// verticalNormalizedPosition is a plain field here and setting it moves no content, whereas
    /// Unity's property scrolls the content to that position.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        /// <summary>1 shows the top of the content, 0 its bottom.</summary>
        public float verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Setting text shows it in textComponent, shows the placeholder only while empty and raises
    /// onValueChanged; an IntegerNumber field keeps only digits and a leading minus. Ending an edit
    /// raises onEndEdit.
    /// </summary>
    public class InputField : Selectable, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        private string textValue = string.Empty;

        public ContentType contentType = ContentType.Standard;
        public Text textComponent;
        public Graphic placeholder;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public bool isFocused { get; private set; }

        public string text
        {
            get { return textValue; }
            set
            {
                string newText = value ?? string.Empty;
                if (contentType == ContentType.IntegerNumber)
                {
                    newText = Regex.Replace(newText, "(?!^-)[^0-9]", "");
                }
                if (textComponent != null)
                {
                    textComponent.text = newText;
                }
                if (placeholder != null)
                {
                    placeholder.enabled = newText.Length == 0;
                }
                if (newText != textValue)
                {
                    textValue = newText;
                    onValueChanged.Invoke(newText);
                }
            }
        }

        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable())
            {
                isFocused = true;
                Select();
            }
        }

        public void DeactivateInputField()
        {
            if (isFocused)
            {
                isFocused = false;
                onEndEdit.Invoke(textValue);
            }
        }

        public virtual void OnSubmit(BaseEventData eventData) { ActivateInputField(); }
    }

    /// <summary>
    /// value picks one of options (kept within them), shows its text in captionText and raises
    /// onValueChanged when it changes. Show and Hide open and close the list.
    /// </summary>
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class OptionData
        {
            public string text;

            public OptionData() { }

            public OptionData(string text) { this.text = text; }
        }

        private int valueValue;

        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public bool IsExpanded { get; private set; }

        public int value
        {
            get { return valueValue; }
            set
            {
                if (options.Count == 0 || System.Math.Clamp(value, 0, options.Count - 1) == valueValue)
                {
                    return;
                }
                valueValue = System.Math.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(valueValue);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = options.Count > 0 ? options[System.Math.Clamp(valueValue, 0, options.Count - 1)].text : "";
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                this.options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            valueValue = 0;
            RefreshShownValue();
        }

        /// <summary>
        /// Show only sets IsExpanded; no list of options is built or shown, unlike Unity, which
        /// creates the dropdown list object.
        /// </summary>
        public void Show()
        {
            if (IsActive() && IsInteractable())
            {
                IsExpanded = true;
            }
        }

        public void Hide() { IsExpanded = false; }

        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }

        public virtual void OnSubmit(BaseEventData eventData) { Show(); }
    }

    public class LayoutElement : UIBehaviour
    {
        public float minHeight = -1f;
        public float preferredHeight = -1f;
    }

    /// <summary>
    /// Holds no cell settings and arranges nothing, whereas Unity lays its children out in a grid.
    /// </summary>
    public class GridLayoutGroup : UIBehaviour
    {
    }

    /// <summary>
    /// Only carries a color and draws nothing; Unity's Shadow and Outline add offset copies of the
    /// graphic's mesh.
    /// </summary>
    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow
    {
    }
}
