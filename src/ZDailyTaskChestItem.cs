/*
 * Shows one daily-quest activity chest in one of three looks and handles its click. SetChestState
 * must run first: it stores the openable and opened flags and the config entry that OnClick later
 * hands to dialogs, loads the three sprites, and picks the visible icon and animation. OnClick
 * asks through a CheckUserOffline event whether the user is online. It then previews the rewards,
 * opens the chest and shows the collect dialog, or shows a prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZDailyTaskChestItem : ZComponentBase
{
    public Image imgChestIconOpen;
    public Image imgChestIconClose;
    public Image imgChestIconClaimed;
    public Text txtChestPoint;

    public void SetChestState(bool openable, bool opened, ZTableQuestActivityReward.Entry entry)
    {
        _openable = openable;
        _opened = opened;
        _cfg = entry;
        Sprite spriteOpen = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.RewardChestOpenRes);
        Sprite spriteClose = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.RewardChestCloseRes);
        Sprite spriteClaimed = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.RewardChestClaimedRes);

        imgChestIconOpen.sprite = spriteOpen;
        imgChestIconClose.sprite = spriteClose;
        imgChestIconClaimed.sprite = spriteClaimed;

        // Not openable shows the closed icon. Openable and not opened shows only the open icon.
        // Openable and opened shows only the claimed icon.
        GameUtils.SetVisible(imgChestIconOpen, imgChestIconOpen.gameObject, openable && !opened);
        GameUtils.SetVisible(imgChestIconClose, imgChestIconClose.gameObject, !openable);
        GameUtils.SetVisible(imgChestIconClaimed, imgChestIconClaimed.gameObject, opened);

        txtChestPoint.text = entry.RequestActivityNum.ToString();


        // An opened chest starts no animation here. Only the not-openable and ready-to-open states
        // play one.
        if (!openable)//不能打开的关闭状态
        {
            PlayAnimation("UI_Daily_quest_chest_idle", () =>
            {
            });
        }
        else if (!opened)//检查是否是可以领取状态
        {
            PlayAnimation("UI_Daily_quest_chest_full", () =>
            {
            });
        }





    }



    bool _openable;
    bool _opened;
    ZTableQuestActivityReward.Entry _cfg;


    public void OnClick()
    {
        GetEventComp().Send(GameEvents.CheckUserOffline.Create(isOnline =>
        {
            if (isOnline)
            {
                //打开箱子
                if (!_openable)
                {
                    ZMainDailyQuestRewardShowDialog rewardDialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Daily_Quest_Reward_Show_Dialog") as ZMainDailyQuestRewardShowDialog;
                    rewardDialog.Init(_cfg);
                }
                else if (_openable && !_opened)
                {

                    // The DailyChestIsOpen query guards against opening twice. Only a false answer
                    // marks the chest open, plays the sound and swaps the icons. Once the click
                    // animation ends, it pushes the collect dialog with the stored config.
                    GetEventComp().Send(GameEvents.DailyChestIsOpen.Create(isOpen =>
                    {

                        if (!isOpen)
                        {
                            GetEventComp().Send(GameEvents.DailyChestSetOpen.Create());

                            GetEventComp().Send(GameEvents.PlaySound.Create("ui_daily_activity_open"));
                            imgChestIconClose.gameObject.SetActive(true);
                            imgChestIconClaimed.gameObject.SetActive(true);
                            imgChestIconOpen.gameObject.SetActive(false);
                            //打开箱子动画
                            PlayAnimation("UI_Daily_quest_chest_click", () =>
                            {
                                ZMainDailyQuestRewardCollectDialog collectDialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Daily_Quest_Reward_Collect_Dialog") as ZMainDailyQuestRewardCollectDialog;
                                collectDialog.Init(_cfg);
                            });
                        }
                        else
                        {
                            Debug.Log("daily Chest open");
                        }
                    }));
                }
                else
                {
                    GameUtils.Prompt("TID_CODE_QUEST_REWARD_TIPS");
                }
            }
            else
            {
                // When the user is offline, the daily quest dialog is popped instead of acting on
                // the chest.
                Singleton<ZUIManager>.Instance.PopDialog("Main_Daily_Quest_Dialog");
            }
        }));

    }
}
