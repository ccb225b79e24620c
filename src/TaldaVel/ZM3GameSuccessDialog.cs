/*
 * Success dialog that shows the level's coin total and animates it. Start subscribes to target,
 * magic and coin events. Init records the map controller, loads the base reward, picks the normal
 * or big layout and shows the first total. Coin events either resync the total or fly an icon to
 * the coin label and resync when it lands. Finish plays the multiplier count-up for a coin goal
 * with a multiplier above 1. Otherwise it closes, waiting 0.8 s if icons are still flying. Closing
 * pops the dialog and then calls the stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TaldaVel;
using DG.Tweening;

namespace TaldaVel
{
    public class ZM3GameSuccessDialog : FennoDorDialogBase
    {
        public GameObject flyIcon;
        public GameObject coinObj;
        public GameObject coinObjBig;
        public Text coinLabel;
        public GameObject fxMul2;
        public GameObject fxMul3;
        public ParticleSystem collectCoinEffect;

        private int _baseCoin;

        /// <summary>
        /// Coins from magic explosions, added up across events and included in every resync.
        /// </summary>
        private int _exploreCoin;
        private int _totalCoin;
        /// <summary>
        /// Number of icons still in flight. It goes up when a flight starts and down when one
        /// lands.
        /// </summary>
        private int _flyingIcon;

        private ZEraseMapController _mapController;
        private Transform _flyTarget;
        private Action _callback;

        public ZM3GameSuccessDialog()
        {
            _isIgnoreMask = true;
        }

        private void Awake()
        {
            this.flyIcon.gameObject.SetActive(false);
        }

        void Start()
        {
            // Only changes to the COIN target affect the total; other target updates are ignored.
            this.GetEventComp().Listen<GameEvents.EraseIncreaseTargetDisplay>(evt =>
            {
                if (evt.target != ZLvTarget.COIN)
                    return;

                SyncCoin();
            });
            this.GetEventComp().Listen<GameEvents.EraseMagicExplore>(evt =>
            {
                var ele = evt.element;
                var coin = ZEraseDefine.MagicToCoin(ele.name);

                // Only magic that converts to a positive coin amount adds coins and triggers a
                // sync or a flight.
                if(coin > 0)
                {
                    _exploreCoin += coin;

                    if (_mapController == null)
                        SyncCoin();
                    else
                        FlyCoinAndSync(ele.coordinate);
                }
            });
            // A coin explosion adds nothing to _exploreCoin. The flight only delays the resync,
            // and the amount comes from the COIN target counts.
            this.GetEventComp().Listen<GameEvents.EraseCoinExplore>(evt =>
            {
                var ele = evt.element;
                FlyCoinAndSync(ele.coordinate);
            });
        }

        public void Init(ZEraseMapController mapController)
        {
            this._mapController = mapController;

            int levelId = mapController.eraseRuntime.levelId;

            this._baseCoin = 0;
            var entry = ZTableManager.Instance.GetM3LevelByID(levelId);
            if (entry != null)
                _baseCoin = entry.RewardBasicCoin;

            // The big layout and its sound are used only when the goal is a coin goal and the
            // multiplier is above 1; Finish checks the same condition.
            if(_mapController.eraseRuntime.goal.IsCoinGoal && _mapController.eraseRuntime.glodMultiply > 1)
            {
                PlayAnimation("game_success_open_big");
                _flyTarget = coinObjBig.transform;

                this.GetEventComp().Send(GameEvents.PlaySound.Create("m_coin_pass_1"));
            }
            else
            {
                _flyTarget = coinObj.transform;
                this.GetEventComp().Send(GameEvents.PlaySound.Create("m_pass"));
            }

            this.SyncCoin();
        }

        public void Finish(Action callback)
        {
            _callback = callback;

            var rt = _mapController.eraseRuntime;
            if(rt.goal.IsCoinGoal && rt.glodMultiply > 1)
            {
                this.Delay(0.8f, () =>
                {
                    this.GetEventComp().Send(GameEvents.PlaySound.Create("m_coin_pass_2"));

                    StartCoroutine(IncreaseGold());
                }); 
                return;
            }

            // The 0.8 s delay gives icons already in flight time to land before the dialog closes.
            if(this._flyingIcon > 0)
            {
                this.Delay(0.8f, CloseAndCallback);
            }
            else
            {
                CloseAndCallback();
            }
        }

        /// <summary>
        /// Shows the x2 or x3 effect and waits one second. It then counts the label up from the
        /// current total to the total times the multiplier: 120 coins at x3 goes from 120 to 360
        /// over one second with InSine easing. Afterwards it sets the exact final value, waits 0.5
        /// s and closes.
        /// </summary>
        System.Collections.IEnumerator IncreaseGold()
        {
            if (_mapController.eraseRuntime.glodMultiply == 2)
            {
                fxMul2.SetActive(true);
            }else
            if (_mapController.eraseRuntime.glodMultiply == 3)
            {
                fxMul3.SetActive(true);
            }

            yield return new WaitForSeconds(1);

            int from = _totalCoin;
            int to = (_totalCoin*_mapController.eraseRuntime.glodMultiply);

            DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
            float t = 0;
            // The getter returns the local t, which stays 0, so param runs from 0 to 1.
            var t1 = DG.Tweening.DOTween.To(()=>t, (float param) =>
            {
                // The cast truncates, so the label can fall short of the final value; the next
                // callback sets it exactly.
                int div = (int)Mathf.Lerp(from,to,param);
                this.coinLabel.text = div.ToString();
            }, 1, 1).SetEase(DG.Tweening.Ease.InSine);
            seq.Append(t1);
            seq.AppendCallback(() =>
            {
                this.coinLabel.text = to.ToString();
            });

            seq.AppendInterval(0.5f);

            seq.AppendCallback(() =>
            {
                CloseAndCallback();
            });

            seq.Play();
        }

        void CloseAndCallback()
        {
            Singleton<ZUIManager>.Instance.PopDialog(this, () =>
            {
                if (this._callback != null)
                    this._callback();
            });
        }

        void FlyCoinAndSync(ZCoordinate co)
        {
            // The hidden template is cloned under the same parent, so each flight has its own
            // icon.
            var icon = GameObject.Instantiate(flyIcon, flyIcon.transform.parent);
            icon.SetActive(true);
            icon.transform.position = this._mapController.eraseMapBoard.Coordinate2WordPos(co);

            // The Bezier control point is the midpoint, raised to at least 75% of the screen
            // height or lifted by 20 if already higher. On a 1920-high screen, a midpoint at y =
            // 900 becomes 1440.
            Vector3 mid = (icon.transform.position + _flyTarget.position) * 0.5f;
            if (mid.y < Screen.height * 0.75f)
                mid.y = Screen.height * 0.75f;
            else
                mid.y += 20f;

            _flyingIcon++;

            // The collect effect is moved to the target and restarted on each landing, so quick
            // landings replay it.
            collectCoinEffect.transform.position = _flyTarget.position;
            icon.transform.DoBezier(mid, _flyTarget.position, 1.0f, Space.World).OnComplete(() =>
            {
                this.SyncCoin();

                if (!collectCoinEffect.gameObject.activeSelf)
                    collectCoinEffect.gameObject.SetActive(true);

                collectCoinEffect.Stop(true);
                collectCoinEffect.Play(true);
                this.GetEventComp().Send(GameEvents.PlaySound.Create("ui_coin"));

                GameObject.Destroy(icon);

                _flyingIcon--;
            });
        }

        private void SyncCoin()
        {
            // The total is recomputed from scratch: each COIN target adds current times 10, then
            // the explosion coins and base coins are added. A current of 7, 15 explosion coins and
            // a base of 50 give 70 + 15 + 50 = 135.
            ZEraseGoal eraseGoal = _mapController.eraseRuntime.goal;
            int goalCoin = 0;
            if (eraseGoal.IsCoinGoal)
            {
                for (int i = 0; i < eraseGoal.targets.Length; ++i)
                {
                    var target = eraseGoal.targets[i];

                    if (target.target == ZLvTarget.COIN)
                    {
                        goalCoin += target.current * 10;
                    }
                }
            }

            _totalCoin = goalCoin + _exploreCoin + _baseCoin;
            coinLabel.text = _totalCoin.ToString();
        }
    }
}
