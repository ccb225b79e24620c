/*
 * End-of-game dialog for a failed level. It lists each level goal with its icon and progress, and
 * offers to end or play on. Ending pops the dialog, then reports the level as failed.
 */
using UnityEngine;
using UnityEngine.UI;

using TaldaVel;

public class ZM3EndGameDialog : FennoDorDialogBase 
{
    public M3Target[] targets;

    protected ZEraseRuntimeData _runtime;

    [SerializeField]
    private Text _showMsg;
    [SerializeField]
    private Text _energy;
    /// <summary>
    /// Prefix joined to each goal's Resource name to load its icon.
    /// </summary>
    protected string path = "Match3/Texture/elements/";

    virtual public void Init(ZEraseRuntimeData runtime)
    {
        _runtime = runtime;
        UpdateTarget();

        ZEventListener eventListener = GetEventComp().Listen<GameEvents.EraseGameEnergyStatus>(delegate(GameEvents.EraseGameEnergyStatus e)
        {
            int eregy = ZTableManager.Instance.GetGameConfigByID(1).EnterLife;
            _showMsg.text = Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_END_GAME_INFO", -eregy);
            _energy.text = (-eregy).ToString();
        });
        GetEventComp().RemoveListener(eventListener);
    }

    protected void UpdateTarget()
    {
        // Slots beyond the number of level goals are hidden, and goals beyond the number of slots
        // are not shown.
        for (int i = 0; i < targets.Length; i++)
        {
            M3Target t = targets[i];
            if (i < _runtime.goal.targets.Length)
            {
                t.root.SetActive(true);
                ZTableM3Goal.Entry entry = ZTableManager.Instance.GetM3GoalByID(_runtime.goal.targets[i].target);
                if (entry != null)
                {
                    t.icon.overrideSprite = ZResourceManager.Instance.CreateSync<Sprite>(path + entry.Resource);
                    t.icon.transform.localScale = new Vector3(entry.Scale, entry.Scale, entry.Scale);
                }

                // A finished goal shows the reached mark with an empty number.
                if (_runtime.goal.targets[i].isFinished())
                {
                    t.reach.SetActive(true);
                    t.num.text = string.Empty;
                }
                else
                {
                    if (_runtime.goal.targets[i].target == ZLvTarget.COIN)
                    {
                        // Coin goals show the current count times 10 with no total. Example:
                        // current 7 shows 70.
                        t.num.text = (_runtime.goal.targets[i].current * 10).ToString();
                    }
                    else
                    {
                        // Other goals show progress as current/need. Example: 3/10.
                        t.num.text = _runtime.goal.targets[i].current.ToString() + "/" + _runtime.goal.targets[i].need.ToString();
                    }
                    t.reach.SetActive(false);
                }
            }
            else
            {
                t.root.SetActive(false);
            }
        }
    }

    public virtual void OnEnd()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, delegate()
        {
            // The failure event is sent only after the dialog has been popped.
            GetEventComp().Send(GameEvents.EraseGameFailed.Create(_runtime.levelId, false));
        });
    }

    public virtual void OnPlay()
    {
        // Pops the settings dialog by name before closing this one.
        Singleton<ZUIManager>.Instance.PopDialog("Game_Settings_Dialog");
        OnClose();
    }
}
