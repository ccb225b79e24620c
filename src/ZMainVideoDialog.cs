/*
 * Shows a dialog that offers a rewarded video for one RvType, filling its title, description and
 * price from a per-type table of localization keys. Watching pops the dialog, checks the network,
 * then asks for ad availability through an event, and sends ZGA_ShowRv with a payload built by
 * GetExtra. init must run first, because it stores the type, payload and reward count and resets
 * the checkbox that the later steps read. Closing without watching, or failing a check, gives
 * add-steps and add-time callers false and a zero reward.
 */
using System.Collections.Generic;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;

public class ZMainVideoDialog : FennoDorDialogBase
{
    public Text uiTitle;
    public Text uiDesc;
    public Image uiPriceIcon;
    public Text uiPriceNumber;
    public Text uiRemainingTimes;
    public GameObject uiCheckBoxRoot;
    public GameObject uiCheck;

    private ZAdLogic.RvType m_rvType;
    /// <summary>
    /// Auto-show checkbox state. Every init resets it to true, and only GetExtra reads it, for gem
    /// videos opened from the icon.
    /// </summary>
    private bool m_checked = true;
    /// <summary>
    /// Payload whose meaning depends on m_rvType: a boxed bool for gem, and an Action&lt;bool,
    /// int&gt; callback for addSteps and addTime.
    /// </summary>
    private object m_extra;
    private int m_rewardNumber;

    private bool networkReachable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    /// <summary>
    /// Type, payload and reward are stored before the UI lookup, so they are kept even when the
    /// dialog hides itself for a type with no UI entry, such as levelChest.
    /// </summary>
    public void init(ZAdLogic.RvType rvType, Sprite priceIconSprite, int priceNumber, int remainingTimes, bool showCheckBox, object extra)
    {
        m_rvType = rvType;
        m_checked = true;
		m_extra = extra;
		m_rewardNumber = priceNumber;

        RvTypeUi rvTUi = rvTypeUi;
        if (rvTUi == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }

        ZLocalizeLabel.SetText(uiTitle, rvTUi.title);
        ZLocalizeLabel.SetText(uiDesc, rvTUi.desc);
        uiPriceIcon.overrideSprite = priceIconSprite;
        uiPriceNumber.gameObject.SetActive(rvTUi.showPriceNumber);
        if (rvTUi.showPriceNumber)
        {
            // For example, a priceNumber of 5 shows "x5". Only the gem UI turns this label on.
            uiPriceNumber.text = "x" + priceNumber;
        }
        ZLocalizeLabel.SetText(uiRemainingTimes, "TID_CODE_REMAINING_VIDEO_TIME", remainingTimes);

        if (showCheckBox)
        {
            uiCheckBoxRoot.SetActive(true);
            uiCheck.SetActive(m_checked);
        }
        else
        {
            uiCheckBoxRoot.SetActive(false);
        }

    }

    /// <summary>
    /// Pops the dialog first, then checks reachability and then ad availability. ZGA_ShowRv is sent
    /// only when both pass, with the payload from GetExtra.
    /// </summary>
    public void onWatch()
    {
        // Runs after the dialog is popped. On the no-network and unavailable paths the add-steps
        // and add-time callback is told false.
        Singleton<ZUIManager>.Instance.PopDialog(this, delegate()
        {
            var eventComp = GetEventComp();
            if (!networkReachable)
            {
                eventComp.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_NET_ERROR")));
                notifyNotWatched();
                return;
            }
			// The answer comes back through the delegate, so m_rvType and the payload are read
			// when it is invoked, not when the request is sent.
			eventComp.Send(ZGA_CheckRvAvailability.Create(m_rvType, delegate(bool available) {
            	if (available)
				{
					GetEventComp().Send(ZGA_ShowRv.Create(m_rvType, GetExtra()));
				}
				else
				{
					notifyNotWatched();
				}
			}));
        });

    }

    /// <summary>
    /// Only addSteps and addTime callers get false with a zero reward. Other types get no notice,
    /// and a payload that is not an Action&lt;bool, int&gt; is ignored.
    /// </summary>
    private void notifyNotWatched()
    {
        if (m_rvType == ZAdLogic.RvType.addSteps || m_rvType == ZAdLogic.RvType.addTime)
        {
            var cb = m_extra as System.Action<bool, int>;
            if (cb != null)
            {
                cb(false, 0);
            }
        }
    }

    public override void OnClose()
    {
        close();
    }
    public override void OnBackKey()
    {
        close();
    }
    /// <summary>
    /// The toggled state reaches the ad request only through GetExtra, for gem videos opened from
    /// the icon.
    /// </summary>
    public void onCheck()
    {
        m_checked = !m_checked;
        uiCheck.SetActive(m_checked);
    }

	/// <summary>
	/// Builds the ZGA_ShowRv payload per type. Gem gets a Key dictionary with fromClickIcon,
	/// watchAgain false and rewardNumber, plus autoShowTime when opened from the icon. Energy gets
	/// the boxed reward count. addSteps and addTime get the callback and the reward count. Any
	/// other type gets null.
	/// </summary>
	public object GetExtra()
	{
		if (m_rvType == ZAdLogic.RvType.gem) {
			var extra = new Dictionary<ZGA_ShowRv.Key, object>();
			extra.Add(ZGA_ShowRv.Key.fromClickIcon, m_extra);
			extra.Add(ZGA_ShowRv.Key.watchAgain, false);
			extra.Add(ZGA_ShowRv.Key.rewardNumber, m_rewardNumber);
			// Gem expects m_extra to be a boxed bool. For example, true with the box unchecked
			// gives four keys with autoShowTime false, and false gives three keys.
			bool fromClickIcon = (bool)m_extra;
			if (fromClickIcon)
			{
				extra.Add(ZGA_ShowRv.Key.autoShowTime, m_checked);
			}

			return extra;
		}
		else if(m_rvType == ZAdLogic.RvType.energy)
		{
			return m_rewardNumber;
		}
		else if (m_rvType == ZAdLogic.RvType.addSteps || m_rvType == ZAdLogic.RvType.addTime)
		{
			var extra = new Dictionary<ZGA_ShowRv.Key, object>();
			extra.Add(ZGA_ShowRv.Key.callback, m_extra);
			extra.Add(ZGA_ShowRv.Key.rewardNumber, m_rewardNumber);
			return extra;
		}
		return null;
	}

    /// <summary>
    /// Closing without watching: after the pop, a null payload ends here. Otherwise addSteps and
    /// addTime callbacks receive false and 0, the same as notifyNotWatched.
    /// </summary>
    private void close()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, delegate()
        {
            if (m_extra == null)
            {
                return;
            }

			if (m_rvType == ZAdLogic.RvType.addSteps || m_rvType == ZAdLogic.RvType.addTime)
            {
                var cb = m_extra as System.Action<bool, int>;
                if (cb != null)
                {
                    cb(false, 0);
                }
            }
        });
    }



    /// <summary>
    /// levelChest maps to null, so init hides the dialog for it just as it does for a type missing
    /// from this table.
    /// </summary>
    static readonly Dictionary<ZAdLogic.RvType, RvTypeUi> RV_TYPE_UI = new Dictionary<ZAdLogic.RvType, RvTypeUi>
    {
        {ZAdLogic.RvType.levelChest, null},
        {ZAdLogic.RvType.gem, new RvTypeUiGem()},
        {ZAdLogic.RvType.energy, new RvTypeUiEnergy()},
        {ZAdLogic.RvType.addSteps, new RvTypeUiAddSteps()},
        {ZAdLogic.RvType.addTime, new RvTypeUiAddTime()}
    };


    private RvTypeUi rvTypeUi
    {
        get
        {
            // A missing key and a null value both give null here.
            if (!RV_TYPE_UI.ContainsKey(m_rvType))
                return null;
            return RV_TYPE_UI[m_rvType];
        }
    }

    /// <summary>
    /// Per-type localization keys for the title and description, plus whether the price count label
    /// is shown.
    /// </summary>
    private abstract class RvTypeUi
    {
        public abstract string title { get; }

        public abstract string desc { get; }

        public abstract bool showPriceNumber { get; }
    }

    class RvTypeUiGem : RvTypeUi
    {
        public override string title
        {
            get { return "TID_UI_VIDEO_GEM_TITLE"; }
        }

        public override string desc
        {
            get { return "TID_UI_VIDEO_GEM_DESC"; }
        }

        public override bool showPriceNumber
        {
            get { return true; }
        }
    }

    class RvTypeUiEnergy : RvTypeUi
    {
        public override string title
        {
            get { return "TID_UI_VIDEO_ENERGY_TITLE"; }
        }

        public override string desc
        {
            get { return "TID_UI_VIDEO_ENERGY_DESC"; }
        }

        public override bool showPriceNumber
        {
            get { return false; }
        }
    }

    class RvTypeUiAddSteps : RvTypeUi
    {
        public override string title
        {
            get { return "TID_UI_VIDEO_STEPS_TITLE"; }
        }

        public override string desc
        {
            get { return "TID_UI_VIDEO_STEPS_DESC"; }
        }

        public override bool showPriceNumber
        {
            get { return false; }
        }
    }

    class RvTypeUiAddTime : RvTypeUi
    {
        public override string title
        {
            get { return "TID_UI_VIDEO_TIME_TITLE"; }
        }

        public override string desc
        {
            get { return "TID_UI_VIDEO_TIME_DESC";}
        }

        public override bool showPriceNumber
        {
            get { return false; }
        }
    }
}
