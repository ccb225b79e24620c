/*
 * Defines six message classes that encode to and decode from the protobuf wire format through
 * Google.Protobuf's IMessage contract; two of them declare no fields. Parsing goes through each
 * class's static Parser, which creates a fresh instance and feeds it to
 * MergeFrom(CodedInputStream), where tags are read until the stream ends and matched to fields.
 * Writing relies on CalculateSize and WriteTo agreeing on exactly which fields are emitted. Fields
 * holding their default (ErrSucc, None or 0) are never written, hashed or merged. Each Descriptor
 * property indexes MiscReflection.Descriptor.MessageTypes by a fixed position from 10 to 15, so
 * those positions must match the message order in that descriptor.
 */
namespace Msg {

  #region Messages

  /// <summary>
  /// 领取视频广告
  /// </summary>
  public sealed class RewardVideoReq : Google.Protobuf.IMessage<RewardVideoReq> {
    /// <summary>
    /// Parser builds every parsed instance from this factory, so each parse starts from a message
    /// whose fields are all at their defaults.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<RewardVideoReq> _parser = new Google.Protobuf.MessageParser<RewardVideoReq>(() => new RewardVideoReq());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RewardVideoReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RewardVideoReq(RewardVideoReq other) : this() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.MessageParser<RewardVideoReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 10 ties this class to the eleventh message type in MiscReflection's descriptor; if
      // the order there changed, reflection and JSON formatting would describe the wrong message.
      get { return global::Msg.MiscReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RewardVideoReq Clone() {
      return new RewardVideoReq(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RewardVideoReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RewardVideoReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // The hash is the constant 1, which stays consistent with Equals because every instance
      // equals every other.
      int hash = 1;
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RewardVideoReq other) {
      if (other == null) {
        return;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
        }
      }
    }

  }

  /// <summary>
  /// 领取广告返回
  /// </summary>
  public sealed class RewardVideoRsp : Google.Protobuf.IMessage<RewardVideoRsp> {
    private static readonly Google.Protobuf.MessageParser<RewardVideoRsp> _parser = new Google.Protobuf.MessageParser<RewardVideoRsp>(() => new RewardVideoRsp());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RewardVideoRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RewardVideoRsp(RewardVideoRsp other) : this() {
      result_ = other.result_;
      coin_ = other.coin_;
      count_ = other.count_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.MessageParser<RewardVideoRsp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 11 follows RewardVideoReq's 10; the six classes here take consecutive indices 10 to
      // 15 in declaration order.
      get { return global::Msg.MiscReflection.Descriptor.MessageTypes[11]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RewardVideoRsp Clone() {
      return new RewardVideoRsp(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// ErrSucc is the value treated as the default: a response carrying it encodes no result bytes,
    /// and a parsed message with no field 1 reads back as ErrSucc.
    /// </summary>
    private global::Msg.ErrorCode result_ = global::Msg.ErrorCode.ErrSucc;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.ErrorCode Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "coin" field.</summary>
    public const int CoinFieldNumber = 2;
    /// <summary>
    /// Like count_, defaults to 0, and a 0 cannot be told apart on the wire from an absent field.
    /// </summary>
    private int coin_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Coin {
      get { return coin_; }
      set {
        coin_ = value;
      }
    }

    /// <summary>Field number for the "count" field.</summary>
    public const int CountFieldNumber = 3;
    private int count_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Count {
      get { return count_; }
      set {
        count_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RewardVideoRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RewardVideoRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      if (Coin != other.Coin) return false;
      if (Count != other.Count) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Only non-default fields are XORed in, so an all-default message hashes to 1; Int32 hashes
      // to its own value, so Coin 3 with Count 3 gives 1 ^ 3 ^ 3 = 1, the same as the default.
      if (Result != global::Msg.ErrorCode.ErrSucc) hash ^= Result.GetHashCode();
      if (Coin != 0) hash ^= Coin.GetHashCode();
      if (Count != 0) hash ^= Count.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      // Each tag is (field number << 3) | 0 for a varint, so fields 1, 2 and 3 give 8, 16 and 24;
      // each fits in one byte, which is why CalculateSize adds 1 per field.
      if (Result != global::Msg.ErrorCode.ErrSucc) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Result);
      }
      if (Coin != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Coin);
      }
      if (Count != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Count);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Result != global::Msg.ErrorCode.ErrSucc) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) Result);
      }
      if (Coin != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Coin);
      }
      if (Count != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Count);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RewardVideoRsp other) {
      if (other == null) {
        return;
      }
      if (other.Result != global::Msg.ErrorCode.ErrSucc) {
        Result = other.Result;
      }
      if (other.Coin != 0) {
        Coin = other.Coin;
      }
      if (other.Count != 0) {
        Count = other.Count;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // ReadEnum returns the raw number, and the cast keeps values that name no ErrorCode
            // member instead of rejecting them; the backing field is set directly, which here has
            // the same effect as the plain setter the other cases use.
            result_ = (global::Msg.ErrorCode) input.ReadEnum();
            break;
          }
          case 16: {
            Coin = input.ReadInt32();
            break;
          }
          case 24: {
            Count = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 新的一天
  /// </summary>
  public sealed class NewDayReq : Google.Protobuf.IMessage<NewDayReq> {
    private static readonly Google.Protobuf.MessageParser<NewDayReq> _parser = new Google.Protobuf.MessageParser<NewDayReq>(() => new NewDayReq());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewDayReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewDayReq(NewDayReq other) : this() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.MessageParser<NewDayReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 12 must stay in step with the descriptor's message order.
      get { return global::Msg.MiscReflection.Descriptor.MessageTypes[12]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewDayReq Clone() {
      return new NewDayReq(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as NewDayReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(NewDayReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(NewDayReq other) {
      if (other == null) {
        return;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
        }
      }
    }

  }

  /// <summary>
  /// 新的一天返回
  /// </summary>
  public sealed class NewDayRsp : Google.Protobuf.IMessage<NewDayRsp> {
    private static readonly Google.Protobuf.MessageParser<NewDayRsp> _parser = new Google.Protobuf.MessageParser<NewDayRsp>(() => new NewDayRsp());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewDayRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewDayRsp(NewDayRsp other) : this() {
      result_ = other.result_;
      timestamp_ = other.timestamp_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.MessageParser<NewDayRsp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 13 in MiscReflection's message list.
      get { return global::Msg.MiscReflection.Descriptor.MessageTypes[13]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewDayRsp Clone() {
      return new NewDayRsp(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Defaults to ErrSucc, which WriteTo omits, so a result of ErrSucc is sent as no bytes.
    /// </summary>
    private global::Msg.ErrorCode result_ = global::Msg.ErrorCode.ErrSucc;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.ErrorCode Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "timestamp" field.</summary>
    public const int TimestampFieldNumber = 2;
    /// <summary>
    /// An int32 holds values up to 2,147,483,647; a 0 is never written and reads back as 0 when
    /// absent.
    /// </summary>
    private int timestamp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Timestamp {
      get { return timestamp_; }
      set {
        timestamp_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as NewDayRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(NewDayRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      if (Timestamp != other.Timestamp) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Skipping defaults keeps the hash of an all-default message at 1, in line with Equals.
      if (Result != global::Msg.ErrorCode.ErrSucc) hash ^= Result.GetHashCode();
      if (Timestamp != 0) hash ^= Timestamp.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      // Uses tags 8 and 16: fields 1 and 2, both varint-encoded.
      if (Result != global::Msg.ErrorCode.ErrSucc) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Result);
      }
      if (Timestamp != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Timestamp);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Result != global::Msg.ErrorCode.ErrSucc) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) Result);
      }
      if (Timestamp != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Timestamp);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(NewDayRsp other) {
      if (other == null) {
        return;
      }
      if (other.Result != global::Msg.ErrorCode.ErrSucc) {
        Result = other.Result;
      }
      if (other.Timestamp != 0) {
        Timestamp = other.Timestamp;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            result_ = (global::Msg.ErrorCode) input.ReadEnum();
            break;
          }
          case 16: {
            Timestamp = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries a command chosen from the nested Types.Cmd enum and a 64-bit Param; both are varints,
  /// written under tags 8 and 16 when not at their defaults.
  /// </summary>
  public sealed class CommandReq : Google.Protobuf.IMessage<CommandReq> {
    private static readonly Google.Protobuf.MessageParser<CommandReq> _parser = new Google.Protobuf.MessageParser<CommandReq>(() => new CommandReq());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CommandReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CommandReq(CommandReq other) : this() {
      cmd_ = other.cmd_;
      param_ = other.param_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.MessageParser<CommandReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 14 in MiscReflection's message list.
      get { return global::Msg.MiscReflection.Descriptor.MessageTypes[14]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CommandReq Clone() {
      return new CommandReq(this);
    }

    /// <summary>Field number for the "cmd" field.</summary>
    public const int CmdFieldNumber = 1;
    /// <summary>
    /// None is 0 and the default, so a request with Cmd None writes no cmd bytes and reads back as
    /// None.
    /// </summary>
    private global::Msg.CommandReq.Types.Cmd cmd_ = global::Msg.CommandReq.Types.Cmd.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.CommandReq.Types.Cmd Cmd {
      get { return cmd_; }
      set {
        cmd_ = value;
      }
    }

    /// <summary>Field number for the "param" field.</summary>
    public const int ParamFieldNumber = 2;
    /// <summary>
    /// An int64 written with WriteInt64, so a negative Param costs 10 varint bytes, the same as a
    /// negative int32.
    /// </summary>
    private long param_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long Param {
      get { return param_; }
      set {
        param_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as CommandReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(CommandReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Cmd != other.Cmd) return false;
      if (Param != other.Param) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (Cmd != global::Msg.CommandReq.Types.Cmd.None) hash ^= Cmd.GetHashCode();
      if (Param != 0L) hash ^= Param.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      if (Cmd != global::Msg.CommandReq.Types.Cmd.None) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Cmd);
      }
      if (Param != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(Param);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Cmd != global::Msg.CommandReq.Types.Cmd.None) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) Cmd);
      }
      if (Param != 0L) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Param);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(CommandReq other) {
      if (other == null) {
        return;
      }
      if (other.Cmd != global::Msg.CommandReq.Types.Cmd.None) {
        Cmd = other.Cmd;
      }
      if (other.Param != 0L) {
        Param = other.Param;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            cmd_ = (global::Msg.CommandReq.Types.Cmd) input.ReadEnum();
            break;
          }
          case 16: {
            Param = input.ReadInt64();
            break;
          }
        }
      }
    }

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// The zero member None is the default that cmd_ starts from and that is never written; the
      /// OriginalName attributes supply the names that reflection and JSON formatting show.
      /// </summary>
      public enum Cmd {
        /// <summary>
        /// 无效
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("None")] None = 0,
        /// <summary>
        /// 战斗引导中奖励
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("GuideFightReward")] GuideFightReward = 1,
        /// <summary>
        /// 引导状态更新
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("GuideUpdate")] GuideUpdate = 2,
      }

    }
    #endregion

  }

  /// <summary>
  /// Its Cmd is a plain int, not CommandReq.Types.Cmd, so moving a value between the two needs an
  /// explicit cast.
  /// </summary>
  public sealed class CommandRsp : Google.Protobuf.IMessage<CommandRsp> {
    private static readonly Google.Protobuf.MessageParser<CommandRsp> _parser = new Google.Protobuf.MessageParser<CommandRsp>(() => new CommandRsp());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CommandRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CommandRsp(CommandRsp other) : this() {
      result_ = other.result_;
      cmd_ = other.cmd_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.MessageParser<CommandRsp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 15 is the last of the six consecutive indices used here.
      get { return global::Msg.MiscReflection.Descriptor.MessageTypes[15]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CommandRsp Clone() {
      return new CommandRsp(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    private global::Msg.ErrorCode result_ = global::Msg.ErrorCode.ErrSucc;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.ErrorCode Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "cmd" field.</summary>
    public const int CmdFieldNumber = 2;
    /// <summary>
    /// Defaults to 0 and is omitted from the output when 0, so a zero cmd reads back the same as an
    /// absent one.
    /// </summary>
    private int cmd_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Cmd {
      get { return cmd_; }
      set {
        cmd_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as CommandRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(CommandRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      if (Cmd != other.Cmd) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (Result != global::Msg.ErrorCode.ErrSucc) hash ^= Result.GetHashCode();
      // Int32's hash is the value itself, so Cmd 2 with ErrSucc gives 1 ^ 2 = 3.
      if (Cmd != 0) hash ^= Cmd.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      if (Result != global::Msg.ErrorCode.ErrSucc) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Result);
      }
      // Written as an int32 varint under tag 16; a negative Cmd takes 10 bytes.
      if (Cmd != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Cmd);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Result != global::Msg.ErrorCode.ErrSucc) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) Result);
      }
      if (Cmd != 0) {
        // Must stay in step with WriteTo; example: Cmd 1 adds 1 tag byte plus 1 value byte, 2
        // bytes.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Cmd);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(CommandRsp other) {
      if (other == null) {
        return;
      }
      if (other.Result != global::Msg.ErrorCode.ErrSucc) {
        Result = other.Result;
      }
      if (other.Cmd != 0) {
        Cmd = other.Cmd;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            result_ = (global::Msg.ErrorCode) input.ReadEnum();
            break;
          }
          case 16: {
            Cmd = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}
