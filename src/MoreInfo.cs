/*
 * Toggles the moreInfo object's active state each time TooglemoreInfo is called.
 */
using UnityEngine;

public class MoreInfo : MonoBehaviour {

    public GameObject moreInfo;

    public void TooglemoreInfo(){

        if (moreInfo.activeSelf) {
            moreInfo.SetActive(false);
        } else
        {
            moreInfo.SetActive(true);
        }
    }
}
