/*
 * Holds the end-of-fight outcome for a room: the result and end reason, the winner's id, chest and
 * trophy values, three boolean flags, a list of per-player Info entries and the room id. Parser
 * creates an empty instance and fills it through MergeFrom(CodedInputStream). CalculateSize and
 * WriteTo produce the Protocol Buffers binary form, and the two must agree field for field. Every
 * scalar follows proto3 rules: a field at its default (Win, Normal, empty string, zero, false) is
 * never written, so after parsing it cannot be told apart from an absent field. Info repeats the
 * same pattern for one player's uid and last-hit values.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>最后结算排名</summary>
  public sealed class FightFinishRsp : pb::IMessage<FightFinishRsp> {
    /// <summary>
    /// One parser is shared by all callers; its factory supplies the empty instance that parsed
    /// bytes are merged into.
    /// </summary>
    private static readonly pb::MessageParser<FightFinishRsp> _parser = new pb::MessageParser<FightFinishRsp>(() => new FightFinishRsp());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public FightFinishRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public FightFinishRsp(FightFinishRsp other) : this() {
      // Scalars and enums copy by value, and strings are immutable, so sharing the winner string
      // between copies does no harm.
      result_ = other.result_;
      reason_ = other.reason_;
      winner_ = other.winner_;
      chestId_ = other.chestId_;
      trophy_ = other.trophy_;
      isFriendMode_ = other.isFriendMode_;
      isFriendMax_ = other.isFriendMax_;
      isChestFull_ = other.isChestFull_;
      // The list is cloned rather than shared, so adding to or removing from the copy's Infos
      // leaves the source's list unchanged.
      infos_ = other.infos_.Clone();
      roomid_ = other.roomid_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<FightFinishRsp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Reflection metadata is looked up by position 18 in FightReflection's message list, so this
      // index depends on the order in which that descriptor declares its messages.
      get { return global::Msg.FightReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public FightFinishRsp Clone() {
      return new FightFinishRsp(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Win is enum value 0, the proto3 default, so WriteTo never writes it and a Win result is
    /// carried by the field being absent.
    /// </summary>
    private global::Msg.FightFinishRsp.Types.Result result_ = global::Msg.FightFinishRsp.Types.Result.Win;
    /// <summary>胜负</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.FightFinishRsp.Types.Result Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "reason" field.</summary>
    public const int ReasonFieldNumber = 2;
    /// <summary>
    /// Normal is value 0, so like Result it is only implied by absence on the wire.
    /// </summary>
    private global::Msg.FightFinishRsp.Types.Reson reason_ = global::Msg.FightFinishRsp.Types.Reson.Normal;
    /// <summary>结束原因</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.FightFinishRsp.Types.Reson Reason {
      get { return reason_; }
      set {
        reason_ = value;
      }
    }

    /// <summary>Field number for the "winner" field.</summary>
    public const int WinnerFieldNumber = 3;
    private string winner_ = "";
    /// <summary>胜利者</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Winner {
      get { return winner_; }
      set {
        // A null value throws ArgumentNullException; the empty string is the unset value and is
        // never serialized.
        winner_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "chest_id" field.</summary>
    public const int ChestIdFieldNumber = 4;
    private int chestId_;
    /// <summary>获得的宝箱ID</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ChestId {
      get { return chestId_; }
      set {
        chestId_ = value;
      }
    }

    /// <summary>Field number for the "trophy" field.</summary>
    public const int TrophyFieldNumber = 5;
    private int trophy_;
    /// <summary>获得的宝箱奖杯Lvl</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Trophy {
      get { return trophy_; }
      set {
        trophy_ = value;
      }
    }

    /// <summary>Field number for the "is_friend_mode" field.</summary>
    public const int IsFriendModeFieldNumber = 6;
    private bool isFriendMode_;
    /// <summary>是否为好友PK</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsFriendMode {
      get { return isFriendMode_; }
      set {
        isFriendMode_ = value;
      }
    }

    /// <summary>Field number for the "is_friend_max" field.</summary>
    public const int IsFriendMaxFieldNumber = 7;
    private bool isFriendMax_;
    /// <summary>好友PK达上限，收不了宝箱</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsFriendMax {
      get { return isFriendMax_; }
      set {
        isFriendMax_ = value;
      }
    }

    /// <summary>Field number for the "is_chest_full" field.</summary>
    public const int IsChestFullFieldNumber = 8;
    private bool isChestFull_;
    /// <summary>PK结算本局宝箱满了，出了宝箱也不能收，重置为0</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsChestFull {
      get { return isChestFull_; }
      set {
        isChestFull_ = value;
      }
    }

    /// <summary>Field number for the "infos" field.</summary>
    public const int InfosFieldNumber = 9;
    /// <summary>
    /// 74 is the wire tag for field 9 with the length-delimited type, (9 &lt;&lt; 3) | 2, so each
    /// Info is written as its own tagged, length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::Msg.FightFinishRsp.Types.Info> _repeated_infos_codec
        = pb::FieldCodec.ForMessage(74, global::Msg.FightFinishRsp.Types.Info.Parser);
    /// <summary>
    /// The list has only a getter, so callers edit its entries in place and the list object itself
    /// is never replaced.
    /// </summary>
    private readonly pbc::RepeatedField<global::Msg.FightFinishRsp.Types.Info> infos_ = new pbc::RepeatedField<global::Msg.FightFinishRsp.Types.Info>();
    /// <summary>玩家排名信息</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Msg.FightFinishRsp.Types.Info> Infos {
      get { return infos_; }
    }

    /// <summary>Field number for the "roomid" field.</summary>
    public const int RoomidFieldNumber = 10;
    private int roomid_;
    /// <summary>房间id</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Roomid {
      get { return roomid_; }
      set {
        roomid_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A null argument or an object of another type becomes null through the as cast, so the
      // result is false.
      return Equals(other as FightFinishRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(FightFinishRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Enums and ints compare by value and Winner by string content; every field must match for
      // the messages to be equal.
      if (Result != other.Result) return false;
      if (Reason != other.Reason) return false;
      if (Winner != other.Winner) return false;
      if (ChestId != other.ChestId) return false;
      if (Trophy != other.Trophy) return false;
      if (IsFriendMode != other.IsFriendMode) return false;
      if (IsFriendMax != other.IsFriendMax) return false;
      if (IsChestFull != other.IsChestFull) return false;
      // RepeatedField equality compares the Info entries one by one in order, so the same players
      // in a different order count as unequal.
      if(!infos_.Equals(other.infos_)) return false;
      if (Roomid != other.Roomid) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the fields that differ from their defaults, so two messages
      // that are equal under Equals also hash equally.
      int hash = 1;
      if (Result != global::Msg.FightFinishRsp.Types.Result.Win) hash ^= Result.GetHashCode();
      if (Reason != global::Msg.FightFinishRsp.Types.Reson.Normal) hash ^= Reason.GetHashCode();
      if (Winner.Length != 0) hash ^= Winner.GetHashCode();
      if (ChestId != 0) hash ^= ChestId.GetHashCode();
      if (Trophy != 0) hash ^= Trophy.GetHashCode();
      if (IsFriendMode != false) hash ^= IsFriendMode.GetHashCode();
      if (IsFriendMax != false) hash ^= IsFriendMax.GetHashCode();
      if (IsChestFull != false) hash ^= IsChestFull.GetHashCode();
      // The list is always mixed in because its own hash is derived from its entries.
      hash ^= infos_.GetHashCode();
      if (Roomid != 0) hash ^= Roomid.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Gives the JSON form of the message for logs and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each raw tag is (field number << 3) | wire type: 8 is field 1 as a varint and 26 is field
      // 3 length-delimited. Fields are written in number order, with the Info records falling
      // between field 8 and field 10.
      if (Result != global::Msg.FightFinishRsp.Types.Result.Win) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Result);
      }
      if (Reason != global::Msg.FightFinishRsp.Types.Reson.Normal) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Reason);
      }
      if (Winner.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Winner);
      }
      if (ChestId != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(ChestId);
      }
      if (Trophy != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(Trophy);
      }
      if (IsFriendMode != false) {
        output.WriteRawTag(48);
        output.WriteBool(IsFriendMode);
      }
      if (IsFriendMax != false) {
        output.WriteRawTag(56);
        output.WriteBool(IsFriendMax);
      }
      if (IsChestFull != false) {
        output.WriteRawTag(64);
        output.WriteBool(IsChestFull);
      }
      // Writes nothing for an empty list; otherwise it writes one tag-74 record per entry.
      infos_.WriteTo(output, _repeated_infos_codec);
      if (Roomid != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(Roomid);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Each present field costs one tag byte, because every field number is below 16, plus its
      // payload. For example, ChestId 300 needs a two-byte varint, so 3 bytes in all; a negative
      // Int32 takes a 10-byte payload.
      int size = 0;
      if (Result != global::Msg.FightFinishRsp.Types.Result.Win) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Result);
      }
      if (Reason != global::Msg.FightFinishRsp.Types.Reson.Normal) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Reason);
      }
      if (Winner.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Winner);
      }
      if (ChestId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ChestId);
      }
      if (Trophy != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Trophy);
      }
      if (IsFriendMode != false) {
        // A bool is one tag byte plus a one-byte varint.
        size += 1 + 1;
      }
      if (IsFriendMax != false) {
        size += 1 + 1;
      }
      if (IsChestFull != false) {
        size += 1 + 1;
      }
      size += infos_.CalculateSize(_repeated_infos_codec);
      if (Roomid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Roomid);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(FightFinishRsp other) {
      // Merging null does nothing.
      if (other == null) {
        return;
      }
      // Only non-default values from other overwrite this instance, so a merge can never reset
      // Result to Win, Winner to empty or a flag to false.
      if (other.Result != global::Msg.FightFinishRsp.Types.Result.Win) {
        Result = other.Result;
      }
      if (other.Reason != global::Msg.FightFinishRsp.Types.Reson.Normal) {
        Reason = other.Reason;
      }
      if (other.Winner.Length != 0) {
        Winner = other.Winner;
      }
      if (other.ChestId != 0) {
        ChestId = other.ChestId;
      }
      if (other.Trophy != 0) {
        Trophy = other.Trophy;
      }
      if (other.IsFriendMode != false) {
        IsFriendMode = other.IsFriendMode;
      }
      if (other.IsFriendMax != false) {
        IsFriendMax = other.IsFriendMax;
      }
      if (other.IsChestFull != false) {
        IsChestFull = other.IsChestFull;
      }
      // Info entries are appended, not replaced, so merging the same source twice duplicates its
      // players.
      infos_.Add(other.infos_);
      if (other.Roomid != 0) {
        Roomid = other.Roomid;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Fields may arrive in any
      // order, and a scalar tag that appears twice keeps the later value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags this message does not know are skipped and their contents dropped, so input
            // with extra fields still parses.
            input.SkipLastField();
            break;
          case 8: {
            // The cast accepts any int, so an enum number other than Win or Draw is kept as that
            // raw number.
            result_ = (global::Msg.FightFinishRsp.Types.Result) input.ReadEnum();
            break;
          }
          case 16: {
            reason_ = (global::Msg.FightFinishRsp.Types.Reson) input.ReadEnum();
            break;
          }
          case 26: {
            // This goes through the property, so the null check runs; a read string is never null.
            Winner = input.ReadString();
            break;
          }
          case 32: {
            ChestId = input.ReadInt32();
            break;
          }
          case 40: {
            Trophy = input.ReadInt32();
            break;
          }
          case 48: {
            IsFriendMode = input.ReadBool();
            break;
          }
          case 56: {
            IsFriendMax = input.ReadBool();
            break;
          }
          case 64: {
            IsChestFull = input.ReadBool();
            break;
          }
          case 74: {
            // Each tag-74 record parses one Info and appends it to the list.
            infos_.AddEntriesFrom(input, _repeated_infos_codec);
            break;
          }
          case 80: {
            Roomid = input.ReadInt32();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the FightFinishRsp message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>玩家排名信息</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public sealed class Info : pb::IMessage<Info> {
        /// <summary>
        /// Parser for a single Info; FightFinishRsp's codec uses it for every entry in its list.
        /// </summary>
        private static readonly pb::MessageParser<Info> _parser = new pb::MessageParser<Info>(() => new Info());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Info() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Info(Info other) : this() {
          // All three fields are immutable or value types, so the copy is independent of the
          // source.
          uid_ = other.uid_;
          lastHitResult_ = other.lastHitResult_;
          lastHitDistance_ = other.lastHitDistance_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<Info> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // Info is nested type 0 inside FightFinishRsp's descriptor, so its metadata is reached
          // through the parent.
          get { return global::Msg.FightFinishRsp.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::Msg.FightFinishRsp.Types.Info Clone() {
          return new global::Msg.FightFinishRsp.Types.Info(this);
        }

        /// <summary>Field number for the "uid" field.</summary>
        public const int UidFieldNumber = 1;
        private string uid_ = "";
        /// <summary>玩家uid</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Uid {
          get { return uid_; }
          set {
            // A null value throws ArgumentNullException; an empty uid is the unset value and is
            // not serialized.
            uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "last_hit_result" field.</summary>
        public const int LastHitResultFieldNumber = 2;
        /// <summary>
        /// Any int is accepted without a range check; 0 is treated as unset and omitted on the
        /// wire.
        /// </summary>
        private int lastHitResult_;
        /// <summary>最后一击结果 <see cref="Msg.FightModel.LastHitType"/></summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int LastHitResult {
          get { return lastHitResult_; }
          set {
            lastHitResult_ = value;
          }
        }

        /// <summary>Field number for the "last_hit_distance" field.</summary>
        public const int LastHitDistanceFieldNumber = 3;
        private int lastHitDistance_;
        /// <summary>最后一击停下的距离</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int LastHitDistance {
          get { return lastHitDistance_; }
          set {
            lastHitDistance_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          return Equals(other as Info);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(Info other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Uid != other.Uid) return false;
          if (LastHitResult != other.LastHitResult) return false;
          if (LastHitDistance != other.LastHitDistance) return false;
          return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          // Only non-zero and non-empty fields are mixed in, which keeps the hash consistent with
          // Equals.
          int hash = 1;
          if (Uid.Length != 0) hash ^= Uid.GetHashCode();
          if (LastHitResult != 0) hash ^= LastHitResult.GetHashCode();
          if (LastHitDistance != 0) hash ^= LastHitDistance.GetHashCode();
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(pb::CodedOutputStream output) {
          // Tag 10 is field 1 length-delimited; tags 16 and 24 are fields 2 and 3 as varints.
          if (Uid.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Uid);
          }
          if (LastHitResult != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(LastHitResult);
          }
          if (LastHitDistance != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(LastHitDistance);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          int size = 0;
          // For example, Uid "abc" costs 1 tag byte, 1 length byte and 3 data bytes, so 5 bytes in
          // all.
          if (Uid.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
          }
          if (LastHitResult != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(LastHitResult);
          }
          if (LastHitDistance != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(LastHitDistance);
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Info other) {
          if (other == null) {
            return;
          }
          // As in the parent, only non-default values overwrite, so a merge cannot clear a field
          // back to empty or 0.
          if (other.Uid.Length != 0) {
            Uid = other.Uid;
          }
          if (other.LastHitResult != 0) {
            LastHitResult = other.LastHitResult;
          }
          if (other.LastHitDistance != 0) {
            LastHitDistance = other.LastHitDistance;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          // Reads until ReadTag returns 0; unknown tags are skipped and a repeated tag keeps the
          // last value.
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                Uid = input.ReadString();
                break;
              }
              case 16: {
                LastHitResult = input.ReadInt32();
                break;
              }
              case 24: {
                LastHitDistance = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Normal is 0, the default, so it is never written; Abandon and Timeout are sent as varints
      /// 1 and 2.
      /// </summary>
      public enum Reson {
        /// <summary>正常结束</summary>
        [pbr::OriginalName("Normal")] Normal = 0,
        /// <summary>有玩家离开</summary>
        [pbr::OriginalName("Abandon")] Abandon = 1,
        /// <summary>回合超时</summary>
        [pbr::OriginalName("Timeout")] Timeout = 2,
      }

      /// <summary>
      /// Win holds 0, so any fight whose result is Win sends no result field at all.
      /// </summary>
      public enum Result {
        [pbr::OriginalName("Win")] Win = 0,
        [pbr::OriginalName("Draw")] Draw = 1,
      }

    }
    #endregion

  }

}

#endregion Designer generated code
