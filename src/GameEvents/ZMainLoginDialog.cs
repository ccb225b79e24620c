/*
 * Drives the login screen. Awake shows the logo that matches the saved language. Start resets the
 * progress bar and shows either the loading view or the debug view, filling the debug view with
 * the stored user id and server choice. StartAuth later hides the loading view and either reveals
 * the debug controls or sends the login event. In debug mode, OnDebugConnect saves the chosen id
 * and server and sends both the login and the game-start events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace GameEvents
{
    public class GroupTableReloaded :FennoDorEventBase<GroupTableReloaded>{}
}


public class ZMainLoginDialog : FennoDorDialogBase{
    public Image progressBar;
    public GameObject loadingNode;

    public Button debugConnectBtn;
    public GameObject debugNode;
    public InputField userIdInput;
    public Dropdown serverDropdown;

    public GameObject[] logos;
    public void SetLoadingProgress(float p){
        progressBar.fillAmount = p;
    }


    public void StartAuth(){
        if (_debug) {
            loadingNode.SetActive (false);
            debugNode.SetActive (true);
        } else {
            loadingNode.SetActive (false);
            GetEventComp ().Send (GameEvents.StartLogin.Create());
        }
    }

    private void Awake(){
        var lang = FennoDorSettings.GetSavedLanguage ();
        OnLanguageChange (lang);
    }

    /// <summary>
    /// Shows one logo when it can. Each logo whose name contains "_image" yields the prefix before
    /// it, upper-cased and compared to lang as given, so "fr_image" matches "FR". If nothing
    /// matches, the "EN" logo is shown instead. Logos without "_image" stay hidden.
    /// </summary>
    private void OnLanguageChange(string lang){
        var llang = false;
        GameObject lenode = null;
        for (var i = 0; i < logos.Length; i++) {
            var l = logos [i];
            l.SetActive (false);
            var ind = l.name.IndexOf ("_image");
            if (ind >= 0) {
                var ln = l.name.Substring (0, ind);
                var ulang = ln.ToUpper ();
                if (ulang == "EN") {
                    lenode = l;
                }
                if (lang == ulang) {
                    llang = true;
                    l.SetActive (true);
                }
            }
        }
        if (!llang) {
            if (lenode != null) {
                lenode.SetActive (true);
            }
        }
    }



    private bool _debug;

    public void Start(){
        _debug = false;

        progressBar.fillAmount = 0;
        userIdInput.onValueChanged.AddListener ((str)=>{
            OnValueChanged (str);
        });

        if (_debug) {
            loadingNode.SetActive (true);
            debugNode.SetActive (false);
            
            userIdInput.text = PlayerPrefs.GetString ("debug.cid", ZPlatformUtils.Instance.GetUUID ()); 

            serverDropdown.ClearOptions ();
            var list = new List<string> (FennoDorConfig.Servers);
            serverDropdown.AddOptions (list);
            serverDropdown.value = 0;
            var serverName = FennoDorConfig.BuildEnv;
            if (serverName == "local") {
                serverName = "alpha";
            }
            serverName = PlayerPrefs.GetString ("debug.serverenv");
            // Each Servers entry has the form name=address. The name part is matched
            // case-insensitively against the stored server env, and the last match wins; with no
            // match the selection stays at index 0.
            for(var i = 0; i < FennoDorConfig.Servers.Length; ++i){
                if(string.Compare(FennoDorConfig.Servers[i].Split('=')[0], serverName, true) == 0){
                    serverDropdown.value = i;
                }
            }

        } else {
            loadingNode.SetActive (true);
            debugNode.SetActive (false);
        }
    }

    private void OnValueChanged(string str){
        // \p{Cs} strips surrogate code units, so characters outside the Basic Multilingual Plane,
        // such as most emoji, cannot end up in the id.
        var newStr = System.Text.RegularExpressions.Regex.Replace(str, @"\p{Cs}", string.Empty);
        userIdInput.text = newStr;
    }

    public void OnDebugConnect(){
        if (!_debug) {
            return;
        }
        var cid = ZPlatformUtils.Instance.GetUUID ();
        if (serverDropdown.value >= 0) {
            FennoDorConfig.MainServerDebug = FennoDorConfig.Servers [serverDropdown.value].Split ('=') [1];
        }
        cid = userIdInput.text;
        PlayerPrefs.SetString ("udid", cid);
        // Start reads debug.cid and debug.serverenv back, so the next run prefills the id field
        // and selects the same server.
        PlayerPrefs.SetString ("debug.cid", cid);
        PlayerPrefs.SetString ("debug.serverenv", FennoDorConfig.Servers [serverDropdown.value].Split ('=') [0]);
        GetEventComp ().Send (GameEvents.StartLogin.CreateWithCustomIds (cid, String.Empty));
        GetEventComp ().Send (GameEvents.GameStart.Create ());

        // Disabling the button keeps a second click from sending another pair of login and
        // game-start events.
        debugConnectBtn.interactable = false;
    }

    private void OnDestroy(){
        Debug.Log ("destroy login dialog");
    }
}
