/*
 * Holds the wire schema for a set of Protocol Buffers message and enum types and implements one of
 * them, PingRequest, which carries a single 64-bit sequence number. MsgReflection's static
 * constructor decodes a base64 serialized file descriptor and binds it, in order, to the CLR enum
 * and message types together with their parsers and property names. PingRequest.Descriptor then
 * looks itself up by position in that descriptor. PingRequest writes its field only when the value
 * is non-zero and computes the same size ahead of writing. It reads the field back from a tag
 * stream and skips any tag it does not recognise.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Protocol {

  /// <summary>Holder for reflection information generated from msg.proto</summary>
  public static class MsgReflection {
    #region Descriptor
    /// <summary>File descriptor for msg.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once in the static constructor, which the runtime finishes before the first read of
    /// Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static MsgReflection() {
      // The serialized descriptor is split across string literals that are joined before base64
      // decoding. Editing any piece by hand breaks the descriptor that every message type here
      // reads at type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cgltc2cucHJvdG8SCHByb3RvY29sIhoKC1BpbmdSZXF1ZXN0EgsKA3NlcRgB",
            "IAEoAyIYCglQaW5nUmVwbHkSCwoDc2VxGAEgASgDIlgKB1Byb2R1Y3QSCgoC",
            "aWQYASABKAkSFAoMcHJpY2VfZG9sbGFyGAIgASgDEhcKD2RlcGxveV9wbGF0",
            "Zm9ybRgDIAEoCRISCgppZGVudGlmaWVyGAQgASgJIj8KFVJlZ2lzdGVyQ29u",
            "ZmlnUmVxdWVzdBImCgtnYW1lX2NvbmZpZxgBIAEoCzIRLnByb3RvY29sLlBy",
            "b2plY3QipgIKB1Byb2plY3QSCgoCaWQYASABKAkSFgoOaW9zX3NlY3JldF9r",
            "ZXkYCiABKAkSHQoVZ29vZ2xlcGxheV9wdWJsaWNfa2V5GBQgASgJEh4KFmdv",
            "b2dsZXBsYXlfcHJpdmF0ZV9rZXkYFSABKAkSHwoXZ29vZ2xlcGxheV9wYWNr",
            "YWdlX25hbWUYFiABKAkSGQoRYW1hem9uX3NlY3JldF9rZXkYHiABKAkSGwoT",
            "ZmFjZWJvb2tfc2VjcmV0X2tleRgoIAEoCRIfChdmYWNlYm9va19ncmFwaF9h",
            "cGlfcm9vdBgpIAEoCRIYChBmYWNlYm9va19hcHBfdXJsGCogASgJEiQKCWlh",
            "cF90YWJsZRgyIAMoCzIRLnByb3RvY29sLlByb2R1Y3QiJgoTUmVnaXN0ZXJD",
            "b25maWdSZXBseRIPCgdzdWNjZXNzGAEgASgIIpMCCgtUcmFuc2FjdGlvbhIP",
            "Cgdwcm9qZWN0GAEgASgJEi8KD2RlcGxveV9wbGF0Zm9ybRgCIAEoDjIWLnBy",
            "b3RvY29sLlBsYXRmb3JtVHlwZRIWCg50cmFuc2FjdGlvbl9pZBgDIAEoCRIj",
            "CgR0eXBlGAQgASgOMhUucHJvdG9jb2wuUHJvZHVjdFR5cGUSDwoHdXNlcl9p",
            "ZBgFIAEoCRISCgpwcm9kdWN0X2lkGAYgASgJEg8KB3JlY2VpcHQYByABKAkS",
            "EQoJc2lnbmF0dXJlGAggASgJEhMKC2Vudmlyb25tZW50GAkgASgJEhQKDHpl",
            "bl90cmFja19ubxgKIAEoCRIRCglkZXZpY2VfaWQYCyABKAki+gMKDVZlcmlm",
            "eVJlcXVlc3QSKgoLdHJhbnNhY3Rpb24YASABKAsyFS5wcm90b2NvbC5UcmFu",
            "c2FjdGlvbhJFChJwcm9kdWN0X2RlZmluaXRpb24YFCABKAsyKS5wcm90b2Nv",
            "bC5WZXJpZnlSZXF1ZXN0LlByb2R1Y3REZWZpbml0aW9uEkEKEHByb2R1Y3Rf",
            "bWV0YWRhdGEYHiABKAsyJy5wcm90b2NvbC5WZXJpZnlSZXF1ZXN0LlByb2R1",
            "Y3RNZXRhZGF0YRrfAQoRUHJvZHVjdERlZmluaXRpb24SIwoEdHlwZRgBIAEo",
            "DjIVLnByb3RvY29sLlByb2R1Y3RUeXBlEhAKCHN0b3JlX2lkGAIgASgJEkUK",
            "B3BheW91dHMYAyADKAsyNC5wcm90b2NvbC5WZXJpZnlSZXF1ZXN0LlByb2R1",
            "Y3REZWZpbml0aW9uLlBheW91dERhdGEaTAoKUGF5b3V0RGF0YRIMCgR0eXBl",
            "GAEgASgJEhAKCHN1Yl90eXBlGAIgASgJEhAKCHF1YW50aXR5GAMgASgDEgwK",
            "BGRhdGEYBCABKAkaUQoPUHJvZHVjdE1ldGFkYXRhEhAKCGN1cnJlbmN5GAEg",
            "ASgJEhYKDmxvY2FsaXplZFByaWNlGAIgASgJEhQKDGRpc3BsYXlQcmljZRgD",
            "IAEoCSLFAQoLVmVyaWZ5UmVwbHkSLAoGcmVzdWx0GAEgASgOMhwucHJvdG9j",
            "b2wuVmVyaWZ5UmVwbHkuUmVzdWx0Eg8KB21lc3NhZ2UYAiABKAkSKgoLdHJh",
            "bnNhY3Rpb24YAyABKAsyFS5wcm90b2NvbC5UcmFuc2FjdGlvbhIPCgdpc19k",
            "b25lGAogASgIIjoKBlJlc3VsdBIPCgtSZXN1bHRfTnVsbBAAEgsKB1BlbmRp",
            "bmcQARIGCgJPaxACEgoKBkZhaWxlZBADIqECCg5Vc2VyUHJvcGVydGllcxIP",
            "Cgd1c2VyX2lkGAEgASgJEhcKD2RlcGxveV9wbGF0Zm9ybRgCIAEoCRIQCghn",
            "cm91cF9pZBgDIAEoCRIRCglkZXZpY2VfaWQYBCABKAkSFAoMZ2FtZV92ZXJz",
            "aW9uGAUgASgJEgwKBGlkZmEYByABKAkSDAoEaWRmdhgIIAEoCRIQCghncHNf",
            "YWRpZBgJIAEoCRISCgphbmRyb2lkX2lkGAogASgJEhAKCGxhbmd1YWdlGAsg",
            "ASgJEg4KBm5hdGlvbhgMIAEoCRITCgtjbGllbnRfdGltZRgNIAEoCRIXCg9j",
            "bGllbnRfdXRjX3RpbWUYDiABKAkSCwoDbW5jGA8gASgJEgsKA21jYxgQIAEo",
            "CSJeChhTZXRVc2VyUHJvcGVydGllc1JlcXVlc3QSDwoHcHJvamVjdBgBIAEo",
            "CRIxCg91c2VyX3Byb3BlcnRpZXMYAiABKAsyGC5wcm90b2NvbC5Vc2VyUHJv",
            "cGVydGllcyIYChZTZXRVc2VyUHJvcGVydGllc1JlcGx5IlEKEVNldElhcERv",
            "bmVSZXF1ZXN0Eg8KB3Byb2plY3QYASABKAkSKwoMdHJhbnNhY3Rpb25zGAIg",
            "AygLMhUucHJvdG9jb2wuVHJhbnNhY3Rpb24iEQoPU2V0SWFwRG9uZVJlcGx5",
            "ImgKE0dldFVuZG9uZUlhcFJlcXVlc3QSDwoHcHJvamVjdBgBIAEoCRIPCgd1",
            "c2VyX2lkGAIgASgJEi8KD2RlcGxveV9wbGF0Zm9ybRgDIAEoDjIWLnByb3Rv",
            "Y29sLlBsYXRmb3JtVHlwZSJAChFHZXRVbmRvbmVJYXBSZXBseRIrCgx0cmFu",
            "c2FjdGlvbnMYASADKAsyFS5wcm90b2NvbC5UcmFuc2FjdGlvbipYCgtQcm9k",
            "dWN0VHlwZRIUChBQcm9kdWN0VHlwZV9OdWxsEAASDgoKQ29uc3VtYWJsZRAB",
            "EhEKDU5vbkNvbnN1bWFibGUQAhIQCgxTdWJzY3JpcHRpb24QAypYCgxQbGF0",
            "Zm9ybVR5cGUSFQoRUGxhdGZvcm1UeXBlX051bGwQABIHCgNJb3MQARIOCgpH",
            "b29nbGVQbGF5EAISDAoIRmFjZWJvb2sQAxIKCgZBbWF6b24QBGIGcHJvdG8z"));
      // The descriptor is built with an empty dependency list. The enum array and the message
      // array are matched by position to the enum and message definitions inside the descriptor,
      // so their order must follow the schema, and PingRequest's MessageTypes[0] lookup depends on
      // it. Each entry supplies a parser and the CLR property names used for reflection access.
      // Nested entries cover nested messages, and VerifyReply's entry also registers its nested
      // Result enum.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Protocol.ProductType), typeof(global::Protocol.PlatformType), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.PingRequest), global::Protocol.PingRequest.Parser, new[]{ "Seq" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.PingReply), global::Protocol.PingReply.Parser, new[]{ "Seq" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.Product), global::Protocol.Product.Parser, new[]{ "Id", "PriceDollar", "DeployPlatform", "Identifier" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.RegisterConfigRequest), global::Protocol.RegisterConfigRequest.Parser, new[]{ "GameConfig" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.Project), global::Protocol.Project.Parser, new[]{ "Id", "IosSecretKey", "GoogleplayPublicKey", "GoogleplayPrivateKey", "GoogleplayPackageName", "AmazonSecretKey", "FacebookSecretKey", "FacebookGraphApiRoot", "FacebookAppUrl", "IapTable" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.RegisterConfigReply), global::Protocol.RegisterConfigReply.Parser, new[]{ "Success" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.Transaction), global::Protocol.Transaction.Parser, new[]{ "Project", "DeployPlatform", "TransactionId", "Type", "UserId", "ProductId", "Receipt", "Signature", "Environment", "ZenTrackNo", "DeviceId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.VerifyRequest), global::Protocol.VerifyRequest.Parser, new[]{ "Transaction", "ProductDefinition", "ProductMetadata" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.VerifyRequest.Types.ProductDefinition), global::Protocol.VerifyRequest.Types.ProductDefinition.Parser, new[]{ "Type", "StoreId", "Payouts" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.VerifyRequest.Types.ProductDefinition.Types.PayoutData), global::Protocol.VerifyRequest.Types.ProductDefinition.Types.PayoutData.Parser, new[]{ "Type", "SubType", "Quantity", "Data" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.VerifyRequest.Types.ProductMetadata), global::Protocol.VerifyRequest.Types.ProductMetadata.Parser, new[]{ "Currency", "LocalizedPrice", "DisplayPrice" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.VerifyReply), global::Protocol.VerifyReply.Parser, new[]{ "Result", "Message", "Transaction", "IsDone" }, null, new[]{ typeof(global::Protocol.VerifyReply.Types.Result) }, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.UserProperties), global::Protocol.UserProperties.Parser, new[]{ "UserId", "DeployPlatform", "GroupId", "DeviceId", "GameVersion", "Idfa", "Idfv", "GpsAdid", "AndroidId", "Language", "Nation", "ClientTime", "ClientUtcTime", "Mnc", "Mcc" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.SetUserPropertiesRequest), global::Protocol.SetUserPropertiesRequest.Parser, new[]{ "Project", "UserProperties" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.SetUserPropertiesReply), global::Protocol.SetUserPropertiesReply.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.SetIapDoneRequest), global::Protocol.SetIapDoneRequest.Parser, new[]{ "Project", "Transactions" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.SetIapDoneReply), global::Protocol.SetIapDoneReply.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.GetUndoneIapRequest), global::Protocol.GetUndoneIapRequest.Parser, new[]{ "Project", "UserId", "DeployPlatform" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Protocol.GetUndoneIapReply), global::Protocol.GetUndoneIapReply.Parser, new[]{ "Transactions" }, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// A message with one int64 field, seq, with field number 1. Implementing IMessage lets the
  /// Protobuf library parse, write, clone and compare it.
  /// </summary>
  public sealed class PingRequest : pb::IMessage<PingRequest> {
    /// <summary>
    /// A shared parser whose factory gives each parse a fresh PingRequest to merge the input into.
    /// </summary>
    private static readonly pb::MessageParser<PingRequest> _parser = new pb::MessageParser<PingRequest>(() => new PingRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PingRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 because PingRequest is the first message registered in MsgReflection; reordering
      // that list or the schema breaks this lookup.
      get { return global::Protocol.MsgReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PingRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PingRequest(PingRequest other) : this() {
      // Copying the single value field makes a full copy, because the message has no
      // reference-typed fields.
      seq_ = other.seq_;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PingRequest Clone() {
      return new PingRequest(this);
    }
    
    /// <summary>Field number for the "seq" field.</summary>
    public const int SeqFieldNumber = 1;
    /// <summary>
    /// The default is 0, which proto3 treats as unset: a 0 is neither written by WriteTo nor copied
    /// by MergeFrom.
    /// </summary>
    private long seq_;
    /// <summary>
    /// 序列
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long Seq {
      get { return seq_; }
      set {
        seq_ = value;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload treats null as unequal.
      return Equals(other as PingRequest);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PingRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Seq != other.Seq) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // The hash starts at 1 and mixes in Seq only when it is non-zero, so two default instances
      // hash alike, which matches Equals.
      if (Seq != 0L) hash ^= Seq.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON for logging; a default instance prints as an empty object
      // because zero fields are omitted.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 8 is field number 1 shifted left three bits with varint wire type 0: (1 << 3) | 0 = 8.
      // A zero Seq writes nothing, so a default message serializes to zero bytes.
      if (Seq != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(Seq);
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Seq != 0L) {
        // The size is one byte for the tag plus the varint length of Seq. For example, Seq = 300
        // takes 2 varint bytes, for a total of 3, and any negative value takes 10 varint bytes as
        // an int64.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Seq);
      }
      return size;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PingRequest other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // A zero in other keeps this Seq, because in proto3 zero cannot be told apart from an absent
      // field.
      if (other.Seq != 0L) {
        Seq = other.Seq;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; every other tag is dispatched
      // to its field or skipped.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Unknown fields are skipped and discarded, not retained. This includes field 1 sent
          // with a different wire type, because it produces a tag other than 8.
          default:
            input.SkipLastField();
            break;
          case 8: {
            // Repeated occurrences of field 1 overwrite each other, so the last value in the
            // stream wins.
            Seq = input.ReadInt64();
            break;
          }
        }
      }
    }
    
  }
}

#endregion


#endregion Designer generated code
