/*
 * Carries the timing for the next hit in a room: the opponent's offline time, the next hit time,
 * the opponent's remaining hit time and the room id. The three times are int64 and the room id is
 * int32, all written as varints. Under proto3 rules a zero value is never written and cannot be
 * told apart from an absent field. Parser builds an empty instance that
 * MergeFrom(CodedInputStream) fills, while CalculateSize and WriteTo produce the matching bytes in
 * field order.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>下一击倒计时信息</summary>
  public sealed class HitCountDownRsp : pb::IMessage<HitCountDownRsp> {
    private static readonly pb::MessageParser<HitCountDownRsp> _parser = new pb::MessageParser<HitCountDownRsp>(() => new HitCountDownRsp());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public HitCountDownRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public HitCountDownRsp(HitCountDownRsp other) : this() {
      // All four fields are value types, so the copy shares no state with the source.
      offlineTime_ = other.offlineTime_;
      hitTime_ = other.hitTime_;
      hitLeft_ = other.hitLeft_;
      roomid_ = other.roomid_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<HitCountDownRsp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Metadata is found at position 19 in FightReflection's message list, so it depends on that
      // descriptor's declaration order.
      get { return global::Msg.FightReflection.Descriptor.MessageTypes[19]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public HitCountDownRsp Clone() {
      return new HitCountDownRsp(this);
    }

    /// <summary>Field number for the "offline_time" field.</summary>
    public const int OfflineTimeFieldNumber = 1;
    private long offlineTime_;
    /// <summary>对手离线时间</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long OfflineTime {
      get { return offlineTime_; }
      set {
        offlineTime_ = value;
      }
    }

    /// <summary>Field number for the "hit_time" field.</summary>
    public const int HitTimeFieldNumber = 2;
    private long hitTime_;
    /// <summary>下一次击球时间</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long HitTime {
      get { return hitTime_; }
      set {
        hitTime_ = value;
      }
    }

    /// <summary>Field number for the "hit_left" field.</summary>
    public const int HitLeftFieldNumber = 3;
    private long hitLeft_;
    /// <summary>对手击球剩余时间</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long HitLeft {
      get { return hitLeft_; }
      set {
        hitLeft_ = value;
      }
    }

    /// <summary>Field number for the "roomid" field.</summary>
    public const int RoomidFieldNumber = 4;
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
      return Equals(other as HitCountDownRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(HitCountDownRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (OfflineTime != other.OfflineTime) return false;
      if (HitTime != other.HitTime) return false;
      if (HitLeft != other.HitLeft) return false;
      if (Roomid != other.Roomid) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Each field is mixed in only when it is non-zero, which matches how Equals and WriteTo
      // treat zero as unset.
      if (OfflineTime != 0L) hash ^= OfflineTime.GetHashCode();
      if (HitTime != 0L) hash ^= HitTime.GetHashCode();
      if (HitLeft != 0L) hash ^= HitLeft.GetHashCode();
      if (Roomid != 0) hash ^= Roomid.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tags 8, 16, 24 and 32 are fields 1 to 4 with the varint wire type, (n << 3) | 0.
      if (OfflineTime != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(OfflineTime);
      }
      if (HitTime != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(HitTime);
      }
      if (HitLeft != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(HitLeft);
      }
      if (Roomid != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Roomid);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (OfflineTime != 0L) {
        // For example, HitLeft 1 takes 1 tag byte plus 1 payload byte, 2 in all; a negative value
        // takes a 10-byte payload.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(OfflineTime);
      }
      if (HitTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(HitTime);
      }
      if (HitLeft != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(HitLeft);
      }
      if (Roomid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Roomid);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(HitCountDownRsp other) {
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so a merge can never set a time back to 0.
      if (other.OfflineTime != 0L) {
        OfflineTime = other.OfflineTime;
      }
      if (other.HitTime != 0L) {
        HitTime = other.HitTime;
      }
      if (other.HitLeft != 0L) {
        HitLeft = other.HitLeft;
      }
      if (other.Roomid != 0) {
        Roomid = other.Roomid;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Parsing ends when ReadTag returns 0. Unknown tags are skipped, and a field that repeats
      // keeps its last value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            OfflineTime = input.ReadInt64();
            break;
          }
          case 16: {
            HitTime = input.ReadInt64();
            break;
          }
          case 24: {
            HitLeft = input.ReadInt64();
            break;
          }
          case 32: {
            Roomid = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
