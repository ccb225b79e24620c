/*
 * Defines the protocol's enums as Google.Protobuf C# types: result codes carried in replies, the
 * steps of a friend match, a guide flag, and the message-type numbers that tag each payload. Each
 * member's number is its value on the wire, and its OriginalName attribute holds the schema
 * spelling, which Google.Protobuf's JSON formatter and reflection use instead of the C# name.
 * Numbers are grouped into blocks by feature with gaps between them, so a value's numeric range,
 * not its position in the list, tells which block it belongs to.
 */
namespace Msg
{
	/// <summary>
	/// C# initializes an enum to 0, so an ErrorCode that is never assigned reads as ErrSucceed; a
	/// check written as code == ErrSucceed rejects every other member, ErrResultPass (1) included,
	/// so a caller that accepts a pass result has to test for it as well.
	/// </summary>
	public enum ErrorCode {
		[Google.Protobuf.Reflection.OriginalName("ERR_SUCCEED")] ErrSucceed = 0,
		[Google.Protobuf.Reflection.OriginalName("ERR_RESULT_PASS")] ErrResultPass = 1,
		/// <summary>
		/// ErrFail through ErrServerMaintainance form the general block from 2 to 15; 16 to 20 are
		/// unassigned, so an int in that gap cast to ErrorCode names no member and Enum.IsDefined
		/// returns false for it.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_FAIL")] ErrFail = 2,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_CFG")] ErrNoCfg = 3,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_USER")] ErrNoUser = 4,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_ROOM")] ErrNoRoom = 5,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_MONEY")] ErrNoMoney = 6,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_COIN")] ErrNoCoin = 7,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_GEM")] ErrNoGem = 8,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_ITEM")] ErrNoItem = 9,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_CHEST")] ErrNoChest = 10,
		[Google.Protobuf.Reflection.OriginalName("ERR_LOW_LEVEL")] ErrLowLevel = 11,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_MAP_ACCESS")] ErrNoMapAccess = 12,
		[Google.Protobuf.Reflection.OriginalName("ERR_BAD_PARAMS")] ErrBadParams = 13,
		[Google.Protobuf.Reflection.OriginalName("ERR_BAD_HITTER")] ErrBadHitter = 14,
		[Google.Protobuf.Reflection.OriginalName("ERR_SERVER_MAINTAINANCE")] ErrServerMaintainance = 15,
		/// <summary>
		/// 21 and 22 cover failed lookups of a ball or a club; 23 to 29 are unassigned and the next
		/// block starts at 30.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_FIND_BALL")] ErrNoFindBall = 21,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_FIND_CLUB")] ErrNoFindClub = 22,
		/// <summary>
		/// Login results occupy 30 to 32.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_LOGIN_REPEAT")] ErrLoginRepeat = 30,
		[Google.Protobuf.Reflection.OriginalName("ERR_LOGIN_FORBID")] ErrLoginForbid = 31,
		[Google.Protobuf.Reflection.OriginalName("ERR_LOGIN_BAD_SECRET")] ErrLoginBadSecret = 32,
		/// <summary>
		/// Match results run 40 to 44 and fight results continue directly at 45 with no gap, so a
		/// range test such as 40 to 49 would mix match and fight codes; split at 45 to tell them
		/// apart.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_MATCH_WAITING")] ErrMatchWaiting = 40,
		[Google.Protobuf.Reflection.OriginalName("ERR_MATCH_OVERTIME")] ErrMatchOvertime = 41,
		[Google.Protobuf.Reflection.OriginalName("ERR_MATCH_BAD_STATE")] ErrMatchBadState = 42,
		[Google.Protobuf.Reflection.OriginalName("ERR_MATCH_UNLOCK")] ErrMatchUnlock = 43,
		[Google.Protobuf.Reflection.OriginalName("ERR_MATCH_INVITATING")] ErrMatchInvitating = 44,
		/// <summary>
		/// Fight results run 45 to 51; 52 to 54 are unassigned.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_FIGHT_OVER_RECONNECT_NUM")] ErrFightOverReconnectNum = 45,
		[Google.Protobuf.Reflection.OriginalName("ERR_FIGHT_FINISH")] ErrFightFinish = 46,
		[Google.Protobuf.Reflection.OriginalName("ERR_FIGHT_BAD_HITTER")] ErrFightBadHitter = 47,
		[Google.Protobuf.Reflection.OriginalName("ERR_FIGHT_BAD_STATE")] ErrFightBadState = 48,
		[Google.Protobuf.Reflection.OriginalName("ERR_FIGHT_NO_USER")] ErrFightNoUser = 49,
		[Google.Protobuf.Reflection.OriginalName("ERR_FIGHT_EVENT_DUPLICATE")] ErrFightEventDuplicate = 50,
		[Google.Protobuf.Reflection.OriginalName("ERR_FIGHT_EVENT_BAD_PREVID")] ErrFightEventBadPrevid = 51,
		/// <summary>
		/// Ball-change results occupy 55 to 57.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_CHANGE_BALL_NO_ROOM")] ErrChangeBallNoRoom = 55,
		[Google.Protobuf.Reflection.OriginalName("ERR_CHANGE_BALL_NO_BALL")] ErrChangeBallNoBall = 56,
		[Google.Protobuf.Reflection.OriginalName("ERR_CHANGE_BALL_FIGHTING")] ErrChangeBallFighting = 57,
		/// <summary>
		/// Restart results occupy 60 to 62.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_RESTART_BAD_TOURID")] ErrRestartBadTourid = 60,
		[Google.Protobuf.Reflection.OriginalName("ERR_RESTART_SELF")] ErrRestartSelf = 61,
		[Google.Protobuf.Reflection.OriginalName("ERR_RESTART_OPPO")] ErrRestartOppo = 62,
		/// <summary>
		/// 70 to 81 is one unbroken run covering club level, fragments, chest unlock, open and
		/// refresh, goods and the shop, so new codes for any of these cannot be added inside it
		/// without renumbering.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_CLUB_MAX_LEVEL")] ErrClubMaxLevel = 70,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_FRAGMENT")] ErrNoFragment = 71,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_NEED_UNLOCK_CHEST")] ErrNoNeedUnlockChest = 72,
		[Google.Protobuf.Reflection.OriginalName("ERR_UNLOCK_CHEST_OVER")] ErrUnlockChestOver = 73,
		[Google.Protobuf.Reflection.OriginalName("ERR_OPEN_CHEST_UNLOCK")] ErrOpenChestUnlock = 74,
		[Google.Protobuf.Reflection.OriginalName("ERR_OPEN_CHEST_BAD_TIME")] ErrOpenChestBadTime = 75,
		[Google.Protobuf.Reflection.OriginalName("ERR_OPEN_CHEST_UNFINISH")] ErrOpenChestUnfinish = 76,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_NEED_FRESH_CHEST")] ErrNoNeedFreshChest = 77,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_NEED_FRESH_GOODS")] ErrNoNeedFreshGoods = 78,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_GOODS")] ErrNoGoods = 79,
		[Google.Protobuf.Reflection.OriginalName("ERR_GOODS_OVER_BUY")] ErrGoodsOverBuy = 80,
		[Google.Protobuf.Reflection.OriginalName("ERR_SHOP_NO_CHEST")] ErrShopNoChest = 81,
		/// <summary>
		/// 101 to 103 stand apart from the gameplay codes and cover verification, a repeated order
		/// and an internal server error.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_VERIFY_FAILED")] ErrVerifyFailed = 101,
		[Google.Protobuf.Reflection.OriginalName("ERR_DUPLICATE_ORDER")] ErrDuplicateOrder = 102,
		[Google.Protobuf.Reflection.OriginalName("ERR_SERVER_INTERNAL_ERR")] ErrServerInternalErr = 103,
		/// <summary>
		/// 110 to 113 cover avatar, VIP reward and video cases.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_AVATAR_UNLOCK")] ErrAvatarUnlock = 110,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_VIP_REWARD")] ErrNoVipReward = 111,
		[Google.Protobuf.Reflection.OriginalName("ERR_VIDEO_NOT_FIGHT")] ErrVideoNotFight = 112,
		[Google.Protobuf.Reflection.OriginalName("ERR_VIDEO_HAS_VIP")] ErrVideoHasVip = 113,
		/// <summary>
		/// 120 and 121 are followed by a lone 131; 122 to 130 and 132 to 149 are unassigned.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_RANK")] ErrNoRank = 120,
		[Google.Protobuf.Reflection.OriginalName("ERR_GUIDE_BAD_PROGRESS")] ErrGuideBadProgress = 121,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_USEABLE_SERVER")] ErrNoUseableServer = 131,
		/// <summary>
		/// Guild results occupy 150 to 153.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_HAS_GUILD")] ErrHasGuild = 150,
		[Google.Protobuf.Reflection.OriginalName("ERR_NO_GUILD")] ErrNoGuild = 151,
		[Google.Protobuf.Reflection.OriginalName("ERR_NOT_IN_GUILD")] ErrNotInGuild = 152,
		[Google.Protobuf.Reflection.OriginalName("ERR_GUILD_FULL")] ErrGuildFull = 153,
		/// <summary>
		/// Friend-fight results occupy 200 to 203; the spellings Invitationing here and Invitating
		/// at 44 are part of the schema names and must be kept as written for JSON to match.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_FRIEND_FIGHT_FIGHTING")] ErrFriendFightFighting = 200,
		[Google.Protobuf.Reflection.OriginalName("ERR_FRIEND_FIGHT_INVITATIONING")] ErrFriendFightInvitationing = 201,
		[Google.Protobuf.Reflection.OriginalName("ERR_FRIEND_FIGHT_INVALID")] ErrFriendFightInvalid = 202,
		[Google.Protobuf.Reflection.OriginalName("ERR_FRIEND_FIGHT_OFFLINE")] ErrFriendFightOffline = 203,
		/// <summary>
		/// Bonus results run 300 to 304, the highest ErrorCode values.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ERR_BONUS_SIGNUP_NOT_NEED")] ErrBonusSignupNotNeed = 300,
		[Google.Protobuf.Reflection.OriginalName("ERR_BONUS_SIGNUP_NO_MONEY")] ErrBonusSignupNoMoney = 301,
		[Google.Protobuf.Reflection.OriginalName("ERR_BONUS_SIGNUP_UNLOCK")] ErrBonusSignupUnlock = 302,
		[Google.Protobuf.Reflection.OriginalName("ERR_BONUS_NOT_OPEN")] ErrBonusNotOpen = 303,
		[Google.Protobuf.Reflection.OriginalName("ERR_BONUS_NO_AWARD")] ErrBonusNoAward = 304,
	}
	/// <summary>
	/// Values run 0 to 6 with no gaps, so casting any int in that range names a member; because C#
	/// defaults an enum to 0, a field of this type that is never assigned reads as Invitation, not
	/// as a separate empty state.
	/// </summary>
	public enum FriendFightMode {
		[Google.Protobuf.Reflection.OriginalName("Invitation")] Invitation = 0,
		[Google.Protobuf.Reflection.OriginalName("Cancel")] Cancel = 1,
		[Google.Protobuf.Reflection.OriginalName("Accept")] Accept = 2,
		[Google.Protobuf.Reflection.OriginalName("Refuse")] Refuse = 3,
		[Google.Protobuf.Reflection.OriginalName("EnterRoom")] EnterRoom = 4,
		[Google.Protobuf.Reflection.OriginalName("LockCoin")] LockCoin = 5,
		/// <summary>
		/// CancelAll comes after LockCoin at 6; renumbering existing members would change what
		/// peers on the same schema read for each value.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("CancelAll")] CancelAll = 6,
	}
	/// <summary>
	/// Only two values; None (0) is what an unassigned field of this type reads as.
	/// </summary>
	public enum GuideFlag {
		[Google.Protobuf.Reflection.OriginalName("None")] None = 0,
		[Google.Protobuf.Reflection.OriginalName("Fight")] Fight = 1,
	}
	/// <summary>
	/// Most requests sit at n with their response at n + 1, for example AuthReq 1 and AuthRsp 2, or
	/// UseItemReq 100 and UseItemRsp 101; Unknown (0) is the value of an unassigned MsgID.
	/// </summary>
	public enum MsgID {
		[Google.Protobuf.Reflection.OriginalName("UNKNOWN")] Unknown = 0,
		[Google.Protobuf.Reflection.OriginalName("AUTH_REQ")] AuthReq = 1,
		[Google.Protobuf.Reflection.OriginalName("AUTH_RSP")] AuthRsp = 2,
		[Google.Protobuf.Reflection.OriginalName("LOGIN_REQ")] LoginReq = 3,
		[Google.Protobuf.Reflection.OriginalName("LOGIN_RSP")] LoginRsp = 4,
		[Google.Protobuf.Reflection.OriginalName("LOGOUT_REQ")] LogoutReq = 5,
		[Google.Protobuf.Reflection.OriginalName("LOGOUT_RSP")] LogoutRsp = 6,
		[Google.Protobuf.Reflection.OriginalName("ASK_DATA_REQ")] AskDataReq = 7,
		/// <summary>
		/// SyncPropRsp through KickOut (8 to 11) have no request partner in this enum, so the n and
		/// n + 1 pairing does not apply to them.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("SYNC_PROP_RSP")] SyncPropRsp = 8,
		[Google.Protobuf.Reflection.OriginalName("SYNC_FIGHT_INFO_RSP")] SyncFightInfoRsp = 9,
		[Google.Protobuf.Reflection.OriginalName("FORCE_UPGRADE_RSP")] ForceUpgradeRsp = 10,
		[Google.Protobuf.Reflection.OriginalName("KICK_OUT")] KickOut = 11,
		/// <summary>
		/// Item, club, shop and sync messages use 100 to 118; the unpaired Sync responses at 108 to
		/// 112 shift the pairing, so requests are even below 108 but odd from ChestOpenReq at 113
		/// on, and parity alone cannot tell a request from a response.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("USE_ITEM_REQ")] UseItemReq = 100,
		[Google.Protobuf.Reflection.OriginalName("USE_ITEM_RSP")] UseItemRsp = 101,
		[Google.Protobuf.Reflection.OriginalName("UPGRADE_CLUB_REQ")] UpgradeClubReq = 102,
		[Google.Protobuf.Reflection.OriginalName("UPGRADE_CLUB_RSP")] UpgradeClubRsp = 103,
		[Google.Protobuf.Reflection.OriginalName("BUY_BALL_REQ")] BuyBallReq = 104,
		[Google.Protobuf.Reflection.OriginalName("BUY_BALL_RSP")] BuyBallRsp = 105,
		[Google.Protobuf.Reflection.OriginalName("MALL_BUY_REQ")] MallBuyReq = 106,
		[Google.Protobuf.Reflection.OriginalName("MALL_BUY_RSP")] MallBuyRsp = 107,
		[Google.Protobuf.Reflection.OriginalName("SYNC_MONEY_RSP")] SyncMoneyRsp = 108,
		[Google.Protobuf.Reflection.OriginalName("SYNC_BALL_RSP")] SyncBallRsp = 109,
		[Google.Protobuf.Reflection.OriginalName("SYNC_CLUB_RSP")] SyncClubRsp = 110,
		[Google.Protobuf.Reflection.OriginalName("SYNC_ITEM_RSP")] SyncItemRsp = 111,
		[Google.Protobuf.Reflection.OriginalName("SYNC_CHEST_RSP")] SyncChestRsp = 112,
		[Google.Protobuf.Reflection.OriginalName("CHEST_OPEN_REQ")] ChestOpenReq = 113,
		[Google.Protobuf.Reflection.OriginalName("CHEST_OPEN_RSP")] ChestOpenRsp = 114,
		[Google.Protobuf.Reflection.OriginalName("CHEST_FRESH_REQ")] ChestFreshReq = 115,
		[Google.Protobuf.Reflection.OriginalName("CHEST_FRESH_RSP")] ChestFreshRsp = 116,
		[Google.Protobuf.Reflection.OriginalName("GOODS_FRESH_REQ")] GoodsFreshReq = 117,
		[Google.Protobuf.Reflection.OriginalName("GOODS_FRESH_RSP")] GoodsFreshRsp = 118,
		/// <summary>
		/// Match and fight messages use 200 to 222; EnterRoomRsp, FightInfoRsp, HitStartRsp,
		/// HitActionMsg and HitCountdownRsp have no matching request here, which moves the later
		/// pairs, e.g. HitResultReq 214 with HitResultRsp 215.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("MATCH_REQ")] MatchReq = 200,
		[Google.Protobuf.Reflection.OriginalName("MATCH_RSP")] MatchRsp = 201,
		[Google.Protobuf.Reflection.OriginalName("MATCH_CANCEL_REQ")] MatchCancelReq = 202,
		[Google.Protobuf.Reflection.OriginalName("MATCH_CANCEL_RSP")] MatchCancelRsp = 203,
		[Google.Protobuf.Reflection.OriginalName("RESTART_REQ")] RestartReq = 204,
		[Google.Protobuf.Reflection.OriginalName("RESTART_RSP")] RestartRsp = 205,
		[Google.Protobuf.Reflection.OriginalName("RECONNECT_REQ")] ReconnectReq = 206,
		[Google.Protobuf.Reflection.OriginalName("RECONNECT_RSP")] ReconnectRsp = 207,
		[Google.Protobuf.Reflection.OriginalName("ENTER_ROOM_RSP")] EnterRoomRsp = 208,
		[Google.Protobuf.Reflection.OriginalName("FIGHT_INFO_RSP")] FightInfoRsp = 209,
		[Google.Protobuf.Reflection.OriginalName("CHANGE_BALL_REQ")] ChangeBallReq = 210,
		[Google.Protobuf.Reflection.OriginalName("CHANGE_BALL_RSP")] ChangeBallRsp = 211,
		[Google.Protobuf.Reflection.OriginalName("HIT_START_RSP")] HitStartRsp = 212,
		[Google.Protobuf.Reflection.OriginalName("HIT_ACTION_MSG")] HitActionMsg = 213,
		[Google.Protobuf.Reflection.OriginalName("HIT_RESULT_REQ")] HitResultReq = 214,
		[Google.Protobuf.Reflection.OriginalName("HIT_RESULT_RSP")] HitResultRsp = 215,
		[Google.Protobuf.Reflection.OriginalName("HIT_END_REQ")] HitEndReq = 216,
		[Google.Protobuf.Reflection.OriginalName("HIT_END_RSP")] HitEndRsp = 217,
		[Google.Protobuf.Reflection.OriginalName("HIT_COUNTDOWN_RSP")] HitCountdownRsp = 218,
		[Google.Protobuf.Reflection.OriginalName("FIGHT_FINISH_REQ")] FightFinishReq = 219,
		[Google.Protobuf.Reflection.OriginalName("FIGHT_FINISH_RSP")] FightFinishRsp = 220,
		[Google.Protobuf.Reflection.OriginalName("ROOM_CMD_REQ")] RoomCmdReq = 221,
		[Google.Protobuf.Reflection.OriginalName("ROOM_CMD_RSP")] RoomCmdRsp = 222,
		/// <summary>
		/// Mail uses 300 to 305 and ranking 350 to 353, each as request and response pairs.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("MAIL_FRESH_REQ")] MailFreshReq = 300,
		[Google.Protobuf.Reflection.OriginalName("MAIL_FRESH_RSP")] MailFreshRsp = 301,
		[Google.Protobuf.Reflection.OriginalName("MAIL_SEND_REQ")] MailSendReq = 302,
		[Google.Protobuf.Reflection.OriginalName("MAIL_SEND_RSP")] MailSendRsp = 303,
		[Google.Protobuf.Reflection.OriginalName("MAIL_COLLECT_REQ")] MailCollectReq = 304,
		[Google.Protobuf.Reflection.OriginalName("MAIL_COLLECT_RSP")] MailCollectRsp = 305,
		[Google.Protobuf.Reflection.OriginalName("RANK_UPDATE_REQ")] RankUpdateReq = 350,
		[Google.Protobuf.Reflection.OriginalName("RANK_UPDATE_RSP")] RankUpdateRsp = 351,
		[Google.Protobuf.Reflection.OriginalName("RANK_LIST_REQ")] RankListReq = 352,
		[Google.Protobuf.Reflection.OriginalName("RANK_LIST_RSP")] RankListRsp = 353,
		/// <summary>
		/// 400 to 407 are paired; the OriginalName keeps mixed case such as FBID_To_UID_REQ, and
		/// the JSON formatter writes that exact spelling, not the C# name FbidToUidReq.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("FBID_To_UID_REQ")] FbidToUidReq = 400,
		[Google.Protobuf.Reflection.OriginalName("FBID_To_UID_RSP")] FbidToUidRsp = 401,
		[Google.Protobuf.Reflection.OriginalName("SEND_COINS_REQ")] SendCoinsReq = 402,
		[Google.Protobuf.Reflection.OriginalName("SEND_COINS_RSP")] SendCoinsRsp = 403,
		[Google.Protobuf.Reflection.OriginalName("INVITE_FRIEND_REQ")] InviteFriendReq = 404,
		[Google.Protobuf.Reflection.OriginalName("INVITE_FRIEND_RSP")] InviteFriendRsp = 405,
		[Google.Protobuf.Reflection.OriginalName("SENT_COIN_UID_LIST_REQ")] SentCoinUidListReq = 406,
		[Google.Protobuf.Reflection.OriginalName("SENT_COIN_UID_LIST_RSP")] SentCoinUidListRsp = 407,
		/// <summary>
		/// 500 to 505; GM_Req and GM_Rsp keep mixed case in their OriginalName, BroadcastRsp has no
		/// request, and GameAdminReq at 505 has no response listed.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ADMIN_REQ")] AdminReq = 500,
		[Google.Protobuf.Reflection.OriginalName("ADMIN_RSP")] AdminRsp = 501,
		[Google.Protobuf.Reflection.OriginalName("GM_Req")] GmReq = 502,
		[Google.Protobuf.Reflection.OriginalName("GM_Rsp")] GmRsp = 503,
		[Google.Protobuf.Reflection.OriginalName("BROADCAST_RSP")] BroadcastRsp = 504,
		[Google.Protobuf.Reflection.OriginalName("GAME_ADMIN_REQ")] GameAdminReq = 505,
		/// <summary>
		/// Avatar messages use 520 to 522, with SyncAvatarRsp unpaired.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("SET_AVATAR_REQ")] SetAvatarReq = 520,
		[Google.Protobuf.Reflection.OriginalName("SET_AVATAR_RSP")] SetAvatarRsp = 521,
		[Google.Protobuf.Reflection.OriginalName("SYNC_AVATAR_RSP")] SyncAvatarRsp = 522,
		[Google.Protobuf.Reflection.OriginalName("USER_BRIEF_REQ")] UserBriefReq = 540,
		[Google.Protobuf.Reflection.OriginalName("USER_BRIEF_RSP")] UserBriefRsp = 541,
		[Google.Protobuf.Reflection.OriginalName("SYNC_VIP_RSP")] SyncVipRsp = 560,
		[Google.Protobuf.Reflection.OriginalName("VIP_REWARD_REQ")] VipRewardReq = 561,
		[Google.Protobuf.Reflection.OriginalName("VIP_REWARD_RSP")] VipRewardRsp = 562,
		/// <summary>
		/// 580 to 586; BindFbidAwardReq at 584 has no response, so UserStatusReq follows at 585 and
		/// the n + 1 rule would wrongly pair 584 with 585.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("TRANSACTION_REQ")] TransactionReq = 580,
		[Google.Protobuf.Reflection.OriginalName("TRANSACTION_RSP")] TransactionRsp = 581,
		[Google.Protobuf.Reflection.OriginalName("BIND_FBID_REQ")] BindFbidReq = 582,
		[Google.Protobuf.Reflection.OriginalName("BIND_FBID_RSP")] BindFbidRsp = 583,
		[Google.Protobuf.Reflection.OriginalName("BIND_FBID_AWARD_REQ")] BindFbidAwardReq = 584,
		[Google.Protobuf.Reflection.OriginalName("USER_STATUS_REQ")] UserStatusReq = 585,
		[Google.Protobuf.Reflection.OriginalName("USER_STATUS_RSP")] UserStatusRsp = 586,
		[Google.Protobuf.Reflection.OriginalName("REWARD_VIDEO_REQ")] RewardVideoReq = 600,
		[Google.Protobuf.Reflection.OriginalName("REWARD_VIDEO_RSP")] RewardVideoRsp = 601,
		[Google.Protobuf.Reflection.OriginalName("NEW_DAY_REQ")] NewDayReq = 620,
		[Google.Protobuf.Reflection.OriginalName("NEW_DAY_RSP")] NewDayRsp = 621,
		[Google.Protobuf.Reflection.OriginalName("COMMAND_REQ")] CommandReq = 640,
		[Google.Protobuf.Reflection.OriginalName("COMMAND_RSP")] CommandRsp = 641,
		[Google.Protobuf.Reflection.OriginalName("UNLOCK_TOUR_RSP")] UnlockTourRsp = 660,
		[Google.Protobuf.Reflection.OriginalName("SYNC_TOUR_RSP")] SyncTourRsp = 661,
		[Google.Protobuf.Reflection.OriginalName("HEARTBEAT_REQ")] HeartbeatReq = 680,
		[Google.Protobuf.Reflection.OriginalName("HEARTBEAT_RSP")] HeartbeatRsp = 681,
		/// <summary>
		/// The ad-config pair starts at 691 rather than at a round block start such as 680 or 700.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("ADCONF_REQ")] AdconfReq = 691,
		[Google.Protobuf.Reflection.OriginalName("ADCONF_RSP")] AdconfRsp = 692,
		/// <summary>
		/// Guild messages use 700 to 708; GuildModifyReq 707 is followed by GuildMemberRsp 708,
		/// which has a different name, so pairing by number alone would match the wrong kinds.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("GUILD_CMD_REQ")] GuildCmdReq = 700,
		[Google.Protobuf.Reflection.OriginalName("GUILD_CMD_RSP")] GuildCmdRsp = 701,
		[Google.Protobuf.Reflection.OriginalName("GUILD_CREATE_REQ")] GuildCreateReq = 702,
		[Google.Protobuf.Reflection.OriginalName("GUILD_CREATE_RSP")] GuildCreateRsp = 703,
		[Google.Protobuf.Reflection.OriginalName("GUILD_INFO_RSP")] GuildInfoRsp = 704,
		[Google.Protobuf.Reflection.OriginalName("GUILD_FIND_REQ")] GuildFindReq = 705,
		[Google.Protobuf.Reflection.OriginalName("GUILD_FIND_RSP")] GuildFindRsp = 706,
		[Google.Protobuf.Reflection.OriginalName("GUILD_MODIFY_REQ")] GuildModifyReq = 707,
		[Google.Protobuf.Reflection.OriginalName("GUILD_MEMBER_RSP")] GuildMemberRsp = 708,
		/// <summary>
		/// The 900 block starts at 900 and resumes at 903, leaving 901 and 902 unassigned; most
		/// members here are named Msg or Notify and have no partner, while CreateRoomReq 910 and
		/// CreateRoomRsp 911 follow the n + 1 pairing.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("TRANSFER_MSG")] TransferMsg = 900,
		[Google.Protobuf.Reflection.OriginalName("SERVER_STATE_MSG")] ServerStateMsg = 903,
		[Google.Protobuf.Reflection.OriginalName("SYNC_SERVER_INFOS_MSG")] SyncServerInfosMsg = 904,
		[Google.Protobuf.Reflection.OriginalName("REGISTER_REQ")] RegisterReq = 905,
		[Google.Protobuf.Reflection.OriginalName("REGISTER_RSP")] RegisterRsp = 906,
		[Google.Protobuf.Reflection.OriginalName("BIND_UID_MSG")] BindUidMsg = 907,
		[Google.Protobuf.Reflection.OriginalName("KICK_USER_MSG")] KickUserMsg = 908,
		[Google.Protobuf.Reflection.OriginalName("SWITCH_GAME_SERVER_MSG")] SwitchGameServerMsg = 909,
		[Google.Protobuf.Reflection.OriginalName("CREATE_ROOM_REQ")] CreateRoomReq = 910,
		[Google.Protobuf.Reflection.OriginalName("CREATE_ROOM_RSP")] CreateRoomRsp = 911,
		[Google.Protobuf.Reflection.OriginalName("NOTIFY_USER_ENTER_ROOM")] NotifyUserEnterRoom = 912,
		[Google.Protobuf.Reflection.OriginalName("NOTIFY_USER_LEAVE_ROOM")] NotifyUserLeaveRoom = 913,
		[Google.Protobuf.Reflection.OriginalName("NOTIFY_USER_FIGHT_RESULT")] NotifyUserFightResult = 914,
		[Google.Protobuf.Reflection.OriginalName("NOTIFY_USER_FIGHT_START")] NotifyUserFightStart = 915,
		/// <summary>
		/// GuildEventMsg at 916 is the highest MsgID value.
		/// </summary>
		[Google.Protobuf.Reflection.OriginalName("GUILD_EVENT_MSG")] GuildEventMsg = 916,
	}
}
