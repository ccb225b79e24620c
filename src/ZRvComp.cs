/*
 * Controls a rewarded-video button: whether its marker shows, and asking for the video when
 * clicked. Availability is the ad system's answer for this button's rvType, cut to false when the
 * network is unreachable. For buttons marked isInRoom it also needs room UIs not hidden and the
 * player in their own home. Start sends a story check and registers listeners for availability,
 * network, level and room UI events, then asks once for the current availability. Every change
 * goes through SetAvailability, which keeps m_available and the marker in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRvComp : ZComponentBase
{
    public Button button;
    public GameObject rvGo;
    public ZAdLogic.RvType rvType;
    public bool isInRoom;

    /// <summary>
    /// Last known availability; OnClicked reads it to decide whether to show the video.
    /// </summary>
    private bool m_available;
    /// <summary>
    /// Set while room UIs are hidden or a story is running; only buttons marked isInRoom use it.
    /// </summary>
    private bool m_allRoomUisHidden = false;

    void Awake()
    {
        if (button != null)
        {
            button.onClick.AddListener(() => { OnClicked(); });
        }
    }

    /// <summary>
    /// Unity's reachability value; anything other than NotReachable counts as reachable.
    /// </summary>
    private bool networkReachable { get { return Application.internetReachability != NetworkReachability.NotReachable; } }




    void Start()
    {
        var ec = GetEventComp();

        // 剧情指引需要单独考虑
        ec.Send(GameEvents.HasStoryRunning.Create((bool running) =>
        {
            // A running story hides only room buttons; other buttons keep their state.
            if (running)
            {
                if (!isInRoom)
                {
                    return;
                }
                m_allRoomUisHidden = true;
                SetAvailability(false);
            }
        }));

        ec.Listen<GameEvents.ZGA_InformRvAvailability>((GameEvents.ZGA_InformRvAvailability e) => {
            var dict = e.availability;
            var validity = false;
            // The broadcast may leave out this button's type, which counts as unavailable.
            if (dict.ContainsKey(this.rvType))
            {
                validity = dict[this.rvType];
            }
            SetAvailability(this.getAvailability(validity));
        });

        ec.Listen<GameEvents.ZGA_NetworkReachabilityChanged>((GameEvents.ZGA_NetworkReachabilityChanged e) => {
            // Losing the network hides the marker at once; regaining it asks the ad system again
            // rather than assuming the video is available.
            if (!e.networkReachable)
            {
                SetAvailability(false);
            }
            else
            {
                CheckRvAvailability();
            }
        });

        ec.Listen<UserDataProps.Level>((UserDataProps.Level e) => {
            CheckRvAvailability();
        });

        ec.Listen<GameEvents.HideAllRoomUis>((GameEvents.HideAllRoomUis e) => {
            if (!isInRoom)
            {
                return;
            }
            m_allRoomUisHidden = true;
            SetAvailability(false);
        });
        ec.Listen<GameEvents.UpdateAllRoomUis>((GameEvents.UpdateAllRoomUis e) => {
            if (!isInRoom)
            {
                return;
            }
            // Showing room UIs again clears the hidden flag before asking again, since
            // getAvailability would keep returning false otherwise.
            m_allRoomUisHidden = false;
            CheckRvAvailability();
        });

        CheckRvAvailability();
    }

    private void CheckRvAvailability()
    {
        GetEventComp().Send(GameEvents.ZGA_CheckRvAvailability.Create(rvType, (bool available) =>
        {
            SetAvailability(getAvailability(available));
        }));
    }

    private void OnClicked()
    {
        var ec = GetEventComp();
        if (!this.networkReachable)
        {
            ec.Send(GameEvents.PromptShowTip.Create(ZLocalizationManager.Instance.Translate("TID_UI_NET_ERROR")));
            SetAvailability(false);
            return;
        }
        
        // m_available holds this query's answer only if the reply callback runs during Send;
        // otherwise the last known value decides whether the video is shown.
        CheckRvAvailability();
        if (m_available)
        {
            ec.Send(GameEvents.ZGA_TryShowRv.Create(rvType, GetExtra()));
        }
    }

    private void SetAvailability(bool available)
    {
        m_available = available;
        rvGo.SetActive(m_available);
    }

    private object GetExtra()
    {
        if (rvType == ZAdLogic.RvType.gem)
        {
            // 通知服务器需要额外给一个gem。
            return true;
        }
        return null;
    }

    /// <summary>
    /// Combines the ad system's answer with local rules: no network always gives false, non-room
    /// buttons pass the answer through, and room buttons also need room UIs shown and the player at
    /// home.
    /// </summary>
    private bool getAvailability(bool rvAvailable)
    {
        if (!this.networkReachable)
        {
            return false;
        }
        if (!isInRoom)
        {
            return rvAvailable;
        }
        ///////////////////////////////////
        // 挂在各个房间摆设物上的rv按钮才需要考虑
        ///////////////////////////////////

        if (m_allRoomUisHidden)
        {
            return false;
        }


        var isInMySweetHome = false;
        // isInMySweetHome stays false unless the reply callback runs during Send; an in-room
        // button with a video ready in someone else's home therefore gets false.
        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHouses) =>
        {
            isInMySweetHome = isInMyHome;
        }));
        return rvAvailable && isInMySweetHome;
    }
}
