/*
 * In-game settings dialog. It toggles music and sound, leads to the home flow, and offers a paid
 * restart. Start reads the current run from the erase manager. Init must set the times count
 * before Start reads it. Music and sound icons change only in response to setting events.
 */
using UnityEngine;
using UnityEngine.UI;
using TaldaVel;

public class ZM3GameSettingsDialog : FennoDorDialogBase {

    public GameObject setting;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject home;

    public Button restart;
    public GameObject costRoot;
    public Text cost;

    public GameObject tip;

    private ZEraseRuntimeData _runtime;
    private int _times;

    public void Init(int times)
    {
        _times = times;
    }

    private void Start()
    {
        FennoDorEventComponent evtComp = GetEventComp();
        // The on and off icons are swapped whenever the settings broadcast a change.
        evtComp.Listen<ZSettingEvents.MusicEnabled>((evt) =>
        {
            musicOff.SetActive(!evt.enabled);
            musicOn.SetActive(evt.enabled);
        });
        evtComp.Listen<ZSettingEvents.SoundEnabled>((evt) =>
        {
            soundOff.SetActive(!evt.enabled);
            soundOn.SetActive(evt.enabled);
        });

        _runtime = Singleton<ZEraseManager>.Instance.eraseController.eraseRuntime;
        // Restart is offered only once at least one move has been used.
        bool canRestart = _runtime.moveUsed > 0;

        if (restart != null)
        {
            restart.interactable = canRestart;
            costRoot.SetActive(canRestart);
            cost.text = ZTableManager.Instance.GetGameConfigByID(1).WeeklyChRestartGem.ToString();

            // The tip appears only when restart is possible and _times is below 2.
            tip.SetActive(_times >= 2 ? false : canRestart);
        }
    }

    public void OnSetting() {
        OnClose();
    }

    /// <summary>
    /// The settings dialog is popped first, and the follow-up is chosen in the pop callback.
    /// </summary>
    public void OnHome() {
        Singleton<ZUIManager>.Instance.PopDialog(this, delegate ()
        {
            if (_runtime.gameMode == FennoDorMode.NORMAL)
            {
                var dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_End_Confirm_Dialog") as ZM3EndGameDialog;
                dialog.Init(_runtime);
            }
            else if (_runtime.gameMode == FennoDorMode.CHALLENGE)
            {
                // A challenge with no moves used fails at once, without a confirmation dialog.
                // Other game modes do nothing here.
                if(_runtime.moveUsed == 0)
                {
                    GetEventComp().Send(GameEvents.EraseChallengeFailed.Create(false));
                }
                else
                {
                    var dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Weekly_End_Confirm_Dialog") as ZM3EndGameDialog;
                    dialog.Init(_runtime);
                }
            }
        });
    }

    public void OnMusicON() {
        Singleton<FennoDorSettings>.Instance.musicEnabled = true;
    }

    public void OnMusicOff() {
        Singleton<FennoDorSettings>.Instance.musicEnabled = false;
    }

    public void OnSoundOn() {
        Singleton<FennoDorSettings>.Instance.soundEnabled = true;
    }

    public void OnSoundOff() {
        Singleton<FennoDorSettings>.Instance.soundEnabled = false;
    }

    public void OnRestart() {
        int cost = ZTableManager.Instance.GetGameConfigByID(1).WeeklyChRestartGem;
        // The gem cost is checked and spent through an event. Only on success is a challenge
        // restart sent, with the current stage id and level index. This dialog does not close
        // itself here.
        GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, cost, (bool succcess) =>
        {
            if (!succcess)
            {
                return;
            }
            GetEventComp().Send(GameEvents.EraseChallengeRestart.Create(_runtime.stageId, _runtime.stageLevelIndex));
        }, string.Empty));
    }

    public void OnBg()
    {
        OnClose();
    }
}
