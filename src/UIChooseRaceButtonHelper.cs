/*
 * Forwards its inspector-set race id to the race menu on click.
 */
using UnityEngine;

public class UIChooseRaceButtonHelper : MonoBehaviour
{
    public UIChooseRaceMenu chooseRaceMenu;

    public Race.Id raceId;

    public void Click()
    {
        chooseRaceMenu.SelectRace(raceId);
    }
}
