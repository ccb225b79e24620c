/*
 * Decides at login whether to keep the local user record or the one from the server.
 * ParseServerFile builds a fresh server ZUserData from a JSON reply and stores it.
 * DiffLocalRemoteData must run after that, because it compares that stored record's version map
 * with the runtime's local record. It then stores the outcome in lastTimeMergeResult and sends
 * events. On a conflict, both records go out in an event, and ProcessUserChoice later forwards the
 * player's pick.
 */
using UnityEngine;
using System;

public class ZAccountManager : Singleton<ZAccountManager>
{
    private ZUserData _userDataServer = null;
    public ZUserData userDataServer
    {
        get { return _userDataServer; }
        set { _userDataServer = value; }
    }
    
    public ZUserVersionMap.RecordMergeResult lastTimeMergeResult;
    public int LastTimeLoginABTestGroupId { get; set; }
    public bool LastTimeLoginABTestOverride { get; set; }

    public ZAccountManager()
    {

    }

    /// <summary>
    /// Returns true when the reply is null or is read without an exception, and false only when an
    /// exception is caught. The server record starts as a new ZUserData with a first house, so a
    /// null reply leaves that default in place.
    /// </summary>
    public bool ParseServerFile(JSONObject jsonFile, bool isSwitching = false)
    {
        bool isTrustServerFile = false;

        userDataServer = new ZUserData();
        userDataServer.ownedHouses.addFirstHouse();

        try
        {
            if (jsonFile != null)
            {
                int cacheDataId = -1;
                jsonFile.GetField(ref cacheDataId, "data_id");
                JSONObject json_data = jsonFile.GetField("data");
                // If the "data" field fails IsCompleteJson, the default server record is kept and
                // the method still returns true.
                if (ZUserData.IsCompleteJson(json_data))
                {
                    userDataServer.Load(json_data);
                    userDataServer.versionMap.FromJson(jsonFile.GetField("ver_map"));
                }

                isTrustServerFile = true;
            }
            else
            {
                isTrustServerFile = true;
            }
        }
        catch (Exception e)
        {
            // The record may already be partly loaded here, yet the caller gets false.
            UnityEngine.Debug.LogErrorFormat("LoginProcedure >> Load remote data got error! will use local data: {0}", e.Message);
        }

        return isTrustServerFile;
    }

    public void DiffLocalRemoteData(bool isSwitching)
    {
        Debug.LogFormat("LoginProcedure >> DiffLocalRemoteData >> uid: {0}", Singleton<FennoDorNetwork>.Instance.uid);

        ZUserData localUserData = Singleton<FennoDorRuntime>.Instance.userData;
        ZUserData serverUserData = _userDataServer;

        ZUserVersionMap.RecordMergeResult mergeResult = localUserData.versionMap.GetMergeResult(serverUserData.versionMap);
        // When switching profiles, the server record wins whatever the version maps say, and the
        // load event is sent at once with its flag set to true.
        if (isSwitching)
        {
            mergeResult = ZUserVersionMap.RecordMergeResult.UseServer;

            GetEventComp().Send(GameEvents.UserLoadRemote.Create(mergeResult, true));
        }

        lastTimeMergeResult = mergeResult;

        GetEventComp().Send(GameEvents.DebugSetValue.Create("user", string.Format("useRemote: {0} l:{1}/{2} r:{3}/{4}", mergeResult, localUserData.processId, localUserData.syncId, serverUserData.processId, serverUserData.syncId)));
        localUserData.SetUserId(Singleton<FennoDorNetwork>.Instance.uid);
        if (string.IsNullOrEmpty(localUserData.GetUserName()))
        {
            localUserData.SetUserName(ZUserDataUtils.GetRandomName());
        }

        // The switching path skips DealMergeCheckResult, because it has already sent its own load
        // event.
        if (isSwitching)
        {
            GetEventComp().Send(GameEvents.UserProfileChosen.Create());
        }
        else
        {
            DealMergeCheckResult(mergeResult);
        }
    }

    private void DealMergeCheckResult(ZUserVersionMap.RecordMergeResult mergeResult)
    {
        // A conflict sends no load event. Loading then waits for ProcessUserChoice.
        if (mergeResult == ZUserVersionMap.RecordMergeResult.Conflict)
        {
            GetEventComp().Send(GameEvents.UserProfilesMergeConflict.Create(Singleton<FennoDorRuntime>.Instance.userData, userDataServer));
        }
        else
        {
            UnityEngine.Debug.LogFormat("LoginProcedure >> User Record: {0}", mergeResult);
            GetEventComp().Send(GameEvents.UserLoadRemote.Create(mergeResult, false));
            GetEventComp().Send(GameEvents.UserProfileChosen.Create());
        }
    }

    public void ProcessUserChoice(ZUserVersionMap.RecordMergeResult userChoice)
    {
        UnityEngine.Debug.LogFormat("LoginProcedure >> ProcessUserChoice, userChoice: {0}", userChoice.ToString());
        // Sends the flag as true, the same as the switching path.
        GetEventComp().Send(GameEvents.UserLoadRemote.Create(userChoice, true));
        GetEventComp().Send(GameEvents.UserProfileChosen.Create());
    }
}
