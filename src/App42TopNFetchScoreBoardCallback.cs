/*
 * Turns a top-N scoreboard result into per-player record lookups. It stores the number of returned
 * scores as the expected total. It then asks App42 storage for the document keyed by each score's
 * user name. Each lookup's callback adds its record and shows the table once all have arrived.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System.Collections.Generic;
using UnityEngine;

public class App42TopNFetchScoreBoardCallback : App42CallBack
{
    StorageService storageService;
    string leaderboardName;
    UISpeedRunTables speedRunTables;

    public App42TopNFetchScoreBoardCallback(StorageService storageService, string leaderboardName, UISpeedRunTables speedRunTables)
    {
        this.storageService = storageService;
        this.leaderboardName = leaderboardName;
        this.speedRunTables = speedRunTables;
    }
    public void OnSuccess(object response)
    {
        Game game = (Game)response;
        IList<Game.Score> scoreList = game.GetScoreList();
        // Set before any lookup starts, so the first callback to finish compares against the right
        // total; an empty score list sets it to zero and issues no lookups.
        UISpeedRunTables.numGobalCount = scoreList.Count;
        for (int i = 0; i < scoreList.Count; i++)
        {
            string user = scoreList[i].GetUserName();
            storageService.FindDocumentById(HighScoreManager.CLOUD_STORAGE_DB_NAME, leaderboardName, user, new App42ShowGlobalRecordCallback(speedRunTables));
        }
    }

    public void OnException(System.Exception e)
    {
        speedRunTables.ShowLoadingErrorMessage(e);
    }
}
