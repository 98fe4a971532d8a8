/*
 * Shows the quest panel and rebuilds its rows from the player's unfinished quests each time it
 * opens. It keeps both a list and an id lookup of the rows, and reselects the quest whose id is
 * currently tracked. Choosing a row, through UIQuest.Click, calls FillRequirements and
 * SetTracking, which write the tracked id into the game info. The tracking flag is written by
 * EnableQuestTracking; the world-map tracker reads both.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestsInfo : UIBaseInfo
{
    public GameObject uiQuestGOPrefab;
    public GameObject uiQuestRequirementGOPrefab;
    public Transform questsContainer;
    public Transform requirementsContainer;

    /// <summary>
    /// Both are rebuilt by ResetQuests; the dictionary is keyed by quest unique id, so
    /// Dictionary.Add throws if two quests share one.
    /// </summary>
    private List<UIQuest> uiQuests;
    private Dictionary<int, UIQuest> uiQuestsByUniqueId;

    public Toggle trackQuestsToggle;

    public ButtonKeyboardNavegator initialButtonKeyboardNavegator;

    public Text questDescription;
    public Text questTitle;
    private GameObject currentTrackingQuestImage;

    private void OnEnable()
    {
        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.Quests);
    }

    private void UpdateQuestList()
    {
        ResetQuests();
        Player player = GameManager.instance.player;
        foreach (BaseQuest quest in player.unfinishedQuests.Values)
        {
            AddQuest(quest);
            // The row for this quest was just added, so SelectQuest can find it by id.
            if (quest.GetUniqueId() == GetCurrentlyShowing())
            {
                SelectQuest(quest.GetUniqueId());
            }
        }

        // The first row gets a null previous row, which UIQuest turns into a link to
        // initialButtonKeyboardNavegator; next comes from the wrapped lookup, so the last row's
        // down can lead back to the first.
        for (int i = 0; i < uiQuests.Count; i++)
        {
            uiQuests[i].SetUpKeyboardNavegator(i == 0 ? null : uiQuests[i - 1], CircularGetQuestHolder(uiQuests, i + 1));
        }

        if (uiQuests.Count > 0)
        {
            initialButtonKeyboardNavegator.downButton = uiQuests[0].GetKeyboardNavegator();
        }
    }

    /// <summary>
    /// The index is wrapped with ExtendedMath.Modulo over the list size; with zero or one rows null
    /// is returned, so a lone row has no down link.
    /// </summary>
    private UIQuest CircularGetQuestHolder(List<UIQuest> uiTalents, int index)
    {
        int length = uiTalents.Count;
        if (length > 1)
        {
            int currentIndex = ExtendedMath.Modulo(index, uiTalents.Count);
            return uiTalents[currentIndex];
        }
        else
        {
            return null;
        }
    }

    private UIQuest AddQuest(BaseQuest quest)
    {
        GameObject item = Instantiate(uiQuestGOPrefab);
        item.transform.SetParent(questsContainer, false);
        UIQuest uiItemHolder = item.GetComponent<UIQuest>();
        uiItemHolder.SetUp(quest, this);
        uiQuests.Add(uiItemHolder);
        uiQuestsByUniqueId.Add(quest.GetUniqueId(), uiItemHolder);

        return uiItemHolder;
    }

    public void EnableQuestTracking(bool enable)
    {
        GameManager.instance.currentGameInfo.questTrackingEnabled = enable;
    }

    private int GetCurrentlyShowing()
    {
        return GameManager.instance.currentGameInfo.currentTrackedQuestId;
    }

    /// <summary>
    /// Only quests with a row in the current list can be tracked; any other id sets the tracked id
    /// to -1, which the tracker treats as nothing tracked.
    /// </summary>
    public void SetTracking(int questUniqueId)
    {
        if (uiQuestsByUniqueId.ContainsKey(questUniqueId))
        {
            if (currentTrackingQuestImage != null)
            {
                currentTrackingQuestImage.SetActive(false);
            }
            currentTrackingQuestImage = uiQuestsByUniqueId[questUniqueId].tracking.gameObject;
            currentTrackingQuestImage.SetActive(true);
            GameManager.instance.currentGameInfo.currentTrackedQuestId = questUniqueId;
        }
        else
        {
            GameManager.instance.currentGameInfo.currentTrackedQuestId = -1;
        }
    }

    /// <summary>
    /// Lists requirements up to and including the first unmet one and hides later ones. They are
    /// instantiated in reverse, so the unmet one comes first. Example: [met, met, unmet, unmet]
    /// shows three rows, starting with the third. The old children are destroyed first; Unity
    /// removes them at frame end.
    /// </summary>
    public void FillRequirements(BaseQuest quest)
    {
        foreach (Transform child in requirementsContainer)
        {
            Destroy(child.gameObject);
        }

        List<BaseQuestRequirement> showToUser = new List<BaseQuestRequirement>();
        foreach (BaseQuestRequirement questRequirement in quest.questRequirements)
        {
            showToUser.Add(questRequirement);
            if (!questRequirement.Check(GameManager.instance.player))
            {
                break;
            }
        }

        for (int i = showToUser.Count - 1; i >= 0; i--)
        {
            GameObject item = Instantiate(uiQuestRequirementGOPrefab);
            item.transform.SetParent(requirementsContainer, false);
            UIQuestRequirement UIQuestRequirement = item.GetComponent<UIQuestRequirement>();
            UIQuestRequirement.SetUp(showToUser[i]);
        }
    }

    /// <summary>
    /// The list is rebuilt and the state set before base.Open; the toggle is then synced with the
    /// stored tracking flag.
    /// </summary>
    public override void Open()
    {
        UpdateQuestList();
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.Quests);
        base.Open();
        trackQuestsToggle.isOn = GameManager.instance.currentGameInfo.questTrackingEnabled;
    }

    public void SelectQuest(int uiUniqueQuestId)
    {
        uiQuestsByUniqueId[uiUniqueQuestId].Click();
    }

    /// <summary>
    /// Destroy takes effect at frame end, so the old rows are gone by the next frame while the new
    /// lists start empty at once.
    /// </summary>
    private void ResetQuests()
    {
        uiQuests = new List<UIQuest>();
        uiQuestsByUniqueId = new Dictionary<int, UIQuest>();
        UIQuest[] children = questsContainer.GetComponentsInChildren<UIQuest>();
        foreach (UIQuest child in children)
        {
            GameObject.Destroy(child.gameObject);
        }
    }
}
