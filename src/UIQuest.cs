/*
 * Represents one row in the quest list. SetUp binds a quest and its owning panel. Click fills the
 * panel's title, description and requirement list, and then makes this quest the tracked one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuest : MonoBehaviour
{
    public BaseQuest quest;
    public Image questImage;
    public Text questName;
    UIQuestsInfo questsInfo;
    public Image tracking;
    private ButtonKeyboardNavegator buttonKeyboardNavegator;

    private void Awake()
    {
        buttonKeyboardNavegator = GetComponent<ButtonKeyboardNavegator>();
    }

    private void Update()
    {
    }

    /// <summary>
    /// The first row's up key leads to the panel's initial navigator, and a null next leaves down
    /// unlinked. The panel passes a wrapped next, so the last row's down can lead back to the
    /// first.
    /// </summary>
    public void SetUpKeyboardNavegator(UIQuest previus, UIQuest next)
    {
        if (previus != null)
        {
            buttonKeyboardNavegator.upButton = previus.buttonKeyboardNavegator;
        }
        else
        {
            buttonKeyboardNavegator.upButton = questsInfo.initialButtonKeyboardNavegator;
        }

        if (next != null)
        {
            buttonKeyboardNavegator.downButton = next.buttonKeyboardNavegator;
        }
        else
        {
            buttonKeyboardNavegator.downButton = null;
        }
    }

    public ButtonKeyboardNavegator GetKeyboardNavegator()
    {
        return buttonKeyboardNavegator;
    }

    public void SetUp(BaseQuest quest, UIQuestsInfo questsInfo)
    {
        this.quest = quest;
        this.questsInfo = questsInfo;

        questImage.sprite = quest.GetIcon();
        questName.text = quest.GetTitle();
    }

    public void Click()
    {
        questsInfo.questDescription.text = quest.GetDescription();
        questsInfo.questTitle.text = quest.GetTitle();
        questsInfo.FillRequirements(quest);
        // Selecting a quest also tracks it, which sets the id read by the world-map tracker.
        questsInfo.SetTracking(quest.GetUniqueId());
    }
}
