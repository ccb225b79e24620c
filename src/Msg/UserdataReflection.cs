#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {
  /// <summary>Holder for reflection information generated from userdata.proto</summary>
  public static class UserdataReflection {

    #region Descriptor
    /// <summary>File descriptor for userdata.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field assigned in the static constructor. If that constructor threw, for
      // example on bytes that fail to parse, each access throws TypeInitializationException rather
      // than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and read only through Descriptor, so it is unset
    /// only while that constructor is still running.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, before the first access to a static member, and holds other
    /// threads back meanwhile. Concurrent first reads of Descriptor therefore all see the same
    /// descriptor instance.
    /// </summary>
    static UserdataReflection() {
      // Pieces are concatenated as-is before decoding, and the combined text must be valid base64
      // or FromBase64String throws FormatException during type initialization. The decoded bytes
      // are the serialized file descriptor that FromGeneratedCode parses below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg51c2VyZGF0YS5wcm90bxIDbXNnIiEKBEJhbGwSCgoCaWQYASABKAUSDQoF",
            "Y291bnQYAiABKAUiIQoESXRlbRIKCgJpZBgBIAEoBRINCgVjb3VudBgCIAEo",
            "BSIvCgRDbHViEgoKAmlkGAEgASgFEg0KBWxldmVsGAIgASgFEgwKBHN0YXIY",
            "AyABKAUiNQoFQ2hlc3QSCgoCaWQYASABKAUSDQoFdGFiSWQYAiABKAUSEQoJ",
            "dGltZXN0YW1wGAMgASgDIiIKBFRvdXISCgoCaWQYASABKAUSDgoGdHJvcGh5",
            "GAIgASgFIjIKBUdvb2RzEgoKAmlkGAEgASgFEg4KBmNsdWJJZBgCIAEoBRIN",
            "CgVjb3VudBgDIAEoBSIvCgREcm9wEgwKBHR5cGUYASABKAUSCgoCaWQYAiAB",
            "KAUSDQoFY291bnQYAyABKAUiJAoIRHJvcExpc3QSGAoFZHJvcHMYASADKAsy",
            "CS5tc2cuRHJvcCKRAgoETWFpbBIOCgZtYWlsSWQYASABKAkSHAoEdHlwZRgC",
            "IAEoDjIOLm1zZy5NYWlsLlR5cGUSEQoJc2VuZGVyRmlkGAMgASgJEhEKCXNl",
            "bmRlclVpZBgEIAEoCRIRCglyZWFkZXJVaWQYBSABKAkSDwoHY29udGV4dBgG",
            "IAEoCRIMCgR0aW1lGAcgASgDEiIKC2F0dGFjaG1lbnRzGAggASgLMg0ubXNn",
            "LkRyb3BMaXN0EhQKDHNlbmRlckF2YXRhchgJIAEoCRIZChFzZW5kZXJBdmF0",
            "YXJGcmFtZRgKIAEoBRIOCgZwYXJhbXMYCyADKAkiHgoEVHlwZRIKCgZTeXN0",
            "ZW0QABIKCgZQbGF5ZXIQASIaCglGaWdodEluZm8SDQoFaW5mb3MYASADKAUi",
            "FAoGQXZhdGFyEgoKAmlkGAEgASgFIh0KCUd1aWRlSW5mbxIQCghwcm9ncmVz",
            "cxgBIAEoBSI0CghQcm9wRGF0YRIZCgNrZXkYASABKA4yDC5tc2cuUHJvcEtl",
            "eRINCgV2YWx1ZRgCIAEoAyIgCgRQYWlyEgsKA2tleRgBIAEoBRILCgN2YWwY",
            "AiABKAUi9QEKCVVzZXJCcmllZhILCgN1aWQYASABKAkSCwoDZmlkGAIgASgJ",
            "EgwKBG5hbWUYAyABKAkSEQoJYXZhdGFyVXJsGAQgASgJEhMKC2F2YXRhckZy",
            "YW1lGAUgASgFEg4KBnRyb3BoeRgGIAEoBRIhCglmaWdodEluZm8YByABKAsy",
            "Di5tc2cuRmlnaHRJbmZvEiEKBnN0YXR1cxgIIAEoDjIRLm1zZy5QbGF5ZXJT",
            "dGF0dXMSEQoJaW52aXRlTnVtGAkgASgFEgwKBGNvaW4YCiABKAMSDwoHdG91",
            "ck1heBgLIAEoBRIQCghuaWNrTmFtZRgMIAEoCSI4CgdWaXBJbmZvEg0KBWxl",
            "dmVsGAEgASgFEgsKA2V4cBgCIAEoBRIRCglyZXdhcmRNYXgYAyABKAUi5gUK",
            "CFVzZXJEYXRhEgsKA3VpZBgBIAEoCRIMCgRuYW1lGAIgASgJEgwKBGNvaW4Y",
            "AyABKAMSCwoDZ2VtGAQgASgDEg4KBnRyb3BoeRgFIAEoAxITCgtyZWNvbm5l",
            "Y3RlZBgGIAEoCBIVCg1jaGVzdExvZ2luTnVtGAcgASgFEhYKDmNoZXN0TG9n",
            "aW5UaW1lGAggASgDEhQKDGNoZXN0VGFza051bRgJIAEoBRITCgtjdXJyZW50",
            "QmFsbBgKIAEoBRIUCgxjdXJyZW50Q2x1YnMYCyADKAUSGAoFYmFsbHMYDCAD",
            "KAsyCS5tc2cuQmFsbBIYCgVjbHVicxgNIAMoCzIJLm1zZy5DbHViEhoKBmNo",
            "ZXN0cxgOIAMoCzIKLm1zZy5DaGVzdBIYCgVpdGVtcxgPIAMoCzIJLm1zZy5J",
            "dGVtEhgKBXRvdXJzGBAgAygLMgkubXNnLlRvdXISIQoJZmlnaHRJbmZvGBEg",
            "ASgLMg4ubXNnLkZpZ2h0SW5mbxITCgtwdXJjaGFzZUlkcxgSIAMoBRIVCg1j",
            "dXJyZW50QXZhdGFyGBMgASgFEhwKB2F2YXRhcnMYFCADKAsyCy5tc2cuQXZh",
            "dGFyEhIKCnVubG9ja0ZsYWcYFSABKAUSHQoHdmlwSW5mbxgWIAEoCzIMLm1z",
            "Zy5WaXBJbmZvEhEKCXJlbW92ZUFkcxgXIAEoCBIVCg1zZW50Q29pblVMaXN0",
            "GBggAygJEhsKE3NlbnRDb2luUmVmcmVzaFRpbWUYGSABKAMSDAoEaGVhZBga",
            "IAEoCRISCgp2aWRlb0NvdW50GBsgASgFEh0KBWd1aWRlGBwgASgLMg4ubXNn",
            "Lkd1aWRlSW5mbxIRCglpbnZpdGVOdW0YHSABKAUSDwoHZ3VpbGRJZBgeIAEo",
            "CRISCgpmYWNlYm9va0lkGB8gASgJEhQKDGZhY2Vib29rTmFtZRggIAEoCRIV",
            "Cg1jaGFuZ2VOYW1lTnVtGCEgASgFKiAKCUd1aWRlRmxhZxIICgROb25lEAAS",
            "CQoFRmlnaHQQASqhAQoHUHJvcEtleRINCglQUk9QX05PTkUQABIUChBDSEVT",
            "VF9MT0dJTl9USU1FEAESEwoPQ0hFU1RfTE9HSU5fTlVNEAISEgoOQ0hFU1Rf",
            "VEFTS19OVU0QAxIPCgtVTkxPQ0tfRkxBRxAEEg0KCVZJREVPX05VTRAFEhIK",
            "DkdVSURFX1BST0dSRVNTEAYSFAoQRlJJRU5EX0NIRVNUX05VTRAHKloKDFBs",
            "YXllclN0YXR1cxILCgdPRkZMSU5FEAASDwoLT05MSU5FX0lETEUQARINCglJ",
            "Tl9CQVRUTEUQAhIMCghJTl9NQVRDSBADEg8KC0NSRUFURV9ST09NEARiBnBy",
            "b3RvMw=="));
      // The first argument lists the file's top-level enums, GuideFlag, PropKey and PlayerStatus,
      // in the order the bytes declare them, and the second lists the messages in declaration
      // order. Each name array maps fields by position, so Chest's first, second and third fields
      // bind Id, TabId and Timestamp, and UserData needs all 33 names in order. Mail alone
      // registers a nested enum, Mail.Types.Type. Because the dependency array is empty, any
      // message or enum a field refers to must be declared in these same bytes.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Msg.GuideFlag), typeof(global::Msg.PropKey), typeof(global::Msg.PlayerStatus), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Ball), global::Msg.Ball.Parser, new[]{ "Id", "Count" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Item), global::Msg.Item.Parser, new[]{ "Id", "Count" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Club), global::Msg.Club.Parser, new[]{ "Id", "Level", "Star" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Chest), global::Msg.Chest.Parser, new[]{ "Id", "TabId", "Timestamp" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Tour), global::Msg.Tour.Parser, new[]{ "Id", "Trophy" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Goods), global::Msg.Goods.Parser, new[]{ "Id", "ClubId", "Count" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Drop), global::Msg.Drop.Parser, new[]{ "Type", "Id", "Count" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.DropList), global::Msg.DropList.Parser, new[]{ "Drops" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Mail), global::Msg.Mail.Parser, new[]{ "MailId", "Type", "SenderFid", "SenderUid", "ReaderUid", "Context", "Time", "Attachments", "SenderAvatar", "SenderAvatarFrame", "Params" }, null, new[]{ typeof(global::Msg.Mail.Types.Type) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FightInfo), global::Msg.FightInfo.Parser, new[]{ "Infos" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Avatar), global::Msg.Avatar.Parser, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GuideInfo), global::Msg.GuideInfo.Parser, new[]{ "Progress" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.PropData), global::Msg.PropData.Parser, new[]{ "Key", "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Pair), global::Msg.Pair.Parser, new[]{ "Key", "Val" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.UserBrief), global::Msg.UserBrief.Parser, new[]{ "Uid", "Fid", "Name", "AvatarUrl", "AvatarFrame", "Trophy", "FightInfo", "Status", "InviteNum", "Coin", "TourMax", "NickName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.VipInfo), global::Msg.VipInfo.Parser, new[]{ "Level", "Exp", "RewardMax" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.UserData), global::Msg.UserData.Parser, new[]{ "Uid", "Name", "Coin", "Gem", "Trophy", "Reconnected", "ChestLoginNum", "ChestLoginTime", "ChestTaskNum", "CurrentBall", "CurrentClubs", "Balls", "Clubs", "Chests", "Items", "Tours", "FightInfo", "PurchaseIds", "CurrentAvatar", "Avatars", "UnlockFlag", "VipInfo", "RemoveAds", "SentCoinUList", "SentCoinRefreshTime", "Head", "VideoCount", "Guide", "InviteNum", "GuildId", "FacebookId", "FacebookName", "ChangeNameNum" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
