/*
 * Builds, once for the whole program, the protobuf file descriptor behind the messages of
 * internal.proto and exposes it as InternalReflection.Descriptor. The static constructor decodes
 * an embedded base64 block into the serialized descriptor bytes. It then hands them to
 * FileDescriptor.FromGeneratedCode together with the UserdataReflection descriptor it depends on
 * and a tree of CLR type infos. That tree maps each message type in order to its class, its
 * parser, its property names, and any nested enums or nested messages.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>Holder for reflection information generated from internal.proto</summary>
  public static class InternalReflection {

    #region Descriptor
    /// <summary>
    /// Reading this first triggers the static constructor, so the descriptor is always built before
    /// any caller sees it.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Set only by the static constructor and never reassigned after that.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per program, before the first use of the class. If it throws, the runtime reports
    /// the class as failed to initialize on every later access.
    /// </summary>
    static InternalReflection() {
      // The base64 pieces are joined and decoded back into the serialized descriptor bytes. The
      // text and the type list below have to describe the same messages in the same order.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5pbnRlcm5hbC5wcm90bxIDbXNnGg51c2VyZGF0YS5wcm90byJXCgtUcmFu",
            "c2Zlck1zZxIMCgRtb2RlGAEgASgFEg0KBW1zZ2lkGAIgASgFEhAKCHNlcnZl",
            "cklkGAQgASgJEgsKA3VpZBgFIAEoCRIMCgRkYXRhGAYgASgMIlQKClNlcnZl",
            "ckluZm8SDAoEbW9kZRgBIAEoBRIKCgJpZBgCIAEoCRIMCgRsb2FkGAMgASgF",
            "Eg8KB2FkZHJlc3MYBCABKAkSDQoFc3RhdGUYBSABKAUiNAoSU3luY1NlcnZl",
            "ckluZm9zTXNnEh4KBWluZm9zGAEgAygLMg8ubXNnLlNlcnZlckluZm8iOAoL",
            "UmVnaXN0ZXJSZXESDAoEdHlwZRgBIAEoBRIKCgJpZBgCIAEoCRIPCgdhZGRy",
            "ZXNzGAMgASgJIi8KC1JlZ2lzdGVyUnNwEg4KBnJlc3VsdBgBIAEoBRIQCghz",
            "ZXJ2ZXJJZBgCIAEoCSIaCgtLaWNrVXNlck1zZxILCgN1aWQYASABKAkiLAoN",
            "U3dpdGNoR2FtZU1zZxIOCgZnYW1laWQYASABKAkSCwoDdWlkGAIgASgJIsIB",
            "ChJDcmVhdGVSb29tVXNlckluZm8SCwoDdWlkGAEgASgJEgwKBG5hbWUYAiAB",
            "KAkSEQoJYXZhdGFyVXJsGAMgASgJEhMKC2F2YXRhckZyYW1lGAQgASgFEg4K",
            "BnRyb3BoeRgFIAEoBRIOCgZiYWxsSWQYBiABKAUSGAoFY2x1YnMYByADKAsy",
            "CS5tc2cuQ2x1YhIOCgZnYXRlSWQYCCABKAkSDgoGaGFsbElkGAkgASgJEg8K",
            "B3JvYm90SWQYCiABKAUivgEKDUNyZWF0ZVJvb21SZXESJQoEbW9kZRgBIAEo",
            "DjIXLm1zZy5DcmVhdGVSb29tUmVxLk1vZGUSDgoGdG91cmlkGAIgASgFEg0K",
            "BW1hcElkGAMgASgFEhQKDGludml0YXRpb25JZBgEIAEoCRImCgVpbmZvcxgF",
            "IAMoCzIXLm1zZy5DcmVhdGVSb29tVXNlckluZm8iKQoETW9kZRIKCgZOb3Jt",
            "YWwQABIKCgZGcmllbmQQARIJCgVSb2JvdBACIqoBCg1DcmVhdGVSb29tUnNw",
            "EioKBGNvZGUYASABKA4yHC5tc2cuQ3JlYXRlUm9vbVJzcC5FcnJvckNvZGUS",
            "DAoEbW9kZRgCIAEoBRIOCgZnYW1laWQYAyABKAkSDgoGcm9vbWlkGAQgASgF",
            "Eg4KBnRvdXJpZBgFIAEoBRILCgN1aWQYBiABKAkiIgoJRXJyb3JDb2RlEgsK",
            "B1N1Y2NlZWQQABIICgRGYWlsEAEiJQoTTm90aWZ5RmlnaHRTdGFydE1zZxIO",
            "CgZ0b3VyaWQYASABKAUiiwMKFE5vdGlmeUZpZ2h0UmVzdWx0TXNnEgwKBG1v",
            "ZGUYASABKAUSDgoGcm9vbWlkGAIgASgFEg4KBnRvdXJpZBgDIAEoBRI4Cgpy",
            "ZXN1bHRJbmZvGAQgASgLMiQubXNnLk5vdGlmeUZpZ2h0UmVzdWx0TXNnLlJl",
            "c3VsdEluZm8SMQoFaW5mb3MYBSADKAsyIi5tc2cuTm90aWZ5RmlnaHRSZXN1",
            "bHRNc2cuVXNlckluZm8amQEKCFVzZXJJbmZvEgsKA3VpZBgBIAEoCRIOCgZ3",
            "aW5uZXIYAiABKAgSDgoGcmVhc29uGAMgASgFEhAKCGRpc3RhbmNlGAQgASgF",
            "EhIKCmZpZ2h0RmxhZ3MYBSABKAUSFQoNbGFzdEhpdFJlc3VsdBgGIAEoBRIU",
            "CgxsYXN0RGlzdGFuY2UYByABKAUSDQoFcm9ib3QYCCABKAgaPAoKUmVzdWx0",
            "SW5mbxIOCgZyZXN1bHQYASABKAUSDgoGcmVhc29uGAIgASgFEg4KBndpbm5l",
            "chgDIAEoCSKSAQoSTm90aWZ5TGVhdmVSb29tTXNnEgsKA3VpZBgBIAEoCRIO",
            "CgZnYW1laWQYAiABKAkSDgoGcm9vbWlkGAMgASgFEi4KBnJlYXNvbhgEIAEo",
            "DjIeLm1zZy5Ob3RpZnlMZWF2ZVJvb21Nc2cuUmVhc29uIh8KBlJlYXNvbhIK",
            "CgZOb3JtYWwQABIJCgVFcnJvchABIjsKDENoZWNrUm9vbU1zZxILCgN1aWQY",
            "ASABKAkSDgoGaGFsbGlkGAIgASgJEg4KBnJvb21pZBgDIAEoBSJ+Cg1HdWls",
            "ZEV2ZW50TXNnEiUKBG1vZGUYASABKA4yFy5tc2cuR3VpbGRFdmVudE1zZy5N",
            "b2RlEg8KB2d1aWxkSWQYAiABKAkiNQoETW9kZRIOCgpIYWxsQ3JlYXRlEAAS",
            "DAoISGFsbFF1aXQQARIPCgtHdWlsZFJlbW92ZRACIu4BChNGcmllbmRGaWdo",
            "dEV2ZW50TXNnEisKBG1vZGUYASABKA4yHS5tc2cuRnJpZW5kRmlnaHRFdmVu",
            "dE1zZy5Nb2RlEg4KBnJlc3VsdBgCIAEoCBIOCgZ0b3VySWQYAyABKAUSCwoD",
            "dWlkGAQgASgJEhQKDGludml0YXRpb25JZBgFIAEoCRIlCgRpbmZvGAYgASgL",
            "MhcubXNnLkNyZWF0ZVJvb21Vc2VySW5mbyJACgRNb2RlEgoKBkFjY2VwdBAA",
            "EgoKBlJlZnVzZRABEg4KCkNyZWF0ZVJvb20QAhIQCgxDcmVhdGVSZXN1bHQQ",
            "AyIdCg5Ob3RpZnlBd2FyZE1zZxILCgN1aWQYASABKAliBnByb3RvMw=="));
      // The dependency array loads UserdataReflection's descriptor first, because this file's
      // messages use types declared there. Each GeneratedClrTypeInfo lines up by position with a
      // message in the decoded descriptor. Its string array gives the C# property names in field
      // order, and the nulls stand for no oneofs and no nested types of that kind. The last slot
      // holds nested messages: NotifyFightResultMsg carries two of them, UserInfo and ResultInfo,
      // with their own property lists. Adding, removing or reordering a message or field means
      // changing this list and the encoded bytes together.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Msg.UserdataReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.TransferMsg), global::Msg.TransferMsg.Parser, new[]{ "Mode", "Msgid", "ServerId", "Uid", "Data" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ServerInfo), global::Msg.ServerInfo.Parser, new[]{ "Mode", "Id", "Load", "Address", "State" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SyncServerInfosMsg), global::Msg.SyncServerInfosMsg.Parser, new[]{ "Infos" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RegisterReq), global::Msg.RegisterReq.Parser, new[]{ "Type", "Id", "Address" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RegisterRsp), global::Msg.RegisterRsp.Parser, new[]{ "Result", "ServerId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.KickUserMsg), global::Msg.KickUserMsg.Parser, new[]{ "Uid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SwitchGameMsg), global::Msg.SwitchGameMsg.Parser, new[]{ "Gameid", "Uid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.CreateRoomUserInfo), global::Msg.CreateRoomUserInfo.Parser, new[]{ "Uid", "Name", "AvatarUrl", "AvatarFrame", "Trophy", "BallId", "Clubs", "GateId", "HallId", "RobotId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.CreateRoomReq), global::Msg.CreateRoomReq.Parser, new[]{ "Mode", "Tourid", "MapId", "InvitationId", "Infos" }, null, new[]{ typeof(global::Msg.CreateRoomReq.Types.Mode) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.CreateRoomRsp), global::Msg.CreateRoomRsp.Parser, new[]{ "Code", "Mode", "Gameid", "Roomid", "Tourid", "Uid" }, null, new[]{ typeof(global::Msg.CreateRoomRsp.Types.ErrorCode) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.NotifyFightStartMsg), global::Msg.NotifyFightStartMsg.Parser, new[]{ "Tourid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.NotifyFightResultMsg), global::Msg.NotifyFightResultMsg.Parser, new[]{ "Mode", "Roomid", "Tourid", "ResultInfo", "Infos" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Msg.NotifyFightResultMsg.Types.UserInfo), global::Msg.NotifyFightResultMsg.Types.UserInfo.Parser, new[]{ "Uid", "Winner", "Reason", "Distance", "FightFlags", "LastHitResult", "LastDistance", "Robot" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.NotifyFightResultMsg.Types.ResultInfo), global::Msg.NotifyFightResultMsg.Types.ResultInfo.Parser, new[]{ "Result", "Reason", "Winner" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.NotifyLeaveRoomMsg), global::Msg.NotifyLeaveRoomMsg.Parser, new[]{ "Uid", "Gameid", "Roomid", "Reason" }, null, new[]{ typeof(global::Msg.NotifyLeaveRoomMsg.Types.Reason) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.CheckRoomMsg), global::Msg.CheckRoomMsg.Parser, new[]{ "Uid", "Hallid", "Roomid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuildEventMsg), global::Msg.GuildEventMsg.Parser, new[]{ "Mode", "GuildId" }, null, new[]{ typeof(global::Msg.GuildEventMsg.Types.Mode) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FriendFightEventMsg), global::Msg.FriendFightEventMsg.Parser, new[]{ "Mode", "Result", "TourId", "Uid", "InvitationId", "Info" }, null, new[]{ typeof(global::Msg.FriendFightEventMsg.Types.Mode) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.NotifyAwardMsg), global::Msg.NotifyAwardMsg.Parser, new[]{ "Uid" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
