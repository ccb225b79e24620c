/*
 * Maps numeric message ids to Protobuf message types and keeps one parser per type. Callers can
 * turn an incoming id into a type and that type into its parser, or find the id for an outgoing
 * type. Setup fills all three static tables in one pass, and every lookup only reads them. Setup
 * must therefore run first: before it, GetMessageParser returns null and the two id/type lookups
 * throw. The Contain methods let a caller test a key without risking an exception.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;

//customize start
namespace Proto
{
    public class ProtoDic
    {
        /// <summary>
        /// Set by the first Setup call so that later calls return without registering again;
        /// nothing clears it.
        /// </summary>
        private static bool _init = false;

        /// <summary>
        /// Keyed by RuntimeTypeHandle, not Type, so GetMessageParser is looked up with a handle
        /// such as typeof(T).TypeHandle. The values are each registered MessageParser&lt;T&gt;
        /// stored as its non-generic MessageParser base.
        /// </summary>
        private static Dictionary<RuntimeTypeHandle, MessageParser> _parsers =
            new Dictionary<RuntimeTypeHandle, MessageParser>();

        /// <summary>
        /// The two maps are inverses only while each id and each type is registered once. A
        /// repeated id or type replaces the entry in one map and leaves the old pairing in the
        /// other.
        /// </summary>
        private static Dictionary<Type, int> _type2protoid = new Dictionary<Type, int>();
        private static Dictionary<int, Type> _protoid2type = new Dictionary<int, Type>();

        /// <summary>
        /// Uses indexer assignment rather than Add, so registering a type or id again replaces the
        /// entry instead of throwing. The generic constraint ties the parser to T, so the parser
        /// stored under a type's handle always parses that type.
        /// </summary>
        private static void register<T>(int msgid, MessageParser<T> parser) where T : IMessage<T>
        {
            Type type = typeof(T);
            int protoId = msgid;

            _parsers[type.TypeHandle] = parser;
            _type2protoid[type] = protoId;
            _protoid2type[protoId] = type;
        }

        public static void Setup()
        {
            // Every call after the first returns here, so calling Setup repeatedly is harmless and
            // keeps the first registration.
            if (_init)
            {
                return;
            }

            // The flag is set before any register call runs, so if one of them threw, later Setup
            // calls would still return early with the tables only partly filled.
            _init = true;

            // Each number here is the id a message is sent and resolved by. From 259 on, most ids
            // form request/response pairs, such as UseItemReq 269 and UseItemRsp 270. Some types
            // stand alone, such as SyncMoneyRsp 264 through SyncChestRsp 268, or KickOutMsg 336.
            register(3, Msg.LoginReq.Parser);
            register(4, Msg.LoginRsp.Parser);
            register(259, Msg.AdConfReq.Parser);
            register(260, Msg.AdConfRsp.Parser);
            register(261, Msg.AdminReq.Parser);
            register(262, Msg.AdminRsp.Parser);
            register(263, Msg.GameAdminReq.Parser);
            register(264, Msg.SyncMoneyRsp.Parser);
            register(265, Msg.SyncBallRsp.Parser);
            register(266, Msg.SyncClubRsp.Parser);
            register(267, Msg.SyncItemRsp.Parser);
            register(268, Msg.SyncChestRsp.Parser);
            register(269, Msg.UseItemReq.Parser);
            register(270, Msg.UseItemRsp.Parser);
            register(271, Msg.ChestOpenReq.Parser);
            register(272, Msg.ChestOpenRsp.Parser);
            register(273, Msg.ChestFreshReq.Parser);
            register(274, Msg.ChestFreshRsp.Parser);
            register(275, Msg.UpgradeClubReq.Parser);
            register(276, Msg.UpgradeClubRsp.Parser);
            register(277, Msg.BuyBallReq.Parser);
            register(278, Msg.BuyBallRsp.Parser);
            register(279, Msg.GoodsFreshReq.Parser);
            register(280, Msg.GoodsFreshRsp.Parser);
            register(281, Msg.MallBuyReq.Parser);
            register(282, Msg.MallBuyRsp.Parser);
            register(283, Msg.ErrorMsg.Parser);
            register(284, Msg.MatchReq.Parser);
            register(285, Msg.MatchRsp.Parser);
            register(286, Msg.MatchCancelReq.Parser);
            register(287, Msg.MatchCancelRsp.Parser);
            register(288, Msg.EnterRoomRsp.Parser);
            register(289, Msg.FightInfoRsp.Parser);
            register(290, Msg.HitStartRsp.Parser);
            register(291, Msg.HitActionMsg.Parser);
            register(292, Msg.HitResultReq.Parser);
            register(293, Msg.HitResultRsp.Parser);
            register(294, Msg.HitEndReq.Parser);
            register(295, Msg.HitEndRsp.Parser);
            register(296, Msg.FightFinishReq.Parser);
            register(297, Msg.FightFinishRsp.Parser);
            register(298, Msg.HitCountDownRsp.Parser);
            register(299, Msg.RoomCmdReq.Parser);
            register(300, Msg.RoomCmdRsp.Parser);
            register(301, Msg.ChangeBallReq.Parser);
            register(302, Msg.ChangeBallRsp.Parser);
            register(303, Msg.RestartReq.Parser);
            register(304, Msg.RestartRsp.Parser);
            register(305, Msg.ReconnectReq.Parser);
            register(306, Msg.ReconnectRsp.Parser);
            register(307, Msg.FriendFightReq.Parser);
            register(308, Msg.FriendFightRsp.Parser);
            register(309, Msg.FbIdToUidReq.Parser);
            register(310, Msg.FbIdToUidRsp.Parser);
            register(311, Msg.SendCoinsReq.Parser);
            register(312, Msg.SendCoinsRsp.Parser);
            register(313, Msg.InviteFriendsReq.Parser);
            register(314, Msg.InviteFriendsRsp.Parser);
            register(315, Msg.SentCoinUidListReq.Parser);
            register(316, Msg.SentCoinUidListRsp.Parser);
            register(317, Msg.GmReq.Parser);
            register(318, Msg.GmRsp.Parser);
            register(319, Msg.GuildCmdReq.Parser);
            register(320, Msg.GuildCmdRsp.Parser);
            register(321, Msg.GuildInfoRsp.Parser);
            register(322, Msg.GuildMemberRsp.Parser);
            register(323, Msg.GuildCreateReq.Parser);
            register(324, Msg.GuildCreateRsp.Parser);
            register(325, Msg.GuildModifyReq.Parser);
            register(326, Msg.GuildFindReq.Parser);
            register(327, Msg.GuildFindRsp.Parser);
            register(328, Msg.TransactionReq.Parser);
            register(329, Msg.TransactionRsp.Parser);
            register(330, Msg.BindFacebookReq.Parser);
            register(331, Msg.BindFacebookRsp.Parser);
            register(332, Msg.AuthReq.Parser);
            register(333, Msg.AuthRsp.Parser);
            register(334, Msg.LogoutReq.Parser);
            register(335, Msg.LogoutRsp.Parser);
            register(336, Msg.KickOutMsg.Parser);
            register(337, Msg.ForceUpgradeRsp.Parser);
            register(338, Msg.FacebookAwardReq.Parser);
            register(339, Msg.SyncPropRsp.Parser);
            register(340, Msg.AskDataReq.Parser);
            register(341, Msg.SyncFightInfoRsp.Parser);
            register(342, Msg.UserBriefReq.Parser);
            register(343, Msg.UserBriefRsp.Parser);
            register(344, Msg.UserStatusReq.Parser);
            register(345, Msg.UserStatusRsp.Parser);
            register(346, Msg.MailFreshReq.Parser);
            register(347, Msg.MailFreshRsp.Parser);
            register(348, Msg.MailSendReq.Parser);
            register(349, Msg.MailSendRsp.Parser);
            register(350, Msg.MailCollectReq.Parser);
            register(351, Msg.MailCollectRsp.Parser);
            register(352, Msg.HeartbeatReq.Parser);
            register(353, Msg.HeartbeatRsp.Parser);
            register(354, Msg.BroadcastRsp.Parser);
            register(355, Msg.SetAvatarReq.Parser);
            register(356, Msg.SetAvatarRsp.Parser);
            register(357, Msg.SyncAvatarRsp.Parser);
            register(358, Msg.SyncVipRsp.Parser);
            register(359, Msg.VipRewardReq.Parser);
            register(360, Msg.VipRewardRsp.Parser);
            register(361, Msg.RewardVideoReq.Parser);
            register(362, Msg.RewardVideoRsp.Parser);
            register(363, Msg.NewDayReq.Parser);
            register(364, Msg.NewDayRsp.Parser);
            register(365, Msg.CommandReq.Parser);
            register(366, Msg.CommandRsp.Parser);
            register(367, Msg.RankListReq.Parser);
            register(368, Msg.RankListRsp.Parser);
            register(369, Msg.RankUpdateReq.Parser);
            register(370, Msg.UnlockTourRsp.Parser);
            register(371, Msg.SyncTourRsp.Parser);
            register(372, Msg.PingMsg.Parser);
            register(373, Msg.RobotDataReq.Parser);
            register(374, Msg.ChangeNameReq.Parser);
            register(375, Msg.ChangeNameRsp.Parser);
            register(376, Msg.RobotHitResultReq.Parser);
            register(377, Msg.RoomChatMsg.Parser);
            register(378, Msg.BonusOpenReq.Parser);
            register(379, Msg.BonusOpenRsp.Parser);
            register(380, Msg.BonusSignupReq.Parser);
            register(381, Msg.BonusSignupRsp.Parser);
            register(382, Msg.BonusUploadReq.Parser);
            register(383, Msg.BonusUploadRsp.Parser);
            register(384, Msg.BonusAwardReq.Parser);
            register(385, Msg.BonusAwardRsp.Parser);
            register(386, Msg.BonusRankReq.Parser);
            // A new message type is added by appending another register call with an unused id;
            // reusing an id replaces that id's earlier type in _protoid2type.
            register(387, Msg.BonusRankRsp.Parser);
        }

        /// <summary>
        /// TryGetValue leaves the out value at its default, so an unregistered handle yields null,
        /// and so does every handle before Setup runs.
        /// </summary>
        public static MessageParser GetMessageParser(RuntimeTypeHandle typeHandle)
        {
            MessageParser parser;
            _parsers.TryGetValue(typeHandle, out parser);
            return parser;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown id. For example, after Setup, 3
        /// gives Msg.LoginReq while 5 throws, so test ids from the network with ContainProtoId
        /// first.
        /// </summary>
        public static Type GetProtoTypeByProtoId(int protoId)
        {
            return _protoid2type[protoId];
        }

        /// <summary>
        /// Mirrors the id lookup: typeof(Msg.LoginRsp) gives 4, and a type that was never
        /// registered throws KeyNotFoundException.
        /// </summary>
        public static int GetProtoIdByProtoType(Type type)
        {
            return _type2protoid[type];
        }

        /// <summary>
        /// This check and the one below pair with the two throwing lookups; both return false until
        /// Setup has run.
        /// </summary>
        public static bool ContainProtoId(int protoId)
        {
            return _protoid2type.ContainsKey(protoId);
        }

        public static bool ContainProtoType(Type type)
        {
            return _type2protoid.ContainsKey(type);
        }
    }
}
//customize end
