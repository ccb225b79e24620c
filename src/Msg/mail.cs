/*
 * Defines the Mail message class: its fields are read and written through properties, and each
 * string setter rejects null. WriteTo and CalculateSize walk the fields in field-number order and
 * skip any field at its default (empty string, zero or null Attachments). The two must stay in
 * step, because the protobuf library sizes a nested message with CalculateSize before it writes
 * that message. MergeFrom(CodedInputStream) reads the wire tags back into the same fields.
 * MergeFrom(Mail) overlays only the other mail's non-default values and appends its Params. Equals
 * and GetHashCode cover the same field set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>邮件
  /// </summary>
  public sealed class Mail : pb::IMessage<Mail> {
    /// <summary>
    /// The factory gives each parse a fresh, all-default Mail, which MergeFrom(CodedInputStream)
    /// then fills.
    /// </summary>
    private static readonly pb::MessageParser<Mail> _parser = new pb::MessageParser<Mail>(() => new Mail());
    /// <summary>
    /// Tag 90 is (11 &lt;&lt; 3) | 2, a length-delimited field 11, so each Params string goes on
    /// the wire as its own tagged entry.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_params_codec
        = pb::FieldCodec.ForString(90);
    public static pb::MessageParser<Mail> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 8 must match Mail's position in the message list of the UserdataReflection
      // descriptor, or reflection would describe the wrong type.
      get { return global::Msg.UserdataReflection.Descriptor.MessageTypes[8]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Mail() {
    }

    /// <summary>
    /// Copies field by field. Attachments is cloned and Params is cloned, so later edits to the
    /// copy's collection and sub-message do not reach the original.
    /// </summary>
    public Mail(Mail other) : this() {
      mailId_ = other.mailId_;
      type_ = other.type_;
      senderFid_ = other.senderFid_;
      senderUid_ = other.senderUid_;
      readerUid_ = other.readerUid_;
      context_ = other.context_;
      time_ = other.time_;
      // A null Attachments stays null in the copy, because null is how absence is kept and WriteTo
      // then omits field 8.
      Attachments = other.attachments_ != null ? other.Attachments.Clone() : null;
      senderAvatar_ = other.senderAvatar_;
      senderAvatarFrame_ = other.senderAvatarFrame_;
      params_ = other.params_.Clone();
    }

    public Mail Clone() {
      return new Mail(this);
    }

    /// <summary>Field number for the "mailId" field.</summary>
    public const int MailIdFieldNumber = 1;
    /// <summary>
    /// Starts as an empty string rather than null, so the Length checks in WriteTo, CalculateSize
    /// and MergeFrom never see a null.
    /// </summary>
    private string mailId_ = "";
    /// <summary>
    ///邮件ID, 各种邮件类型选取各自表中ID,需要保证同一端唯一性
    /// </summary>
    public string MailId {
      get { return mailId_; }
      set {
        // CheckNotNull throws on null, which keeps the non-null rule that every Length check in
        // this class relies on.
        mailId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 2;
    /// <summary>
    /// 0 is System, so a mail whose type was never set or sent reads as System.
    /// </summary>
    private global::Msg.Mail.Types.Type type_ = 0;
    /// <summary>
    /// 邮件类型  
    /// </summary>
    public global::Msg.Mail.Types.Type Type {
      get { return type_; }
      set {
        // No range check is made, so any integer cast to the enum is kept, including values that
        // MergeFrom(CodedInputStream) reads without validation.
        type_ = value;
      }
    }

    /// <summary>Field number for the "senderFid" field.</summary>
    public const int SenderFidFieldNumber = 3;
    private string senderFid_ = "";
    /// <summary>
    ///发送方战宠FID
    /// </summary>
    public string SenderFid {
      get { return senderFid_; }
      set {
        senderFid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "senderUid" field.</summary>
    public const int SenderUidFieldNumber = 4;
    private string senderUid_ = "";
    /// <summary>
    ///发送方用户ID
    /// </summary>
    public string SenderUid {
      get { return senderUid_; }
      set {
        senderUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "readerUid" field.</summary>
    public const int ReaderUidFieldNumber = 5;
    private string readerUid_ = "";
    /// <summary>
    ///接收者用户ID
    /// </summary>
    public string ReaderUid {
      get { return readerUid_; }
      set {
        readerUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "context" field.</summary>
    public const int ContextFieldNumber = 6;
    private string context_ = "";
    /// <summary>
    ///邮件内容
    /// </summary>
    public string Context {
      get { return context_; }
      set {
        context_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "time" field.</summary>
    public const int TimeFieldNumber = 7;
    private long time_;
    /// <summary>
    ///发送时间
    /// </summary>
    public long Time {
      get { return time_; }
      set {
        time_ = value;
      }
    }

    /// <summary>Field number for the "attachments" field.</summary>
    public const int AttachmentsFieldNumber = 8;
    /// <summary>
    /// Unlike the scalar fields, this field has presence: null means absent, and a non-null but
    /// empty DropList is still written.
    /// </summary>
    private global::Msg.DropList attachments_;
    /// <summary>
    ///邮件附件
    /// </summary>
    public global::Msg.DropList Attachments {
      get { return attachments_; }
      set {
        attachments_ = value;
      }
    }

    /// <summary>Field number for the "senderAvatar" field.</summary>
    public const int SenderAvatarFieldNumber = 9;
    private string senderAvatar_ = "";
    /// <summary>
    ///发送方(玩家时有效)头像
    /// </summary>
    public string SenderAvatar {
      get { return senderAvatar_; }
      set {
        senderAvatar_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "senderAvatarFrame" field.</summary>
    public const int SenderAvatarFrameFieldNumber = 10;
    private int senderAvatarFrame_;
    /// <summary>
    ///发送方（玩家时有效）头像框
    /// </summary>
    public int SenderAvatarFrame {
      get { return senderAvatarFrame_; }
      set {
        senderAvatarFrame_ = value;
      }
    }

    /// <summary>Field number for the "params" field.</summary>
    public const int ParamsFieldNumber = 11;
    /// <summary>
    /// Read-only with no setter, so callers change Params by editing this list in place; it is
    /// never null.
    /// </summary>
    private readonly pbc::RepeatedField<string> params_ = new pbc::RepeatedField<string>();
    /// <summary>
    ///扩展参数
    /// </summary>
    public pbc::RepeatedField<string> Params {
      get { return params_; }
    }

    public override bool Equals(object other) {
      return Equals(other as Mail);
    }

    /// <summary>
    /// Compares every field by value. object.Equals treats two null Attachments as equal and null
    /// against non-null as unequal, and params_.Equals compares the entries in order.
    /// </summary>
    public bool Equals(Mail other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (MailId != other.MailId) return false;
      if (Type != other.Type) return false;
      if (SenderFid != other.SenderFid) return false;
      if (SenderUid != other.SenderUid) return false;
      if (ReaderUid != other.ReaderUid) return false;
      if (Context != other.Context) return false;
      if (Time != other.Time) return false;
      if (!object.Equals(Attachments, other.Attachments)) return false;
      if (SenderAvatar != other.SenderAvatar) return false;
      if (SenderAvatarFrame != other.SenderAvatarFrame) return false;
      if(!params_.Equals(other.params_)) return false;
      return true;
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each non-default field, so default fields add nothing.
    /// Mails that are equal under Equals therefore get the same hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (MailId.Length != 0) hash ^= MailId.GetHashCode();
      if (Type != 0) hash ^= Type.GetHashCode();
      if (SenderFid.Length != 0) hash ^= SenderFid.GetHashCode();
      if (SenderUid.Length != 0) hash ^= SenderUid.GetHashCode();
      if (ReaderUid.Length != 0) hash ^= ReaderUid.GetHashCode();
      if (Context.Length != 0) hash ^= Context.GetHashCode();
      if (Time != 0L) hash ^= Time.GetHashCode();
      if (attachments_ != null) hash ^= Attachments.GetHashCode();
      if (SenderAvatar.Length != 0) hash ^= SenderAvatar.GetHashCode();
      if (SenderAvatarFrame != 0) hash ^= SenderAvatarFrame.GetHashCode();
      hash ^= params_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Each raw tag is (field &lt;&lt; 3) | wire type. For example, 10 is field 1 length-delimited
    /// and 16 is field 2 as a varint. A Mail with every field at its default writes no bytes.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (MailId.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(MailId);
      }
      if (Type != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Type);
      }
      if (SenderFid.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(SenderFid);
      }
      if (SenderUid.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(SenderUid);
      }
      if (ReaderUid.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ReaderUid);
      }
      if (Context.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Context);
      }
      if (Time != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(Time);
      }
      if (attachments_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(Attachments);
      }
      if (SenderAvatar.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(SenderAvatar);
      }
      if (SenderAvatarFrame != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(SenderAvatarFrame);
      }
      // Writes each entry with tag 90 in list order; an empty list writes nothing.
      params_.WriteTo(output, _repeated_params_codec);
    }

    /// <summary>
    /// Every field number here is at most 15, so each tag costs one byte, added as the leading 1.
    /// For example, MailId "abc" costs 1 tag byte + 1 length byte + 3 bytes = 5.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (MailId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MailId);
      }
      if (Type != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (SenderFid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SenderFid);
      }
      if (SenderUid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SenderUid);
      }
      if (ReaderUid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ReaderUid);
      }
      if (Context.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Context);
      }
      if (Time != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Time);
      }
      if (attachments_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Attachments);
      }
      if (SenderAvatar.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SenderAvatar);
      }
      if (SenderAvatarFrame != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SenderAvatarFrame);
      }
      size += params_.CalculateSize(_repeated_params_codec);
      return size;
    }

    /// <summary>
    /// Only non-default values in other overwrite this mail, so a zero or empty value in other can
    /// never clear a field that is already set. A null other is ignored.
    /// </summary>
    public void MergeFrom(Mail other) {
      if (other == null) {
        return;
      }
      if (other.MailId.Length != 0) {
        MailId = other.MailId;
      }
      if (other.Type != 0) {
        Type = other.Type;
      }
      if (other.SenderFid.Length != 0) {
        SenderFid = other.SenderFid;
      }
      if (other.SenderUid.Length != 0) {
        SenderUid = other.SenderUid;
      }
      if (other.ReaderUid.Length != 0) {
        ReaderUid = other.ReaderUid;
      }
      if (other.Context.Length != 0) {
        Context = other.Context;
      }
      if (other.Time != 0L) {
        Time = other.Time;
      }
      if (other.attachments_ != null) {
        // An empty DropList is created first so that the incoming attachments are merged into it,
        // the same way any existing attachments would be merged rather than replaced.
        if (attachments_ == null) {
          attachments_ = new global::Msg.DropList();
        }
        Attachments.MergeFrom(other.Attachments);
      }
      if (other.SenderAvatar.Length != 0) {
        SenderAvatar = other.SenderAvatar;
      }
      if (other.SenderAvatarFrame != 0) {
        SenderAvatarFrame = other.SenderAvatarFrame;
      }
      // Appends rather than replaces, so merging the same mail twice duplicates its Params
      // entries.
      params_.Add(other.params_);
    }

    /// <summary>
    /// Reads until ReadTag returns 0 at the end of input. Fields already set are overwritten by
    /// later values, and unknown tags are skipped, not rejected.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            MailId = input.ReadString();
            break;
          }
          case 16: {
            // Writes the backing field directly, so an enum number outside System and Player is
            // kept as is.
            type_ = (global::Msg.Mail.Types.Type) input.ReadEnum();
            break;
          }
          case 26: {
            SenderFid = input.ReadString();
            break;
          }
          case 34: {
            SenderUid = input.ReadString();
            break;
          }
          case 42: {
            ReaderUid = input.ReadString();
            break;
          }
          case 50: {
            Context = input.ReadString();
            break;
          }
          case 56: {
            Time = input.ReadInt64();
            break;
          }
          case 66: {
            if (attachments_ == null) {
              attachments_ = new global::Msg.DropList();
            }
            // If field 8 occurs several times, each occurrence is merged into the same DropList
            // instead of replacing it.
            input.ReadMessage(attachments_);
            break;
          }
          case 74: {
            SenderAvatar = input.ReadString();
            break;
          }
          case 80: {
            SenderAvatarFrame = input.ReadInt32();
            break;
          }
          case 90: {
            // Adds one string for each tag-90 entry it reads, after any entries already in the
            // list.
            params_.AddEntriesFrom(input, _repeated_params_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Nested types declared inside Mail.</summary>
    public static class Types {
      /// <summary>
      /// The declared values are System = 0 and Player = 1; 0 is the value a mail has when no type
      /// was set.
      /// </summary>
      public enum Type {
        /// <summary>
        ///系统
        /// </summary>
        [pbr::OriginalName("System")] System = 0,
        /// <summary>
        ///玩家
        /// </summary>
        [pbr::OriginalName("Player")] Player = 1,
      }

    }
    #endregion

  }

  #endregion Designer generated code
}
