/*
 * Stores a speed-run score on an App42 leaderboard once a cloud-storage lookup succeeds. Each JSON
 * document in the storage response triggers one SaveUserScore call. That call uses the document id
 * as the user name and the record's soulEssence as the score. Each save's callback then refreshes
 * the global records through the supplied action. Failures log the exception and show it as a
 * loading error on the tables UI.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using System.Collections.Generic;
using UnityEngine;

public class App42LeaderboardRowDataStoreCallBack : App42CallBack
{
    ScoreBoardService scoreBoardService;
    string leaderBoardName;
    HighScoreManager.SpeedRunRecord speedRunRecord;

    System.Action PopulateGlobalRecordsAction;
    UISpeedRunTables speedRunTables;

    public App42LeaderboardRowDataStoreCallBack(ScoreBoardService scoreBoardService, string leaderBoardName, HighScoreManager.SpeedRunRecord speedRunRecord, System.Action PopulateGlobalRecordsAction, UISpeedRunTables speedRunTables)
    {
        this.leaderBoardName = leaderBoardName;
        this.speedRunRecord = speedRunRecord;
        this.scoreBoardService = scoreBoardService;
        this.PopulateGlobalRecordsAction = PopulateGlobalRecordsAction;
        this.speedRunTables = speedRunTables;
    }
    public void OnSuccess(object response)
    {
        com.shephertz.app42.paas.sdk.csharp.storage.Storage storage = (com.shephertz.app42.paas.sdk.csharp.storage.Storage)response;
        IList<com.shephertz.app42.paas.sdk.csharp.storage.Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
        // Zero documents means no save and no refresh, while two documents mean two separate saves
        // and two refreshes of the global records.
        for (int i = 0; i < jsonDocList.Count; i++)
        {
            scoreBoardService.SaveUserScore(leaderBoardName, jsonDocList[i].GetDocId(), speedRunRecord.soulEssence, new App42ScoreBoardCallback(PopulateGlobalRecordsAction, speedRunTables));
        }
    }

    public void OnException(System.Exception e)
    {
        Debug.LogError("Exception : " + e);
        speedRunTables.ShowLoadingErrorMessage(e);
    }
}
