/*
 * Holds one record of 33 numbered fields (strings, 64-bit and 32-bit numbers, flags, lists of
 * ints, strings and nested Ball, Club, Chest, Item, Tour and Avatar messages, plus three optional
 * nested messages) and converts it to and from the protobuf wire format. Callers read and set
 * values through properties. WriteTo and CalculateSize encode the fields in field-number order and
 * skip any field that is zero, empty, false or null. MergeFrom(CodedInputStream) decodes a stream,
 * and the static Parser builds fresh instances through it. MergeFrom(UserData) overlays another
 * record, Clone gives a copy its own lists and nested messages, and Equals and GetHashCode compare
 * by value.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  #region Messages
  /// <summary>
  /// 玩家数据
  /// </summary>
  public sealed class UserData : pb::IMessage<UserData> {
    /// <summary>
    /// A single shared parser whose factory returns an empty UserData. Parsing fills that instance
    /// through MergeFrom(CodedInputStream), so any field missing from the input keeps its default.
    /// </summary>
    private static readonly pb::MessageParser<UserData> _parser = new pb::MessageParser<UserData>(() => new UserData());
    /// <summary>
    /// Marks the member as non-user code so the debugger steps over it; every member below carries
    /// the same attribute.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<UserData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor by position in the file descriptor held by
      // UserdataReflection. The index 16 must match where UserData sits among that file's message
      // types, or reflection and the JSON text from ToString would describe another message.
      get { return global::Msg.UserdataReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member that forwards to the static Descriptor, so code holding only an
      // IMessage reaches the same descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every field at its default: strings empty, numbers zero, flags false, lists empty and
    /// the three nested messages null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UserData() {
    }

    /// <summary>
    /// Copies other field by field. Each list gets its own clone, and each nested message is cloned
    /// only when present, so a null stays null instead of becoming an empty message. A null other
    /// throws, because its fields are read directly.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UserData(UserData other) : this() {
      uid_ = other.uid_;
      name_ = other.name_;
      coin_ = other.coin_;
      gem_ = other.gem_;
      trophy_ = other.trophy_;
      reconnected_ = other.reconnected_;
      chestLoginNum_ = other.chestLoginNum_;
      chestLoginTime_ = other.chestLoginTime_;
      chestTaskNum_ = other.chestTaskNum_;
      currentBall_ = other.currentBall_;
      // Cloning rather than sharing matters because the lists are handed out by reference through
      // getters; one shared list would let an edit through either record show up in both.
      currentClubs_ = other.currentClubs_.Clone();
      balls_ = other.balls_.Clone();
      clubs_ = other.clubs_.Clone();
      chests_ = other.chests_.Clone();
      items_ = other.items_.Clone();
      tours_ = other.tours_.Clone();
      // Assigned through the FightInfo setter; VipInfo and Guide below follow the same
      // null-or-clone pattern.
      FightInfo = other.fightInfo_ != null ? other.FightInfo.Clone() : null;
      purchaseIds_ = other.purchaseIds_.Clone();
      currentAvatar_ = other.currentAvatar_;
      avatars_ = other.avatars_.Clone();
      unlockFlag_ = other.unlockFlag_;
      VipInfo = other.vipInfo_ != null ? other.VipInfo.Clone() : null;
      removeAds_ = other.removeAds_;
      sentCoinUList_ = other.sentCoinUList_.Clone();
      sentCoinRefreshTime_ = other.sentCoinRefreshTime_;
      head_ = other.head_;
      videoCount_ = other.videoCount_;
      Guide = other.guide_ != null ? other.Guide.Clone() : null;
      inviteNum_ = other.inviteNum_;
      guildId_ = other.guildId_;
      facebookId_ = other.facebookId_;
      facebookName_ = other.facebookName_;
      changeNameNum_ = other.changeNameNum_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UserData Clone() {
      // Delegates to the copy constructor, so the result is equal to this record under Equals but
      // shares none of its lists.
      return new UserData(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    /// <summary>
    /// Starts as an empty string, not null, and the setter keeps it non-null. This lets
    /// GetHashCode, WriteTo, CalculateSize and MergeFrom test Length with no null check; the other
    /// string fields rely on the same rule.
    /// </summary>
    private string uid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Uid {
      get { return uid_; }
      set {
        // CheckNotNull throws ArgumentNullException for null and otherwise returns the value. The
        // same guard sits on every string property in this class.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 2;
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "coin" field.</summary>
    public const int CoinFieldNumber = 3;
    /// <summary>
    /// Numeric fields accept any value, including negatives, with no range check. Zero counts as
    /// unset, so it is never written and never overwrites another value during a merge.
    /// </summary>
    private long coin_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long Coin {
      get { return coin_; }
      set {
        coin_ = value;
      }
    }

    /// <summary>Field number for the "gem" field.</summary>
    public const int GemFieldNumber = 4;
    private long gem_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long Gem {
      get { return gem_; }
      set {
        gem_ = value;
      }
    }

    /// <summary>Field number for the "trophy" field.</summary>
    public const int TrophyFieldNumber = 5;
    private long trophy_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long Trophy {
      get { return trophy_; }
      set {
        trophy_ = value;
      }
    }

    /// <summary>Field number for the "reconnected" field.</summary>
    public const int ReconnectedFieldNumber = 6;
    /// <summary>
    /// False is the default and counts as unset in WriteTo and MergeFrom. A merge can therefore set
    /// this flag but never clear it.
    /// </summary>
    private bool reconnected_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Reconnected {
      get { return reconnected_; }
      set {
        reconnected_ = value;
      }
    }

    /// <summary>Field number for the "chestLoginNum" field.</summary>
    public const int ChestLoginNumFieldNumber = 7;
    private int chestLoginNum_;
    /// <summary>
    /// Int32 fields hold negatives too; on the wire a negative int32 is sign-extended to 64 bits
    /// and costs ten bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ChestLoginNum {
      get { return chestLoginNum_; }
      set {
        chestLoginNum_ = value;
      }
    }

    /// <summary>Field number for the "chestLoginTime" field.</summary>
    public const int ChestLoginTimeFieldNumber = 8;
    private long chestLoginTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long ChestLoginTime {
      get { return chestLoginTime_; }
      set {
        chestLoginTime_ = value;
      }
    }

    /// <summary>Field number for the "chestTaskNum" field.</summary>
    public const int ChestTaskNumFieldNumber = 9;
    private int chestTaskNum_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ChestTaskNum {
      get { return chestTaskNum_; }
      set {
        chestTaskNum_ = value;
      }
    }

    /// <summary>Field number for the "currentBall" field.</summary>
    public const int CurrentBallFieldNumber = 10;
    private int currentBall_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CurrentBall {
      get { return currentBall_; }
      set {
        currentBall_ = value;
      }
    }

    /// <summary>Field number for the "currentClubs" field.</summary>
    public const int CurrentClubsFieldNumber = 11;
    /// <summary>
    /// Codec tag 90 is field 11 with wire type 2 (11 × 8 + 2), so the list is written packed: one
    /// tag, one length, then all values. MergeFrom still accepts the unpacked form as well.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_currentClubs_codec
        = pb::FieldCodec.ForInt32(90);
    /// <summary>
    /// Readonly and exposed only through a getter. Callers change the list in place and can never
    /// replace it or set it to null.
    /// </summary>
    private readonly pbc::RepeatedField<int> currentClubs_ = new pbc::RepeatedField<int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<int> CurrentClubs {
      get { return currentClubs_; }
    }

    /// <summary>Field number for the "balls" field.</summary>
    public const int BallsFieldNumber = 12;
    /// <summary>
    /// Tag 98 is field 12 with wire type 2 (12 × 8 + 2). Each Ball is written as its own tagged,
    /// length-prefixed entry and read back with Ball.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Msg.Ball> _repeated_balls_codec
        = pb::FieldCodec.ForMessage(98, global::Msg.Ball.Parser);
    private readonly pbc::RepeatedField<global::Msg.Ball> balls_ = new pbc::RepeatedField<global::Msg.Ball>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Msg.Ball> Balls {
      get { return balls_; }
    }

    /// <summary>Field number for the "clubs" field.</summary>
    public const int ClubsFieldNumber = 13;
    private static readonly pb::FieldCodec<global::Msg.Club> _repeated_clubs_codec
        = pb::FieldCodec.ForMessage(106, global::Msg.Club.Parser);
    private readonly pbc::RepeatedField<global::Msg.Club> clubs_ = new pbc::RepeatedField<global::Msg.Club>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Msg.Club> Clubs {
      get { return clubs_; }
    }

    /// <summary>Field number for the "chests" field.</summary>
    public const int ChestsFieldNumber = 14;
    private static readonly pb::FieldCodec<global::Msg.Chest> _repeated_chests_codec
        = pb::FieldCodec.ForMessage(114, global::Msg.Chest.Parser);
    private readonly pbc::RepeatedField<global::Msg.Chest> chests_ = new pbc::RepeatedField<global::Msg.Chest>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Msg.Chest> Chests {
      get { return chests_; }
    }

    /// <summary>Field number for the "items" field.</summary>
    public const int ItemsFieldNumber = 15;
    private static readonly pb::FieldCodec<global::Msg.Item> _repeated_items_codec
        = pb::FieldCodec.ForMessage(122, global::Msg.Item.Parser);
    private readonly pbc::RepeatedField<global::Msg.Item> items_ = new pbc::RepeatedField<global::Msg.Item>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Msg.Item> Items {
      get { return items_; }
    }

    /// <summary>Field number for the "tours" field.</summary>
    public const int ToursFieldNumber = 16;
    /// <summary>
    /// Field 16 gives 16 × 8 + 2 = 130, which is above 127, so this tag takes two varint bytes on
    /// the wire even though the codec holds it as one number.
    /// </summary>
    private static readonly pb::FieldCodec<global::Msg.Tour> _repeated_tours_codec
        = pb::FieldCodec.ForMessage(130, global::Msg.Tour.Parser);
    private readonly pbc::RepeatedField<global::Msg.Tour> tours_ = new pbc::RepeatedField<global::Msg.Tour>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Msg.Tour> Tours {
      get { return tours_; }
    }

    /// <summary>Field number for the "fightInfo" field.</summary>
    public const int FightInfoFieldNumber = 17;
    /// <summary>
    /// Null means absent. The setter keeps the given instance by reference, so later changes made
    /// through that instance show up in this record.
    /// </summary>
    private global::Msg.FightInfo fightInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.FightInfo FightInfo {
      get { return fightInfo_; }
      set {
        fightInfo_ = value;
      }
    }

    /// <summary>Field number for the "purchaseIds" field.</summary>
    public const int PurchaseIdsFieldNumber = 18;
    /// <summary>
    /// 146 is field 18 with wire type 2 (18 × 8 + 2), so the list is packed like CurrentClubs.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_purchaseIds_codec
        = pb::FieldCodec.ForInt32(146);
    private readonly pbc::RepeatedField<int> purchaseIds_ = new pbc::RepeatedField<int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<int> PurchaseIds {
      get { return purchaseIds_; }
    }

    /// <summary>Field number for the "currentAvatar" field.</summary>
    public const int CurrentAvatarFieldNumber = 19;
    private int currentAvatar_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CurrentAvatar {
      get { return currentAvatar_; }
      set {
        currentAvatar_ = value;
      }
    }

    /// <summary>Field number for the "avatars" field.</summary>
    public const int AvatarsFieldNumber = 20;
    private static readonly pb::FieldCodec<global::Msg.Avatar> _repeated_avatars_codec
        = pb::FieldCodec.ForMessage(162, global::Msg.Avatar.Parser);
    private readonly pbc::RepeatedField<global::Msg.Avatar> avatars_ = new pbc::RepeatedField<global::Msg.Avatar>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Msg.Avatar> Avatars {
      get { return avatars_; }
    }

    /// <summary>Field number for the "unlockFlag" field.</summary>
    public const int UnlockFlagFieldNumber = 21;
    private int unlockFlag_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int UnlockFlag {
      get { return unlockFlag_; }
      set {
        unlockFlag_ = value;
      }
    }

    /// <summary>Field number for the "vipInfo" field.</summary>
    public const int VipInfoFieldNumber = 22;
    /// <summary>
    /// Null means absent, as with FightInfo. WriteTo emits it whenever it is non-null, even if
    /// every field inside it is at its default.
    /// </summary>
    private global::Msg.VipInfo vipInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.VipInfo VipInfo {
      get { return vipInfo_; }
      set {
        vipInfo_ = value;
      }
    }

    /// <summary>Field number for the "removeAds" field.</summary>
    public const int RemoveAdsFieldNumber = 23;
    /// <summary>
    /// Like Reconnected, a false value is never written and never merged over a true one.
    /// </summary>
    private bool removeAds_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool RemoveAds {
      get { return removeAds_; }
      set {
        removeAds_ = value;
      }
    }

    /// <summary>Field number for the "sentCoinUList" field.</summary>
    public const int SentCoinUListFieldNumber = 24;
    /// <summary>
    /// Strings cannot be packed, so each entry carries its own tag 194 (24 × 8 + 2). List entries
    /// are not filtered by value, so an empty string element is still written.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_sentCoinUList_codec
        = pb::FieldCodec.ForString(194);
    private readonly pbc::RepeatedField<string> sentCoinUList_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<string> SentCoinUList {
      get { return sentCoinUList_; }
    }

    /// <summary>Field number for the "sentCoinRefreshTime" field.</summary>
    public const int SentCoinRefreshTimeFieldNumber = 25;
    private long sentCoinRefreshTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long SentCoinRefreshTime {
      get { return sentCoinRefreshTime_; }
      set {
        sentCoinRefreshTime_ = value;
      }
    }

    /// <summary>Field number for the "head" field.</summary>
    public const int HeadFieldNumber = 26;
    /// <summary>
    /// Another string that starts empty and rejects null; its field number, 26, is above 15, so
    /// WriteTo spends two tag bytes on it.
    /// </summary>
    private string head_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Head {
      get { return head_; }
      set {
        head_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "videoCount" field.</summary>
    public const int VideoCountFieldNumber = 27;
    private int videoCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int VideoCount {
      get { return videoCount_; }
      set {
        videoCount_ = value;
      }
    }

    /// <summary>Field number for the "guide" field.</summary>
    public const int GuideFieldNumber = 28;
    /// <summary>
    /// The same optional-message pattern as FightInfo and VipInfo: null when absent, and created on
    /// demand by either MergeFrom.
    /// </summary>
    private global::Msg.GuideInfo guide_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.GuideInfo Guide {
      get { return guide_; }
      set {
        guide_ = value;
      }
    }

    /// <summary>Field number for the "inviteNum" field.</summary>
    public const int InviteNumFieldNumber = 29;
    private int inviteNum_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int InviteNum {
      get { return inviteNum_; }
      set {
        inviteNum_ = value;
      }
    }

    /// <summary>Field number for the "guildId" field.</summary>
    public const int GuildIdFieldNumber = 30;
    private string guildId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string GuildId {
      get { return guildId_; }
      set {
        guildId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "facebookId" field.</summary>
    public const int FacebookIdFieldNumber = 31;
    private string facebookId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FacebookId {
      get { return facebookId_; }
      set {
        facebookId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "facebookName" field.</summary>
    public const int FacebookNameFieldNumber = 32;
    private string facebookName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FacebookName {
      get { return facebookName_; }
      set {
        facebookName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "changeNameNum" field.</summary>
    public const int ChangeNameNumFieldNumber = 33;
    private int changeNameNum_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ChangeNameNum {
      get { return changeNameNum_; }
      set {
        changeNameNum_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // Casts with `as`, so an object of any other type becomes null and compares unequal.
      return Equals(other as UserData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(UserData other) {
      // Null is never equal; the same reference is equal without checking any field.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Checks fields in field-number order and returns at the first difference. Strings compare
      // by value with ordinal ==.
      if (Uid != other.Uid) return false;
      if (Name != other.Name) return false;
      if (Coin != other.Coin) return false;
      if (Gem != other.Gem) return false;
      if (Trophy != other.Trophy) return false;
      if (Reconnected != other.Reconnected) return false;
      if (ChestLoginNum != other.ChestLoginNum) return false;
      if (ChestLoginTime != other.ChestLoginTime) return false;
      if (ChestTaskNum != other.ChestTaskNum) return false;
      if (CurrentBall != other.CurrentBall) return false;
      // RepeatedField.Equals compares counts and then elements pairwise in order. The same values
      // in a different order make the records unequal.
      if(!currentClubs_.Equals(other.currentClubs_)) return false;
      if(!balls_.Equals(other.balls_)) return false;
      if(!clubs_.Equals(other.clubs_)) return false;
      if(!chests_.Equals(other.chests_)) return false;
      if(!items_.Equals(other.items_)) return false;
      if(!tours_.Equals(other.tours_)) return false;
      // object.Equals treats two nulls as equal and a null against a message as unequal; otherwise
      // it calls the nested Equals. An absent FightInfo and an empty one therefore differ.
      if (!object.Equals(FightInfo, other.FightInfo)) return false;
      if(!purchaseIds_.Equals(other.purchaseIds_)) return false;
      if (CurrentAvatar != other.CurrentAvatar) return false;
      if(!avatars_.Equals(other.avatars_)) return false;
      if (UnlockFlag != other.UnlockFlag) return false;
      if (!object.Equals(VipInfo, other.VipInfo)) return false;
      if (RemoveAds != other.RemoveAds) return false;
      if(!sentCoinUList_.Equals(other.sentCoinUList_)) return false;
      if (SentCoinRefreshTime != other.SentCoinRefreshTime) return false;
      if (Head != other.Head) return false;
      if (VideoCount != other.VideoCount) return false;
      if (!object.Equals(Guide, other.Guide)) return false;
      if (InviteNum != other.InviteNum) return false;
      if (GuildId != other.GuildId) return false;
      if (FacebookId != other.FacebookId) return false;
      if (FacebookName != other.FacebookName) return false;
      if (ChangeNameNum != other.ChangeNameNum) return false;
      // Reached only when all 33 fields matched.
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each field's hash, skipping scalars at their default so they add
      // nothing. For example, with only Coin = 5 set, the scalar part is 1 ^ 5 = 4, which is then
      // XORed with the list hashes.
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Coin != 0L) hash ^= Coin.GetHashCode();
      if (Gem != 0L) hash ^= Gem.GetHashCode();
      if (Trophy != 0L) hash ^= Trophy.GetHashCode();
      if (Reconnected != false) hash ^= Reconnected.GetHashCode();
      if (ChestLoginNum != 0) hash ^= ChestLoginNum.GetHashCode();
      if (ChestLoginTime != 0L) hash ^= ChestLoginTime.GetHashCode();
      if (ChestTaskNum != 0) hash ^= ChestTaskNum.GetHashCode();
      if (CurrentBall != 0) hash ^= CurrentBall.GetHashCode();
      // Lists are mixed in unconditionally; their hash comes from their elements, which matches
      // the element-wise Equals.
      hash ^= currentClubs_.GetHashCode();
      hash ^= balls_.GetHashCode();
      hash ^= clubs_.GetHashCode();
      hash ^= chests_.GetHashCode();
      hash ^= items_.GetHashCode();
      hash ^= tours_.GetHashCode();
      // Tests the field for null and then hashes through the property; an absent message leaves
      // hash unchanged.
      if (fightInfo_ != null) hash ^= FightInfo.GetHashCode();
      hash ^= purchaseIds_.GetHashCode();
      if (CurrentAvatar != 0) hash ^= CurrentAvatar.GetHashCode();
      hash ^= avatars_.GetHashCode();
      if (UnlockFlag != 0) hash ^= UnlockFlag.GetHashCode();
      if (vipInfo_ != null) hash ^= VipInfo.GetHashCode();
      if (RemoveAds != false) hash ^= RemoveAds.GetHashCode();
      hash ^= sentCoinUList_.GetHashCode();
      if (SentCoinRefreshTime != 0L) hash ^= SentCoinRefreshTime.GetHashCode();
      if (Head.Length != 0) hash ^= Head.GetHashCode();
      if (VideoCount != 0) hash ^= VideoCount.GetHashCode();
      if (guide_ != null) hash ^= Guide.GetHashCode();
      if (InviteNum != 0) hash ^= InviteNum.GetHashCode();
      if (GuildId.Length != 0) hash ^= GuildId.GetHashCode();
      if (FacebookId.Length != 0) hash ^= FacebookId.GetHashCode();
      if (FacebookName.Length != 0) hash ^= FacebookName.GetHashCode();
      if (ChangeNameNum != 0) hash ^= ChangeNameNum.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON text through the library's diagnostic formatter, which uses the descriptor
      // above to name the fields.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes each set field as a tag followed by its value, in field-number order, skipping empty
    /// strings, zeros, false and null messages. A tag is the field number × 8 plus the wire type. A
    /// record with every field at its default writes nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Uid.Length != 0) {
        // 10 = 1 × 8 + 2 (length-delimited). WriteString then writes the UTF-8 byte length and the
        // bytes.
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (Coin != 0L) {
        // 24 = 3 × 8 + 0 (varint). A negative Coin becomes a ten-byte varint, because int64 values
        // are not zigzag encoded.
        output.WriteRawTag(24);
        output.WriteInt64(Coin);
      }
      if (Gem != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(Gem);
      }
      if (Trophy != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(Trophy);
      }
      if (Reconnected != false) {
        output.WriteRawTag(48);
        output.WriteBool(Reconnected);
      }
      if (ChestLoginNum != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(ChestLoginNum);
      }
      if (ChestLoginTime != 0L) {
        output.WriteRawTag(64);
        output.WriteInt64(ChestLoginTime);
      }
      if (ChestTaskNum != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(ChestTaskNum);
      }
      if (CurrentBall != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(CurrentBall);
      }
      // Each list writes its own tags through its codec and writes nothing when empty, so no count
      // check is needed here.
      currentClubs_.WriteTo(output, _repeated_currentClubs_codec);
      balls_.WriteTo(output, _repeated_balls_codec);
      clubs_.WriteTo(output, _repeated_clubs_codec);
      chests_.WriteTo(output, _repeated_chests_codec);
      items_.WriteTo(output, _repeated_items_codec);
      tours_.WriteTo(output, _repeated_tours_codec);
      if (fightInfo_ != null) {
        // Tags of 128 and above take two varint bytes. Field 17 with wire type 2 gives 138; its
        // low seven bits, 10, plus the continuation bit make 138, and 138 >> 7 = 1 is the second
        // byte.
        output.WriteRawTag(138, 1);
        // WriteMessage writes the nested message's size and then its bytes, so a reader knows
        // where FightInfo ends.
        output.WriteMessage(FightInfo);
      }
      purchaseIds_.WriteTo(output, _repeated_purchaseIds_codec);
      if (CurrentAvatar != 0) {
        // 19 × 8 + 0 = 152 is sent as 152 & 127 = 24 with the continuation bit (152), followed by
        // 152 >> 7 = 1.
        output.WriteRawTag(152, 1);
        output.WriteInt32(CurrentAvatar);
      }
      avatars_.WriteTo(output, _repeated_avatars_codec);
      if (UnlockFlag != 0) {
        output.WriteRawTag(168, 1);
        output.WriteInt32(UnlockFlag);
      }
      if (vipInfo_ != null) {
        output.WriteRawTag(178, 1);
        output.WriteMessage(VipInfo);
      }
      if (RemoveAds != false) {
        output.WriteRawTag(184, 1);
        output.WriteBool(RemoveAds);
      }
      sentCoinUList_.WriteTo(output, _repeated_sentCoinUList_codec);
      if (SentCoinRefreshTime != 0L) {
        output.WriteRawTag(200, 1);
        output.WriteInt64(SentCoinRefreshTime);
      }
      if (Head.Length != 0) {
        output.WriteRawTag(210, 1);
        output.WriteString(Head);
      }
      if (VideoCount != 0) {
        output.WriteRawTag(216, 1);
        output.WriteInt32(VideoCount);
      }
      if (guide_ != null) {
        output.WriteRawTag(226, 1);
        output.WriteMessage(Guide);
      }
      if (InviteNum != 0) {
        output.WriteRawTag(232, 1);
        output.WriteInt32(InviteNum);
      }
      if (GuildId.Length != 0) {
        output.WriteRawTag(242, 1);
        output.WriteString(GuildId);
      }
      if (FacebookId.Length != 0) {
        output.WriteRawTag(250, 1);
        output.WriteString(FacebookId);
      }
      if (FacebookName.Length != 0) {
        // Field 32, wire type 2: 32 × 8 + 2 = 258, sent as 258 & 127 = 2 plus the continuation bit
        // (130), followed by 258 >> 7 = 2.
        output.WriteRawTag(130, 2);
        output.WriteString(FacebookName);
      }
      if (ChangeNameNum != 0) {
        // Field 33 as a varint: 33 × 8 = 264, sent as 8 + 128 = 136 and 264 >> 7 = 2. MergeFrom
        // matches it as case 264.
        output.WriteRawTag(136, 2);
        output.WriteInt32(ChangeNameNum);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        // 1 is the single tag byte used by fields 1 to 15. ComputeStringSize adds the length
        // prefix and the UTF-8 bytes, so Uid = "abc" costs 1 + 1 + 3 = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Coin != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Coin);
      }
      if (Gem != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Gem);
      }
      if (Trophy != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Trophy);
      }
      if (Reconnected != false) {
        // One tag byte plus one value byte, since a true bool is the single varint 1.
        size += 1 + 1;
      }
      if (ChestLoginNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ChestLoginNum);
      }
      if (ChestLoginTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ChestLoginTime);
      }
      if (ChestTaskNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ChestTaskNum);
      }
      if (CurrentBall != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurrentBall);
      }
      // A list adds its tags, lengths and values through its codec, and adds 0 when it is empty.
      size += currentClubs_.CalculateSize(_repeated_currentClubs_codec);
      size += balls_.CalculateSize(_repeated_balls_codec);
      size += clubs_.CalculateSize(_repeated_clubs_codec);
      size += chests_.CalculateSize(_repeated_chests_codec);
      size += items_.CalculateSize(_repeated_items_codec);
      size += tours_.CalculateSize(_repeated_tours_codec);
      if (fightInfo_ != null) {
        // Fields 16 and above need two tag bytes, matching the two-byte WriteRawTag calls in
        // WriteTo. ComputeMessageSize includes the nested message's length prefix.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FightInfo);
      }
      size += purchaseIds_.CalculateSize(_repeated_purchaseIds_codec);
      if (CurrentAvatar != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(CurrentAvatar);
      }
      size += avatars_.CalculateSize(_repeated_avatars_codec);
      if (UnlockFlag != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(UnlockFlag);
      }
      if (vipInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(VipInfo);
      }
      if (RemoveAds != false) {
        // Two tag bytes plus one value byte for true.
        size += 2 + 1;
      }
      size += sentCoinUList_.CalculateSize(_repeated_sentCoinUList_codec);
      if (SentCoinRefreshTime != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(SentCoinRefreshTime);
      }
      if (Head.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Head);
      }
      if (VideoCount != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(VideoCount);
      }
      if (guide_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Guide);
      }
      if (InviteNum != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(InviteNum);
      }
      if (GuildId.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(GuildId);
      }
      if (FacebookId.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(FacebookId);
      }
      if (FacebookName.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(FacebookName);
      }
      if (ChangeNameNum != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ChangeNameNum);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(UserData other) {
      if (other == null) {
        return;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      // A Coin of 0 in other cannot be told apart from unset, so it leaves this Coin unchanged.
      if (other.Coin != 0L) {
        Coin = other.Coin;
      }
      if (other.Gem != 0L) {
        Gem = other.Gem;
      }
      if (other.Trophy != 0L) {
        Trophy = other.Trophy;
      }
      if (other.Reconnected != false) {
        Reconnected = other.Reconnected;
      }
      if (other.ChestLoginNum != 0) {
        ChestLoginNum = other.ChestLoginNum;
      }
      if (other.ChestLoginTime != 0L) {
        ChestLoginTime = other.ChestLoginTime;
      }
      if (other.ChestTaskNum != 0) {
        ChestTaskNum = other.ChestTaskNum;
      }
      if (other.CurrentBall != 0) {
        CurrentBall = other.CurrentBall;
      }
      // Appends other's values after this list's own entries, so merging [1, 2] into [2] gives [2,
      // 1, 2].
      currentClubs_.Add(other.currentClubs_);
      balls_.Add(other.balls_);
      clubs_.Add(other.clubs_);
      chests_.Add(other.chests_);
      items_.Add(other.items_);
      tours_.Add(other.tours_);
      if (other.fightInfo_ != null) {
        // An empty FightInfo is created first so the nested MergeFrom has a target; VipInfo and
        // Guide below are handled the same way.
        if (fightInfo_ == null) {
          fightInfo_ = new global::Msg.FightInfo();
        }
        // Calls the nested MergeFrom instead of assigning, so this record never ends up holding
        // other's FightInfo instance.
        FightInfo.MergeFrom(other.FightInfo);
      }
      purchaseIds_.Add(other.purchaseIds_);
      if (other.CurrentAvatar != 0) {
        CurrentAvatar = other.CurrentAvatar;
      }
      avatars_.Add(other.avatars_);
      if (other.UnlockFlag != 0) {
        UnlockFlag = other.UnlockFlag;
      }
      if (other.vipInfo_ != null) {
        if (vipInfo_ == null) {
          vipInfo_ = new global::Msg.VipInfo();
        }
        VipInfo.MergeFrom(other.VipInfo);
      }
      if (other.RemoveAds != false) {
        RemoveAds = other.RemoveAds;
      }
      sentCoinUList_.Add(other.sentCoinUList_);
      if (other.SentCoinRefreshTime != 0L) {
        SentCoinRefreshTime = other.SentCoinRefreshTime;
      }
      if (other.Head.Length != 0) {
        Head = other.Head;
      }
      if (other.VideoCount != 0) {
        VideoCount = other.VideoCount;
      }
      if (other.guide_ != null) {
        if (guide_ == null) {
          guide_ = new global::Msg.GuideInfo();
        }
        Guide.MergeFrom(other.Guide);
      }
      if (other.InviteNum != 0) {
        InviteNum = other.InviteNum;
      }
      if (other.GuildId.Length != 0) {
        GuildId = other.GuildId;
      }
      if (other.FacebookId.Length != 0) {
        FacebookId = other.FacebookId;
      }
      if (other.FacebookName.Length != 0) {
        FacebookName = other.FacebookName;
      }
      if (other.ChangeNameNum != 0) {
        ChangeNameNum = other.ChangeNameNum;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags, and known fields with an unexpected wire type, are skipped and
            // dropped, so input that carries extra fields still parses.
            input.SkipLastField();
            break;
          case 10: {
            // Scalars are assigned through the properties, so a later occurrence of the same tag
            // overwrites the earlier value.
            Uid = input.ReadString();
            break;
          }
          case 18: {
            Name = input.ReadString();
            break;
          }
          case 24: {
            Coin = input.ReadInt64();
            break;
          }
          case 32: {
            Gem = input.ReadInt64();
            break;
          }
          case 40: {
            Trophy = input.ReadInt64();
            break;
          }
          case 48: {
            Reconnected = input.ReadBool();
            break;
          }
          case 56: {
            ChestLoginNum = input.ReadInt32();
            break;
          }
          case 64: {
            ChestLoginTime = input.ReadInt64();
            break;
          }
          case 72: {
            ChestTaskNum = input.ReadInt32();
            break;
          }
          case 80: {
            CurrentBall = input.ReadInt32();
            break;
          }
          // Both encodings of field 11 are accepted: 90 is the packed form (wire type 2) and 88 is
          // the one-value-per-tag form (wire type 0). AddEntriesFrom tells them apart from the
          // tag.
          case 90:
          case 88: {
            currentClubs_.AddEntriesFrom(input, _repeated_currentClubs_codec);
            break;
          }
          case 98: {
            balls_.AddEntriesFrom(input, _repeated_balls_codec);
            break;
          }
          case 106: {
            clubs_.AddEntriesFrom(input, _repeated_clubs_codec);
            break;
          }
          case 114: {
            chests_.AddEntriesFrom(input, _repeated_chests_codec);
            break;
          }
          case 122: {
            items_.AddEntriesFrom(input, _repeated_items_codec);
            break;
          }
          case 130: {
            tours_.AddEntriesFrom(input, _repeated_tours_codec);
            break;
          }
          // Reuses any existing FightInfo, so two occurrences of field 17 in the input are read
          // into one message instead of the second replacing the first.
          case 138: {
            if (fightInfo_ == null) {
              fightInfo_ = new global::Msg.FightInfo();
            }
            input.ReadMessage(fightInfo_);
            break;
          }
          // The same two forms as CurrentClubs: 146 is packed and 144 is unpacked.
          case 146:
          case 144: {
            purchaseIds_.AddEntriesFrom(input, _repeated_purchaseIds_codec);
            break;
          }
          case 152: {
            CurrentAvatar = input.ReadInt32();
            break;
          }
          case 162: {
            avatars_.AddEntriesFrom(input, _repeated_avatars_codec);
            break;
          }
          case 168: {
            UnlockFlag = input.ReadInt32();
            break;
          }
          case 178: {
            if (vipInfo_ == null) {
              vipInfo_ = new global::Msg.VipInfo();
            }
            input.ReadMessage(vipInfo_);
            break;
          }
          case 184: {
            RemoveAds = input.ReadBool();
            break;
          }
          case 194: {
            // Each string tag adds exactly one entry, since strings are never packed.
            sentCoinUList_.AddEntriesFrom(input, _repeated_sentCoinUList_codec);
            break;
          }
          case 200: {
            SentCoinRefreshTime = input.ReadInt64();
            break;
          }
          case 210: {
            Head = input.ReadString();
            break;
          }
          case 216: {
            VideoCount = input.ReadInt32();
            break;
          }
          case 226: {
            if (guide_ == null) {
              guide_ = new global::Msg.GuideInfo();
            }
            input.ReadMessage(guide_);
            break;
          }
          case 232: {
            InviteNum = input.ReadInt32();
            break;
          }
          case 242: {
            GuildId = input.ReadString();
            break;
          }
          case 250: {
            FacebookId = input.ReadString();
            break;
          }
          // 258 is the decoded varint behind the two tag bytes 130, 2 written by WriteTo; ReadTag
          // returns that number, not the raw bytes.
          case 258: {
            FacebookName = input.ReadString();
            break;
          }
          case 264: {
            ChangeNameNum = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion
}

#endregion Designer generated code
