/*
 * Shows a quest reward panel. SetUp activates it, switches input to the QuestReward state, fills
 * the texts and builds one row per reward in rewardContainer, picking a prefab by the reward's
 * runtime type. Nothing is granted at that point. Close hides the panel, returns input to InGame,
 * grants every stored reward and flags the current level's reward as given. Awake binds Close to
 * the Cancel, Confirm and ConfirmAlt inputs of the QuestReward state, and Close relies on SetUp
 * having stored the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestReward : MonoBehaviour {

    public GameObject rewardContainer;

    public Text titleTxt;
    public Text mainTxt;

    public GameObject strengthRewardPrefab;
    public GameObject agilityRewardPrefab;
    public GameObject constitutionRewardPrefab;
    public GameObject spellPowerRewardPrefab;
    public GameObject intelligenceRewardPrefab;
    public GameObject perceptionRewardPrefab;
	public GameObject fateRewardPrefab;

    public GameObject xpRewardPrefab;
    public GameObject itemRewardPrefab;
	public GameObject giveAnotherExploreTileQuestRewardPrefab;
	/// <summary>
	/// Kept from SetUp so Close grants the same rewards that were shown; a later SetUp replaces
	/// both the list and the receiver.
	/// </summary>
	private List<BaseQuestReward> rewards;
	private Player rewardReciever;

    // Use this for initialization
    void Awake () {
		((CustomOutOfGameGS)GameState.QuestReward).SetCloseStateAction(Close, new InputValue(KeyValue.Cancel));
		((CustomOutOfGameGS)GameState.QuestReward).SetCloseStateAction(Close, new InputValue(KeyValue.Confirm));
		((CustomOutOfGameGS)GameState.QuestReward).SetCloseStateAction(Close, new InputValue(KeyValue.ConfirmAlt));
     
		foreach (Transform child in rewardContainer.transform) {
			Destroy(child.gameObject);
		}
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    /// <summary>
    /// The panel is hidden and input returned to InGame before rewards are granted, and the level
    /// flag is set last. The loop covers the whole list, so rewards that got no display row are
    /// still granted.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InGame);

        foreach(BaseQuestReward reward in rewards)
        {
            reward.GiveReward(rewardReciever);
        }
		GameManager.instance.GetCurrentLevel().eventfullLevelRewardGiven = true;
    }

    public void SetUp(List<BaseQuestReward> rewards, string description, Player rewardReciever)
    {
        this.gameObject.SetActive(true);
        this.ClearContainer();

        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.QuestReward);

		this.mainTxt.text = description;

        this.rewards = rewards;

		this.rewardReciever = rewardReciever;

        foreach(BaseQuestReward reward in rewards)
        {
            this.ShowRewarditem(reward);
        }


    }

    protected void ClearContainer()
    {
        if (this.rewardContainer != null)
        {
            foreach (Transform child in rewardContainer.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }


    /// <summary>
    /// Types are checked in a fixed order, so a reward matching an earlier check takes that branch,
    /// and one matching none of the four types gets no row.
    /// </summary>
    public void ShowRewarditem(BaseQuestReward reward)
    {

        if (reward is AttributeQuestReward)
        {
            this.ShowRewardForAttributeQuestReward(reward as AttributeQuestReward);
        }
        else if (reward is GiveItemQuestReward)
        {
            this.ShowRewardForItemQuestReward(reward as GiveItemQuestReward);
        }
		else if(reward is GiveAnotherExploreTileQuest)
		{
			this.ShowRewardForGiveAnotherExploreTileQuest();
		}
        else if (reward is ExperienceQuestReward)
        {
            this.ShowRewardForExperienceQuestReward(reward as ExperienceQuestReward);
        }
    }

	/// <summary>
	/// SetParent keeps world scale by default, so under a scaled canvas the local scale can differ
	/// from 1. This builder resets the scale itself because no row component SetUp is called for
	/// it.
	/// </summary>
	public void ShowRewardForGiveAnotherExploreTileQuest()
	{
		GameObject go = Instantiate(giveAnotherExploreTileQuestRewardPrefab);
		go.transform.SetParent(rewardContainer.transform);
		go.transform.transform.localScale = new Vector3(1, 1, 1);
	}

    /// <summary>
    /// GetItemRewarded returns the item and writes the count into amount. UIItemReward.SetUp then
    /// formats it, so 3 shows as "x3".
    /// </summary>
    public void ShowRewardForItemQuestReward(GiveItemQuestReward itemReward)
    {
        int amount = 0;
        Item item = itemReward.GetItemRewarded(out amount);


        GameObject go = Instantiate(itemRewardPrefab);
        go.transform.SetParent(this.rewardContainer.transform);
        go.GetComponent<UIItemReward>().SetUp(amount, item);
    }

    /// <summary>
    /// Reuses the attribute row component, so 50 experience shows as "+ 50".
    /// </summary>
    public void ShowRewardForExperienceQuestReward(ExperienceQuestReward xpQuestReward)
    {
        GameObject go = Instantiate(this.xpRewardPrefab);
        go.transform.SetParent(this.rewardContainer.transform);
        go.GetComponent<UIAttributeRewardItem>().SetUp(xpQuestReward.GetExperienceRewarded());
    }

    /// <summary>
    /// Adds one row for each nonzero attribute in the order strength, agility, constitution,
    /// perception, intelligence, spell power, fate. For example, strength 2 and fate -1 give "+ 2"
    /// then "- 1", and an attribute of zero adds no row.
    /// </summary>
    public void ShowRewardForAttributeQuestReward(AttributeQuestReward attributesReward){

        Attributes attributes = attributesReward.GetAttributesRewarded();

        if(attributes.strength != 0){
            GameObject go = Instantiate(strengthRewardPrefab);
            go.transform.SetParent(this.rewardContainer.transform);
            go.GetComponent<UIAttributeRewardItem>().SetUp(attributes.strength);
        }

        if (attributes.agility != 0)
        {
            GameObject go = Instantiate(agilityRewardPrefab);
            go.transform.SetParent(this.rewardContainer.transform);
            go.GetComponent<UIAttributeRewardItem>().SetUp(attributes.agility);
        }

        if (attributes.constitution != 0)
        {
            GameObject go = Instantiate(this.constitutionRewardPrefab);
            go.transform.SetParent(this.rewardContainer.transform);
            go.GetComponent<UIAttributeRewardItem>().SetUp(attributes.constitution);
        }

        if (attributes.perception != 0)
        {
            GameObject go = Instantiate(this.perceptionRewardPrefab);
            go.transform.SetParent(this.rewardContainer.transform);
            go.GetComponent<UIAttributeRewardItem>().SetUp(attributes.perception);
        }

        if (attributes.intelligence != 0)
        {
            GameObject go = Instantiate(this.intelligenceRewardPrefab);
            go.transform.SetParent(this.rewardContainer.transform);
            go.GetComponent<UIAttributeRewardItem>().SetUp(attributes.intelligence);
        }

        if (attributes.spellPower != 0)
        {
            GameObject go = Instantiate(this.spellPowerRewardPrefab);
            go.transform.SetParent(this.rewardContainer.transform);
            go.GetComponent<UIAttributeRewardItem>().SetUp(attributes.spellPower);
        }

		if (attributes.fate != 0)
		{
			GameObject go = Instantiate(this.fateRewardPrefab);
			go.transform.SetParent(this.rewardContainer.transform);
			go.GetComponent<UIAttributeRewardItem>().SetUp(attributes.fate);
		}
    }

	/// <summary>
	/// With a null reward list the call does nothing. An empty title is replaced by the translated
	/// default title before delegating to the three-argument SetUp.
	/// </summary>
	public void SetUp(List<BaseQuestReward> rewards, string title, string description, Player rewardReciever)
	{
		if (rewards != null)
		{
			if (string.Empty.Equals(title))
			{
				titleTxt.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DEFAULT_TITTLE);
			}
			else
			{
				titleTxt.text = title;
			}

			SetUp(rewards, description, rewardReciever);
		}
    }

	private static readonly string I18N_DEFAULT_TITTLE = "quest.reward.title.default";
}
