/*
 * Runs the supplied refresh action when an App42 scoreboard call succeeds, ignoring the response;
 * on failure it logs the exception and shows it as a loading error on the speed-run tables.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;

public class App42ScoreBoardCallback : App42CallBack
{
    System.Action PopulateGlobalRecordsAction;
    UISpeedRunTables speedRunTables;

    public App42ScoreBoardCallback(System.Action PopulateGlobalRecordsAction, UISpeedRunTables speedRunTables)
    {
        this.PopulateGlobalRecordsAction = PopulateGlobalRecordsAction;
        this.speedRunTables = speedRunTables;
    }
    public void OnSuccess(object response)
    {
        PopulateGlobalRecordsAction();
    }

    public void OnException(System.Exception e)
    {
        Debug.LogError("Exception : " + e);
        speedRunTables.ShowLoadingErrorMessage(e);
    }
}
