/*
 * Shows one booster in the pre-game selection list. It tracks whether the booster is selected,
 * keeps its count and lock state current, and plays the one-time unlock animation.
 */
using TaldaVel;
using UnityEngine;
using UnityEngine.UI;

public class ZM3BoosterItem : ZComponentBase {

    public Button button;
    public Image icon;
    public Text num;
    public GameObject buy;
    public GameObject locked;
    public GameObject choose;
    public Animation ani;

    [HideInInspector]
    public string boosterId;
    [HideInInspector]
    public bool selected;

    /// <summary>
    /// Makes Init run once, on the first UpdateUI call.
    /// </summary>
    bool inited = false;

    void Start() 
    {
        GetEventComp().Listen<GameEvents.BoosterChange>(delegate(GameEvents.BoosterChange evt)
        {
            if (boosterId == evt.boosterId)
            {
                if (ani != null && evt.changeCount > 0)
                {
                    ani.Play("UI_game_booster_add");
                }
                ZTableBooster.Entry entry = ZTableManager.Instance.GetBoosterByID(boosterId);
                UpdateUI(entry);
            }
        });
    }

    private void Init(ZTableBooster.Entry booster)
    {
        // A stored value of 1 restores the selection, but only when the booster is unlocked and
        // still has stock.
        int init = PlayerPrefs.GetInt("m3.booster." + booster.Id, 0);
        bool unlock = FennoDorRuntime.Instance.userData.m3UserData.IsBoosterUnlocked(booster.Id);
        int count = FennoDorRuntime.Instance.userData.m3UserData.GetBoosterCount(booster.Id);
        if (init == 1)
        {
            if (unlock && count > 0)
            {
                selected = true;
            }
        }
    }

    public void UpdateUI(ZTableBooster.Entry booster)
    {
        boosterId = booster.Id;

        if(!inited)
        {
            inited = true;
            Init(booster);
        }
	    icon.overrideSprite = ZResourceManager.Instance.CreateSync<Sprite>(booster.Resource);
        bool unlock = FennoDorRuntime.Instance.userData.m3UserData.IsBoosterUnlocked(booster.Id);

        string userid = FennoDorRuntime.Instance.userData.GetUserId();
        string keyName = "booster" + userid + boosterId;
        // Read before the flag is written below, so the unlock animation can fire only on the
        // first update after unlocking; the key format matches ZM3BoosterBtn's, so whichever
        // screen shows it first uses it up.
        bool ani_unlock = unlock && (PlayerPrefs.GetInt(keyName, 0) == 0);
        if (unlock)
        {
            ZM3UserData m3data = FennoDorRuntime.Instance.userData.m3UserData;
            int count = m3data.GetBoosterCount(booster.Id);
            PlayerPrefs.SetInt(keyName, 1);
            // Playing the unlock animation deselects the item and blocks clicks for 1.6 seconds; a
            // newly unlocked booster with no stock skips the animation.
            if (ani_unlock && count > 0)
            {
                selected = false;
                num.text = "x" + count.ToString();
                ani.Play("UI_Game_Start_booster_unlock");
                DoAnimation(1.6f);
            }
            else
            {
                if (count > 0)
                {
                    num.text = "x" + count.ToString();
                    num.gameObject.SetActive(true);
                    buy.gameObject.SetActive(false);
                }
                else
                {
                    num.gameObject.SetActive(false);
                    buy.gameObject.SetActive(true);
                }
            }
            choose.SetActive(selected);
        }
        else
        {
            // Locked boosters are always forced to unselected.
            selected = false;
            choose.SetActive(false);
            ani.Play("UI_Game_Start_booster_lock");
        }
    }

    public void DoAnimation(float duration)
    {
        button.enabled = false;
        this.Delay(duration, delegate { button.enabled = true; }); 
    }

}
