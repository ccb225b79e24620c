/*
 * Defines the payload classes passed through the event system for shop purchases, debug admin
 * replies, prompts, intro guidance, social profile updates, camera control, board targets,
 * currency, daily tasks, chests, match flow and the home screen. Classes with no fields act as
 * pure signals, so their arrival is the whole message. Classes with fields pair them with a static
 * Create overload that takes one argument per field, so a sender can build a filled event in one
 * call. IsInGame, CameraSetState and PromptShowImage carry delegates, which lets the receiver
 * invoke code supplied by the sender.
 */
using System;
using UnityEngine;
using TaldaVel;


namespace GameEvents
{
    /// <summary>
    /// Each event type derives from FennoDorEventBase of itself; the parameterless Create comes from
    /// that base, and the static Create overloads below only fill fields on its result.
    /// </summary>
    public class HomeToMatch : FennoDorEventBase<HomeToMatch>
    {
    }

    public class IAP_PurchaseSuccess : FennoDorEventBase<IAP_PurchaseSuccess>
    {
        public int id;

        /// <summary>
        /// The parameterless Create() here binds to the inherited factory, because this overload
        /// needs an argument. The same holds for every overload in this file, since each one has at
        /// least one required parameter.
        /// </summary>
        public static IAP_PurchaseSuccess Create(int id)
        {
            var t = Create();
            t.id = id;
            return t;
        }
    }

    public class ShopRefresh : FennoDorEventBase<ShopRefresh>
    {
    }

    public class ShopBuyGold : FennoDorEventBase<ShopBuyGold>
    {
        public int id;
        public int price;
        /// <summary>
        /// Transform is a Unity object, so the event holds a reference to the sender's object, not
        /// a copy of it.
        /// </summary>
        public Transform transform;

        public static ShopBuyGold Create(int id, int price, Transform transform)
        {
            var t = Create();
            t.id = id;
            t.price = price;
            t.transform = transform;
            return t;
        }
    }

    public class ShopBuyDone : FennoDorEventBase<ShopBuyDone>
    {
        public int id;
        public int index;
        public bool success;

        public static ShopBuyDone Create(int id, int index, bool success)
        {
            var t = Create();
            t.id = id;
            t.index = index;
            t.success = success;
            return t;
        }
    }

    public class DebugAdminResponce : FennoDorEventBase<DebugAdminResponce>
    {
        public string cmd;
        public string resp;

        /// <summary>
        /// Pairs a command string with its response text, so a listener can match a reply to the
        /// command that produced it.
        /// </summary>
        public static DebugAdminResponce Create(string cmd, string resp)
        {
            var e = Create();
            e.cmd = cmd;
            e.resp = resp;
            return e;
        }
    }

    #region UI相关

    public class PromptShowImage : FennoDorEventBase<PromptShowImage>
    {
        public string text;
        public ZCommonPromptLayer.PromptUnit.Callback callback;

        /// <summary>
        /// callback defaults to null, so a prompt can be raised with no follow-up action, and any
        /// receiver that invokes it needs a null check.
        /// </summary>
        public static PromptShowImage Create(string text, ZCommonPromptLayer.PromptUnit.Callback callback = null)
        {
            var e = Create();
            e.text = text;
            e.callback = callback;
            return e;
        }
    }

    #endregion

    #region 新手引导相关

    public class IntroClickTarget : FennoDorEventBase<IntroClickTarget>
    {
        /// <summary>
        /// Arrays are reference types, so later changes to the caller's array are visible through
        /// this event.
        /// </summary>
        public string[] intros;
        public bool isMask;

        public static IntroClickTarget Create(string[] i, bool mask)
        {
            IntroClickTarget ict = Create();
            ict.intros = i;
            ict.isMask = mask;
            return ict;
        }
    }

    public class IntroReverseStep : FennoDorEventBase<IntroReverseStep>
    {
    }

    public class IntroUpdateHighlight : FennoDorEventBase<IntroUpdateHighlight>
    {
        public RectTransform area;
        public string[] intros;

        /// <summary>
        /// Parameters come as intros then area, the reverse of the field order;
        /// IntroUpdateTouchable uses the same order.
        /// </summary>
        public static IntroUpdateHighlight Create(string[] i, RectTransform r)
        {
            var iuh = Create();
            iuh.area = r;
            iuh.intros = i;
            return iuh;
        }
    }

    public class IntroUpdateTouchable : FennoDorEventBase<IntroUpdateTouchable>
    {
        public RectTransform area;
        public string[] intros;

        public static IntroUpdateTouchable Create(string[] i, RectTransform r)
        {
            var iut = Create();
            iut.area = r;
            iut.intros = i;
            return iut;
        }
    }

    #endregion

    #region Facebookt相关

    public class UpdateFacebookInfo : FennoDorEventBase<UpdateFacebookInfo>
    {
        public ZSocial.UserInfo info;

        public static UpdateFacebookInfo Create(ZSocial.UserInfo info)
        {
            var e = Create();
            e.info = info;
            return e;
        }
    }

    #endregion

    #region Camera

    public class CameraControlEnable : FennoDorEventBase<CameraControlEnable>
    {
        /// <summary>
        /// A single event type carries both states, so listeners read enable rather than reacting
        /// to the event alone.
        /// </summary>
        public bool enable;

        public static CameraControlEnable Create(bool enable)
        {
            var e = Create();
            e.enable = enable;
            return e;
        }
    }

    public class CameraSetState : FennoDorEventBase<CameraSetState>
    {
        public enum OPType
        {
            Reset,
            LookAt,
        }

        /// <summary>
        /// opType selects the camera operation. Create fills every field whatever the operation, so
        /// a Reset still receives pos, forward, distance and duration.
        /// </summary>
        public OPType opType;
        public Vector3 pos;
        public Vector3 forward;
        /// <summary>
        /// Create defaults this to null, so receivers that invoke it need a null check.
        /// </summary>
        public Action callback;
        public float distance;
        public float duration;

        public static CameraSetState Create(OPType opType, Vector3 pos, Vector3 forward, float distance, float duration,
            Action callback = null)
        {
            var e = Create();
            e.opType = opType;
            e.pos = pos;
            e.forward = forward;
            e.distance = distance;
            e.duration = duration;
            e.callback = callback;
            return e;
        }
    }

    #endregion
    #region Scene Targets

    public class SceneTargetMove : FennoDorEventBase<SceneTargetMove>
    {
        public enum MoveAction
        {
            START,
            /// <summary>
            /// 中间节点消失
            /// </summary>
            MOVED,
            END,
        }

        /// <summary>
        /// Defaults to START, the enum's first member, when an instance is used without the Create
        /// overload.
        /// </summary>
        public MoveAction action;

        public static SceneTargetMove Create(MoveAction action)
        {
            SceneTargetMove e = Create();
            e.action = action;
            return e;
        }
    }

    #endregion

    #region Shadow

    public class RefreshShadow : FennoDorEventBase<RefreshShadow>
    {

    }

    #endregion

    #region Gem2Coin

    public class Gem2Coin : FennoDorEventBase<Gem2Coin>
    {
        /// <summary>
        /// Both values are long, so totals above int.MaxValue pass through unchanged.
        /// </summary>
        public long CurrentCoin;
        public long CurrentGem;

        public static Gem2Coin Create(long coin, long gem)
        {
            Gem2Coin e = Create();

            e.CurrentCoin = coin;
            e.CurrentGem = gem;

            return e;
        }
    }

    #endregion

    #region Daily

    public class DailyTaskFilter : FennoDorEventBase<DailyTaskFilter>
    {
        /// <summary>
        /// The event carries a whole daily quest table entry, so receivers read whatever fields
        /// they need from cfg.
        /// </summary>
        public ZTableDailyQuest.Entry cfg;

        public static DailyTaskFilter Create(ZTableDailyQuest.Entry cfg)
        {
            DailyTaskFilter e = Create();
            e.cfg = cfg;
            return e;
        }
    }

    #endregion

    #region Chest

    public class ChestRewardPicked : FennoDorEventBase<ChestRewardPicked>
    {
        public int rewardIdx;
        public int cardIndex;

        public static ChestRewardPicked Create(int rewardIdx, int cardIndex)
        {
            ChestRewardPicked e = Create();
            e.rewardIdx = rewardIdx;
            e.cardIndex = cardIndex;

            return e;
        }
    }

    #endregion

    #region Match

    public class GameMatchAnimDone : FennoDorEventBase<GameMatchAnimDone>
    {
    }

    public class SwapFinish : FennoDorEventBase<SwapFinish>
    {
    }

    public class DoubleTapFinish : FennoDorEventBase<DoubleTapFinish>
    {
    }

    public class GameMatchWaitForInput : FennoDorEventBase<GameMatchWaitForInput>
    {
    }

    #endregion

    #region Home

    public class MainAnimHintPlay : FennoDorEventBase<MainAnimHintPlay>
    {
    }

    public class IsInGame : FennoDorEventBase<IsInGame>
    {
        /// <summary>
        /// The answer travels back through this callback rather than through the event itself, so
        /// the handler must invoke it for the sender to learn the result.
        /// </summary>
        public Action<bool> callback;

        public static IsInGame Create(Action<bool> callback)
        {
            IsInGame e = Create();
            e.callback = callback;
            return e;
        }
    }


    #endregion

    public class GoldMultiply : FennoDorEventBase<GoldMultiply>
    {
        /// <summary>
        /// mul is copied unchanged with no range check, so zero or negative values reach receivers
        /// as given.
        /// </summary>
        public int multiply;

        public static GoldMultiply Create(int mul)
        {
            GoldMultiply gm = Create();
            gm.multiply = mul;
            return gm;
        }
    }

    /// <summary>
    /// From here on, the classes carry no fields, so listeners react only to the type being raised.
    /// </summary>
    public class AddMoveOrTime : FennoDorEventBase<AddMoveOrTime>
    {
    }
    public class GDPRAgreed : FennoDorEventBase<GDPRAgreed>
    {
    }
    
    public class StartChangeNameFte : FennoDorEventBase<StartChangeNameFte>
    {
    }

    public class EndChangeNameFte : FennoDorEventBase<EndChangeNameFte>
    {
    }
    
    public class GameTargetDisplayDialogClosed : FennoDorEventBase<GameTargetDisplayDialogClosed>
    {
    }
    
    public class LevelChestAnimationFinished : FennoDorEventBase<LevelChestAnimationFinished>
    {
    }
}
