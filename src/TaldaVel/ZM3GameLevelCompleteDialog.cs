/*
 * Shows the win dialog after a level. Init animates the coin counter up to the player's current
 * total and picks a plain or big opening animation and sound. When the opening ends, the dialog is
 * marked ready and a share prompt is requested. OnContinue then runs once and passes two
 * continuations to the rate-it flow; either one plays the closing animation, flies coins to the
 * counter, and pops the dialog with the stored callback after 1.5 seconds. The share button
 * appears only if some listener answers with ShareShowM3WinConstantButton.
 */
using UnityEngine;
using UnityEngine.UI;
using GameEvents;


namespace TaldaVel
{
    public class ZM3GameLevelCompleteDialog : FennoDorDialogBase
    {
        public Text coinLabel;
        public Text winCountLabel;
        public GameObject winShareRoot;
        public Transform coinImg;
        public Transform coinImgBig;

        /// <summary>
        /// Set in Init and read again in doCommonActionsWhenContinue, so the closing animation and
        /// the coin origin match the opening variant.
        /// </summary>
        private bool _isCoinLevel = false;
        private bool _continueTaped;
        private bool _shareChecked;

        private System.Action _callback;

        public void Init(ZEraseRuntimeData runtime, int coin, int failedCount ,System.Action callback)
        {
            _callback = callback;
            _continueTaped = false;
            _shareChecked = false;

            // init coin label animation
            ZUserCoinLabel coin_anim = base.GetComponentInChildren<ZUserCoinLabel>();
            // The counter starts at the current total minus the reward so it can count up to the
            // total; with 500 coins held and a 50 reward it starts at 450.
            coin_anim.SetInitValue(Singleton<FennoDorRuntime>.Instance.userData.GetCoins() - coin);
            coinLabel.text = coin.ToString();
            winShareRoot.SetActive(false);
            winShareRoot.SetActive(false);
            int winCount = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.GetWinCount();
            ZLocalizeLabel.SetText(winCountLabel, "TID_CODE_SHARE_CONSTANT", winCount);
            GetEventComp().Listen<GameEvents.ShareShowM3WinConstantButton>((GameEvents.ShareShowM3WinConstantButton evt) => {
                winShareRoot.SetActive(true);
            });

            // Until this runs, OnContinue ignores taps, so the player cannot leave before the
            // opening animation completes.
            System.Action onFinished = () => {
                _shareChecked = true;
                GetEventComp().Send(GameEvents.ShareTryM3Win.Create(runtime, failedCount));
            };

            _isCoinLevel = runtime.goal.IsCoinGoal;
            // Only coin-goal levels with a multiplier above 1 get the big variant. A coin level
            // with multiplier 1 uses the normal animation but still keeps _isCoinLevel true, which
            // picks the big closing step.
            if (_isCoinLevel && runtime.glodMultiply > 1)
            {
                PlayAnimation("game_level_complete_open_big", onFinished);

                // play sound for m3 coin level
                GetEventComp().Send(GameEvents.PlaySound.Create("m_coin_pass_3"));
            }
            else
            {
                PlayAnimation("game_level_complete_open", onFinished);
                GetEventComp().Send(GameEvents.PlaySound.Create("m_pass_reward"));
            }
        }

        public void OnContinue()
        {
            if (Singleton<ZUIManager>.Instance.GetTop() != this)
            {
                return;
            }

            if (!_shareChecked)
            {
                return;
            }

            if (_continueTaped)
            {
                return;
            }
            
            _continueTaped = true;

            // call common operations
            System.Action commonOp = () => {
                doCommonActionsWhenContinue();
            };

            System.Action hideOp = () => {
                // The interstitial is scheduled only when no new-feature entry opens at the
                // player's level. It is delayed on the runtime singleton because its 4.5 s wait
                // outlasts the 1.5 s before this dialog is popped.
                int curLevel = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
                if (ZNewFeatureUtils.GetEntryOpenByLevel(curLevel) == null)
                {
                    MonoBehaviourExt.Delay(Singleton<FennoDorRuntime>.Instance, 4.5f, () => {
                        Singleton<ZEventManager>.Instance.Send(GameEvents.ZGA_ShowInterstitial.Create("level_complete")); 
                    });
                }
                doCommonActionsWhenContinue();
            };

            GetEventComp().Send(GameEvents.TryRateIt.Create(commonOp, hideOp));
        }

        private void doCommonActionsWhenContinue()
        {
            if (_isCoinLevel)
            {
                PlayAnimation("game_level_complete_open_big_A");
                GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.COIN, 0, string.Empty, coinImgBig.position));
            }
            else
            {
                PlayAnimation("game_level_complete_open_A");
                GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.COIN, 0, string.Empty, coinImg.position));
            }
            MonoBehaviourExt.Delay(this, 1.5f, () => {
                // start sound
                GetEventComp().Send(GameEvents.PlaySound.Create("m_coin_pass_4"));
                Singleton<ZUIManager>.Instance.PopDialog(this, _callback);
            });
        }

        public void OnShareWin()
        {
            GetEventComp().Send(GameEvents.ShareM3WinConstant.Create());
        }
    }
}
