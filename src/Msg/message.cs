/*
 * Builds the reflection descriptor for a set of messages and defines two of them, PingMsg and
 * HeartbeatReq. On first use, MiscReflection's static constructor turns embedded bytes into a
 * FileDescriptor, which depends on the ErrorReflection descriptor. It then registers each CLR
 * message type with its parser and property names. Each message's Descriptor property reads that
 * descriptor's MessageTypes list at a fixed position. PingMsg carries one int64 and HeartbeatReq
 * one int32, and both follow the same pattern: a field equal to zero is never written, sized,
 * merged or hashed.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>Holder for reflection information generated from misc.proto</summary>
  public static class MiscReflection {
    /// <summary>
    /// Set only by the static constructor, so reading Descriptor first runs that constructor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }

    static MiscReflection() {
      // The serialized descriptor is kept as Base64 text and decoded only once, when the class is
      // first used.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgptaXNjLnByb3RvEgNtc2caC2Vycm9yLnByb3RvIhwKB1BpbmdNc2cSEQoJ",
            "dGltZXN0YW1wGAEgASgDIhoKDEhlYXJ0YmVhdFJlcRIKCgJpZBgBIAEoBSIt",
            "CgxIZWFydGJlYXRSc3ASCgoCaWQYASABKAUSEQoJdGltZXN0YW1wGAIgASgD",
            "IioKDEJyb2FkY2FzdFJzcBIKCgJpZBgBIAEoBRIOCgZwYXJhbXMYAiADKAki",
            "GgoMU2V0QXZhdGFyUmVxEgoKAmlkGAEgASgFIjoKDFNldEF2YXRhclJzcBIe",
            "CgZyZXN1bHQYASABKA4yDi5tc2cuRXJyb3JDb2RlEgoKAmlkGAIgASgFIhsK",
            "DVN5bmNBdmF0YXJSc3ASCgoCaWQYASABKAUiOwoKU3luY1ZpcFJzcBINCgVs",
            "ZXZlbBgBIAEoBRILCgNleHAYAiABKAUSEQoJcmV3YXJkTWF4GAMgASgFIg4K",
            "DFZpcFJld2FyZFJlcSI/CgxWaXBSZXdhcmRSc3ASHAoEY29kZRgBIAEoDjIO",
            "Lm1zZy5FcnJvckNvZGUSEQoJcmV3YXJkTWF4GAIgASgFIhAKDlJld2FyZFZp",
            "ZGVvUmVxIk0KDlJld2FyZFZpZGVvUnNwEh4KBnJlc3VsdBgBIAEoDjIOLm1z",
            "Zy5FcnJvckNvZGUSDAoEY29pbhgCIAEoBRINCgVjb3VudBgDIAEoBSILCglO",
            "ZXdEYXlSZXEiPgoJTmV3RGF5UnNwEh4KBnJlc3VsdBgBIAEoDjIOLm1zZy5F",
            "cnJvckNvZGUSEQoJdGltZXN0YW1wGAIgASgFInUKCkNvbW1hbmRSZXESIAoD",
            "Y21kGAEgASgOMhMubXNnLkNvbW1hbmRSZXEuQ21kEg0KBXBhcmFtGAIgASgD",
            "IjYKA0NtZBIICgROb25lEAASFAoQR3VpZGVGaWdodFJld2FyZBABEg8KC0d1",
            "aWRlVXBkYXRlEAIiOQoKQ29tbWFuZFJzcBIeCgZyZXN1bHQYASABKA4yDi5t",
            "c2cuRXJyb3JDb2RlEgsKA2NtZBgCIAEoBWIGcHJvdG8z"));
      // Each type-info entry must sit at the same position as its message in the descriptor bytes:
      // PingMsg at 0 and HeartbeatReq at 1 are the indexes their Descriptor properties read. The
      // string arrays name the CLR properties in field order. Messages without fields pass null,
      // and CommandReq also registers its nested Cmd enum.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Msg.ErrorReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.PingMsg), global::Msg.PingMsg.Parser, new[]{ "Timestamp" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HeartbeatReq), global::Msg.HeartbeatReq.Parser, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HeartbeatRsp), global::Msg.HeartbeatRsp.Parser, new[]{ "Id", "Timestamp" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.BroadcastRsp), global::Msg.BroadcastRsp.Parser, new[]{ "Id", "Params" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SetAvatarReq), global::Msg.SetAvatarReq.Parser, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SetAvatarRsp), global::Msg.SetAvatarRsp.Parser, new[]{ "Result", "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SyncAvatarRsp), global::Msg.SyncAvatarRsp.Parser, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SyncVipRsp), global::Msg.SyncVipRsp.Parser, new[]{ "Level", "Exp", "RewardMax" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.VipRewardReq), global::Msg.VipRewardReq.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.VipRewardRsp), global::Msg.VipRewardRsp.Parser, new[]{ "Code", "RewardMax" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RewardVideoReq), global::Msg.RewardVideoReq.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RewardVideoRsp), global::Msg.RewardVideoRsp.Parser, new[]{ "Result", "Coin", "Count" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.NewDayReq), global::Msg.NewDayReq.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.NewDayRsp), global::Msg.NewDayRsp.Parser, new[]{ "Result", "Timestamp" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.CommandReq), global::Msg.CommandReq.Parser, new[]{ "Cmd", "Param" }, null, new[]{ typeof(global::Msg.CommandReq.Types.Cmd) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.CommandRsp), global::Msg.CommandRsp.Parser, new[]{ "Result", "Cmd" }, null, null, null)
          }));
    }

  }
  #region Messages
  /// <summary>/ ping消息
  /// </summary>
  public sealed class PingMsg : pb::IMessage<PingMsg> {
    private static readonly pb::MessageParser<PingMsg> _parser = new pb::MessageParser<PingMsg>(() => new PingMsg());
    public static pb::MessageParser<PingMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 0 matches PingMsg's place as the first registered type info above.
      get { return global::Msg.MiscReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public PingMsg() {
    }

    /// <summary>
    /// A single value field, so a plain assignment makes a full independent copy.
    /// </summary>
    public PingMsg(PingMsg other) : this() {
      timestamp_ = other.timestamp_;
    }

    public PingMsg Clone() {
      return new PingMsg(this);
    }

    /// <summary>Field number for the "timestamp" field.</summary>
    public const int TimestampFieldNumber = 1;
    private long timestamp_;
    /// <summary>
    ///发送时间
    /// </summary>
    public long Timestamp {
      get { return timestamp_; }
      set {
        timestamp_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as PingMsg);
    }

    public bool Equals(PingMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The only field is compared by value; two PingMsg instances with the same Timestamp are
      // equal.
      if (Timestamp != other.Timestamp) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Starts at 1 and mixes in Timestamp only when it is non-zero, so a default PingMsg always
      // hashes to 1.
      if (Timestamp != 0L) hash ^= Timestamp.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Tag 8 is (1 &lt;&lt; 3) | 0, field 1 as a varint. A Timestamp of zero writes nothing, and a
    /// negative one takes ten varint bytes.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (Timestamp != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(Timestamp);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Timestamp != 0L) {
        // Adds one tag byte plus the varint length. For example, Timestamp 300 needs 2 varint
        // bytes, so the size is 3.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Timestamp);
      }
      return size;
    }

    public void MergeFrom(PingMsg other) {
      if (other == null) {
        return;
      }
      // A zero Timestamp in other is treated as unset and leaves this value unchanged.
      if (other.Timestamp != 0L) {
        Timestamp = other.Timestamp;
      }
    }

    /// <summary>
    /// Reads until the end of input, when ReadTag returns 0. If tag 8 repeats, the last value wins,
    /// and any other tag is skipped.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            Timestamp = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 请求心跳
  /// </summary>
  public sealed class HeartbeatReq : pb::IMessage<HeartbeatReq> {
    private static readonly pb::MessageParser<HeartbeatReq> _parser = new pb::MessageParser<HeartbeatReq>(() => new HeartbeatReq());
    public static pb::MessageParser<HeartbeatReq> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 1 matches HeartbeatReq's place as the second registered type info.
      get { return global::Msg.MiscReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public HeartbeatReq() {
    }

    /// <summary>
    /// Copies the single Id value, so the copy shares nothing with the original.
    /// </summary>
    public HeartbeatReq(HeartbeatReq other) : this() {
      id_ = other.id_;
    }

    public HeartbeatReq Clone() {
      return new HeartbeatReq(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private int id_;
    /// <summary>
    /// 数字
    /// </summary>
    public int Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as HeartbeatReq);
    }

    public bool Equals(HeartbeatReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Equal exactly when both Id values match.
      if (Id != other.Id) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // A zero Id adds nothing, so a default HeartbeatReq hashes to 1, the same as a default
      // PingMsg.
      if (Id != 0) hash ^= Id.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Tag 8 is field 1 as a varint. WriteInt32 sign-extends negative values, so Id = -1 takes ten
    /// bytes after the tag.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (Id != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Id);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Id != 0) {
        // For example, Id = 1 gives 1 tag byte + 1 varint byte = 2, and Id = 0 gives 0 because the
        // field is omitted.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
      }
      return size;
    }

    public void MergeFrom(HeartbeatReq other) {
      if (other == null) {
        return;
      }
      // Only a non-zero Id overwrites, so merging a default HeartbeatReq changes nothing.
      if (other.Id != 0) {
        Id = other.Id;
      }
    }

    /// <summary>
    /// Tag 8 fills Id, with the last occurrence winning, and any other tag is skipped until ReadTag
    /// returns 0.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            Id = input.ReadInt32();
            break;
          }
        }
      }
    }

  }
  #endregion

}

#endregion Designer generated code
