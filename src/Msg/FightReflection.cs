#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>Holder for reflection information generated from Fight.proto</summary>
  public static class FightReflection {
    #region Descriptor
    /// <summary>File descriptor for Fight.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the cached static field. C# runs the explicit static constructor before any static
      // member of this class is touched, so the first read of this getter already sees a built
      // descriptor. If that constructor throws, for example on bad base64 or a schema that does
      // not fit the type table, every later access to the class throws
      // TypeInitializationException. It does not return null in that case.
      get { return descriptor; }
    }
    /// <summary>
    /// Written exactly once, by the static constructor, and only read after that. The CLR runs a
    /// type initializer a single time and serializes concurrent first accesses. Every thread
    /// therefore shares the same instance without extra locking. The field is private and has no
    /// setter path, so nothing can replace the descriptor after startup.
    /// </summary>
    static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs in two strict steps: decode the bytes, then build the descriptor from them. Building
    /// reads ErrorReflection.Descriptor and UserdataReflection.Descriptor, which runs those
    /// classes' static constructors first if they have not run yet. Those two must therefore be
    /// able to initialize before this one finishes. Any exception raised here leaves this class
    /// unusable for the rest of the process.
    /// </summary>
    static FightReflection() {
      // The string literals are joined in order into one base64 text. Convert.FromBase64String
      // then turns that text into the serialized descriptor bytes. A character dropped, added or
      // moved between chunks changes the decoded bytes. That either throws FormatException here or
      // yields a schema that no longer matches the type table below. The line breaks carry no
      // meaning; only the concatenated text counts.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgtmaWdodC5wcm90bxIDbXNnGgtlcnJvci5wcm90bxoOdXNlcmRhdGEucHJv",
            "dG8iKAoFUG9pbnQSCQoBeBgBIAEoBRIJCgF5GAIgASgFEgkKAXoYAyABKAUi",
            "GgoITWF0Y2hSZXESDgoGdG91cmlkGAEgASgFIioKCE1hdGNoUnNwEh4KBnJl",
            "c3VsdBgBIAEoDjIOLm1zZy5FcnJvckNvZGUiEAoOTWF0Y2hDYW5jZWxSZXEi",
            "MAoOTWF0Y2hDYW5jZWxSc3ASHgoGcmVzdWx0GAEgASgOMg4ubXNnLkVycm9y",
            "Q29kZSIcCgRXaW5kEgkKAXgYASABKAISCQoBehgCIAEoAiKKAwoMRW50ZXJS",
            "b29tUnNwEiQKBG1vZGUYASABKA4yFi5tc2cuRW50ZXJSb29tUnNwLk1vZGUS",
            "EAoIcm9vbVR5cGUYAiABKAUSDgoGcm9vbWlkGAMgASgFEg4KBnRvdXJJZBgE",
            "IAEoBRINCgVtYXBJZBgFIAEoBRINCgVleHRyYRgGIAEoCBIOCgZoaXR0ZXIY",
            "ByABKAkSKQoFdXNlcnMYCCADKAsyGi5tc2cuRW50ZXJSb29tUnNwLlVzZXJJ",
            "bmZvGpgBCghVc2VySW5mbxILCgN1aWQYASABKAkSDAoEbmFtZRgCIAEoCRIR",
            "CglhdmF0YXJVcmwYAyABKAkSEwoLYXZhdGFyRnJhbWUYBCABKAUSDgoGdHJv",
            "cGh5GAUgASgFEg8KB3JvYm90SWQYBiABKAUSDgoGYmFsbElkGAcgASgFEhgK",
            "BWNsdWJzGAggAygLMgkubXNnLkNsdWIiLgoETW9kZRIKCgZDcmVhdGUQABIL",
            "CgdSZXN0YXJ0EAESDQoJUmVjb25uZWN0EAIikgMKDEZpZ2h0SW5mb1JzcBIO",
            "CgZub3JtYWwYASABKAgSKAoGaGl0dGVyGAIgASgLMhgubXNnLkZpZ2h0SW5m",
            "b1JzcC5IaXR0ZXISDwoHc3RhcnRlchgDIAEoCRIpCgV1c2VycxgEIAMoCzIa",
            "Lm1zZy5GaWdodEluZm9Sc3AuVXNlckluZm8SDgoGcm9vbWlkGAUgASgFGmcK",
            "CFVzZXJJbmZvEgsKA3VpZBgBIAEoCRIOCgZvbmxpbmUYAiABKAgSEAoIaGl0",
            "Q291bnQYAyABKAUSGQoFcG9pbnQYBCABKAsyCi5tc2cuUG9pbnQSEQoJZW50",
            "ZXJIb2xlGAUgASgIGpIBCgZIaXR0ZXISCwoDdWlkGAEgASgJEg0KBXN0YXRl",
            "GAIgASgFEhMKC29mZmxpbmVUaW1lGAMgASgDEg8KB2hpdFRpbWUYBCABKAMS",
            "DAoEbGVmdBgFIAEoBRIfCgRsYXN0GAYgASgLMhEubXNnLkhpdEFjdGlvbk1z",
            "ZxIXCgR3aW5kGAcgASgLMgkubXNnLldpbmQiwQEKC0hpdFN0YXJ0UnNwEg4K",
            "BmhpdHRlchgBIAEoCRIRCgl0aW1lc3RhbXAYAiABKAUSFwoEd2luZBgDIAEo",
            "CzIJLm1zZy5XaW5kEiQKBWluZm9zGAQgAygLMhUubXNnLkhpdFN0YXJ0UnNw",
            "LkluZm8SDgoGcm9vbWlkGAUgASgFGkAKBEluZm8SCwoDdWlkGAEgASgJEhkK",
            "BXBvaW50GAIgASgLMgoubXNnLlBvaW50EhAKCGhpdENvdW50GAMgASgFIu8Q",
            "CgxIaXRBY3Rpb25Nc2cSJAoEbW9kZRgBIAEoDjIWLm1zZy5IaXRBY3Rpb25N",
            "c2cuTW9kZRILCgNoaXQYAiABKAgSMQoJYWRqQ2FtZXJhGAMgASgLMh4ubXNn",
            "LkhpdEFjdGlvbk1zZy5BZGp1c3RDYW1lcmESLQoHYWRqQmFsbBgEIAEoCzIc",
            "Lm1zZy5IaXRBY3Rpb25Nc2cuQWRqdXN0QmFsbBIxCglhZGpUYXJnZXQYBSAB",
            "KAsyHi5tc2cuSGl0QWN0aW9uTXNnLkFkanVzdFRhcmdldBI1CgthZGpTdHJl",
            "bmd0aBgGIAEoCzIgLm1zZy5IaXRBY3Rpb25Nc2cuQWRqdXN0U3RyZW5ndGgS",
            "KwoGYWRqSGl0GAcgASgLMhsubXNnLkhpdEFjdGlvbk1zZy5BZGp1c3RIaXQS",
            "LQoHYWRqUHV0dBgIIAEoCzIcLm1zZy5IaXRBY3Rpb25Nc2cuQWRqdXN0UHV0",
            "dBIuCgliYWxsVHJhY2UYCSABKAsyGy5tc2cuSGl0QWN0aW9uTXNnLkJhbGxU",
            "cmFjZRIwCgpyb3VuZFN0YXJ0GAogASgLMhwubXNnLkhpdEFjdGlvbk1zZy5S",
            "b3VuZFN0YXJ0Ei8KBnVzZXJPcBgLIAEoCzIfLm1zZy5IaXRBY3Rpb25Nc2cu",
            "VXNlck9wZXJhdGlvbhITCgtlbGFwc2VkVGltZRgMIAEoBRIPCgdyb3VuZElE",
            "GA0gASgFEjgKDmJhbGxTaG9vdFN0YXRlGA4gASgLMiAubXNnLkhpdEFjdGlv",
            "bk1zZy5CYWxsU2hvb3RTdGF0ZRIOCgZyb29taWQYDyABKAUaRAoMQWRqdXN0",
            "Q2FtZXJhEhkKBXBvaW50GAEgASgLMgoubXNnLlBvaW50EhkKBWFuZ2xlGAIg",
            "ASgLMgoubXNnLlBvaW50GjoKCkFkanVzdEJhbGwSDgoGYmFsbElkGAEgASgF",
            "Eg0KBXNwaW5IGAIgASgCEg0KBXNwaW5WGAMgASgCGkwKDEFkanVzdFRhcmdl",
            "dBIOCgZjbHViSWQYASABKAUSEQoJY2x1YkxldmVsGAIgASgFEhkKBXBvaW50",
            "GAMgASgLMgoubXNnLlBvaW50GssBCg5BZGp1c3RTdHJlbmd0aBIyCgRtb2Rl",
            "GAEgASgOMiQubXNnLkhpdEFjdGlvbk1zZy5BZGp1c3RTdHJlbmd0aE1vZGUS",
            "EwoLc3RpY2tIZWlnaHQYAiABKAUSEwoLc3RpY2taQW5nbGUYAyABKAUSEAoI",
            "c3RyZW5ndGgYBCABKAUSEAoIYW5nbGVDb3MYBSABKAUSEwoLaGFzU3RyZW5n",
            "dGgYBiABKAgSDgoGaXNQdXNoGAcgASgIEhIKCmlzRHJhZ2dpbmcYCCABKAga",
            "dwoJQWRqdXN0SGl0Ei0KBG1vZGUYASABKA4yHy5tc2cuSGl0QWN0aW9uTXNn",
            "LkFkanVzdEhpdE1vZGUSDwoHaXNTd2luZxgCIAEoCBITCgtzd2luZ0ZhY3Rv",
            "chgDIAEoBRIVCg1zd2luZ0R1cmF0aW9uGAQgASgFGrUBCgpBZGp1c3RQdXR0",
            "Ei4KBG1vZGUYASABKA4yIC5tc2cuSGl0QWN0aW9uTXNnLkFkanVzdFB1dHRN",
            "b2RlEhwKCGFycm93UG9zGAIgASgLMgoubXNnLlBvaW50EhwKCGFycm93Um90",
            "GAMgASgLMgoubXNnLlBvaW50Eg8KB2lzU3dpbmcYBCABKAgSEwoLc3dpbmdG",
            "YWN0b3IYBSABKAUSFQoNc3dpbmdEdXJhdGlvbhgGIAEoBRpLCg5CYWxsU2hv",
            "b3RTdGF0ZRISCgpoaXRaRGVncmVlGAEgASgFEhMKC3B1c2haRGVncmVlGAIg",
            "ASgFEhAKCHN0cmVuZ3RoGAMgASgFGnQKDkJhbGxUcmFjZUZyYW1lEhcKA3Bv",
            "cxgBIAEoCzIKLm1zZy5Qb2ludBIXCgN2ZWwYAiABKAsyCi5tc2cuUG9pbnQS",
            "DQoFc3RhdGUYAyABKAUSDAoEdGltZRgEIAEoAhITCgtpc0NvbGxpc2lvbhgF",
            "IAEoCBpQCglCYWxsVHJhY2USMAoGZnJhbWVzGAEgAygLMiAubXNnLkhpdEFj",
            "dGlvbk1zZy5CYWxsVHJhY2VGcmFtZRIRCgl0aW1lc3RhbXAYAiABKAUaOQoK",
            "Um91bmRTdGFydBIOCgZiYWxsSWQYBSABKAUSGwoHYmFsbFBvcxgGIAEoCzIK",
            "Lm1zZy5Qb2ludBoqCg1Vc2VyT3BlcmF0aW9uEgoKAmlkGAEgASgFEg0KBXN0",
            "YXRlGAIgASgFIqUBCgRNb2RlEg4KCkFESl9DQU1FUkEQABIMCghBREpfQkFM",
            "TBABEg4KCkFESl9UQVJHRVQQAhIQCgxBREpfU1RSRU5HVEgQAxILCgdBREpf",
            "SElUEAQSDAoIQURKX1BVVFQQBRIOCgpCQUxMX1RSQUNFEAYSDwoLUk9VTkRf",
            "U1RBUlQQBxILCgdVU0VSX09QEAgSFAoQQkFMTF9TSE9PVF9TVEFURRAJIkcK",
            "EkFkanVzdFN0cmVuZ3RoTW9kZRIWChJBREpfU1RSRU5HVEhfUEFSQU0QABIZ",
            "ChVBREpfU1RSRU5HVEhfRFJBR0dJTkcQASJfCg1BZGp1c3RIaXRNb2RlEhEK",
            "DUFESl9ISVRfUEFSQU0QABIRCg1BREpfSElUX1NXSU5HEAESEgoOQURKX0hJ",
            "VF9GQUNUT1IQAhIUChBBREpfSElUX0RVUkFUSU9OEAMiZAoOQWRqdXN0UHV0",
            "dE1vZGUSEgoOQURKX1BVVFRfUEFSQU0QABISCg5BREpfUFVUVF9TV0lORxAB",
            "EhMKD0FESl9QVVRUX0ZBQ1RPUhACEhUKEUFESl9QVVRUX0RVUkFUSU9OEAMi",
            "UAoGUmVwbGF5EiIKB3BsYXllcjEYASADKAsyES5tc2cuSGl0QWN0aW9uTXNn",
            "EiIKB3BsYXllcjIYAiADKAsyES5tc2cuSGl0QWN0aW9uTXNnIuQBCgxIaXRS",
            "ZXN1bHRSZXESKAoGcmVzdWx0GAEgASgOMhgubXNnLkhpdFJlc3VsdFJlcS5S",
            "ZXN1bHQSEAoIZGlzdGFuY2UYAiABKAUSDwoHaGl0RGlzdBgDIAEoBRIMCgRw",
            "dXR0GAQgASgIEhkKBXBvaW50GAUgASgLMgoubXNnLlBvaW50Eg8KB2ZseVRp",
            "bWUYBiABKAISDgoGaGl0dGVyGAcgASgJIj0KBlJlc3VsdBILCgdUaW1lb3V0",
            "EAASCwoHT3V0c2lkZRABEgoKBk5vcm1hbBACEg0KCUVudGVySG9sZRADIjYK",
            "EVJvYm90SGl0UmVzdWx0UmVxEiEKBnJlc3VsdBgBIAEoCzIRLm1zZy5IaXRS",
            "ZXN1bHRSZXEidwoMUm9ib3REYXRhUmVxEicKBnJvdW5kcxgBIAMoCzIXLm1z",
            "Zy5Sb2JvdERhdGFSZXEuUm91bmQaPgoFUm91bmQSDwoHaGl0VGltZRgBIAEo",
            "AhIkCgloaXRSZXN1bHQYAiABKAsyES5tc2cuSGl0UmVzdWx0UmVxIi4KDEhp",
            "dFJlc3VsdFJzcBIeCgZyZXN1bHQYASABKA4yDi5tc2cuRXJyb3JDb2RlIgsK",
            "CUhpdEVuZFJlcSIrCglIaXRFbmRSc3ASHgoGcmVzdWx0GAEgASgOMg4ubXNn",
            "LkVycm9yQ29kZSKNAQoORmlnaHRGaW5pc2hSZXESKgoGcmVzdWx0GAEgASgO",
            "MhoubXNnLkZpZ2h0RmluaXNoUmVxLlJlc3VsdBIQCghkaXN0YW5jZRgCIAEo",
            "BRISCgpmaWdodEZsYWdzGAMgASgFIikKBlJlc3VsdBIHCgNXaW4QABIICgRM",
            "b3NlEAESDAoIQm90aExvc2UQAiKiAwoORmlnaHRGaW5pc2hSc3ASKgoGcmVz",
            "dWx0GAEgASgOMhoubXNnLkZpZ2h0RmluaXNoUnNwLlJlc3VsdBIpCgZyZWFz",
            "b24YAiABKA4yGS5tc2cuRmlnaHRGaW5pc2hSc3AuUmVzb24SDgoGd2lubmVy",
            "GAMgASgJEg8KB2NoZXN0SWQYBCABKAUSDgoGdHJvcGh5GAUgASgFEhQKDGlz",
            "RnJpZW5kTW9kZRgGIAEoCBITCgtpc0ZyaWVuZE1heBgHIAEoCBITCgtpc0No",
            "ZXN0RnVsbBgIIAEoCBInCgVpbmZvcxgJIAMoCzIYLm1zZy5GaWdodEZpbmlz",
            "aFJzcC5JbmZvEg4KBnJvb21pZBgKIAEoBRpDCgRJbmZvEgsKA3VpZBgBIAEo",
            "CRIVCg1sYXN0SGl0UmVzdWx0GAIgASgFEhcKD2xhc3RIaXREaXN0YW5jZRgD",
            "IAEoBSIbCgZSZXN1bHQSBwoDV2luEAASCAoERHJhdxABIi0KBVJlc29uEgoK",
            "Bk5vcm1hbBAAEgsKB0FiYW5kb24QARILCgdUaW1lb3V0EAIiWAoPSGl0Q291",
            "bnREb3duUnNwEhMKC29mZmxpbmVUaW1lGAEgASgDEg8KB2hpdFRpbWUYAiAB",
            "KAMSDwoHaGl0TGVmdBgDIAEoAxIOCgZyb29taWQYBCABKAUitgEKClJvb21D",
            "bWRSZXESIAoDY21kGAEgASgOMhMubXNnLlJvb21DbWRSZXEuQ21kIoUBCgND",
            "bWQSCQoFRW50ZXIQABIJCgVMZWF2ZRABEgsKB0FiYW5kb24QAhINCglIZWFy",
            "dGJlYXQQAxIPCgtJbnZpdGVFbnRlchAEEg4KCkRpc2Nvbm5lY3QQChINCglS",
            "ZWNvbm5lY3QQCxINCglMb2FkRXh0cmEQDBINCglFeHRyYURyYXcQDSJWCgpS",
            "b29tQ21kUnNwEh4KBnJlc3VsdBgBIAEoDjIOLm1zZy5FcnJvckNvZGUSCwoD",
            "Y21kGAIgASgFEgsKA3VpZBgDIAEoCRIOCgZyb29taWQYBCABKAUiLQoLUm9v",
            "bUNoYXRNc2cSDgoGY2hhdElkGAEgASgFEg4KBnJvb21JZBgCIAEoBSIfCg1D",
            "aGFuZ2VCYWxsUmVxEg4KBmJhbGxpZBgBIAEoBSJcCg1DaGFuZ2VCYWxsUnNw",
            "Eh4KBnJlc3VsdBgBIAEoDjIOLm1zZy5FcnJvckNvZGUSDgoGYmFsbGlkGAIg",
            "ASgFEg4KBmdhdGVpZBgDIAEoCRILCgN1aWQYBCABKAkiHAoKUmVzdGFydFJl",
            "cRIOCgZ0b3VyaWQYASABKAUibgoKUmVzdGFydFJzcBIeCgZyZXN1bHQYASAB",
            "KA4yDi5tc2cuRXJyb3JDb2RlEgsKA3VpZBgCIAEoCRIOCgZ0b3VyaWQYAyAB",
            "KAUSEwoLdW5sb2NrQ2hlc3QYBCABKAgSDgoGdHJvcGh5GAUgASgFIg4KDFJl",
            "Y29ubmVjdFJlcSIuCgxSZWNvbm5lY3RSc3ASHgoGcmVzdWx0GAEgASgOMg4u",
            "bXNnLkVycm9yQ29kZSJeCg5GcmllbmRGaWdodFJlcRIiCgRtb2RlGAEgASgO",
            "MhQubXNnLkZyaWVuZEZpZ2h0TW9kZRIOCgZ0b3VySWQYAiABKAUSCwoDdWlk",
            "GAMgASgJEgsKA2lpZBgEIAEoCSK3AQoORnJpZW5kRmlnaHRSc3ASIgoEbW9k",
            "ZRgBIAEoDjIULm1zZy5GcmllbmRGaWdodE1vZGUSHgoGcmVzdWx0GAIgASgO",
            "Mg4ubXNnLkVycm9yQ29kZRIOCgZ0b3VySWQYAyABKAUSFAoMaW52aXRhdGlv",
            "bklkGAQgASgJEg4KBnNlbmRlchgFIAEoCRILCgN1aWQYBiABKAkSDAoEdGlt",
            "ZRgHIAEoAxIQCghsb2NrQ29pbhgIIAEoAypxCg9GcmllbmRGaWdodE1vZGUS",
            "DgoKSW52aXRhdGlvbhAAEgoKBkNhbmNlbBABEgoKBkFjY2VwdBACEgoKBlJl",
            "ZnVzZRADEg0KCUVudGVyUm9vbRAEEgwKCExvY2tDb2luEAUSDQoJQ2FuY2Vs",
            "QWxsEAZiBnByb3RvMw=="));
      // Builds the descriptor from the bytes, the two dependency descriptors and a nested
      // GeneratedClrTypeInfo table. The first array holds top-level enums, here only
      // FriendFightMode. Each message entry gives its CLR type, its parser, field property names
      // in field order, oneof names, nested enums and nested messages. Entries are matched by
      // position, so order must track the schema. For example, EnterRoomRsp lists eight
      // properties, one nested enum (Mode) and one nested message (UserInfo, with eight
      // properties). MatchCancelReq, HitEndReq and ReconnectReq pass null names because they have
      // no fields. Every oneof slot is null.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Msg.ErrorReflection.Descriptor, global::Msg.UserdataReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Msg.FriendFightMode), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Point), global::Msg.Point.Parser, new[]{ "X", "Y", "Z" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.MatchReq), global::Msg.MatchReq.Parser, new[]{ "Tourid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.MatchRsp), global::Msg.MatchRsp.Parser, new[]{ "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.MatchCancelReq), global::Msg.MatchCancelReq.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.MatchCancelRsp), global::Msg.MatchCancelRsp.Parser, new[]{ "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Wind), global::Msg.Wind.Parser, new[]{ "X", "Z" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.EnterRoomRsp), global::Msg.EnterRoomRsp.Parser, new[]{ "Mode", "RoomType", "Roomid", "TourId", "MapId", "Extra", "Hitter", "Users" }, null, new[]{ typeof(global::Msg.EnterRoomRsp.Types.Mode) }, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Msg.EnterRoomRsp.Types.UserInfo), global::Msg.EnterRoomRsp.Types.UserInfo.Parser, new[]{ "Uid", "Name", "AvatarUrl", "AvatarFrame", "Trophy", "RobotId", "BallId", "Clubs" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FightInfoRsp), global::Msg.FightInfoRsp.Parser, new[]{ "Normal", "Hitter", "Starter", "Users", "Roomid" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FightInfoRsp.Types.UserInfo), global::Msg.FightInfoRsp.Types.UserInfo.Parser, new[]{ "Uid", "Online", "HitCount", "Point", "EnterHole" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FightInfoRsp.Types.Hitter), global::Msg.FightInfoRsp.Types.Hitter.Parser, new[]{ "Uid", "State", "OfflineTime", "HitTime", "Left", "Last", "Wind" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitStartRsp), global::Msg.HitStartRsp.Parser, new[]{ "Hitter", "Timestamp", "Wind", "Infos", "Roomid" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitStartRsp.Types.Info), global::Msg.HitStartRsp.Types.Info.Parser, new[]{ "Uid", "Point", "HitCount" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg), global::Msg.HitActionMsg.Parser, new[]{ "Mode", "Hit", "AdjCamera", "AdjBall", "AdjTarget", "AdjStrength", "AdjHit", "AdjPutt", "BallTrace", "RoundStart", "UserOp", "ElapsedTime", "RoundID", "BallShootState", "Roomid" }, null, new[]{ typeof(global::Msg.HitActionMsg.Types.Mode), typeof(global::Msg.HitActionMsg.Types.AdjustStrengthMode), typeof(global::Msg.HitActionMsg.Types.AdjustHitMode), typeof(global::Msg.HitActionMsg.Types.AdjustPuttMode) }, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.AdjustCamera), global::Msg.HitActionMsg.Types.AdjustCamera.Parser, new[]{ "Point", "Angle" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.AdjustBall), global::Msg.HitActionMsg.Types.AdjustBall.Parser, new[]{ "BallId", "SpinH", "SpinV" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.AdjustTarget), global::Msg.HitActionMsg.Types.AdjustTarget.Parser, new[]{ "ClubId", "ClubLevel", "Point" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.AdjustStrength), global::Msg.HitActionMsg.Types.AdjustStrength.Parser, new[]{ "Mode", "StickHeight", "StickZAngle", "Strength", "AngleCos", "HasStrength", "IsPush", "IsDragging" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.AdjustHit), global::Msg.HitActionMsg.Types.AdjustHit.Parser, new[]{ "Mode", "IsSwing", "SwingFactor", "SwingDuration" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.AdjustPutt), global::Msg.HitActionMsg.Types.AdjustPutt.Parser, new[]{ "Mode", "ArrowPos", "ArrowRot", "IsSwing", "SwingFactor", "SwingDuration" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.BallShootState), global::Msg.HitActionMsg.Types.BallShootState.Parser, new[]{ "HitZDegree", "PushZDegree", "Strength" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.BallTraceFrame), global::Msg.HitActionMsg.Types.BallTraceFrame.Parser, new[]{ "Pos", "Vel", "State", "Time", "IsCollision" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.BallTrace), global::Msg.HitActionMsg.Types.BallTrace.Parser, new[]{ "Frames", "Timestamp" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.RoundStart), global::Msg.HitActionMsg.Types.RoundStart.Parser, new[]{ "BallId", "BallPos" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitActionMsg.Types.UserOperation), global::Msg.HitActionMsg.Types.UserOperation.Parser, new[]{ "Id", "State" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.Replay), global::Msg.Replay.Parser, new[]{ "Player1", "Player2" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitResultReq), global::Msg.HitResultReq.Parser, new[]{ "Result", "Distance", "HitDist", "Putt", "Point", "FlyTime", "Hitter" }, null, new[]{ typeof(global::Msg.HitResultReq.Types.Result) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RobotHitResultReq), global::Msg.RobotHitResultReq.Parser, new[]{ "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RobotDataReq), global::Msg.RobotDataReq.Parser, new[]{ "Rounds" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RobotDataReq.Types.Round), global::Msg.RobotDataReq.Types.Round.Parser, new[]{ "HitTime", "HitResult" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitResultRsp), global::Msg.HitResultRsp.Parser, new[]{ "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitEndReq), global::Msg.HitEndReq.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitEndRsp), global::Msg.HitEndRsp.Parser, new[]{ "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FightFinishReq), global::Msg.FightFinishReq.Parser, new[]{ "Result", "Distance", "FightFlags" }, null, new[]{ typeof(global::Msg.FightFinishReq.Types.Result) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FightFinishRsp), global::Msg.FightFinishRsp.Parser, new[]{ "Result", "Reason", "Winner", "ChestId", "Trophy", "IsFriendMode", "IsFriendMax", "IsChestFull", "Infos", "Roomid" }, null, new[]{ typeof(global::Msg.FightFinishRsp.Types.Result), typeof(global::Msg.FightFinishRsp.Types.Reson) }, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FightFinishRsp.Types.Info), global::Msg.FightFinishRsp.Types.Info.Parser, new[]{ "Uid", "LastHitResult", "LastHitDistance" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.HitCountDownRsp), global::Msg.HitCountDownRsp.Parser, new[]{ "OfflineTime", "HitTime", "HitLeft", "Roomid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RoomCmdReq), global::Msg.RoomCmdReq.Parser, new[]{ "Cmd" }, null, new[]{ typeof(global::Msg.RoomCmdReq.Types.Cmd) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RoomCmdRsp), global::Msg.RoomCmdRsp.Parser, new[]{ "Result", "Cmd", "Uid", "Roomid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RoomChatMsg), global::Msg.RoomChatMsg.Parser, new[]{ "ChatId", "RoomId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ChangeBallReq), global::Msg.ChangeBallReq.Parser, new[]{ "Ballid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ChangeBallRsp), global::Msg.ChangeBallRsp.Parser, new[]{ "Result", "Ballid", "Gateid", "Uid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RestartReq), global::Msg.RestartReq.Parser, new[]{ "Tourid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.RestartRsp), global::Msg.RestartRsp.Parser, new[]{ "Result", "Uid", "Tourid", "UnlockChest", "Trophy" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ReconnectReq), global::Msg.ReconnectReq.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ReconnectRsp), global::Msg.ReconnectRsp.Parser, new[]{ "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FriendFightReq), global::Msg.FriendFightReq.Parser, new[]{ "Mode", "TourId", "Uid", "Iid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.FriendFightRsp), global::Msg.FriendFightRsp.Parser, new[]{ "Mode", "Result", "TourId", "InvitationId", "Sender", "Uid", "Time", "LockCoin" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
