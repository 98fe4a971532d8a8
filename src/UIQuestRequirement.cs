/*
 * Shows one requirement's description, with the tick visible only if its Check passed for the
 * player when SetUp ran; it does not update afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuestRequirement : MonoBehaviour
{

    public Image tickImage;
    public Text requirementInfoTxt;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetUp(BaseQuestRequirement questRequirement)
    {
        requirementInfoTxt.text = questRequirement.GetDescription();
        if (questRequirement.Check(GameManager.instance.player))
        {
            tickImage.gameObject.SetActive(true);
        }
        else
        {
            tickImage.gameObject.SetActive(false);
        }
    }
}
