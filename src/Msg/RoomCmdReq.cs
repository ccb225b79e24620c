/*
 * Carries a single room command value, the Cmd enum. Enter is value 0, so an Enter request
 * serializes to zero bytes and any empty payload parses as Enter. Parsing reads the enum number
 * and casts it without a range check, so numbers with no named member survive unchanged.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>房间命令</summary>
  public sealed class RoomCmdReq : pb::IMessage<RoomCmdReq> {
    private static readonly pb::MessageParser<RoomCmdReq> _parser = new pb::MessageParser<RoomCmdReq>(() => new RoomCmdReq());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RoomCmdReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RoomCmdReq(RoomCmdReq other) : this() {
      // The only field is an enum, so the copy is fully independent.
      cmd_ = other.cmd_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RoomCmdReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Metadata is found at position 20 in FightReflection's message list.
      get { return global::Msg.FightReflection.Descriptor.MessageTypes[20]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RoomCmdReq Clone() {
      return new RoomCmdReq(this);
    }

    /// <summary>Field number for the "cmd" field.</summary>
    public const int CmdFieldNumber = 1;
    /// <summary>
    /// Enter is 0, the proto3 default that WriteTo omits.
    /// </summary>
    private global::Msg.RoomCmdReq.Types.Cmd cmd_ = global::Msg.RoomCmdReq.Types.Cmd.Enter;
    /// <summary>房间命令</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.RoomCmdReq.Types.Cmd Cmd {
      get { return cmd_; }
      set {
        cmd_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RoomCmdReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RoomCmdReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Cmd != other.Cmd) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Only a non-Enter command changes the hash from 1, which keeps it consistent with Equals.
      if (Cmd != global::Msg.RoomCmdReq.Types.Cmd.Enter) hash ^= Cmd.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Any other command is written as tag 8 plus a varint. For example, Heartbeat (3) becomes
      // the two bytes 0x08 0x03.
      if (Cmd != global::Msg.RoomCmdReq.Types.Cmd.Enter) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Cmd);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Cmd != global::Msg.RoomCmdReq.Types.Cmd.Enter) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Cmd);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RoomCmdReq other) {
      if (other == null) {
        return;
      }
      // Only a non-Enter value overwrites, so merging cannot change an existing command back to
      // Enter.
      if (other.Cmd != global::Msg.RoomCmdReq.Types.Cmd.Enter) {
        Cmd = other.Cmd;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // The cast keeps any number, for example 7, which falls in the gap between the named
            // members.
            cmd_ = (global::Msg.RoomCmdReq.Types.Cmd) input.ReadEnum();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the RoomCmdReq message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// Values jump from 4 to 10, so 5 to 9 have no named member. The wire carries only these
      /// numbers, so changing an existing member's number changes what the other side reads.
      /// </summary>
      public enum Cmd {
        /// <summary>比赛</summary>
        [pbr::OriginalName("Enter")] Enter = 0,
        /// <summary>离开比赛返回大厅[已废弃]</summary>
        [pbr::OriginalName("Leave")] Leave = 1,
        /// <summary>放弃比赛[已废弃]</summary>
        [pbr::OriginalName("Abandon")] Abandon = 2,
        /// <summary>心跳</summary>
        [pbr::OriginalName("Heartbeat")] Heartbeat = 3,
        /// <summary>邀请进房。如果是本人，则返回房间信息；否则，则通知本人并启动超时计时器</summary>
        [pbr::OriginalName("InviteEnter")] InviteEnter = 4,
        /// <summary>断开连接（预留，以后拆分用）</summary>
        [pbr::OriginalName("Disconnect")] Disconnect = 10,
        /// <summary>客户端重连</summary>
        [pbr::OriginalName("Reconnect")] Reconnect = 11,
        /// <summary>下载拔河纪录动画</summary>
        [pbr::OriginalName("LoadExtra")] LoadExtra = 12,
        /// <summary>接取拔河纪录动画奖励</summary>
        [pbr::OriginalName("ExtraDraw")] ExtraDraw = 13,
      }

    }
    #endregion

  }

}

#endregion Designer generated code
