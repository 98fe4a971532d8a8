/*
 * Turns one stored speed-run document into a row of the global table. Progress is counted in
 * static fields on UISpeedRunTables, which every pending lookup shares. Once the count reaches the
 * total set by the top-N fetch, the table is shown and the counters are reset.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System.Collections.Generic;
using UnityEngine;

public class App42ShowGlobalRecordCallback : App42CallBack
{
    UISpeedRunTables speedRunTables;

    public App42ShowGlobalRecordCallback(UISpeedRunTables speedRunTables)
    {
        this.speedRunTables = speedRunTables;
    }
    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;
        IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
        for (int i = 0; i < jsonDocList.Count; i++)
        {
            HighScoreManager.SpeedRunRecord speedRun = HighScoreManager.SpeedRunRecord.FromJson(jsonDocList[i].GetJsonDoc());
            // The loop stops at the first record whose difficulty or campaign differs from the
            // current selection, so that record and any later one in the response are neither
            // added nor counted.
            if (speedRun.difficulty != speedRunTables.selectedDifficulty
                || speedRun.campaign != speedRunTables.selectedCampaign)
                break;
            UISpeedRunTables.AddToGlobal(speedRun);
            UISpeedRunTables.numGobalShown++;
            if (UISpeedRunTables.numGobalShown >= UISpeedRunTables.numGobalCount)
            {
                speedRunTables.AsyncShowGlobal();
                UISpeedRunTables.ResetGlobalVars();
            }
        }
        // Runs after every response, whether or not this response completed the table.
        speedRunTables.StopLoadingMessage();
    }

    public void OnException(System.Exception e)
    {
        Debug.LogError("Exception : " + e);
        speedRunTables.ShowLoadingErrorMessage(e);
    }
}
