/*
 * Plays a story card. SetUp loads the illustration, localized text and music mood. Open resets the
 * alphas, registers Close for five inputs in the StoryTelling state, switches music if needed and,
 * after half a second, starts Update's animation: the illustrations fade in, then the text scrolls
 * up until its local y reaches -100. A normal Close fades out through FadeAndClose and returns to
 * InGame, while Close(true) resets everything at once. Both run OnCloseAction once and clear it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIStoryPoint : MonoBehaviour {

    private static readonly string I18N_STORY_TEXT_PREFIX = "story.point.";

    public float storyIllustrationApperanceTime;
    public Image mainIllustration;
    public Image overlayIllustration;
    public GameObject textContainer;
    public Text storyText;
    public Button nextButton;
    public float storyTextApperanceTime;
    public float storyTextWaitInterval;
    public MusicMood.Id musicMood;

    /// <summary>
    /// Turned on by WaitToOpen and Replay, and turned off when the scroll ends or a close begins.
    /// </summary>
    private bool doFadeUIFX = false;
    /// <summary>
    /// Grows only while the animation runs. It is the fade clock and also the guard in Close. The
    /// animation starts 0.5s after Open, so a normal Close is accepted only about 1.5s after Open.
    /// </summary>
    private float timeSinceOpened;
    private Vector3 startingTextPosition;
    private System.Action CallAfterStoryClosed;

    public float textSpeed;
    private System.Action OnCloseAction;
    private bool closing;

    private void Start()
    {

    }

    public void SetUp(StoryManager.StoryCard sc)
    {
        mainIllustration.sprite = sc.BackgroundImage;
        overlayIllustration.sprite = sc.BackgroundImage;
        musicMood = sc.musicMood;
        storyText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STORY_TEXT_PREFIX + sc.id);
        // Captured here and restored by both close paths and Replay, so SetUp must run before
        // Open.
        startingTextPosition = textContainer.transform.position;
    }

    private void Update()
    {
        if (doFadeUIFX)
        {
            if (mainIllustration.color.a < 1)
            {
                // For example, an appearance time of 2 and timeSinceOpened of 1 give alpha 0.5.
                // The value is clamped at 1, and only the main image's alpha decides when the
                // scroll phase begins.
                float alphablend = timeSinceOpened / storyIllustrationApperanceTime;
                alphablend = Mathf.Min(1f, alphablend);
                mainIllustration.color = new Color(mainIllustration.color.r, mainIllustration.color.g, mainIllustration.color.b, alphablend);
                overlayIllustration.color = new Color(overlayIllustration.color.r, overlayIllustration.color.g, overlayIllustration.color.b, alphablend);
            }
            else if (((RectTransform)textContainer.transform).localPosition.y < -100)
            {
                // Moves the text up in world space by textSpeed per second while its local y is
                // below -100. At textSpeed 50 and 60 fps that is about 0.83 units per frame.
                float t = textSpeed * Time.deltaTime;
                textContainer.transform.position += Vector3.up * t;
            }
            else
            {
                // The animation ends, so timeSinceOpened stops growing too.
                doFadeUIFX = false;
            }
            timeSinceOpened += Time.deltaTime;
        }
    }


    public void Open()
    {
        // Effects stay muted while the story shows, and both close paths unmute them.
        GameManager.instance.audioManager.MuteFXChannel();
        // Both illustrations start fully transparent for the fade-in. Close is then registered for
        // Cancel, Confirm, ConfirmAlt and both mouse buttons in the StoryTelling state.
        mainIllustration.color = new Color(mainIllustration.color.r, mainIllustration.color.g, mainIllustration.color.b, 0);
        overlayIllustration.color = new Color(overlayIllustration.color.r, overlayIllustration.color.g, overlayIllustration.color.b, 0);
        (GameState.StoryTelling as CustomOutOfGameGS).SetCloseStateAction(Close, new InputValue(KeyValue.Cancel));
        (GameState.StoryTelling as CustomOutOfGameGS).SetCloseStateAction(Close, new InputValue(KeyValue.Confirm));
        (GameState.StoryTelling as CustomOutOfGameGS).SetCloseStateAction(Close, new InputValue(KeyValue.ConfirmAlt));
        (GameState.StoryTelling as CustomOutOfGameGS).SetCloseStateAction(Close, new InputValue(MouseValue.LeftClick));
        (GameState.StoryTelling as CustomOutOfGameGS).SetCloseStateAction(Close, new InputValue(MouseValue.RightClick));
        // Restored to opaque because both close paths leave the text at alpha 0.
        storyText.color = new Color(storyText.color.r, storyText.color.g, storyText.color.b, 1);

        closing = false;
        MusicMood moodToPlay = MusicMood.GetById(musicMood);
        // The music is restarted only when a different mood is playing.
        if (!GameManager.instance.audioManager.IsPlayingThisMood(moodToPlay))
        {
            GameManager.instance.audioManager.StopPlaying();
            GameManager.instance.audioManager.PlayMusic(moodToPlay);
        }
        this.gameObject.SetActive(true);

        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.StoryTelling);
        timeSinceOpened = 0;
        StartCoroutine(WaitToOpen(.5f));
    }

    private IEnumerator WaitToOpen(float sec)
    {
        yield return new WaitForSeconds(sec);
        doFadeUIFX = true;
    }

    public void SetUpOnCloseAction(System.Action OnCloseAction)
    {
        this.OnCloseAction = OnCloseAction;
    }

    public void Close()
    {
        Close(false);
    }

    public void Close(bool forceClose)
    {
        // A forced close acts only while active. Reset and callback are wrapped in separate tries,
        // so an exception in one cannot stop the deactivation or the other.
        if (forceClose && this.gameObject.activeSelf)
        {
            try
            {
                GameManager.instance.audioManager.UnMuteFXChannel();
                doFadeUIFX = false;
                timeSinceOpened = 0;
                storyText.color = new Color(storyText.color.r, storyText.color.g, storyText.color.b, 0);
                overlayIllustration.color = mainIllustration.color = new Color(mainIllustration.color.r, mainIllustration.color.g, mainIllustration.color.b, 0);
                textContainer.transform.position = startingTextPosition;
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
            this.gameObject.SetActive(false);
            try
            {
                if (OnCloseAction != null)
                {
                    OnCloseAction();
                    // Cleared after running, so each registered action fires at most once.
                    OnCloseAction = null;
                }
            }
            catch(System.Exception e)
            {
                Debug.LogError(e);
            }
            return;
        }
        // A normal close is ignored if one is already running, if the panel is hidden, or if
        // timeSinceOpened is not above 1.
        if (closing || this.gameObject.activeSelf == false || timeSinceOpened <= 1)
            return;
        closing = true;
        GameManager.instance.audioManager.UnMuteFXChannel();
        StartCoroutine(FadeAndClose());
        // The story music is not stopped here. The current level's mood is passed to
        // ChangeNextSongMod instead.
        MusicMood moodToPlay = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().musicMood;
        GameManager.instance.audioManager.ChangeNextSongMod(moodToPlay);
    }

    public void Replay()
    {

        // Restarts the music with no mood check and replays the text scroll. It does not reset
        // alpha or timeSinceOpened, so fully visible illustrations skip the fade-in.
        MusicMood moodToPlay = MusicMood.GetById(musicMood);
        GameManager.instance.audioManager.StopPlaying();
        GameManager.instance.audioManager.PlayMusic(moodToPlay);

        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.StoryTelling);


        textContainer.transform.position = startingTextPosition;
        doFadeUIFX = true;

    }

    private IEnumerator FadeAndClose()
    {
        doFadeUIFX = false;
        timeSinceOpened = 0;
        storyText.color = new Color(storyText.color.r, storyText.color.g, storyText.color.b, 0);
        overlayIllustration.color = mainIllustration.color = new Color(mainIllustration.color.r, mainIllustration.color.g, mainIllustration.color.b, 0);
        textContainer.transform.position = startingTextPosition;
        yield return null;
        // Moves the alpha in steps of 0.02 per wait toward zero. With an appearance time of 1,
        // that is 100 steps from 0.99 down to 0. Each wait lasts at least one frame, so the real
        // duration can be longer than twice the appearance time.
        while (timeSinceOpened < storyIllustrationApperanceTime* 2f)
        {
            timeSinceOpened += .02f;
            float alphablend = timeSinceOpened / (storyIllustrationApperanceTime * 2f);
            mainIllustration.color = overlayIllustration.color = new Color(mainIllustration.color.r, mainIllustration.color.g, mainIllustration.color.b, 1-alphablend);
            yield return new WaitForSeconds(.02f);
        }
        // The state returns to InGame before the panel hides and the callback runs.
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
        textContainer.transform.position = startingTextPosition;
        this.gameObject.SetActive(false);
        if (OnCloseAction != null)
        {
            OnCloseAction();
            OnCloseAction = null;
        }
    }
}
