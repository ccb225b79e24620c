/*
 * Builds a protobuf file descriptor from embedded bytes, and defines three message classes that
 * use it: a record of three strings, and a request and response that carry nested messages.
 * LoginReflection creates the descriptor once in its static constructor. Each message's static
 * Descriptor getter indexes into that descriptor, so reading any of these getters first runs that
 * initialization. In every message, a field at its default value (empty string, zero enum or null
 * sub-message) counts as absent. WriteTo and CalculateSize skip absent fields and must agree byte
 * for byte. The two MergeFrom overloads either copy present fields from another instance or read
 * tagged fields off a CodedInputStream.
 */
namespace Msg {

  /// <summary>Holder for reflection information generated from login.proto</summary>
  public static class LoginReflection {

    #region Descriptor
    /// <summary>
    /// The static constructor runs before this getter's first use, so the getter returns the built
    /// descriptor. If that constructor throws, every later access fails with a
    /// TypeInitializationException instead of returning null.
    /// </summary>
    public static Google.Protobuf.Reflection.FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, by the static constructor, and never reassigned afterwards.
    /// </summary>
    static Google.Protobuf.Reflection.FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this once per type, even under concurrent first access, so the descriptor never
    /// has to be built under a lock.
    /// </summary>
    static LoginReflection() {
      // The concatenated base64 text decodes to serialized descriptor bytes. The type-info list
      // and the MessageTypes indexes below must line up with its contents, so the text and that
      // list can only change together.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cgtsb2dpbi5wcm90bxIDbXNnGgtlcnJvci5wcm90bxoOdXNlcmRhdGEucHJv",
            "dG8iRwoIRmFjZWJvb2sSEgoKZmFjZWJvb2tJZBgBIAEoCRIUCgxmYWNlYm9v",
            "a05hbWUYAiABKAkSEQoJYXZhdGFyVXJsGAMgASgJIkQKD0JpbmRGYWNlYm9v",
            "a1JlcRIQCghjbGllbnRpZBgBIAEoCRIfCghmYWNlYm9vaxgCIAEoCzINLm1z",
            "Zy5GYWNlYm9vayJdCg9CaW5kRmFjZWJvb2tSc3ASHAoEY29kZRgBIAEoDjIO",
            "Lm1zZy5FcnJvckNvZGUSCwoDdWlkGAIgASgJEh8KCGRyb3BsaXN0GAMgASgL",
            "Mg0ubXNnLkRyb3BMaXN0IgkKB0F1dGhSZXEiCQoHQXV0aFJzcCJwCghMb2dp",
            "blJlcRIQCghjbGllbnRpZBgBIAEoCRIfCghmYWNlYm9vaxgCIAEoCzINLm1z",
            "Zy5GYWNlYm9vaxILCgN1aWQYAyABKAkSEwoLZmlyc3RCaW5kRmIYBCABKAgS",
            "DwoHdmVyc2lvbhgFIAEoBSJ0CghMb2dpblJzcBIcCgRjb2RlGAEgASgOMg4u",
            "bXNnLkVycm9yQ29kZRITCgtmaXJzdEJpbmRGYhgCIAEoCBIfCgh1c2VyZGF0",
            "YRgDIAEoCzINLm1zZy5Vc2VyRGF0YRIUCgxidWlsZFZlcnNpb24YBCABKAUi",
            "IQoNQ2hhbmdlTmFtZVJlcRIQCghuaWNrTmFtZRgBIAEoCSJSCg1DaGFuZ2VO",
            "YW1lUnNwEhwKBGNvZGUYASABKA4yDi5tc2cuRXJyb3JDb2RlEhEKCWNoYW5n",
            "ZU51bRgCIAEoBRIQCghuaWNrTmFtZRgDIAEoCSJTCglMb2dvdXRSZXESIQoE",
            "Y29kZRgBIAEoDjITLm1zZy5Mb2dvdXRSZXEuQ29kZSIjCgRDb2RlEggKBFF1",
            "aXQQABIRCg1EaXNjb25uZWN0aW9uEAEiCwoJTG9nb3V0UnNwImkKCktpY2tP",
            "dXRNc2cSJgoGcmVhc29uGAEgASgOMhYubXNnLktpY2tPdXRNc2cuUmVhc29u",
            "IjMKBlJlYXNvbhISCg5EdXBsaWNhdGVMb2dpbhAAEhUKEVNlcnZlck1haW50",
            "ZW5hbmNlEAEiXwoPRm9yY2VVcGdyYWRlUnNwEg8KB3ZlcnNpb24YASABKAUS",
            "DQoFZm9yY2UYAiABKAgSEwoLaW9zU3RvcmVVcmwYAyABKAkSFwoPYW5kcm9p",
            "ZFN0b3JlVXJsGAQgASgJIjMKEEZhY2Vib29rQXdhcmRSZXESHwoIZmFjZWJv",
            "b2sYASABKAsyDS5tc2cuRmFjZWJvb2siKwoLU3luY1Byb3BSc3ASHAoFcHJv",
            "cHMYASADKAsyDS5tc2cuUHJvcERhdGEiRwoKQXNrRGF0YVJlcRIiCgRtb2Rl",
            "GAEgASgOMhQubXNnLkFza0RhdGFSZXEuTW9kZSIVCgRNb2RlEg0KCUZpZ2h0",
            "SW5mbxAAIjAKEFN5bmNGaWdodEluZm9Sc3ASHAoEaW5mbxgBIAEoCzIOLm1z",
            "Zy5GaWdodEluZm8icAoMVXNlckJyaWVmUmVxEgwKBHR5cGUYASABKAUSJAoE",
            "bW9kZRgCIAEoDjIWLm1zZy5Vc2VyQnJpZWZSZXEuTW9kZRIMCgR1aWRzGAMg",
            "AygJIh4KBE1vZGUSBwoDQWxsEAASDQoJRmlnaHRJbmZvEAEiSQoMVXNlckJy",
            "aWVmUnNwEgwKBHR5cGUYASABKAUSDAoEbW9kZRgCIAEoBRIdCgVicmllZhgD",
            "IAMoCzIOLm1zZy5Vc2VyQnJpZWYiHQoNVXNlclN0YXR1c1JlcRIMCgR1aWRz",
            "GAEgAygJIjwKClVzZXJTdGF0dXMSCwoDdWlkGAEgASgJEiEKBnN0YXR1cxgC",
            "IAEoDjIRLm1zZy5QbGF5ZXJTdGF0dXMiNAoNVXNlclN0YXR1c1JzcBIjCgp1",
            "c2VyU3RhdHVzGAEgAygLMg8ubXNnLlVzZXJTdGF0dXNiBnByb3RvMw=="));
      // The two dependency descriptors are passed so that field types declared in other descriptor
      // files can be resolved. Reading their Descriptor properties runs those classes' static
      // constructors first. Each GeneratedClrTypeInfo binds a CLR type, its parser and its
      // property names to the message at the same position, so this list must follow the
      // descriptor's message order. The Descriptor getters below rely on that order through the
      // indexes 0, 1 and 2. A null entry means no names or types of that kind; only LogoutReq,
      // KickOutMsg, AskDataReq and UserBriefReq register a nested enum type.
      descriptor = Google.Protobuf.Reflection.FileDescriptor.FromGeneratedCode(descriptorData,
          new Google.Protobuf.Reflection.FileDescriptor[] { global::Msg.ErrorReflection.Descriptor, global::Msg.UserdataReflection.Descriptor, },
          new Google.Protobuf.Reflection.GeneratedClrTypeInfo(null, new Google.Protobuf.Reflection.GeneratedClrTypeInfo[] {
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.Facebook), global::Msg.Facebook.Parser, new[]{ "FacebookId", "FacebookName", "AvatarUrl" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.BindFacebookReq), global::Msg.BindFacebookReq.Parser, new[]{ "Clientid", "Facebook" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.BindFacebookRsp), global::Msg.BindFacebookRsp.Parser, new[]{ "Code", "Uid", "Droplist" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.AuthReq), global::Msg.AuthReq.Parser, null, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.AuthRsp), global::Msg.AuthRsp.Parser, null, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.LoginReq), global::Msg.LoginReq.Parser, new[]{ "Clientid", "Facebook", "Uid", "FirstBindFb", "Version" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.LoginRsp), global::Msg.LoginRsp.Parser, new[]{ "Code", "FirstBindFb", "Userdata", "BuildVersion" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.ChangeNameReq), global::Msg.ChangeNameReq.Parser, new[]{ "NickName" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.ChangeNameRsp), global::Msg.ChangeNameRsp.Parser, new[]{ "Code", "ChangeNum", "NickName" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.LogoutReq), global::Msg.LogoutReq.Parser, new[]{ "Code" }, null, new[]{ typeof(global::Msg.LogoutReq.Types.Code) }, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.LogoutRsp), global::Msg.LogoutRsp.Parser, null, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.KickOutMsg), global::Msg.KickOutMsg.Parser, new[]{ "Reason" }, null, new[]{ typeof(global::Msg.KickOutMsg.Types.Reason) }, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.ForceUpgradeRsp), global::Msg.ForceUpgradeRsp.Parser, new[]{ "Version", "Force", "IosStoreUrl", "AndroidStoreUrl" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.FacebookAwardReq), global::Msg.FacebookAwardReq.Parser, new[]{ "Facebook" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.SyncPropRsp), global::Msg.SyncPropRsp.Parser, new[]{ "Props" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.AskDataReq), global::Msg.AskDataReq.Parser, new[]{ "Mode" }, null, new[]{ typeof(global::Msg.AskDataReq.Types.Mode) }, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.SyncFightInfoRsp), global::Msg.SyncFightInfoRsp.Parser, new[]{ "Info" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.UserBriefReq), global::Msg.UserBriefReq.Parser, new[]{ "Type", "Mode", "Uids" }, null, new[]{ typeof(global::Msg.UserBriefReq.Types.Mode) }, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.UserBriefRsp), global::Msg.UserBriefRsp.Parser, new[]{ "Type", "Mode", "Brief" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.UserStatusReq), global::Msg.UserStatusReq.Parser, new[]{ "Uids" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.UserStatus), global::Msg.UserStatus.Parser, new[]{ "Uid", "Status" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::Msg.UserStatusRsp), global::Msg.UserStatusRsp.Parser, new[]{ "UserStatus" }, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Three string fields that start empty. An empty string is both the default value and the
  /// on-wire meaning of "not sent".
  /// </summary>
  public sealed class Facebook : global::Google.Protobuf.IMessage<Facebook> {
    /// <summary>
    /// The factory lambda gives each parse a fresh instance, which MergeFrom(CodedInputStream) then
    /// fills, so parses never share state.
    /// </summary>
    private static readonly global::Google.Protobuf.MessageParser<Facebook> _parser = new global::Google.Protobuf.MessageParser<Facebook>(() => new Facebook());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static global::Google.Protobuf.MessageParser<Facebook> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 0 is Facebook's slot, the first entry in the type-info list of LoginReflection;
      // reordering the descriptor's messages would make this return another message's descriptor.
      get { return global::Msg.LoginReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Facebook() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Facebook(Facebook other) : this() {
      facebookId_ = other.facebookId_;
      facebookName_ = other.facebookName_;
      avatarUrl_ = other.avatarUrl_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Facebook Clone() {
      return new Facebook(this);
    }

    /// <summary>Field number for the "facebookId" field.</summary>
    public const int FacebookIdFieldNumber = 1;
    private string facebookId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FacebookId {
      get { return facebookId_; }
      set {
        // CheckNotNull throws ArgumentNullException on null. This keeps the invariant that every
        // string field is non-null, which GetHashCode, WriteTo, CalculateSize and MergeFrom rely
        // on when they read Length without a check.
        facebookId_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "facebookName" field.</summary>
    public const int FacebookNameFieldNumber = 2;
    private string facebookName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FacebookName {
      get { return facebookName_; }
      set {
        facebookName_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "avatarUrl" field.</summary>
    public const int AvatarUrlFieldNumber = 3;
    private string avatarUrl_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string AvatarUrl {
      get { return avatarUrl_; }
      set {
        avatarUrl_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as-cast yields null for any other type, and the typed overload then returns false.
      return Equals(other as Facebook);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Facebook other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same-reference check skips the field comparison when an instance is compared with itself.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // C# string != is an ordinal comparison, so case and culture differences make two instances
      // unequal.
      if (FacebookId != other.FacebookId) return false;
      if (FacebookName != other.FacebookName) return false;
      if (AvatarUrl != other.AvatarUrl) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-empty field. Empty fields contribute nothing,
      // so instances that compare equal always produce the same hash.
      int hash = 1;
      if (FacebookId.Length != 0) hash ^= FacebookId.GetHashCode();
      if (FacebookName.Length != 0) hash ^= FacebookName.GetHashCode();
      if (AvatarUrl.Length != 0) hash ^= AvatarUrl.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON meant for logs and debugging, not as a wire format.
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      // Tag 10 is field 1 shifted left by 3, combined with wire type 2 (length-delimited); 18 and
      // 26 follow the same pattern for fields 2 and 3. Because empty strings are skipped, a
      // default instance serializes to zero bytes.
      if (FacebookId.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(FacebookId);
      }
      if (FacebookName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(FacebookName);
      }
      if (AvatarUrl.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AvatarUrl);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Mirrors WriteTo field for field, because serializers size their buffers from this result.
      // Each tag costs 1 byte because 10, 18 and 26 are below 128 and fit in one varint byte.
      // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so FacebookId "abc" adds
      // 1 + 1 + 3 = 5.
      int size = 0;
      if (FacebookId.Length != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(FacebookId);
      }
      if (FacebookName.Length != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(FacebookName);
      }
      if (AvatarUrl.Length != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(AvatarUrl);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Facebook other) {
      // A null source makes the merge a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-empty values overwrite, so a merge can never clear a field back to empty;
      // clearing needs a direct assignment of "".
      if (other.FacebookId.Length != 0) {
        FacebookId = other.FacebookId;
      }
      if (other.FacebookName.Length != 0) {
        FacebookName = other.FacebookName;
      }
      if (other.AvatarUrl.Length != 0) {
        AvatarUrl = other.AvatarUrl;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags with no case here are skipped and not kept, so serializing this instance again
            // leaves them out.
            input.SkipLastField();
            break;
          case 10: {
            // If field 1 appears more than once in the input, each read overwrites the last, so
            // the final occurrence wins.
            FacebookId = input.ReadString();
            break;
          }
          case 18: {
            FacebookName = input.ReadString();
            break;
          }
          case 26: {
            AvatarUrl = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Pairs a client id string with an optional nested Facebook. A null Facebook means absent, which
  /// differs from a present but empty one.
  /// </summary>
  public sealed class BindFacebookReq : global::Google.Protobuf.IMessage<BindFacebookReq> {
    private static readonly global::Google.Protobuf.MessageParser<BindFacebookReq> _parser = new global::Google.Protobuf.MessageParser<BindFacebookReq>(() => new BindFacebookReq());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static global::Google.Protobuf.MessageParser<BindFacebookReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 1 matches BindFacebookReq's second slot in the type-info list.
      get { return global::Msg.LoginReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BindFacebookReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BindFacebookReq(BindFacebookReq other) : this() {
      clientid_ = other.clientid_;
      // The nested Facebook is cloned, so later edits to the copy do not reach the original. A
      // null source stays null.
      Facebook = other.facebook_ != null ? other.Facebook.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BindFacebookReq Clone() {
      return new BindFacebookReq(this);
    }

    /// <summary>Field number for the "clientid" field.</summary>
    public const int ClientidFieldNumber = 1;
    private string clientid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Clientid {
      get { return clientid_; }
      set {
        clientid_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "facebook" field.</summary>
    public const int FacebookFieldNumber = 2;
    private global::Msg.Facebook facebook_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.Facebook Facebook {
      get { return facebook_; }
      set {
        // Unlike the string setters, this accepts null, which marks the field as absent.
        facebook_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as BindFacebookReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(BindFacebookReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Clientid != other.Clientid) return false;
      // object.Equals treats two nulls as equal and exactly one null as unequal. Otherwise it
      // defers to Facebook.Equals, which compares field by field.
      if (!object.Equals(Facebook, other.Facebook)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (Clientid.Length != 0) hash ^= Clientid.GetHashCode();
      // Uses the nested message's content hash, which stays consistent with the content-based
      // Equals above.
      if (facebook_ != null) hash ^= Facebook.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      if (Clientid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Clientid);
      }
      // Any non-null instance is written, even an empty one. For example, new Facebook() produces
      // tag 18 and then length 0, two bytes in total, and reads back as a non-null Facebook.
      if (facebook_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Facebook);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Clientid.Length != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Clientid);
      }
      if (facebook_ != null) {
        // ComputeMessageSize includes the length prefix. For an empty Facebook this gives 1 + 1 =
        // 2, matching the two bytes WriteTo emits.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Facebook);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(BindFacebookReq other) {
      if (other == null) {
        return;
      }
      if (other.Clientid.Length != 0) {
        Clientid = other.Clientid;
      }
      // The nested message is merged rather than replaced. An empty target is created first when
      // needed, then the source's non-empty fields overwrite it, while this instance's other
      // existing values stay in place.
      if (other.facebook_ != null) {
        if (facebook_ == null) {
          facebook_ = new global::Msg.Facebook();
        }
        Facebook.MergeFrom(other.Facebook);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Clientid = input.ReadString();
            break;
          }
          case 18: {
            // A repeated field 2 in the input merges into the same Facebook instance instead of
            // replacing it, so later occurrences only override the non-empty strings they carry.
            if (facebook_ == null) {
              facebook_ = new global::Msg.Facebook();
            }
            // ReadMessage reads the length prefix, limits parsing to that many bytes, and fills
            // facebook_ through its own MergeFrom.
            input.ReadMessage(facebook_);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries an ErrorCode, a uid string and an optional nested DropList. A zero code, an empty uid
  /// and a null list each mean absent.
  /// </summary>
  public sealed class BindFacebookRsp : global::Google.Protobuf.IMessage<BindFacebookRsp> {
    private static readonly global::Google.Protobuf.MessageParser<BindFacebookRsp> _parser = new global::Google.Protobuf.MessageParser<BindFacebookRsp>(() => new BindFacebookRsp());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static global::Google.Protobuf.MessageParser<BindFacebookRsp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 2 matches BindFacebookRsp's third slot in the type-info list.
      get { return global::Msg.LoginReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BindFacebookRsp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BindFacebookRsp(BindFacebookRsp other) : this() {
      code_ = other.code_;
      uid_ = other.uid_;
      // The enum value and the uid string are copied as they are; the nested DropList is cloned so
      // the two instances do not share it.
      Droplist = other.droplist_ != null ? other.Droplist.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BindFacebookRsp Clone() {
      return new BindFacebookRsp(this);
    }

    /// <summary>Field number for the "code" field.</summary>
    public const int CodeFieldNumber = 1;
    /// <summary>
    /// Enum value 0 is the default, so a zero code is never written, merged or hashed.
    /// </summary>
    private global::Msg.ErrorCode code_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.ErrorCode Code {
      get { return code_; }
      set {
        code_ = value;
      }
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 2;
    private string uid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Uid {
      get { return uid_; }
      set {
        uid_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "droplist" field.</summary>
    public const int DroplistFieldNumber = 3;
    private global::Msg.DropList droplist_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Msg.DropList Droplist {
      get { return droplist_; }
      set {
        droplist_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as BindFacebookRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(BindFacebookRsp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Code != other.Code) return false;
      if (Uid != other.Uid) return false;
      if (!object.Equals(Droplist, other.Droplist)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // A zero Code is skipped here, so a default response hashes the same as any other response
      // whose fields are all default.
      if (Code != 0) hash ^= Code.GetHashCode();
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (droplist_ != null) hash ^= Droplist.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      if (Code != 0) {
        // Tag 8 is field 1 with wire type 0 (varint), and WriteEnum writes the numeric value as a
        // varint. For example, a Code with value 3 is written as the bytes 8, 3.
        output.WriteRawTag(8);
        output.WriteEnum((int) Code);
      }
      if (Uid.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Uid);
      }
      if (droplist_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Droplist);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Code != 0) {
        // ComputeEnumSize returns the varint length, so values 1 to 127 give 1 + 1 = 2 bytes,
        // matching what WriteTo emits.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) Code);
      }
      if (Uid.Length != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Uid);
      }
      if (droplist_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Droplist);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(BindFacebookRsp other) {
      if (other == null) {
        return;
      }
      // A source with a zero code leaves this instance's code unchanged, so merging cannot reset
      // it to zero.
      if (other.Code != 0) {
        Code = other.Code;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      // DropList follows the same create-then-merge rule as the nested Facebook above, so its
      // existing contents are kept and overlaid.
      if (other.droplist_ != null) {
        if (droplist_ == null) {
          droplist_ = new global::Msg.DropList();
        }
        Droplist.MergeFrom(other.Droplist);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // The number that ReadEnum returns is cast without validation. C# enums can hold
            // undefined values, so a number outside ErrorCode's declared members is kept as it is
            // and written back unchanged.
            code_ = (global::Msg.ErrorCode) input.ReadEnum();
            break;
          }
          case 18: {
            // Goes through the setter, which cannot throw here because ReadString returns a string
            // rather than null.
            Uid = input.ReadString();
            break;
          }
          case 26: {
            // Repeated field 3 occurrences merge into the one DropList instance, the same way
            // field 2 does in BindFacebookReq.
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
