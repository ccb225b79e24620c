/*
 * Drives one selectable chest reward card. Init resets it to not claimed. OnClaimClicked draws a
 * random reward from the current level's chest, flips the card through SetClaimed, and sends a
 * ChestRewardPicked event carrying the reward index and this card's index. SetClaimed is public,
 * so other code can also set a card's state. _claimedState decides both which animation plays and
 * whether the card can still be picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZChestCardItem : ZComponentBase
{
    public GameObject goNotClaimed;
    public GameObject goClaimed;
    public GameObject goChosen;
    public GameObject goMask;
    public Image imgReward;                 //奖励图标
    public Text txtRewardNum;               //奖励数量文本
    public Text txtRewardName;              //奖励名称
    public Text txtClaimStat;               //【CHOSEN/CHOOSE】文本

    private int _cardIndex;                 
    private EClaimedState _claimedState;

    public void Init(int cardIndex)
    {
        _cardIndex = cardIndex;
        _claimedState = EClaimedState.NotClaimed;
    }

    public void SetNotClaimed()
    {
        goNotClaimed.SetActive(true);
        goClaimed.SetActive(false);
    }
    public void SetClaimed(EClaimedState state, ZTableItem.Entry itemCfg, int rewardNum)
    {
        // A card whose previous state was WaitClaimed keeps the icon, number and name it already
        // shows. Any other previous state lets the new reward data overwrite them.
        bool needUpdateData = true;//是否更新UI数据（icon，数量，名称）
        if(_claimedState==EClaimedState.WaitClaimed)//如果是默认领取的，需要修改奖励数值UI
        {
            needUpdateData = false;
        }
        _claimedState = state;

        //播放动画
        switch (_claimedState)
        {
            case EClaimedState.OpenClaimed:		//先翻开卡片的
                PlayAnimation("UI_chest_noclick_change", ()=> {});
                // OpenClaimed only selects the animation. Storing Claimed right after starting it
                // means OnClaimClicked later rejects this card.
                _claimedState = EClaimedState.Claimed;
                break;
            case EClaimedState.Claimed:
                PlayAnimation("UI_chest_click" , ()=> {});
                break;
            case EClaimedState.WaitClaimed:
                PlayAnimation("UI_chest_noclick" , ()=> {});
                break;
        }

        goNotClaimed.SetActive(false);
        goClaimed.SetActive(true);

        if (needUpdateData)//此时需要更新显示的数值
        {
            //奖励icon
            Sprite itemIcon = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(itemCfg.Icon);	//运行时加载sprite
            imgReward.sprite = itemIcon;

            //数量
            txtRewardNum.text = rewardNum.ToString();

            //名称
            txtRewardName.ZSetLocalizeText(itemCfg.Title);
        }
       
    }

    public void OnClaimClicked()
    {
        // Claimed and WaitClaimed cards ignore clicks, so a card can be picked only once. A card
        // fresh from Init is NotClaimed and passes.
        if (_claimedState == EClaimedState.Claimed || _claimedState == EClaimedState.WaitClaimed)
            return;

        //改变数据
        txtClaimStat.ZSetLocalizeText("TID_CODE_SELECTED");//对应表中的SELECTED这个id--Chosen
        //通过等级获取相应的宝箱id;随机产生一个  取出数据箱数据
        //有个个数的奖励信息
        ZChestLogic logic = Singleton<FennoDorRuntime>.Instance.GetLogic<ZChestLogic>();

        int chestId = logic.CurrentLevelChestId;
        // The same rewardIndex selects both the item id and its count from the chest row, so the
        // shown icon and number always come from one reward slot.
        int rewardIndex = logic.PickOneRewardFromChest(chestId);//随机抓一个奖品
        ZTableLevelChest.Entry chestData = ZTableManager.Instance.GetLevelChestByID(chestId);

        int rewardItemId = chestData.GetItemIdByIndex(rewardIndex);
        int rewardItemNum = chestData.GetItemNumByIndex(rewardIndex);

        //显示转场
        SetClaimed(EClaimedState.Claimed, ZTableManager.Instance.GetItemByID(rewardItemId), rewardItemNum);

        //发事件告诉chestLogic选择了什么
        FennoDorEventComponent eventComp = GetEventComp();
        eventComp.Send(GameEvents.ChestRewardPicked.Create(rewardIndex,_cardIndex));
    }
}
