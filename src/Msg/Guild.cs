/*
 * Defines protocol buffer message classes for guild commands and guild descriptions, plus a
 * reflection holder that rebuilds this file's descriptor when the type is first initialized.
 * GuildReflection decodes an embedded serialized descriptor and links it to the error-code
 * descriptor it depends on. It then maps each message to its C# type, parser and property names,
 * and every message class looks up its own descriptor by position in that table. Each message
 * follows proto3 rules: a field at its default (zero, false or the empty string) is skipped when
 * hashing, sizing, writing and merging. Parsing goes through the static Parser, which creates an
 * empty instance and fills it through MergeFrom(CodedInputStream); WriteTo and CalculateSize must
 * agree byte for byte on what is emitted.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>
  /// Holds the file-level descriptor shared by the message classes below. Their Descriptor
  /// properties index into its MessageTypes list, so reading any of them first runs this type's
  /// static constructor.
  /// </summary>
  public static class GuildReflection {
    #region Descriptor
    /// <summary>
    /// Assigned once, by the static constructor; the CLR runs that constructor before the public
    /// Descriptor getter first returns.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static GuildReflection() {
      // The descriptor travels as base64 text split over several literals, which are joined and
      // decoded to raw bytes here and then parsed by FromGeneratedCode. Any change to the literals
      // changes the bytes that call must parse.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgtndWlsZC5wcm90bxIDbXNnGgtlcnJvci5wcm90byLBAQoLR3VpbGRDbWRS",
            "ZXESIwoEbW9kZRgBIAEoDjIVLm1zZy5HdWlsZENtZFJlcS5Nb2RlEg8KB2d1",
            "aWxkSWQYAiABKAkSDQoFcGFyYW0YAyABKAMibQoETW9kZRIMCghPcGVuTWFp",
            "bhAAEg4KCk9wZW5NZW1iZXIQARIMCghPcGVuVGFzaxACEgwKCE9wZW5SYW5r",
            "EAMSCAoESm9pbhAEEggKBFF1aXQQBRILCgdEaXNtaXNzEAYSCgoGRG9uYXRl",
            "EAciWwoLR3VpbGRDbWRSc3ASHgoGcmVzdWx0GAEgASgOMg4ubXNnLkVycm9y",
            "Q29kZRIMCgRtb2RlGAIgASgFEg8KB2d1aWxkSWQYAyABKAkSDQoFcGFyYW0Y",
            "BCABKAMiWgoJR3VpbGREZXNjEgwKBG5hbWUYASABKAkSDAoEaWNvbhgCIAEo",
            "BRIOCgZwdWJsaWMYAyABKAgSEQoJdHJvcGh5TWluGAQgASgFEg4KBm5vdGlj",
            "ZRgFIAEoCSK9AQoJR3VpbGRJbmZvEg8KB2d1aWxkSWQYASABKAkSEAoIYWN0",
            "aXZpdHkYAiABKAUSDQoFc2NvcmUYAyABKAUSDAoEY29pbhgEIAEoAxINCgVs",
            "ZXZlbBgFIAEoBRIPCgdjaGllZklkGAYgASgJEgwKBHRpbWUYByABKAMSEQoJ",
            "bWVtYmVyTnVtGAggASgFEhEKCW1lbWJlckFsbBgJIAEoBRIcCgRkZXNjGAog",
            "ASgLMg4ubXNnLkd1aWxkRGVzYyI6CgtHdWlsZE1lbWJlchILCgN1aWQYASAB",
            "KAkSDAoEdGltZRgCIAEoAxIQCghhY3Rpdml0eRgDIAEoBSJMCgxHdWlsZElu",
            "Zm9Sc3ASHgoGcmVzdWx0GAEgASgOMg4ubXNnLkVycm9yQ29kZRIcCgRpbmZv",
            "GAIgASgLMg4ubXNnLkd1aWxkSW5mbyJTCg5HdWlsZE1lbWJlclJzcBIeCgZy",
            "ZXN1bHQYASABKA4yDi5tc2cuRXJyb3JDb2RlEiEKB21lbWJlcnMYAiADKAsy",
            "EC5tc2cuR3VpbGRNZW1iZXIiLgoOR3VpbGRDcmVhdGVSZXESHAoEZGVzYxgB",
            "IAEoCzIOLm1zZy5HdWlsZERlc2MiQQoOR3VpbGRDcmVhdGVSc3ASHgoGcmVz",
            "dWx0GAEgASgOMg4ubXNnLkVycm9yQ29kZRIPCgdndWlsZElkGAIgASgJIj8K",
            "Dkd1aWxkTW9kaWZ5UmVxEhwKBGRlc2MYASABKAsyDi5tc2cuR3VpbGREZXNj",
            "Eg8KB2d1aWxkSWQYAiABKAkiIQoFUmFuZ2USCwoDbWluGAEgASgFEgsKA21h",
            "eBgCIAEoBSKwAQoMR3VpbGRGaW5kUmVxEiQKBG1vZGUYASABKA4yFi5tc2cu",
            "R3VpbGRGaW5kUmVxLk1vZGUSDAoEbmFtZRgCIAEoCRIMCgRmdWxsGAMgASgI",
            "EhkKBWxldmVsGAQgASgLMgoubXNnLlJhbmdlEhoKBnRyb3BoeRgFIAEoCzIK",
            "Lm1zZy5SYW5nZSInCgRNb2RlEggKBFJhbmQQABIKCgZTZW5pb3IQARIJCgVF",
            "eGFjdBACIjwKDEd1aWxkRmluZFJzcBIMCgRtb2RlGAEgASgFEh4KBmd1aWxk",
            "cxgCIAMoCzIOLm1zZy5HdWlsZEluZm9iBnByb3RvMw=="));
      // The error descriptor is passed as a dependency because response results are typed as
      // ErrorCode, so ErrorReflection is initialized first. The GeneratedClrTypeInfo entries are
      // matched to the descriptor's messages by position, and each name array lists C# property
      // names in field-number order. The two entries with a nested-type array bind the Mode enums
      // declared inside GuildCmdReq and GuildFindReq.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Msg.ErrorReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildCmdReq), global::Msg.GuildCmdReq.Parser, new[]{ "Mode", "GuildId", "Param" }, null, new[]{ typeof(global::Msg.GuildCmdReq.Types.Mode) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildCmdRsp), global::Msg.GuildCmdRsp.Parser, new[]{ "Result", "Mode", "GuildId", "Param" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildDesc), global::Msg.GuildDesc.Parser, new[]{ "Name", "Icon", "Public", "TrophyMin", "Notice" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildInfo), global::Msg.GuildInfo.Parser, new[]{ "GuildId", "Activity", "Score", "Coin", "Level", "ChiefId", "Time", "MemberNum", "MemberAll", "Desc" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildMember), global::Msg.GuildMember.Parser, new[]{ "Uid", "Time", "Activity" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildInfoRsp), global::Msg.GuildInfoRsp.Parser, new[]{ "Result", "Info" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildMemberRsp), global::Msg.GuildMemberRsp.Parser, new[]{ "Result", "Members" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildCreateReq), global::Msg.GuildCreateReq.Parser, new[]{ "Desc" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildCreateRsp), global::Msg.GuildCreateRsp.Parser, new[]{ "Result", "GuildId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildModifyReq), global::Msg.GuildModifyReq.Parser, new[]{ "Desc", "GuildId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Range), global::Msg.Range.Parser, new[]{ "Min", "Max" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildFindReq), global::Msg.GuildFindReq.Parser, new[]{ "Mode", "Name", "Full", "Level", "Trophy" }, null, new[]{ typeof(global::Msg.GuildFindReq.Types.Mode) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildFindRsp), global::Msg.GuildFindRsp.Parser, new[]{ "Mode", "Guilds" }, null, null, null)
          }));
    }
    #endregion
    /// <summary>
    /// Message classes read MessageTypes[i], where i is the message's position in the list above: 0
    /// for GuildCmdReq, 1 for GuildCmdRsp, 2 for GuildDesc.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
  }
  #region Messages
  /// <summary>
  /// Request carrying one guild action: Mode selects the action, GuildId names the guild and Param
  /// carries a 64-bit number. The three fields are numbered 1 to 3.
  /// </summary>
  public sealed class GuildCmdReq : pb::IMessage<GuildCmdReq> {
    /// <summary>
    /// Shared parser whose factory makes an empty request; parsing then fills that instance through
    /// MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<GuildCmdReq> _parser = new pb::MessageParser<GuildCmdReq>(() => new GuildCmdReq());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GuildCmdReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 must stay aligned with this message's position in the table registered by
      // GuildReflection, or the wrong descriptor would be returned.
      get { return global::Msg.GuildReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Enum values are the wire numbers. OpenMain is 0 and therefore the default, so a request in
      /// that mode writes no mode field at all.
      /// </summary>
      public enum Mode {
        [pbr::OriginalName("OpenMain")] OpenMain = 0,
        [pbr::OriginalName("OpenMember")] OpenMember = 1,
        [pbr::OriginalName("OpenTask")] OpenTask = 2,
        [pbr::OriginalName("OpenRank")] OpenRank = 3,
        /// <summary>
        /// 加入
        /// </summary>
        [pbr::OriginalName("Join")] Join = 4,
        /// <summary>
        /// 退出
        /// </summary>
        [pbr::OriginalName("Quit")] Quit = 5,
        /// <summary>
        /// 踢出
        /// </summary>
        [pbr::OriginalName("Dismiss")] Dismiss = 6,
        /// <summary>
        /// 捐献
        /// </summary>
        [pbr::OriginalName("Donate")] Donate = 7,
      }

    }
    #endregion

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildCmdReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildCmdReq(GuildCmdReq other) : this() {
      mode_ = other.mode_;
      guildId_ = other.guildId_;
      param_ = other.param_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildCmdReq Clone() {
      return new GuildCmdReq(this);
    }

    /// <summary>Field number for the "mode" field.</summary>
    public const int ModeFieldNumber = 1;
    /// <summary>
    /// Starts at OpenMain (0), which on the wire cannot be told apart from a mode that was never
    /// set.
    /// </summary>
    private global::Msg.GuildCmdReq.Types.Mode mode_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Msg.GuildCmdReq.Types.Mode Mode {
      get { return mode_; }
      set {
        mode_ = value;
      }
    }

    /// <summary>Field number for the "guildId" field.</summary>
    public const int GuildIdFieldNumber = 2;
    private string guildId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string GuildId {
      get { return guildId_; }
      set {
        // Null is rejected with ArgumentNullException; an absent guild id is represented by the
        // empty string.
        guildId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "param" field.</summary>
    public const int ParamFieldNumber = 3;
    private long param_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long Param {
      get { return param_; }
      set {
        param_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // The as cast yields null for objects of any other type, and the typed overload turns that
      // null into false.
      return Equals(other as GuildCmdReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GuildCmdReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared by value; string != compares contents, not references.
      if (Mode != other.Mode) return false;
      if (GuildId != other.GuildId) return false;
      if (Param != other.Param) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so equal messages hash alike. A message
      // with every field at its default hashes to 1.
      int hash = 1;
      if (Mode != 0) hash ^= Mode.GetHashCode();
      if (GuildId.Length != 0) hash ^= GuildId.GetHashCode();
      if (Param != 0L) hash ^= Param.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each tag byte is the field number shifted left three bits, plus the wire type. So 8 is
      // field 1 as a varint, 18 is field 2 length-delimited (2<<3|2), and 24 is field 3 as a
      // varint.
      if (Mode != 0) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Mode);
      }
      if (GuildId.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(GuildId);
      }
      if (Param != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(Param);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Mirrors WriteTo: each present field costs one tag byte, since field numbers below 16 fit
      // in one byte, plus its encoded value. Example: GuildId "abc" with the other fields at
      // default gives 1 + (1 length byte + 3) = 5.
      int size = 0;
      if (Mode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Mode);
      }
      if (GuildId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildId);
      }
      if (Param != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Param);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GuildCmdReq other) {
      // A null source is ignored. Otherwise only non-default fields overwrite, so a merge can
      // never reset a field back to zero or empty.
      if (other == null) {
        return;
      }
      if (other.Mode != 0) {
        Mode = other.Mode;
      }
      if (other.GuildId.Length != 0) {
        GuildId = other.GuildId;
      }
      if (other.Param != 0L) {
        Param = other.Param;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. If a field appears twice,
      // the later value wins.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unknown tags are skipped rather than rejected, so input with extra fields still
            // parses. This includes a known field number arriving with another wire type.
            input.SkipLastField();
            break;
          case 8: {
            // The value is cast straight into the backing field, so numbers outside the declared
            // Mode values are kept as they are instead of failing.
            mode_ = (global::Msg.GuildCmdReq.Types.Mode) input.ReadEnum();
            break;
          }
          case 18: {
            GuildId = input.ReadString();
            break;
          }
          case 24: {
            Param = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Response to a guild action: Result carries an ErrorCode, followed by mode, guild id and a
  /// 64-bit value. Because Result takes field 1, the tags shift compared with the request: mode 16,
  /// guildId 26, param 32.
  /// </summary>
  public sealed class GuildCmdRsp : pb::IMessage<GuildCmdRsp> {
    private static readonly pb::MessageParser<GuildCmdRsp> _parser = new pb::MessageParser<GuildCmdRsp>(() => new GuildCmdRsp());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GuildCmdRsp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Msg.GuildReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildCmdRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildCmdRsp(GuildCmdRsp other) : this() {
      result_ = other.result_;
      mode_ = other.mode_;
      guildId_ = other.guildId_;
      param_ = other.param_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildCmdRsp Clone() {
      return new GuildCmdRsp(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// ErrorCode 0 is the default and is never written, so a reader sees an absent result as 0.
    /// </summary>
    private global::Msg.ErrorCode result_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Msg.ErrorCode Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "mode" field.</summary>
    public const int ModeFieldNumber = 2;
    /// <summary>
    /// A plain int here, unlike the request's enum, so a GuildCmdReq.Types.Mode value needs a cast
    /// when copied in.
    /// </summary>
    private int mode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Mode {
      get { return mode_; }
      set {
        mode_ = value;
      }
    }

    /// <summary>Field number for the "guildId" field.</summary>
    public const int GuildIdFieldNumber = 3;
    private string guildId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string GuildId {
      get { return guildId_; }
      set {
        guildId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "param" field.</summary>
    public const int ParamFieldNumber = 4;
    private long param_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long Param {
      get { return param_; }
      set {
        param_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GuildCmdRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GuildCmdRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      if (Mode != other.Mode) return false;
      if (GuildId != other.GuildId) return false;
      if (Param != other.Param) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Result != 0) hash ^= Result.GetHashCode();
      if (Mode != 0) hash ^= Mode.GetHashCode();
      if (GuildId.Length != 0) hash ^= GuildId.GetHashCode();
      if (Param != 0L) hash ^= Param.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Result != 0) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Result);
      }
      if (Mode != 0) {
        // 16 is field 2 as a varint. WriteInt32 sign-extends negative values to ten bytes, so a
        // negative mode costs 11 bytes with its tag.
        output.WriteRawTag(16);
        output.WriteInt32(Mode);
      }
      if (GuildId.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(GuildId);
      }
      if (Param != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(Param);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // Sized as an enum varint; for example, a result of 3 costs 1 tag byte + 1 value byte = 2.
      if (Result != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Result);
      }
      if (Mode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Mode);
      }
      if (GuildId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildId);
      }
      if (Param != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Param);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GuildCmdRsp other) {
      // Same merge rule as the request: null is ignored and default values in the source never
      // overwrite.
      if (other == null) {
        return;
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      if (other.Mode != 0) {
        Mode = other.Mode;
      }
      if (other.GuildId.Length != 0) {
        GuildId = other.GuildId;
      }
      if (other.Param != 0L) {
        Param = other.Param;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // Cast directly into the backing field, so error numbers unknown to ErrorCode are
            // preserved rather than rejected.
            result_ = (global::Msg.ErrorCode) input.ReadEnum();
            break;
          }
          // Assigned through the property; for an int this is the same as writing the field, since
          // the setter adds no check.
          case 16: {
            Mode = input.ReadInt32();
            break;
          }
          case 26: {
            GuildId = input.ReadString();
            break;
          }
          case 32: {
            Param = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Guild settings (name, icon number, public flag, minimum trophy value and notice text),
  /// numbered as fields 1 to 5.
  /// </summary>
  public sealed class GuildDesc : pb::IMessage<GuildDesc> {
    private static readonly pb::MessageParser<GuildDesc> _parser = new pb::MessageParser<GuildDesc>(() => new GuildDesc());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GuildDesc> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Msg.GuildReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildDesc() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildDesc(GuildDesc other) : this() {
      // Field-by-field copy used by Clone; both strings are immutable, so the copy and the source
      // can share them.
      name_ = other.name_;
      icon_ = other.icon_;
      public_ = other.public_;
      trophyMin_ = other.trophyMin_;
      notice_ = other.notice_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GuildDesc Clone() {
      return new GuildDesc(this);
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 1;
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Name {
      get { return name_; }
      set {
        // Null is rejected; an unnamed description keeps the empty string and writes no name
        // field.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "icon" field.</summary>
    public const int IconFieldNumber = 2;
    private int icon_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Icon {
      get { return icon_; }
      set {
        icon_ = value;
      }
    }

    /// <summary>Field number for the "public" field.</summary>
    public const int PublicFieldNumber = 3;
    /// <summary>
    /// False is the default and is omitted on the wire, so a private setting and an unset one read
    /// back the same.
    /// </summary>
    private bool public_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Public {
      get { return public_; }
      set {
        public_ = value;
      }
    }

    /// <summary>Field number for the "trophyMin" field.</summary>
    public const int TrophyMinFieldNumber = 4;
    private int trophyMin_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int TrophyMin {
      get { return trophyMin_; }
      set {
        trophyMin_ = value;
      }
    }

    /// <summary>Field number for the "notice" field.</summary>
    public const int NoticeFieldNumber = 5;
    private string notice_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Notice {
      get { return notice_; }
      set {
        // Same null rule as Name; an empty notice is never written.
        notice_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GuildDesc);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GuildDesc other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Name != other.Name) return false;
      if (Icon != other.Icon) return false;
      if (Public != other.Public) return false;
      if (TrophyMin != other.TrophyMin) return false;
      // Name and Notice are compared by content; Icon, Public and TrophyMin by value.
      if (Notice != other.Notice) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Icon != 0) hash ^= Icon.GetHashCode();
      // Only true reaches this XOR; bool.GetHashCode of true is 1, so a public guild flips the low
      // bit of the hash.
      if (Public != false) hash ^= Public.GetHashCode();
      if (TrophyMin != 0) hash ^= TrophyMin.GetHashCode();
      if (Notice.Length != 0) hash ^= Notice.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tags for the five fields are 10 (field 1, string), 16 (2, varint), 24 (3, varint), 32 (4,
      // varint) and 42 (5, string). They are emitted in field-number order.
      if (Name.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Name);
      }
      if (Icon != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Icon);
      }
      if (Public != false) {
        output.WriteRawTag(24);
        output.WriteBool(Public);
      }
      if (TrophyMin != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(TrophyMin);
      }
      if (Notice.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(Notice);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // String sizes count UTF-8 bytes plus a length prefix, not characters. Example: Name "Team"
      // with Public true and nothing else gives (1 + 1 + 4) + 2 = 8.
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Icon != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Icon);
      }
      if (Public != false) {
        // A true bool always encodes as the single byte 1, so the cost is a fixed tag byte plus
        // one.
        size += 1 + 1;
      }
      if (TrophyMin != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TrophyMin);
      }
      if (Notice.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Notice);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GuildDesc other) {
      // A null source is ignored; false in the source leaves Public untouched, so a merge cannot
      // turn a public guild private.
      if (other == null) {
        return;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Icon != 0) {
        Icon = other.Icon;
      }
      if (other.Public != false) {
        Public = other.Public;
      }
      if (other.TrophyMin != 0) {
        TrophyMin = other.TrophyMin;
      }
      if (other.Notice.Length != 0) {
        Notice = other.Notice;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads tags until the end of input. Repeated occurrences of a field leave the last value,
      // and tags not listed below are skipped.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Name = input.ReadString();
            break;
          }
          case 16: {
            Icon = input.ReadInt32();
            break;
          }
          case 24: {
            // ReadBool reads a varint and treats any nonzero value as true.
            Public = input.ReadBool();
            break;
          }
          case 32: {
            TrophyMin = input.ReadInt32();
            break;
          }
          case 42: {
            // Assigned through the property, so the null check applies, though ReadString returns
            // an empty string rather than null for a zero-length field.
            Notice = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
