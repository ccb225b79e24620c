#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {
  /// <summary>Holder for reflection information generated from bag.proto</summary>
  public static class BagReflection {

    #region Descriptor
    /// <summary>File descriptor for bag.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field set by the static constructor. C# runs that constructor before the first
      // static member access, so callers never see the field unassigned. If initialization threw,
      // every read throws TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Written exactly once, inside the static constructor, and never reassigned afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs at most once per application domain, and the runtime serializes concurrent first
    /// accesses, so no locking is needed around descriptor.
    /// </summary>
    static BagReflection() {
      // The string pieces are joined unchanged before decoding, so line breaks in the source do
      // not alter the bytes. A malformed piece makes FromBase64String throw FormatException, which
      // surfaces as a type initialization failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgliYWcucHJvdG8SA21zZxoLZXJyb3IucHJvdG8aDnVzZXJkYXRhLnByb3Rv",
            "GgxyZWFzb24ucHJvdG8iXwoMU3luY01vbmV5UnNwEg0KBW1vbmV5GAEgASgF",
            "Eg0KBXZhbHVlGAIgASgDEh8KBnJlYXNvbhgDIAEoDjIPLm1zZy5SZWFzb25D",
            "b2RlEhAKCHRhcmdldElkGAQgASgFIiYKC1N5bmNCYWxsUnNwEhcKBGJhbGwY",
            "ASABKAsyCS5tc2cuQmFsbCI2CgtTeW5jQ2x1YlJzcBIOCgZyZW1vdmUYASAB",
            "KAgSFwoEY2x1YhgCIAEoCzIJLm1zZy5DbHViIl8KC1N5bmNJdGVtUnNwEg4K",
            "Bml0ZW1pZBgBIAEoBRINCgVjb3VudBgCIAEoAxIfCgZyZWFzb24YAyABKA4y",
            "Dy5tc2cuUmVhc29uQ29kZRIQCgh0YXJnZXRJZBgEIAEoBSIpCgxTeW5jQ2hl",
            "c3RSc3ASGQoFY2hlc3QYASABKAsyCi5tc2cuQ2hlc3QiXwoKVXNlSXRlbVJl",
            "cRIMCgRtb2RlGAEgASgFEgoKAmlkGAIgASgFIjcKBE1vZGUSDgoKU2VsZWN0",
            "QmFsbBAAEg4KClNlbGVjdENsdWIQARIPCgtVbmxvY2tDaGVzdBACIlUKClVz",
            "ZUl0ZW1Sc3ASHgoGcmVzdWx0GAEgASgOMg4ubXNnLkVycm9yQ29kZRIMCgRt",
            "b2RlGAIgASgFEgoKAmlkGAMgASgFEg0KBXBhcmFtGAQgASgDImQKDENoZXN0",
            "T3BlblJlcRIKCgJpZBgBIAEoBRIkCgRtb2RlGAIgASgOMhYubXNnLkNoZXN0",
            "T3BlblJlcS5Nb2RlIiIKBE1vZGUSCAoERnJlZRAAEgcKA1BheRABEgcKA0J1",
            "eRACIngKDENoZXN0T3BlblJzcBIeCgZyZXN1bHQYASABKA4yDi5tc2cuRXJy",
            "b3JDb2RlEgwKBG1vZGUYAiABKAUSCgoCaWQYAyABKAUSDQoFdGFiSWQYBCAB",
            "KAUSHwoIZHJvcGxpc3QYBSABKAsyDS5tc2cuRHJvcExpc3QiDwoNQ2hlc3RG",
            "cmVzaFJlcSJeCg1DaGVzdEZyZXNoUnNwEh4KBnJlc3VsdBgBIAEoDjIOLm1z",
            "Zy5FcnJvckNvZGUSFQoNY2hlc3RMb2dpbk51bRgCIAEoBRIWCg5jaGVzdExv",
            "Z2luVGltZRgDIAEoAyIgCg5VcGdyYWRlQ2x1YlJlcRIOCgZjbHViSWQYASAB",
            "KAUiQAoOVXBncmFkZUNsdWJSc3ASHgoGcmVzdWx0GAEgASgOMg4ubXNnLkVy",
            "cm9yQ29kZRIOCgZjbHViSWQYAiABKAUiJwoKQnV5QmFsbFJlcRIKCgJpZBgB",
            "IAEoBRINCgVjb3VudBgCIAEoBSJHCgpCdXlCYWxsUnNwEh4KBnJlc3VsdBgB",
            "IAEoDjIOLm1zZy5FcnJvckNvZGUSCgoCaWQYAiABKAUSDQoFY291bnQYAyAB",
            "KAUiDwoNR29vZHNGcmVzaFJlcSJdCg1Hb29kc0ZyZXNoUnNwEh4KBnJlc3Vs",
            "dBgBIAEoDjIOLm1zZy5FcnJvckNvZGUSEQoJdGltZXN0YW1wGAIgASgDEhkK",
            "BWdvb2RzGAMgAygLMgoubXNnLkdvb2RzIicKCk1hbGxCdXlSZXESCgoCaWQY",
            "ASABKAUSDQoFaW5kZXgYAiABKAUiRwoKTWFsbEJ1eVJzcBIeCgZyZXN1bHQY",
            "ASABKA4yDi5tc2cuRXJyb3JDb2RlEgoKAmlkGAIgASgFEg0KBWluZGV4GAMg",
            "ASgFYgZwcm90bzM="));
      // FromGeneratedCode parses the bytes as a serialized file descriptor and throws unless the
      // dependency array matches the imports recorded there by name and order. The type-info list
      // is positional: its N-th entry binds the N-th message in the bytes. Each name array maps
      // that message's fields in declaration order, so SyncMoneyRsp's first field binds Money and
      // its fourth binds TargetId. UseItemReq and ChestOpenReq also register a nested Mode enum.
      // ChestFreshReq and GoodsFreshReq pass null names, which only fits a message with no fields.
      // Reordering, adding or dropping entries without changing the bytes breaks the binding.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Msg.ErrorReflection.Descriptor, global::Msg.UserdataReflection.Descriptor, global::Msg.ReasonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SyncMoneyRsp), global::Msg.SyncMoneyRsp.Parser, new[]{ "Money", "Value", "Reason", "TargetId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SyncBallRsp), global::Msg.SyncBallRsp.Parser, new[]{ "Ball" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SyncClubRsp), global::Msg.SyncClubRsp.Parser, new[]{ "Remove", "Club" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SyncItemRsp), global::Msg.SyncItemRsp.Parser, new[]{ "Itemid", "Count", "Reason", "TargetId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.SyncChestRsp), global::Msg.SyncChestRsp.Parser, new[]{ "Chest" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.UseItemReq), global::Msg.UseItemReq.Parser, new[]{ "Mode", "Id" }, null, new[]{ typeof(global::Msg.UseItemReq.Types.Mode) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.UseItemRsp), global::Msg.UseItemRsp.Parser, new[]{ "Result", "Mode", "Id", "Param" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ChestOpenReq), global::Msg.ChestOpenReq.Parser, new[]{ "Id", "Mode" }, null, new[]{ typeof(global::Msg.ChestOpenReq.Types.Mode) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ChestOpenRsp), global::Msg.ChestOpenRsp.Parser, new[]{ "Result", "Mode", "Id", "TabId", "Droplist" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ChestFreshReq), global::Msg.ChestFreshReq.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ChestFreshRsp), global::Msg.ChestFreshRsp.Parser, new[]{ "Result", "ChestLoginNum", "ChestLoginTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.UpgradeClubReq), global::Msg.UpgradeClubReq.Parser, new[]{ "ClubId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.UpgradeClubRsp), global::Msg.UpgradeClubRsp.Parser, new[]{ "Result", "ClubId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.BuyBallReq), global::Msg.BuyBallReq.Parser, new[]{ "Id", "Count" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.BuyBallRsp), global::Msg.BuyBallRsp.Parser, new[]{ "Result", "Id", "Count" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GoodsFreshReq), global::Msg.GoodsFreshReq.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.GoodsFreshRsp), global::Msg.GoodsFreshRsp.Parser, new[]{ "Result", "Timestamp", "Goods" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.MallBuyReq), global::Msg.MallBuyReq.Parser, new[]{ "Id", "Index" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.MallBuyRsp), global::Msg.MallBuyRsp.Parser, new[]{ "Result", "Id", "Index" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
