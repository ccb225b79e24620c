/*
 * Renders one day of the seven-day login reward. Awake finds its child objects by name and gives
 * the icon its own material. Init fills the title, icon and count from a table entry, then calls
 * UpdateRewardState. That method compares the day's id with the user's unlocked and claimed day
 * counters to pick one of three looks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZSevenDaysItem : ZComponentBase
{

    GameObject normalObj;
    GameObject specialObj;
    GameObject gotObj;
    Text titleLabel;
    Text numLabel;
    Image iconImg;

    ZTable7daysLogin.Entry _entry;

    void Awake()
    {
        // Only the normal child is optional. If special, got, title, num or icon is absent, Awake
        // throws a NullReferenceException.
        Transform tf = transform.Find("normal");
        if (tf != null)
            normalObj = tf.gameObject;
        specialObj = transform.Find("special").gameObject;
        gotObj = transform.Find("got").gameObject;
        titleLabel = transform.Find("title").GetComponent<Text>();
        numLabel = transform.Find("num").GetComponent<Text>();
        iconImg = transform.Find("icon").GetComponent<Image>();

        // Setting _grayScale on a shared material would grey every icon that uses it, so each item
        // works on its own copy.
        iconImg.material = Instantiate(iconImg.material);    //copy一个新的变灰色material用
    }

    public void Init(ZTable7daysLogin.Entry entry)
    {
        _entry = entry;

        titleLabel.ZSetLocalizeText("TID_CODE_7DAYS_DAY",entry.Id);
        iconImg.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.RewardIconRes);
        numLabel.text = "x"+entry.ItemNum;

        UpdateRewardState();
    }

    public void UpdateRewardState()
    {
        ZSevenDaysRewardData data = Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData;
        // Example with lastUnlockDays 3 and lastGotDays 2: day 5 is locked, day 3 is unlocked but
        // unclaimed and also shows specialObj, and day 2 is in the got state.
        if(_entry.Id > data.lastUnlockDays)     //未解锁的
        {
            if(normalObj != null)
                normalObj.SetActive(true);
            specialObj.SetActive(false);
            gotObj.SetActive(false);
            titleLabel.gameObject.SetActive(true);
            iconImg.material.SetFloat("_grayScale",0);
        }
        else if(_entry.Id > data.lastGotDays)   //已解锁未领取
        {
            if(normalObj != null)
                normalObj.SetActive(true);
            specialObj.SetActive(true);
            gotObj.SetActive(false);
            titleLabel.gameObject.SetActive(true);
            iconImg.material.SetFloat("_grayScale",0);
        }
        else    //领取过了
        {
            SetForGotState();
        }
    }

    public void SetForGotState()
    {
        if(normalObj != null)
            normalObj.SetActive(false);
        specialObj.SetActive(false);
        gotObj.SetActive(true);
        titleLabel.gameObject.SetActive(false);
        iconImg.material.SetFloat("_grayScale",1);
    }
}
