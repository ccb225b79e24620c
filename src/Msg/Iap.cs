/*
 * Defines two in-app purchase messages as Protocol Buffers types: TransactionReq, which holds four
 * string fields, and TransactionRsp, which holds an error code, a product id, a count, a repeated
 * list of int purchase ids, a remove-ads flag and a transaction id. Each type turns itself into
 * protobuf bytes with CalculateSize and WriteTo, and fills itself from bytes or from another
 * instance with its two MergeFrom overloads. Both take their reflection metadata from
 * IapReflection.Descriptor by position. No state is shared between instances except each type's
 * static parser and, for the response, the static list codec.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  #region Messages
  /// <summary>
  /// Request message whose four string fields each default to the empty string and can never be
  /// null, so the Length checks further down are always safe.
  /// </summary>
  public sealed class TransactionReq : pb::IMessage<TransactionReq> {
    /// <summary>
    /// One parser per type, built once, whose factory makes a fresh empty TransactionReq before it
    /// reads bytes into it.
    /// </summary>
    private static readonly pb::MessageParser<TransactionReq> _parser = new pb::MessageParser<TransactionReq>(() => new TransactionReq());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<TransactionReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 must match this message's position among the message types of the Iap file
      // descriptor; if the declaration order there changes, this index must change with it.
      get { return global::Msg.IapReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TransactionReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TransactionReq(TransactionReq other) : this() {
      // Copying the references is enough here because strings are immutable, so the copy and the
      // source can never affect each other.
      productId_ = other.productId_;
      platform_ = other.platform_;
      receipt_ = other.receipt_;
      transactionId_ = other.transactionId_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TransactionReq Clone() {
      return new TransactionReq(this);
    }
    
    public const int ProductIdFieldNumber = 1;
    private string productId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ProductId {
      get { return productId_; }
      set {
        // A null value throws instead of being stored, which keeps the rule that every string
        // field holds at least the empty string.
        productId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int PlatformFieldNumber = 2;
    private string platform_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Platform {
      get { return platform_; }
      set {
        platform_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ReceiptFieldNumber = 3;
    private string receipt_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Receipt {
      get { return receipt_; }
      set {
        receipt_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int TransactionIdFieldNumber = 4;
    private string transactionId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string TransactionId {
      get { return transactionId_; }
      set {
        transactionId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as TransactionReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(TransactionReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }

      // Same instance is equal at once; otherwise the fields are compared one by one, and strings
      // compare by value with the != operator.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ProductId != other.ProductId) return false;
      if (Platform != other.Platform) return false;
      if (Receipt != other.Receipt) return false;
      if (TransactionId != other.TransactionId) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Fields that hold their default value are left out of the XOR, so two messages that Equals
      // calls equal also get equal hashes; an all-default message hashes to 1.
      int hash = 1;
      if (ProductId.Length != 0) hash ^= ProductId.GetHashCode();
      if (Platform.Length != 0) hash ^= Platform.GetHashCode();
      if (Receipt.Length != 0) hash ^= Receipt.GetHashCode();
      if (TransactionId.Length != 0) hash ^= TransactionId.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ProductId.Length != 0) {
        // Tag 10 is field number 1 shifted left by three bits, with wire type 2 (length-delimited)
        // in the low bits: (1 << 3) | 2. Tags 18, 26 and 34 follow the same rule for fields 2 to
        // 4. Empty strings are not written at all, which is the proto3 default.
        output.WriteRawTag(10);
        output.WriteString(ProductId);
      }
      if (Platform.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Platform);
      }
      if (Receipt.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Receipt);
      }
      if (TransactionId.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(TransactionId);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ProductId.Length != 0) {
        // The one byte counts the tag, since every field number below 16 fits in one tag byte;
        // ComputeStringSize adds the length prefix and the UTF-8 bytes. This method has to agree
        // with WriteTo field for field, so a change to one needs the same change to the other.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProductId);
      }
      if (Platform.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Platform);
      }
      if (Receipt.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Receipt);
      }
      if (TransactionId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TransactionId);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(TransactionReq other) {
      // A null source leaves this message as it was. Only non-empty strings overwrite, so if this
      // ProductId is "a" and other's is "", the result is still "a".
      if (other == null) {
        return;
      }
      if (other.ProductId.Length != 0) {
        ProductId = other.ProductId;
      }
      if (other.Platform.Length != 0) {
        Platform = other.Platform;
      }
      if (other.Receipt.Length != 0) {
        Receipt = other.Receipt;
      }
      if (other.TransactionId.Length != 0) {
        TransactionId = other.TransactionId;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 when the input or the current length limit runs out, and that ends the
      // loop; a field that shows up more than once ends with the last value read.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // A tag with no case here is read past and dropped, so fields this type does not
            // define are not kept and will not be written out again.
            input.SkipLastField();
            break;
          case 10: {
            ProductId = input.ReadString();
            break;
          }
          case 18: {
            Platform = input.ReadString();
            break;
          }
          case 26: {
            Receipt = input.ReadString();
            break;
          }
          case 34: {
            TransactionId = input.ReadString();
            break;
          }
        }
      }
    }
}

  /// <summary>
  /// Response message; the error code and the purchase id list are the fields that behave
  /// differently from the plain strings and ints.
  /// </summary>
  public sealed class TransactionRsp : pb::IMessage<TransactionRsp> {
    private static readonly pb::MessageParser<TransactionRsp> _parser = new pb::MessageParser<TransactionRsp>(() => new TransactionRsp());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<TransactionRsp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 must match this message's position in the Iap file descriptor, right after
      // TransactionReq.
      get { return global::Msg.IapReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TransactionRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TransactionRsp(TransactionRsp other) : this() {
      code_ = other.code_;
      productId_ = other.productId_;
      count_ = other.count_;
      // The list is cloned rather than shared, so adding to the copy's PurchaseIds leaves the
      // source untouched.
      purchaseIds_ = other.purchaseIds_.Clone();
      removeAds_ = other.removeAds_;
      transactionId_ = other.transactionId_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TransactionRsp Clone() {
      return new TransactionRsp(this);
    }
    
    public const int CodeFieldNumber = 1;
    /// <summary>
    /// Zero is the default enum value; a code of 0 is neither written, merged, nor counted in the
    /// hash.
    /// </summary>
    private global::Msg.ErrorCode code_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.ErrorCode Code {
      get { return code_; }
      set {
        code_ = value;
      }
    }

    public const int ProductIdFieldNumber = 2;
    private string productId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ProductId {
      get { return productId_; }
      set {
        productId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int CountFieldNumber = 3;
    private int count_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Count {
      get { return count_; }
      set {
        count_ = value;
      }
    }

    public const int PurchaseIdsFieldNumber = 4;
    /// <summary>
    /// The codec is built with tag 34, field 4 with wire type 2, so WriteTo writes the ids as one
    /// packed length-delimited block rather than one tag per value.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_purchaseIds_codec
        = pb::FieldCodec.ForInt32(34);
    /// <summary>
    /// Read-only with no setter: callers change the list in place, and the field can never be null.
    /// </summary>
    private readonly pbc::RepeatedField<int> purchaseIds_ = new pbc::RepeatedField<int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<int> PurchaseIds {
      get { return purchaseIds_; }
    }

    public const int RemoveAdsFieldNumber = 5;
    private bool removeAds_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool RemoveAds {
      get { return removeAds_; }
      set {
        removeAds_ = value;
      }
    }

    public const int TransactionIdFieldNumber = 6;
    private string transactionId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string TransactionId {
      get { return transactionId_; }
      set {
        transactionId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as TransactionRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(TransactionRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }

      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Code != other.Code) return false;
      if (ProductId != other.ProductId) return false;
      if (Count != other.Count) return false;
      // The list comparison goes by count and then element by element in order, so the same ids in
      // a different order make the messages unequal.
      if(!purchaseIds_.Equals(other.purchaseIds_)) return false;
      if (RemoveAds != other.RemoveAds) return false;
      if (TransactionId != other.TransactionId) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (Code != 0) hash ^= Code.GetHashCode();
      if (ProductId.Length != 0) hash ^= ProductId.GetHashCode();
      if (Count != 0) hash ^= Count.GetHashCode();
      // The list hash is always mixed in, even when the list is empty, unlike the scalar fields,
      // which are skipped at their defaults.
      hash ^= purchaseIds_.GetHashCode();
      if (RemoveAds != false) hash ^= RemoveAds.GetHashCode();
      if (TransactionId.Length != 0) hash ^= TransactionId.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Code != 0) {
        output.WriteRawTag(8);
        // The enum is written as its int value in varint form under tag 8, which is field 1 with
        // wire type 0.
        output.WriteEnum((int) Code);
      }
      if (ProductId.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ProductId);
      }
      if (Count != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Count);
      }
      // The list writes its own tag and length through the codec; an empty list adds no bytes.
      purchaseIds_.WriteTo(output, _repeated_purchaseIds_codec);
      if (RemoveAds != false) {
        output.WriteRawTag(40);
        output.WriteBool(RemoveAds);
      }
      if (TransactionId.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(TransactionId);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Code != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Code);
      }
      if (ProductId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProductId);
      }
      if (Count != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Count);
      }
      size += purchaseIds_.CalculateSize(_repeated_purchaseIds_codec);
      if (RemoveAds != false) {
        // One byte for tag 40 and one byte for the encoded true value.
        size += 1 + 1;
      }
      if (TransactionId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TransactionId);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(TransactionRsp other) {
      if (other == null) {
        return;
      }
      if (other.Code != 0) {
        Code = other.Code;
      }
      if (other.ProductId.Length != 0) {
        ProductId = other.ProductId;
      }
      if (other.Count != 0) {
        Count = other.Count;
      }
      // Repeated values are appended, not replaced: merging a message whose ids are [3] into one
      // holding [1, 2] gives [1, 2, 3].
      purchaseIds_.Add(other.purchaseIds_);
      if (other.RemoveAds != false) {
        RemoveAds = other.RemoveAds;
      }
      if (other.TransactionId.Length != 0) {
        TransactionId = other.TransactionId;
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
            // The cast keeps whatever int was read, so a number with no named ErrorCode member is
            // still stored as is.
            code_ = (global::Msg.ErrorCode) input.ReadEnum();
            break;
          }
          case 18: {
            ProductId = input.ReadString();
            break;
          }
          case 24: {
            Count = input.ReadInt32();
            break;
          }
          // Both encodings of field 4 are accepted: 34 is the packed block and 32 (wire type 0) is
          // a single unpacked varint, so data written either way reads into the same list.
          case 34:
          case 32: {
            purchaseIds_.AddEntriesFrom(input, _repeated_purchaseIds_codec);
            break;
          }
          case 40: {
            RemoveAds = input.ReadBool();
            break;
          }
          case 50: {
            TransactionId = input.ReadString();
            break;
          }
        }
      }
    }
}

  #endregion

}

#endregion Designer generated code
