/*
 * Protobuf message classes for ad configuration. AdReflection builds the file descriptor once in
 * its static constructor from base64 descriptor bytes, with the Error descriptor as a dependency,
 * and maps each message to its CLR class, parser and property names. AdItem (Partner, Unit,
 * ReferenceEcpm) and AdConfReq (Platform) find their descriptor by index into that file's
 * MessageTypes. They serialize through WriteTo and CalculateSize and parse through a static
 * MessageParser that creates an empty instance and fills it with MergeFrom. Fields at their
 * default value (empty string or 0.0) are skipped when writing, sizing, hashing and merging.
 */
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Msg {

  /// <summary>Holder for reflection information generated from Ad.proto</summary>
  public static class AdReflection {
    #region Descriptor
    /// <summary>File descriptor for Ad.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Set by the static constructor, which the runtime runs before this getter is first read.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static AdReflection() {
      // Decoded into the serialized descriptor bytes. The type-info array below is matched to the
      // messages in this data by position, so both must list them in the same order.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CghhZC5wcm90bxIDbXNnGgtlcnJvci5wcm90byI+CgZBZEl0ZW0SDwoHcGFy",
            "dG5lchgBIAEoCRIMCgR1bml0GAIgASgJEhUKDXJlZmVyZW5jZUVjcG0YAyAB",
            "KAEiHQoJQWRDb25mUmVxEhAKCFBsYXRmb3JtGAEgASgJIosBCglBZENvbmZS",
            "c3ASHAoEY29kZRgBIAEoDjIOLm1zZy5FcnJvckNvZGUSGwoGYmFubmVyGAIg",
            "AygLMgsubXNnLkFkSXRlbRIfCgpmdWxsU2NyZWVuGAMgAygLMgsubXNnLkFk",
            "SXRlbRIiCg1yZXdhcmRlZFZpZGVvGAQgAygLMgsubXNnLkFkSXRlbWIGcHJv",
            "dG8z"));
      // ErrorReflection.Descriptor is listed as a dependency, so reading it here runs
      // ErrorReflection's static constructor first. Each name array gives the CLR property names
      // the reflection API uses for that message's fields, in field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Msg.ErrorReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.AdItem), global::Msg.AdItem.Parser, new[]{ "Partner", "Unit", "ReferenceEcpm" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.AdConfReq), global::Msg.AdConfReq.Parser, new[]{ "Platform" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.AdConfRsp), global::Msg.AdConfRsp.Parser, new[]{ "Code", "Banner", "FullScreen", "RewardedVideo" }, null, null, null)
          }));
    }
    #endregion
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public sealed partial class AdItem : pb::IMessage<AdItem> {
    private double referenceEcpm_;
    private string partner_ = "";

    /// <summary>
    /// Partial hook called by both constructors. With no implementation declared anywhere, C#
    /// removes the call.
    /// </summary>
    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AdItem() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AdItem(AdItem other) : this() {
      partner_ = other.partner_;
      unit_ = other.unit_;
      referenceEcpm_ = other.referenceEcpm_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AdItem> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 matches AdItem's position in the type-info array passed by AdReflection's static
      // constructor; AdConfReq uses 1.
      get { return global::Msg.AdReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AdItem Clone() {
      return new AdItem(this);
    }

    /// <summary>
    /// Field numbers; combined with a wire type, they give the tags written and read below.
    /// </summary>
    public const int PartnerFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Partner {
      get { return partner_; }
      set {
        // CheckNotNull throws ArgumentNullException on null. That keeps the empty string as the
        // only unset value, so the Length checks below cannot hit null.
        partner_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int UnitFieldNumber = 2;
    private string unit_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Unit {
      get { return unit_; }
      set {
        unit_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ReferenceEcpmFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double ReferenceEcpm {
      get { return referenceEcpm_; }
      set {
        referenceEcpm_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast gives null for any other type, which the typed overload treats as unequal.
      return Equals(other as AdItem);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AdItem other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Partner != other.Partner) return false;
      if (Unit != other.Unit) return false;
      if (ReferenceEcpm != other.ReferenceEcpm) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so an instance with every field at its
      // default hashes to 1.
      int hash = 1;
      if (Partner.Length != 0) hash ^= Partner.GetHashCode();
      if (Unit.Length != 0) hash ^= Unit.GetHashCode();
      if (ReferenceEcpm != 0D) hash ^= ReferenceEcpm.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each field is written only when it differs from its default. Tag 10 is field 1 with wire
      // type 2 (length-delimited): 1 << 3 | 2 = 10.
      if (Partner.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Partner);
      }
      if (Unit.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Unit);
      }
      if (ReferenceEcpm != 0D) {
        // Tag 25 is field 3 with wire type 1 (fixed 64-bit): 3 << 3 | 1 = 25. The 8-byte double
        // follows it.
        output.WriteRawTag(25);
        output.WriteDouble(ReferenceEcpm);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Partner.Length != 0) {
        // Adds 1 tag byte plus the string's length prefix and UTF-8 bytes. This must skip the same
        // defaults as WriteTo, or the computed size would not match the bytes written.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Partner);
      }
      if (Unit.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Unit);
      }
      if (ReferenceEcpm != 0D) {
        // One tag byte plus a fixed 8-byte double, so a non-zero value adds 9.
        size += 1 + 8;
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AdItem other) {
      if (other == null) {
        return;
      }
      if (other.Partner.Length != 0) {
        Partner = other.Partner;
      }
      if (other.Unit.Length != 0) {
        Unit = other.Unit;
      }
      if (other.ReferenceEcpm != 0D) {
        ReferenceEcpm = other.ReferenceEcpm;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. A field that appears twice
      // keeps its last value.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped rather than failing, including a known field number that
            // arrives with a different wire type.
            input.SkipLastField();
            break;
          case 10: {
            Partner = input.ReadString();
            break;
          }
          case 18: {
            Unit = input.ReadString();
            break;
          }
          case 25: {
            ReferenceEcpm = input.ReadDouble();
            break;
          }
        }
      }
    }

    /// <summary>
    /// The factory creates an empty instance, which the parser then fills by calling MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<AdItem> _parser = new pb::MessageParser<AdItem>(() => new AdItem());

  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public sealed partial class AdConfReq : pb::IMessage<AdConfReq> {
    private string platform_ = "";

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AdConfReq() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AdConfReq(AdConfReq other) : this() {
      platform_ = other.platform_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AdConfReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Second message type in the descriptor, matching the order of the type-info array.
      get { return global::Msg.AdReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AdConfReq Clone() {
      return new AdConfReq(this);
    }

    public const int PlatformFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Platform {
      get { return platform_; }
      set {
        platform_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as AdConfReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AdConfReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Platform != other.Platform) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (Platform.Length != 0) hash ^= Platform.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Platform.Length != 0) {
        // Tag 10 is field 1 with the length-delimited wire type; it is omitted when Platform is
        // empty.
        output.WriteRawTag(10);
        output.WriteString(Platform);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Platform.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Platform);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AdConfReq other) {
      if (other == null) {
        return;
      }
      if (other.Platform.Length != 0) {
        Platform = other.Platform;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Only tag 10 is read; every other tag is skipped until ReadTag returns 0.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Platform = input.ReadString();
            break;
          }
        }
      }
    }

    private static readonly pb::MessageParser<AdConfReq> _parser = new pb::MessageParser<AdConfReq>(() => new AdConfReq());
  }

}

#endregion Designer generated code
