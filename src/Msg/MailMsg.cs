/*
 * Defines the protobuf messages for mail traffic: a list refresh response, a send request and
 * response, and a collect request and response. Each class keeps its fields in private members and
 * serializes them in WriteTo, whose byte count CalculateSize predicts. It is read back through the
 * static Parser, which builds an empty instance and fills it with MergeFrom(CodedInputStream).
 * Fields at their default value (zero enum, null message, empty list) are never written. Merging
 * appends lists, merges nested messages and copies an enum only when it is non-zero.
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
  /// 刷新邮件列表
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class MailFreshRsp : pb::IMessage<MailFreshRsp> {
    /// <summary>
    /// One shared parser per type; its factory gives each parse a fresh empty instance, so parsed
    /// messages share no state.
    /// </summary>
    private static readonly pb::MessageParser<MailFreshRsp> _parser = new pb::MessageParser<MailFreshRsp>(() => new MailFreshRsp());
    public static pb::MessageParser<MailFreshRsp> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 1 of the mail file descriptor's message list; the indexes 1 to 5 used by these
      // classes must follow the order the messages are declared in that descriptor, or reflection
      // and JSON output will describe the wrong fields.
      get { return global::Msg.MailReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailFreshRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailFreshRsp(MailFreshRsp other) : this() {
      // Copies the list so that adding or removing entries on the copy leaves the source's list
      // untouched.
      mails_ = other.mails_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailFreshRsp Clone() {
      return new MailFreshRsp(this);
    }

    /// <summary>Field number for the "mails" field.</summary>
    public const int MailsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field number 1 shifted left three bits (8) plus wire type 2 (length-delimited), so
    /// every Mail element is written as its own tagged, length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Msg.Mail> _repeated_mails_codec
        = pb::FieldCodec.ForMessage(10, global::Msg.Mail.Parser);
    /// <summary>
    /// Read-only so the list object is never swapped or set to null; callers change its contents
    /// only, and an empty list writes zero bytes.
    /// </summary>
    private readonly pbc::RepeatedField<global::Msg.Mail> mails_ = new pbc::RepeatedField<global::Msg.Mail>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::Msg.Mail> Mails {
      get { return mails_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // A cast that fails yields null, which the typed overload rejects, so comparing against
      // another type returns false instead of throwing.
      return Equals(other as MailFreshRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(MailFreshRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField equality compares element by element in order, so the same mails in a
      // different order count as unequal.
      if(!mails_.Equals(other.mails_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each field's hash, giving equal messages equal hashes as long as
      // their lists compare equal.
      int hash = 1;
      hash ^= mails_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Writes each element with tag 10; an empty list emits nothing, which decodes back to an
      // empty list.
      mails_.WriteTo(output, _repeated_mails_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // Uses the same codec as WriteTo so the counted size matches the bytes actually written,
      // including one tag byte and a length prefix per element.
      size += mails_.CalculateSize(_repeated_mails_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(MailFreshRsp other) {
      if (other == null) {
        return;
      }
      // Appends the other message's mails after the existing ones rather than replacing them, so
      // merging twice duplicates entries.
      mails_.Add(other.mails_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop; each other tag is dispatched by its raw value.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are skipped and discarded, so fields added by a newer sender are
            // dropped without error.
            input.SkipLastField();
            break;
          case 10: {
            // Appends to the current list without clearing it, so parsing into a non-empty message
            // keeps its earlier entries.
            mails_.AddEntriesFrom(input, _repeated_mails_codec);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// 发送邮件
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class MailSendReq : pb::IMessage<MailSendReq> {
    private static readonly pb::MessageParser<MailSendReq> _parser = new pb::MessageParser<MailSendReq>(() => new MailSendReq());
    public static pb::MessageParser<MailSendReq> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Msg.MailReflection.Descriptor.MessageTypes[2]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailSendReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailSendReq(MailSendReq other) : this() {
      // The nested Mail is copied through its own Clone instead of sharing the reference; a null
      // source stays null.
      Mail = other.mail_ != null ? other.Mail.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailSendReq Clone() {
      return new MailSendReq(this);
    }

    /// <summary>Field number for the "mail" field.</summary>
    public const int MailFieldNumber = 1;
    private global::Msg.Mail mail_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Msg.Mail Mail {
      get { return mail_; }
      set {
        // Null is accepted and means the field is absent, so nothing is written for it.
        mail_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as MailSendReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(MailSendReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and otherwise defers to Mail's own equality.
      if (!object.Equals(Mail, other.Mail)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // An absent Mail leaves the hash at 1, matching the empty case that Equals treats as equal.
      if (mail_ != null) hash ^= Mail.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Only a present Mail is written; tag 10 is field 1 with wire type 2, followed by the nested
      // message's length and bytes.
      if (mail_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Mail);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (mail_ != null) {
        // The 1 counts the single tag byte (10 fits in one varint byte); ComputeMessageSize adds
        // the length prefix plus the nested body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Mail);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(MailSendReq other) {
      if (other == null) {
        return;
      }
      if (other.mail_ != null) {
        // Creates an empty Mail before merging so the other request's fields are merged in rather
        // than its instance being shared.
        if (mail_ == null) {
          mail_ = new global::Msg.Mail();
        }
        Mail.MergeFrom(other.Mail);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // If the field appears more than once in the input, later occurrences merge into the
            // same Mail instead of replacing it, as protobuf requires for singular message fields.
            if (mail_ == null) {
              mail_ = new global::Msg.Mail();
            }
            input.ReadMessage(mail_);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// 发送邮件
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class MailSendRsp : pb::IMessage<MailSendRsp> {
    private static readonly pb::MessageParser<MailSendRsp> _parser = new pb::MessageParser<MailSendRsp>(() => new MailSendRsp());
    public static pb::MessageParser<MailSendRsp> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Msg.MailReflection.Descriptor.MessageTypes[3]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailSendRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailSendRsp(MailSendRsp other) : this() {
      // An enum is a value type, so assigning it copies the value outright.
      result_ = other.result_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailSendRsp Clone() {
      return new MailSendRsp(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    private global::Msg.ErrorCode result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Msg.ErrorCode Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as MailSendRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(MailSendRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Zero is the default and adds nothing to the hash, so a default Result hashes the same as
      // an unset one.
      if (Result != 0) hash ^= Result.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // A Result of 0 is not written, and a reader that finds the field missing leaves it at 0, so
      // the round trip holds; tag 8 is field 1 with wire type 0 (varint).
      if (Result != 0) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Result);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Result != 0) {
        // One tag byte plus the varint size of the enum's integer value, for example 1 + 1 for any
        // value from 1 to 127.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Result);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(MailSendRsp other) {
      if (other == null) {
        return;
      }
      // A zero Result in the source cannot clear a non-zero one here, because zero is taken to
      // mean unset.
      if (other.Result != 0) {
        Result = other.Result;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // The integer is cast without a range check, so a value this build's ErrorCode does
            // not name is kept as a raw number.
            result_ = (global::Msg.ErrorCode) input.ReadEnum();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// 领取邮件
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class MailCollectReq : pb::IMessage<MailCollectReq> {
    private static readonly pb::MessageParser<MailCollectReq> _parser = new pb::MessageParser<MailCollectReq>(() => new MailCollectReq());
    public static pb::MessageParser<MailCollectReq> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Msg.MailReflection.Descriptor.MessageTypes[4]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailCollectReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailCollectReq(MailCollectReq other) : this() {
      // Strings are immutable, so copying the list is enough to keep the two requests independent.
      idlist_ = other.idlist_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailCollectReq Clone() {
      return new MailCollectReq(this);
    }

    /// <summary>Field number for the "idlist" field.</summary>
    public const int IdlistFieldNumber = 1;
    /// <summary>
    /// Tag 10 again, since idlist is field 1 here; each id string is written as a separate
    /// length-delimited entry.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_idlist_codec
        = pb::FieldCodec.ForString(10);
    private readonly pbc::RepeatedField<string> idlist_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<string> Idlist {
      get { return idlist_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as MailCollectReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(MailCollectReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!idlist_.Equals(other.idlist_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= idlist_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      idlist_.WriteTo(output, _repeated_idlist_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      size += idlist_.CalculateSize(_repeated_idlist_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(MailCollectReq other) {
      if (other == null) {
        return;
      }
      // Ids from the other request are appended in order after the existing ones, and duplicates
      // are not removed.
      idlist_.Add(other.idlist_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // Each occurrence of tag 10 adds one string, so the list keeps the order of the
            // encoded entries.
            idlist_.AddEntriesFrom(input, _repeated_idlist_codec);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// 领取邮件
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class MailCollectRsp : pb::IMessage<MailCollectRsp> {
    private static readonly pb::MessageParser<MailCollectRsp> _parser = new pb::MessageParser<MailCollectRsp>(() => new MailCollectRsp());
    public static pb::MessageParser<MailCollectRsp> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Msg.MailReflection.Descriptor.MessageTypes[5]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailCollectRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailCollectRsp(MailCollectRsp other) : this() {
      result_ = other.result_;
      // Result and the copied id list are set first; the drop list below is then copied only when
      // present.
      idlist_ = other.idlist_.Clone();
      // Goes through the Droplist setter with a clone, or null, so the copy never shares the
      // source's DropList instance.
      Droplist = other.droplist_ != null ? other.Droplist.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MailCollectRsp Clone() {
      return new MailCollectRsp(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    private global::Msg.ErrorCode result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Msg.ErrorCode Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "idlist" field.</summary>
    public const int IdlistFieldNumber = 2;
    /// <summary>
    /// Idlist is field 2 in this response, so its tag is 2 shifted left three bits (16) plus wire
    /// type 2, giving 18, not the 10 used by the request.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_idlist_codec
        = pb::FieldCodec.ForString(18);
    private readonly pbc::RepeatedField<string> idlist_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<string> Idlist {
      get { return idlist_; }
    }

    /// <summary>Field number for the "droplist" field.</summary>
    public const int DroplistFieldNumber = 3;
    private global::Msg.DropList droplist_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Msg.DropList Droplist {
      get { return droplist_; }
      set {
        droplist_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as MailCollectRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(MailCollectRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      if(!idlist_.Equals(other.idlist_)) return false;
      if (!object.Equals(Droplist, other.Droplist)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // The three field hashes are combined by XOR, so hashing and Equals both cover Result,
      // Idlist and Droplist.
      if (Result != 0) hash ^= Result.GetHashCode();
      hash ^= idlist_.GetHashCode();
      if (droplist_ != null) hash ^= Droplist.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Result != 0) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Result);
      }
      // Fields are written in field number order (result, idlist, droplist), though the reader
      // below accepts them in any order.
      idlist_.WriteTo(output, _repeated_idlist_codec);
      if (droplist_ != null) {
        // Tag 26 is field 3 (24) plus wire type 2; the drop list is written only when it is not
        // null.
        output.WriteRawTag(26);
        output.WriteMessage(Droplist);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // Each present field adds its one tag byte to the total; the id list's codec counts its own
      // tag bytes for each entry.
      if (Result != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Result);
      }
      size += idlist_.CalculateSize(_repeated_idlist_codec);
      if (droplist_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Droplist);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(MailCollectRsp other) {
      if (other == null) {
        return;
      }
      // Merging follows the three field rules in turn: a non-zero enum overwrites, the list is
      // appended and the nested message is merged recursively.
      if (other.Result != 0) {
        Result = other.Result;
      }
      idlist_.Add(other.idlist_);
      // Nothing happens when the other drop list is null, so an existing drop list here is kept as
      // it is.
      if (other.droplist_ != null) {
        if (droplist_ == null) {
          droplist_ = new global::Msg.DropList();
        }
        Droplist.MergeFrom(other.Droplist);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            result_ = (global::Msg.ErrorCode) input.ReadEnum();
            break;
          }
          // Case 18 matches the field 2 codec; a stray tag 10 in this message falls to the default
          // branch and is skipped.
          case 18: {
            idlist_.AddEntriesFrom(input, _repeated_idlist_codec);
            break;
          }
          case 26: {
            // A DropList that has already been read is merged with any later occurrence instead of
            // being replaced, in the same way as Mail in the send request.
            if (droplist_ == null) {
              droplist_ = new global::Msg.DropList();
            }
            input.ReadMessage(droplist_);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
