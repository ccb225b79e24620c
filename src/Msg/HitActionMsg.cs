/*
 * Holds one hit-action message with its nested sub-messages, and converts them to and from the
 * Protocol Buffers binary format through the Google.Protobuf runtime. HitActionMsg carries a Mode
 * enum, a few scalar ints and a bool, and up to ten optional sub-messages, each its own IMessage
 * class under Types. Decoding starts at a static Parser, which creates an empty instance;
 * MergeFrom(CodedInputStream) then fills it tag by tag and hands each length-delimited sub-message
 * to that class's own MergeFrom. Encoding runs CalculateSize and WriteTo, which recurse the same
 * way and skip every field still at its zero, false or null default. Clone, Equals and GetHashCode
 * copy or compare field by field. The only state shared between instances is the static parsers
 * and the frame codec.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {

  /// <summary>
  ///击球消息
  /// </summary>
  public sealed class HitActionMsg : pb::IMessage<HitActionMsg> {
    /// <summary>
    /// Shared by all callers through Parser. Its factory lambda gives each parse a fresh empty
    /// HitActionMsg, which MergeFrom(CodedInputStream) then fills, so two parsed messages never
    /// share an instance.
    /// </summary>
    private static readonly pb::MessageParser<HitActionMsg> _parser = new pb::MessageParser<HitActionMsg>(() => new HitActionMsg());
    /// <summary>
    /// Leaves every field at its default: Mode 0 (AdjCamera), Hit false, the three ints 0 and each
    /// sub-message null. For such a message WriteTo emits nothing and CalculateSize returns 0.
    /// </summary>
    public HitActionMsg() {
    }

    /// <summary>
    /// Assigns the scalar and enum fields directly. Each sub-message that is present is replaced by
    /// the object its own Clone returns, so the copy does not hold the source's sub-message
    /// references; a null sub-message stays null. The null test reads the private backing field,
    /// while the Clone call goes through the public property, which returns the same reference.
    /// </summary>
    public HitActionMsg(HitActionMsg other) : this() {
      mode_ = other.mode_;
      hit_ = other.hit_;
      AdjCamera = other.adjCamera_ != null ? other.AdjCamera.Clone() : null;
      AdjBall = other.adjBall_ != null ? other.AdjBall.Clone() : null;
      AdjTarget = other.adjTarget_ != null ? other.AdjTarget.Clone() : null;
      AdjStrength = other.adjStrength_ != null ? other.AdjStrength.Clone() : null;
      AdjHit = other.adjHit_ != null ? other.AdjHit.Clone() : null;
      AdjPutt = other.adjPutt_ != null ? other.AdjPutt.Clone() : null;
      BallTrace = other.ballTrace_ != null ? other.BallTrace.Clone() : null;
      RoundStart = other.roundStart_ != null ? other.RoundStart.Clone() : null;
      UserOp = other.userOp_ != null ? other.UserOp.Clone() : null;
      elapsedTime_ = other.elapsedTime_;
      roundID_ = other.roundID_;
      BallShootState = other.ballShootState_ != null ? other.BallShootState.Clone() : null;
      roomid_ = other.roomid_;
    }

    /// <summary>
    /// Entry point for decoding, for example HitActionMsg.Parser.ParseFrom(bytes). The parser
    /// builds a new instance through the lambda in _parser and merges the input into it.
    /// </summary>
    public static pb::MessageParser<HitActionMsg> Parser { get { return _parser; } }

    /// <summary>
    /// Finds the schema descriptor by position: entry 9 of the message types held by
    /// FightReflection.Descriptor. The index has to match where this message sits in that file
    /// descriptor. The nested classes below use NestedTypes[0] to [10] in the same way, in the
    /// order the classes appear in this file; the enums do not count toward that order.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Msg.FightReflection.Descriptor.MessageTypes[9]; }
    }

    /// <summary>
    /// Lets code that holds only a pb::IMessage reach the same static descriptor. The
    /// reflection-based JSON output used by ToString relies on this.
    /// </summary>
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Goes through the copy constructor, so a clone has its own top-level instance and cloned
    /// sub-messages, and no fields are shared by reference.
    /// </summary>
    public HitActionMsg Clone() {
      return new HitActionMsg(this);
    }

    public const int ModeFieldNumber = 1;
    /// <summary>
    /// Starts at 0, which is Types.Mode.AdjCamera. WriteTo skips a zero Mode, so a message in
    /// AdjCamera mode carries no mode field on the wire, and a receiver gets AdjCamera from the
    /// default.
    /// </summary>
    private global::Msg.HitActionMsg.Types.Mode mode_ = 0;
    /// <summary>
    /// Nothing in this class ties Mode to which sub-message is set. The setter accepts any value,
    /// including numbers with no enum member. WriteTo serializes every non-null sub-message
    /// whatever Mode holds.
    /// </summary>
    public global::Msg.HitActionMsg.Types.Mode Mode {
      get { return mode_; }
      set {
        mode_ = value;
      }
    }

    public const int HitFieldNumber = 2;
    /// <summary>
    /// Written only when true, with tag 16 = field 2 &lt;&lt; 3 | varint wire type 0. False and
    /// absent therefore decode to the same value.
    /// </summary>
    private bool hit_;
    public bool Hit {
      get { return hit_; }
      set {
        hit_ = value;
      }
    }

    public const int AdjCameraFieldNumber = 3;
    /// <summary>
    /// Null means absent. The setter stores the reference it is given, not a copy, so after
    /// assignment the caller and this message share that AdjustCamera, and later edits made through
    /// either are seen by both. The other sub-message fields below behave the same way.
    /// </summary>
    private global::Msg.HitActionMsg.Types.AdjustCamera adjCamera_;
    public global::Msg.HitActionMsg.Types.AdjustCamera AdjCamera {
      get { return adjCamera_; }
      set {
        adjCamera_ = value;
      }
    }

    public const int AdjBallFieldNumber = 4;
    private global::Msg.HitActionMsg.Types.AdjustBall adjBall_;
    public global::Msg.HitActionMsg.Types.AdjustBall AdjBall {
      get { return adjBall_; }
      set {
        adjBall_ = value;
      }
    }

    public const int AdjTargetFieldNumber = 5;
    private global::Msg.HitActionMsg.Types.AdjustTarget adjTarget_;
    public global::Msg.HitActionMsg.Types.AdjustTarget AdjTarget {
      get { return adjTarget_; }
      set {
        adjTarget_ = value;
      }
    }

    public const int AdjStrengthFieldNumber = 6;
    private global::Msg.HitActionMsg.Types.AdjustStrength adjStrength_;
    public global::Msg.HitActionMsg.Types.AdjustStrength AdjStrength {
      get { return adjStrength_; }
      set {
        adjStrength_ = value;
      }
    }

    public const int AdjHitFieldNumber = 7;
    private global::Msg.HitActionMsg.Types.AdjustHit adjHit_;
    public global::Msg.HitActionMsg.Types.AdjustHit AdjHit {
      get { return adjHit_; }
      set {
        adjHit_ = value;
      }
    }

    public const int AdjPuttFieldNumber = 8;
    private global::Msg.HitActionMsg.Types.AdjustPutt adjPutt_;
    public global::Msg.HitActionMsg.Types.AdjustPutt AdjPutt {
      get { return adjPutt_; }
      set {
        adjPutt_ = value;
      }
    }

    public const int BallTraceFieldNumber = 9;
    private global::Msg.HitActionMsg.Types.BallTrace ballTrace_;
    /// <summary>
    /// Field 9, tag 74 = 9 &lt;&lt; 3 | 2. The BallTrace it refers to holds a list of frames; the
    /// list is not stored on this message itself.
    /// </summary>
    public global::Msg.HitActionMsg.Types.BallTrace BallTrace {
      get { return ballTrace_; }
      set {
        ballTrace_ = value;
      }
    }

    public const int RoundStartFieldNumber = 10;
    private global::Msg.HitActionMsg.Types.RoundStart roundStart_;
    public global::Msg.HitActionMsg.Types.RoundStart RoundStart {
      get { return roundStart_; }
      set {
        roundStart_ = value;
      }
    }

    public const int UserOpFieldNumber = 11;
    private global::Msg.HitActionMsg.Types.UserOperation userOp_;
    public global::Msg.HitActionMsg.Types.UserOperation UserOp {
      get { return userOp_; }
      set {
        userOp_ = value;
      }
    }

    public const int ElapsedTimeFieldNumber = 12;
    /// <summary>
    /// A plain int32 varint. Zero is omitted, small positive values take one to five bytes, and a
    /// negative value is sign-extended to the full 10-byte varint. For example, ElapsedTime -1
    /// costs 1 + 10 = 11 bytes.
    /// </summary>
    private int elapsedTime_;
    public int ElapsedTime {
      get { return elapsedTime_; }
      set {
        elapsedTime_ = value;
      }
    }

    public const int RoundIDFieldNumber = 13;
    /// <summary>
    /// Field 13, tag 104 = 13 &lt;&lt; 3 | 0. It follows the same zero-is-omitted rule as
    /// ElapsedTime, so RoundID 0 and a missing RoundID cannot be told apart after parsing.
    /// </summary>
    private int roundID_;
    public int RoundID {
      get { return roundID_; }
      set {
        roundID_ = value;
      }
    }

    public const int BallShootStateFieldNumber = 14;
    /// <summary>
    /// Field 14, length-delimited, tag 114 = 14 &lt;&lt; 3 | 2. It is null until it is assigned or
    /// read from input.
    /// </summary>
    private global::Msg.HitActionMsg.Types.BallShootState ballShootState_;
    public global::Msg.HitActionMsg.Types.BallShootState BallShootState {
      get { return ballShootState_; }
      set {
        ballShootState_ = value;
      }
    }

    public const int RoomidFieldNumber = 15;
    /// <summary>
    /// Field 15 gives tag 120 = 15 &lt;&lt; 3 | 0. This is the highest field number whose tag still
    /// fits in one byte. A field numbered 16 or above would need a two-byte tag, and the literal 1
    /// added per field in CalculateSize would no longer be correct for it.
    /// </summary>
    private int roomid_;
    public int Roomid {
      get { return roomid_; }
      set {
        roomid_ = value;
      }
    }

    /// <summary>
    /// Casts with as, so an argument of any other type becomes null and the typed overload returns
    /// false.
    /// </summary>
    public override bool Equals(object other) {
      return Equals(other as HitActionMsg);
    }

    /// <summary>
    /// Compares fields in field-number order and returns at the first difference. Sub-messages go
    /// through object.Equals: two nulls are equal, null against non-null is unequal, and otherwise
    /// the sub-message's own Equals decides. An empty but non-null sub-message differs from null
    /// both here and on the wire, where it still costs a tag byte and a zero length byte.
    /// </summary>
    public bool Equals(HitActionMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Mode != other.Mode) return false;
      if (Hit != other.Hit) return false;
      if (!object.Equals(AdjCamera, other.AdjCamera)) return false;
      if (!object.Equals(AdjBall, other.AdjBall)) return false;
      if (!object.Equals(AdjTarget, other.AdjTarget)) return false;
      if (!object.Equals(AdjStrength, other.AdjStrength)) return false;
      if (!object.Equals(AdjHit, other.AdjHit)) return false;
      if (!object.Equals(AdjPutt, other.AdjPutt)) return false;
      if (!object.Equals(BallTrace, other.BallTrace)) return false;
      if (!object.Equals(RoundStart, other.RoundStart)) return false;
      if (!object.Equals(UserOp, other.UserOp)) return false;
      if (ElapsedTime != other.ElapsedTime) return false;
      if (RoundID != other.RoundID) return false;
      if (!object.Equals(BallShootState, other.BallShootState)) return false;
      if (Roomid != other.Roomid) return false;
      return true;
    }

    /// <summary>
    /// Starts from 1 and XORs in the hash of each field that differs from its default. It uses the
    /// same presence tests as WriteTo, so two messages that Equals reports equal include the same
    /// terms and get the same hash. Sub-message hashes come from their own GetHashCode.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (Mode != 0) hash ^= Mode.GetHashCode();
      if (Hit != false) hash ^= Hit.GetHashCode();
      if (adjCamera_ != null) hash ^= AdjCamera.GetHashCode();
      if (adjBall_ != null) hash ^= AdjBall.GetHashCode();
      if (adjTarget_ != null) hash ^= AdjTarget.GetHashCode();
      if (adjStrength_ != null) hash ^= AdjStrength.GetHashCode();
      if (adjHit_ != null) hash ^= AdjHit.GetHashCode();
      if (adjPutt_ != null) hash ^= AdjPutt.GetHashCode();
      if (ballTrace_ != null) hash ^= BallTrace.GetHashCode();
      if (roundStart_ != null) hash ^= RoundStart.GetHashCode();
      if (userOp_ != null) hash ^= UserOp.GetHashCode();
      if (ElapsedTime != 0) hash ^= ElapsedTime.GetHashCode();
      if (RoundID != 0) hash ^= RoundID.GetHashCode();
      if (ballShootState_ != null) hash ^= BallShootState.GetHashCode();
      if (Roomid != 0) hash ^= Roomid.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Returns a JSON rendering from JsonFormatter.ToDiagnosticString, intended for logs and
    /// debugging output rather than as a data format to exchange.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Emits fields in ascending field-number order. Each field is written as a one-byte tag,
    /// computed as field number &lt;&lt; 3 | wire type, followed by its value. Fields at their
    /// default are skipped entirely. The bytes written here must add up to exactly what
    /// CalculateSize returns, so a field added in one of the two methods must be added in the other
    /// as well.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      // Enum fields go out as varints of their underlying int; tag 8 is field 1 with wire type 0.
      if (Mode != 0) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Mode);
      }
      if (Hit != false) {
        output.WriteRawTag(16);
        output.WriteBool(Hit);
      }
      if (adjCamera_ != null) {
        // Tag 26 = 3 << 3 | 2, the length-delimited type. WriteMessage writes the sub-message's
        // size as a varint and then its body.
        output.WriteRawTag(26);
        output.WriteMessage(AdjCamera);
      }
      if (adjBall_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(AdjBall);
      }
      if (adjTarget_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(AdjTarget);
      }
      if (adjStrength_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(AdjStrength);
      }
      if (adjHit_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(AdjHit);
      }
      if (adjPutt_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(AdjPutt);
      }
      if (ballTrace_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(BallTrace);
      }
      if (roundStart_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(RoundStart);
      }
      if (userOp_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(UserOp);
      }
      if (ElapsedTime != 0) {
        // Tag 96 = 12 << 3 | 0. The remaining int32 fields, 13 and 15, follow the same scheme with
        // tags 104 and 120.
        output.WriteRawTag(96);
        output.WriteInt32(ElapsedTime);
      }
      if (RoundID != 0) {
        output.WriteRawTag(104);
        output.WriteInt32(RoundID);
      }
      if (ballShootState_ != null) {
        output.WriteRawTag(114);
        output.WriteMessage(BallShootState);
      }
      if (Roomid != 0) {
        output.WriteRawTag(120);
        output.WriteInt32(Roomid);
      }
    }

    /// <summary>
    /// Mirrors WriteTo branch by branch. Each present field adds 1 for its tag, because every field
    /// number here is at most 15 and such tags fit in one varint byte; it then adds its encoded
    /// value. Worked example: Mode AdjBall (1), Hit true and RoundID 300 give (1 + 1) + (1 + 1) +
    /// (1 + 2) = 7, because 300 is at least 128 and needs two varint bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (Mode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Mode);
      }
      if (Hit != false) {
        // A bool is encoded as a single varint byte, 0 or 1, so its value size is the constant 1.
        size += 1 + 1;
      }
      if (adjCamera_ != null) {
        // ComputeMessageSize counts the sub-message's own CalculateSize plus the varint length
        // prefix. For example, an AdjustBall holding only BallId 1 has a 2-byte body, takes 3
        // bytes with its prefix, and takes 4 with this field's tag.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdjCamera);
      }
      if (adjBall_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdjBall);
      }
      if (adjTarget_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdjTarget);
      }
      if (adjStrength_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdjStrength);
      }
      if (adjHit_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdjHit);
      }
      if (adjPutt_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdjPutt);
      }
      if (ballTrace_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BallTrace);
      }
      if (roundStart_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RoundStart);
      }
      if (userOp_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserOp);
      }
      if (ElapsedTime != 0) {
        // ComputeInt32Size returns 10 for any negative value, matching the sign-extended varint
        // that WriteInt32 produces.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ElapsedTime);
      }
      if (RoundID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RoundID);
      }
      if (ballShootState_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BallShootState);
      }
      if (Roomid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Roomid);
      }
      return size;
    }

    /// <summary>
    /// Overlays other onto this instance using merge semantics. A scalar or enum is copied only
    /// when it is non-default in other, so a merge can set a value but never clear one. For
    /// example, merging an other with Hit false and RoundID 7 into a message with Hit true and
    /// RoundID 3 leaves Hit true and sets RoundID to 7. Sub-messages that other holds are merged
    /// field by field, not swapped in by reference.
    /// </summary>
    public void MergeFrom(HitActionMsg other) {
      // A null source is a no-op, so this can be called with an optional message without a guard.
      if (other == null) {
        return;
      }
      // Because a zero Mode is skipped, merging cannot switch a message back to AdjCamera. Assign
      // Mode directly to do that.
      if (other.Mode != 0) {
        Mode = other.Mode;
      }
      if (other.Hit != false) {
        Hit = other.Hit;
      }
      if (other.adjCamera_ != null) {
        // Creates an empty target before the nested merge. The new instance belongs to this
        // message and is not other's reference, so the two messages do not end up sharing a
        // sub-message after the merge.
        if (adjCamera_ == null) {
          adjCamera_ = new global::Msg.HitActionMsg.Types.AdjustCamera();
        }
        // Delegates to the sub-message's MergeFrom, which applies the same non-default-only rule
        // one level down.
        AdjCamera.MergeFrom(other.AdjCamera);
      }
      if (other.adjBall_ != null) {
        if (adjBall_ == null) {
          adjBall_ = new global::Msg.HitActionMsg.Types.AdjustBall();
        }
        AdjBall.MergeFrom(other.AdjBall);
      }
      if (other.adjTarget_ != null) {
        if (adjTarget_ == null) {
          adjTarget_ = new global::Msg.HitActionMsg.Types.AdjustTarget();
        }
        AdjTarget.MergeFrom(other.AdjTarget);
      }
      if (other.adjStrength_ != null) {
        if (adjStrength_ == null) {
          adjStrength_ = new global::Msg.HitActionMsg.Types.AdjustStrength();
        }
        AdjStrength.MergeFrom(other.AdjStrength);
      }
      if (other.adjHit_ != null) {
        if (adjHit_ == null) {
          adjHit_ = new global::Msg.HitActionMsg.Types.AdjustHit();
        }
        AdjHit.MergeFrom(other.AdjHit);
      }
      if (other.adjPutt_ != null) {
        if (adjPutt_ == null) {
          adjPutt_ = new global::Msg.HitActionMsg.Types.AdjustPutt();
        }
        AdjPutt.MergeFrom(other.AdjPutt);
      }
      if (other.ballTrace_ != null) {
        if (ballTrace_ == null) {
          ballTrace_ = new global::Msg.HitActionMsg.Types.BallTrace();
        }
        BallTrace.MergeFrom(other.BallTrace);
      }
      if (other.roundStart_ != null) {
        if (roundStart_ == null) {
          roundStart_ = new global::Msg.HitActionMsg.Types.RoundStart();
        }
        RoundStart.MergeFrom(other.RoundStart);
      }
      if (other.userOp_ != null) {
        if (userOp_ == null) {
          userOp_ = new global::Msg.HitActionMsg.Types.UserOperation();
        }
        UserOp.MergeFrom(other.UserOp);
      }
      if (other.ElapsedTime != 0) {
        ElapsedTime = other.ElapsedTime;
      }
      if (other.RoundID != 0) {
        RoundID = other.RoundID;
      }
      if (other.ballShootState_ != null) {
        if (ballShootState_ == null) {
          ballShootState_ = new global::Msg.HitActionMsg.Types.BallShootState();
        }
        BallShootState.MergeFrom(other.BallShootState);
      }
      if (other.Roomid != 0) {
        Roomid = other.Roomid;
      }
    }

    /// <summary>
    /// Reads tag and value pairs until ReadTag returns 0. That happens at the end of the input, or
    /// at the end of the enclosing length-delimited block when this message is itself a
    /// sub-message. If a field appears twice, the last scalar value wins. Calling this on a message
    /// that already holds data merges into that data rather than replacing it.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The switch matches whole tags, not field numbers. A known field number that arrives with
      // an unexpected wire type therefore gives a different tag and falls to default.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Tags not matched below are skipped with SkipLastField and discarded. They are not
          // stored, so they will not reappear if this message is written out again.
          default:
            input.SkipLastField();
            break;
          case 8: {
            // Writes mode_ directly. ReadEnum returns the raw int, so a number with no matching
            // Mode member is kept as that number and is not rejected.
            mode_ = (global::Msg.HitActionMsg.Types.Mode) input.ReadEnum();
            break;
          }
          case 16: {
            Hit = input.ReadBool();
            break;
          }
          case 26: {
            // Allocates only when the field is absent. A second occurrence of field 3 in the same
            // input therefore merges into the instance from the first occurrence instead of
            // discarding it. The other sub-message cases below follow the same rule.
            if (adjCamera_ == null) {
              adjCamera_ = new global::Msg.HitActionMsg.Types.AdjustCamera();
            }
            input.ReadMessage(adjCamera_);
            break;
          }
          case 34: {
            if (adjBall_ == null) {
              adjBall_ = new global::Msg.HitActionMsg.Types.AdjustBall();
            }
            input.ReadMessage(adjBall_);
            break;
          }
          case 42: {
            if (adjTarget_ == null) {
              adjTarget_ = new global::Msg.HitActionMsg.Types.AdjustTarget();
            }
            input.ReadMessage(adjTarget_);
            break;
          }
          case 50: {
            if (adjStrength_ == null) {
              adjStrength_ = new global::Msg.HitActionMsg.Types.AdjustStrength();
            }
            input.ReadMessage(adjStrength_);
            break;
          }
          case 58: {
            if (adjHit_ == null) {
              adjHit_ = new global::Msg.HitActionMsg.Types.AdjustHit();
            }
            input.ReadMessage(adjHit_);
            break;
          }
          case 66: {
            if (adjPutt_ == null) {
              adjPutt_ = new global::Msg.HitActionMsg.Types.AdjustPutt();
            }
            input.ReadMessage(adjPutt_);
            break;
          }
          case 74: {
            if (ballTrace_ == null) {
              ballTrace_ = new global::Msg.HitActionMsg.Types.BallTrace();
            }
            input.ReadMessage(ballTrace_);
            break;
          }
          case 82: {
            if (roundStart_ == null) {
              roundStart_ = new global::Msg.HitActionMsg.Types.RoundStart();
            }
            input.ReadMessage(roundStart_);
            break;
          }
          case 90: {
            if (userOp_ == null) {
              userOp_ = new global::Msg.HitActionMsg.Types.UserOperation();
            }
            input.ReadMessage(userOp_);
            break;
          }
          case 96: {
            ElapsedTime = input.ReadInt32();
            break;
          }
          case 104: {
            RoundID = input.ReadInt32();
            break;
          }
          case 114: {
            if (ballShootState_ == null) {
              ballShootState_ = new global::Msg.HitActionMsg.Types.BallShootState();
            }
            input.ReadMessage(ballShootState_);
            break;
          }
          case 120: {
            Roomid = input.ReadInt32();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>
    /// Groups the enums and nested message classes. The attribute makes debuggers treat this code
    /// as non-user code and step over it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// Wire values 0 to 9. OriginalName keeps the schema spelling for JSON and reflection. Zero,
      /// AdjCamera, is the value a missing mode field decodes to.
      /// </summary>
      public enum Mode {
        [pbr::OriginalName("ADJ_CAMERA")] AdjCamera = 0,
        [pbr::OriginalName("ADJ_BALL")] AdjBall = 1,
        [pbr::OriginalName("ADJ_TARGET")] AdjTarget = 2,
        [pbr::OriginalName("ADJ_STRENGTH")] AdjStrength = 3,
        [pbr::OriginalName("ADJ_HIT")] AdjHit = 4,
        [pbr::OriginalName("ADJ_PUTT")] AdjPutt = 5,
        [pbr::OriginalName("BALL_TRACE")] BallTrace = 6,
        [pbr::OriginalName("ROUND_START")] RoundStart = 7,
        [pbr::OriginalName("USER_OP")] UserOp = 8,
        [pbr::OriginalName("BALL_SHOOT_STATE")] BallShootState = 9,
      }

      /// <summary>
      /// Holds two optional Point sub-messages, fields 1 and 2, both length-delimited, with tags 10
      /// = 1 &lt;&lt; 3 | 2 and 18 = 2 &lt;&lt; 3 | 2. This class only stores, copies, compares and
      /// serializes them. The Points' own behavior comes through their Clone, Equals, GetHashCode
      /// and MergeFrom.
      /// </summary>
      public sealed class AdjustCamera : pb::IMessage<AdjustCamera> {
        private static readonly pb::MessageParser<AdjustCamera> _parser = new pb::MessageParser<AdjustCamera>(() => new AdjustCamera());
        public AdjustCamera() {
        }

        /// <summary>
        /// Each Point that is present is replaced by its Clone's result, and a null Point stays
        /// null, in the same way as the outer copy constructor.
        /// </summary>
        public AdjustCamera(AdjustCamera other) : this() {
          Point = other.point_ != null ? other.Point.Clone() : null;
          Angle = other.angle_ != null ? other.Angle.Clone() : null;
        }

        public static pb::MessageParser<AdjustCamera> Parser { get { return _parser; } }

        /// <summary>
        /// Entry 0 of HitActionMsg's nested types, matching the first nested class in this file.
        /// </summary>
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[0]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public AdjustCamera Clone() {
          return new AdjustCamera(this);
        }

        public const int PointFieldNumber = 1;
        private global::Msg.Point point_;
        public global::Msg.Point Point {
          get { return point_; }
          set {
            point_ = value;
          }
        }

        public const int AngleFieldNumber = 2;
        private global::Msg.Point angle_;
        public global::Msg.Point Angle {
          get { return angle_; }
          set {
            angle_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as AdjustCamera);
        }

        /// <summary>
        /// Point and Angle are compared through object.Equals, so a missing Point equals only
        /// another missing Point.
        /// </summary>
        public bool Equals(AdjustCamera other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(Point, other.Point)) return false;
          if (!object.Equals(Angle, other.Angle)) return false;
          return true;
        }

        /// <summary>
        /// Only present Points contribute, so an AdjustCamera with both Points null hashes to 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (point_ != null) hash ^= Point.GetHashCode();
          if (angle_ != null) hash ^= Angle.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Point is written before Angle, in field order. Each is written only when it is non-null,
        /// even if the Point itself is empty.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (point_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Point);
          }
          if (angle_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(Angle);
          }
        }

        /// <summary>
        /// Each present Point adds 1 tag byte plus its length-prefixed size from
        /// ComputeMessageSize.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (point_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Point);
          }
          if (angle_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Angle);
          }
          return size;
        }

        /// <summary>
        /// A Point from other is merged into a Point that this message owns, created fresh when it
        /// is missing. Afterwards this.Point and other.Point are different objects, even if this
        /// message started out empty.
        /// </summary>
        public void MergeFrom(AdjustCamera other) {
          if (other == null) {
            return;
          }
          if (other.point_ != null) {
            if (point_ == null) {
              point_ = new global::Msg.Point();
            }
            Point.MergeFrom(other.Point);
          }
          if (other.angle_ != null) {
            if (angle_ == null) {
              angle_ = new global::Msg.Point();
            }
            Angle.MergeFrom(other.Angle);
          }
        }

        /// <summary>
        /// Tags 10 and 18 fill Point and Angle. Repeated occurrences merge into the same Point
        /// instance, and any other tag is skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                if (point_ == null) {
                  point_ = new global::Msg.Point();
                }
                input.ReadMessage(point_);
                break;
              }
              case 18: {
                if (angle_ == null) {
                  angle_ = new global::Msg.Point();
                }
                input.ReadMessage(angle_);
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Holds an int BallId and two float spins. The floats use wire type 5, a fixed 32-bit value,
      /// so their tags are 21 = 2 &lt;&lt; 3 | 5 and 29 = 3 &lt;&lt; 3 | 5, while BallId uses the
      /// varint tag 8.
      /// </summary>
      public sealed class AdjustBall : pb::IMessage<AdjustBall> {
        private static readonly pb::MessageParser<AdjustBall> _parser = new pb::MessageParser<AdjustBall>(() => new AdjustBall());
        public AdjustBall() {
        }

        /// <summary>
        /// All three fields are value types, so a plain field copy already gives an independent
        /// AdjustBall.
        /// </summary>
        public AdjustBall(AdjustBall other) : this() {
          ballId_ = other.ballId_;
          spinH_ = other.spinH_;
          spinV_ = other.spinV_;
        }

        public static pb::MessageParser<AdjustBall> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[1]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public AdjustBall Clone() {
          return new AdjustBall(this);
        }

        public const int BallIdFieldNumber = 1;
        private int ballId_;
        public int BallId {
          get { return ballId_; }
          set {
            ballId_ = value;
          }
        }

        public const int SpinHFieldNumber = 2;
        /// <summary>
        /// A spin of -0 compares equal to 0F. The WriteTo test therefore omits it, and it decodes
        /// as +0.
        /// </summary>
        private float spinH_;
        public float SpinH {
          get { return spinH_; }
          set {
            spinH_ = value;
          }
        }

        public const int SpinVFieldNumber = 3;
        private float spinV_;
        public float SpinV {
          get { return spinV_; }
          set {
            spinV_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as AdjustBall);
        }

        /// <summary>
        /// Spins are compared with exact float equality. Values that differ in their last bit
        /// compare unequal, even when they print the same.
        /// </summary>
        public bool Equals(AdjustBall other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (BallId != other.BallId) return false;
          if (SpinH != other.SpinH) return false;
          if (SpinV != other.SpinV) return false;
          return true;
        }

        /// <summary>
        /// Each float contributes its own GetHashCode only when it is non-zero, following the
        /// WriteTo test.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (BallId != 0) hash ^= BallId.GetHashCode();
          if (SpinH != 0F) hash ^= SpinH.GetHashCode();
          if (SpinV != 0F) hash ^= SpinV.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes BallId as a varint and each non-zero spin as four little-endian bytes after its
        /// one-byte tag.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (BallId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(BallId);
          }
          if (SpinH != 0F) {
            output.WriteRawTag(21);
            output.WriteFloat(SpinH);
          }
          if (SpinV != 0F) {
            output.WriteRawTag(29);
            output.WriteFloat(SpinV);
          }
        }

        /// <summary>
        /// Fixed32 floats always cost 4 bytes. Worked example: BallId 2 and SpinH 0.5 give (1 + 1)
        /// + (1 + 4) = 7.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (BallId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(BallId);
          }
          if (SpinH != 0F) {
            // The float's value never changes its encoded length, so a constant is used here
            // instead of a Compute call.
            size += 1 + 4;
          }
          if (SpinV != 0F) {
            size += 1 + 4;
          }
          return size;
        }

        /// <summary>
        /// Only non-zero values are copied, so a merge cannot reset a spin to 0.
        /// </summary>
        public void MergeFrom(AdjustBall other) {
          if (other == null) {
            return;
          }
          if (other.BallId != 0) {
            BallId = other.BallId;
          }
          if (other.SpinH != 0F) {
            SpinH = other.SpinH;
          }
          if (other.SpinV != 0F) {
            SpinV = other.SpinV;
          }
        }

        /// <summary>
        /// A spin sent with a varint wire type would arrive with tag 16 or 24 instead of 21 or 29.
        /// It would then fall to default and be skipped, leaving the spin at its current value.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                BallId = input.ReadInt32();
                break;
              }
              // ReadFloat consumes exactly four bytes, matching WriteFloat.
              case 21: {
                SpinH = input.ReadFloat();
                break;
              }
              case 29: {
                SpinV = input.ReadFloat();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Holds two varint ints, ClubId (tag 8) and ClubLevel (tag 16), and an optional Point at
      /// field 3 (tag 26 = 3 &lt;&lt; 3 | 2).
      /// </summary>
      public sealed class AdjustTarget : pb::IMessage<AdjustTarget> {
        private static readonly pb::MessageParser<AdjustTarget> _parser = new pb::MessageParser<AdjustTarget>(() => new AdjustTarget());
        public AdjustTarget() {
        }

        /// <summary>
        /// The ints are copied directly; the Point is taken from its Clone when present.
        /// </summary>
        public AdjustTarget(AdjustTarget other) : this() {
          clubId_ = other.clubId_;
          clubLevel_ = other.clubLevel_;
          Point = other.point_ != null ? other.Point.Clone() : null;
        }

        public static pb::MessageParser<AdjustTarget> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[2]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public AdjustTarget Clone() {
          return new AdjustTarget(this);
        }

        /// <summary>
        /// Zero is omitted on the wire, so a ClubId of 0 is indistinguishable from one that was
        /// never set.
        /// </summary>
        public const int ClubIdFieldNumber = 1;
        private int clubId_;
        public int ClubId {
          get { return clubId_; }
          set {
            clubId_ = value;
          }
        }

        public const int ClubLevelFieldNumber = 2;
        private int clubLevel_;
        public int ClubLevel {
          get { return clubLevel_; }
          set {
            clubLevel_ = value;
          }
        }

        /// <summary>
        /// Null means absent. The setter stores the caller's reference without copying it.
        /// </summary>
        public const int PointFieldNumber = 3;
        private global::Msg.Point point_;
        public global::Msg.Point Point {
          get { return point_; }
          set {
            point_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as AdjustTarget);
        }

        public bool Equals(AdjustTarget other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (ClubId != other.ClubId) return false;
          if (ClubLevel != other.ClubLevel) return false;
          if (!object.Equals(Point, other.Point)) return false;
          return true;
        }

        public override int GetHashCode() {
          int hash = 1;
          if (ClubId != 0) hash ^= ClubId.GetHashCode();
          if (ClubLevel != 0) hash ^= ClubLevel.GetHashCode();
          if (point_ != null) hash ^= Point.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes ClubId, then ClubLevel, then Point, in field order, skipping each one that is at
        /// its default.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (ClubId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(ClubId);
          }
          if (ClubLevel != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(ClubLevel);
          }
          if (point_ != null) {
            output.WriteRawTag(26);
            output.WriteMessage(Point);
          }
        }

        /// <summary>
        /// Worked example: ClubId 12, ClubLevel 3 and no Point give (1 + 1) + (1 + 1) = 4.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (ClubId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ClubId);
          }
          if (ClubLevel != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ClubLevel);
          }
          if (point_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Point);
          }
          return size;
        }

        /// <summary>
        /// The ints are overwritten only by non-zero values. The Point merges into an instance this
        /// message owns.
        /// </summary>
        public void MergeFrom(AdjustTarget other) {
          if (other == null) {
            return;
          }
          if (other.ClubId != 0) {
            ClubId = other.ClubId;
          }
          if (other.ClubLevel != 0) {
            ClubLevel = other.ClubLevel;
          }
          if (other.point_ != null) {
            if (point_ == null) {
              point_ = new global::Msg.Point();
            }
            Point.MergeFrom(other.Point);
          }
        }

        /// <summary>
        /// Tag 26 merges into an existing Point, or creates one, and unknown tags are skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                ClubId = input.ReadInt32();
                break;
              }
              case 16: {
                ClubLevel = input.ReadInt32();
                break;
              }
              case 26: {
                if (point_ == null) {
                  point_ = new global::Msg.Point();
                }
                input.ReadMessage(point_);
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Holds eight fields, all varint-encoded: a Mode of type AdjustStrengthMode, four ints and
      /// three bools, with tags 8 through 64 (field n &lt;&lt; 3). A Strength of 0 is omitted from
      /// the wire, so zero and unset look the same after parsing. HasStrength is a separate bool
      /// field, and nothing in this class keeps the two consistent with each other.
      /// </summary>
      public sealed class AdjustStrength : pb::IMessage<AdjustStrength> {
        private static readonly pb::MessageParser<AdjustStrength> _parser = new pb::MessageParser<AdjustStrength>(() => new AdjustStrength());
        public AdjustStrength() {
        }

        /// <summary>
        /// All fields are value types or enums, so the plain field copy gives a fully independent
        /// instance.
        /// </summary>
        public AdjustStrength(AdjustStrength other) : this() {
          mode_ = other.mode_;
          stickHeight_ = other.stickHeight_;
          stickZAngle_ = other.stickZAngle_;
          strength_ = other.strength_;
          angleCos_ = other.angleCos_;
          hasStrength_ = other.hasStrength_;
          isPush_ = other.isPush_;
          isDragging_ = other.isDragging_;
        }

        public static pb::MessageParser<AdjustStrength> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[3]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public AdjustStrength Clone() {
          return new AdjustStrength(this);
        }

        public const int ModeFieldNumber = 1;
        /// <summary>
        /// Defaults to 0, AdjStrengthParam, which is also the value an absent mode field decodes
        /// to.
        /// </summary>
        private global::Msg.HitActionMsg.Types.AdjustStrengthMode mode_ = 0;
        public global::Msg.HitActionMsg.Types.AdjustStrengthMode Mode {
          get { return mode_; }
          set {
            mode_ = value;
          }
        }

        public const int StickHeightFieldNumber = 2;
        private int stickHeight_;
        public int StickHeight {
          get { return stickHeight_; }
          set {
            stickHeight_ = value;
          }
        }

        public const int StickZAngleFieldNumber = 3;
        private int stickZAngle_;
        public int StickZAngle {
          get { return stickZAngle_; }
          set {
            stickZAngle_ = value;
          }
        }

        public const int StrengthFieldNumber = 4;
        private int strength_;
        public int Strength {
          get { return strength_; }
          set {
            strength_ = value;
          }
        }

        public const int AngleCosFieldNumber = 5;
        private int angleCos_;
        public int AngleCos {
          get { return angleCos_; }
          set {
            angleCos_ = value;
          }
        }

        /// <summary>
        /// Stored and serialized independently of Strength. Setting one does not change the other.
        /// </summary>
        public const int HasStrengthFieldNumber = 6;
        private bool hasStrength_;
        public bool HasStrength {
          get { return hasStrength_; }
          set {
            hasStrength_ = value;
          }
        }

        public const int IsPushFieldNumber = 7;
        private bool isPush_;
        public bool IsPush {
          get { return isPush_; }
          set {
            isPush_ = value;
          }
        }

        public const int IsDraggingFieldNumber = 8;
        private bool isDragging_;
        public bool IsDragging {
          get { return isDragging_; }
          set {
            isDragging_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as AdjustStrength);
        }

        /// <summary>
        /// Compares all eight fields in field order, Mode first, and returns false at the first
        /// mismatch.
        /// </summary>
        public bool Equals(AdjustStrength other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Mode != other.Mode) return false;
          if (StickHeight != other.StickHeight) return false;
          if (StickZAngle != other.StickZAngle) return false;
          if (Strength != other.Strength) return false;
          if (AngleCos != other.AngleCos) return false;
          if (HasStrength != other.HasStrength) return false;
          if (IsPush != other.IsPush) return false;
          if (IsDragging != other.IsDragging) return false;
          return true;
        }

        /// <summary>
        /// Same scheme as the other classes: start at 1 and XOR in only the non-default fields.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (Mode != 0) hash ^= Mode.GetHashCode();
          if (StickHeight != 0) hash ^= StickHeight.GetHashCode();
          if (StickZAngle != 0) hash ^= StickZAngle.GetHashCode();
          if (Strength != 0) hash ^= Strength.GetHashCode();
          if (AngleCos != 0) hash ^= AngleCos.GetHashCode();
          if (HasStrength != false) hash ^= HasStrength.GetHashCode();
          if (IsPush != false) hash ^= IsPush.GetHashCode();
          if (IsDragging != false) hash ^= IsDragging.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Bool tags are 48, 56 and 64, that is fields 6, 7 and 8 shifted left by 3 with wire type
        /// 0. Each bool is written only when it is true.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (Mode != 0) {
            output.WriteRawTag(8);
            output.WriteEnum((int) Mode);
          }
          if (StickHeight != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(StickHeight);
          }
          if (StickZAngle != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(StickZAngle);
          }
          if (Strength != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(Strength);
          }
          if (AngleCos != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(AngleCos);
          }
          if (HasStrength != false) {
            output.WriteRawTag(48);
            output.WriteBool(HasStrength);
          }
          if (IsPush != false) {
            output.WriteRawTag(56);
            output.WriteBool(IsPush);
          }
          if (IsDragging != false) {
            output.WriteRawTag(64);
            output.WriteBool(IsDragging);
          }
        }

        /// <summary>
        /// Worked example: Mode AdjStrengthDragging (1), Strength 150 and IsDragging true give (1 +
        /// 1) + (1 + 2) + (1 + 1) = 7. The value 150 needs two varint bytes because it is at least
        /// 128.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Mode != 0) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Mode);
          }
          if (StickHeight != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(StickHeight);
          }
          if (StickZAngle != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(StickZAngle);
          }
          if (Strength != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Strength);
          }
          if (AngleCos != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(AngleCos);
          }
          if (HasStrength != false) {
            size += 1 + 1;
          }
          if (IsPush != false) {
            size += 1 + 1;
          }
          if (IsDragging != false) {
            size += 1 + 1;
          }
          return size;
        }

        /// <summary>
        /// Follows the non-default-only rule, so for instance IsPush true in this instance stays
        /// true after merging an other whose IsPush is false.
        /// </summary>
        public void MergeFrom(AdjustStrength other) {
          if (other == null) {
            return;
          }
          if (other.Mode != 0) {
            Mode = other.Mode;
          }
          if (other.StickHeight != 0) {
            StickHeight = other.StickHeight;
          }
          if (other.StickZAngle != 0) {
            StickZAngle = other.StickZAngle;
          }
          if (other.Strength != 0) {
            Strength = other.Strength;
          }
          if (other.AngleCos != 0) {
            AngleCos = other.AngleCos;
          }
          if (other.HasStrength != false) {
            HasStrength = other.HasStrength;
          }
          if (other.IsPush != false) {
            IsPush = other.IsPush;
          }
          if (other.IsDragging != false) {
            IsDragging = other.IsDragging;
          }
        }

        /// <summary>
        /// Reads fields 1 to 8 by their varint tags. A tag outside that set is skipped, and the
        /// field it names keeps its current value.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                // Casts the raw int to AdjustStrengthMode without checking it, so undefined
                // numbers survive a round trip.
                mode_ = (global::Msg.HitActionMsg.Types.AdjustStrengthMode) input.ReadEnum();
                break;
              }
              case 16: {
                StickHeight = input.ReadInt32();
                break;
              }
              case 24: {
                StickZAngle = input.ReadInt32();
                break;
              }
              case 32: {
                Strength = input.ReadInt32();
                break;
              }
              case 40: {
                AngleCos = input.ReadInt32();
                break;
              }
              case 48: {
                HasStrength = input.ReadBool();
                break;
              }
              case 56: {
                IsPush = input.ReadBool();
                break;
              }
              case 64: {
                IsDragging = input.ReadBool();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Zero is AdjStrengthParam, so it is what AdjustStrength.Mode reads as when the field is
      /// absent.
      /// </summary>
      public enum AdjustStrengthMode {
        [pbr::OriginalName("ADJ_STRENGTH_PARAM")] AdjStrengthParam = 0,
        [pbr::OriginalName("ADJ_STRENGTH_DRAGGING")] AdjStrengthDragging = 1,
      }

      /// <summary>
      /// Holds an AdjustHitMode, an IsSwing bool and two ints, SwingFactor and SwingDuration, at
      /// fields 1 to 4, with tags 8, 16, 24 and 32, all varint.
      /// </summary>
      public sealed class AdjustHit : pb::IMessage<AdjustHit> {
        private static readonly pb::MessageParser<AdjustHit> _parser = new pb::MessageParser<AdjustHit>(() => new AdjustHit());
        public AdjustHit() {
        }

        /// <summary>
        /// A plain copy of four value fields; nothing here is shared by reference.
        /// </summary>
        public AdjustHit(AdjustHit other) : this() {
          mode_ = other.mode_;
          isSwing_ = other.isSwing_;
          swingFactor_ = other.swingFactor_;
          swingDuration_ = other.swingDuration_;
        }

        public static pb::MessageParser<AdjustHit> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[4]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public AdjustHit Clone() {
          return new AdjustHit(this);
        }

        public const int ModeFieldNumber = 1;
        private global::Msg.HitActionMsg.Types.AdjustHitMode mode_ = 0;
        public global::Msg.HitActionMsg.Types.AdjustHitMode Mode {
          get { return mode_; }
          set {
            mode_ = value;
          }
        }

        public const int IsSwingFieldNumber = 2;
        private bool isSwing_;
        public bool IsSwing {
          get { return isSwing_; }
          set {
            isSwing_ = value;
          }
        }

        public const int SwingFactorFieldNumber = 3;
        private int swingFactor_;
        public int SwingFactor {
          get { return swingFactor_; }
          set {
            swingFactor_ = value;
          }
        }

        public const int SwingDurationFieldNumber = 4;
        private int swingDuration_;
        public int SwingDuration {
          get { return swingDuration_; }
          set {
            swingDuration_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as AdjustHit);
        }

        /// <summary>
        /// Compares all four fields by value, Mode first.
        /// </summary>
        public bool Equals(AdjustHit other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Mode != other.Mode) return false;
          if (IsSwing != other.IsSwing) return false;
          if (SwingFactor != other.SwingFactor) return false;
          if (SwingDuration != other.SwingDuration) return false;
          return true;
        }

        public override int GetHashCode() {
          int hash = 1;
          if (Mode != 0) hash ^= Mode.GetHashCode();
          if (IsSwing != false) hash ^= IsSwing.GetHashCode();
          if (SwingFactor != 0) hash ^= SwingFactor.GetHashCode();
          if (SwingDuration != 0) hash ^= SwingDuration.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Fields are written in order 1 to 4, each one skipped when it is at its default.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (Mode != 0) {
            output.WriteRawTag(8);
            output.WriteEnum((int) Mode);
          }
          if (IsSwing != false) {
            output.WriteRawTag(16);
            output.WriteBool(IsSwing);
          }
          if (SwingFactor != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(SwingFactor);
          }
          if (SwingDuration != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(SwingDuration);
          }
        }

        /// <summary>
        /// Worked example: IsSwing true, SwingFactor 5 and SwingDuration 200 give (1 + 1) + (1 + 1)
        /// + (1 + 2) = 7.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Mode != 0) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Mode);
          }
          if (IsSwing != false) {
            size += 1 + 1;
          }
          if (SwingFactor != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(SwingFactor);
          }
          if (SwingDuration != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(SwingDuration);
          }
          return size;
        }

        /// <summary>
        /// Merges only non-default values, so a merge cannot turn IsSwing from true back to false.
        /// </summary>
        public void MergeFrom(AdjustHit other) {
          if (other == null) {
            return;
          }
          if (other.Mode != 0) {
            Mode = other.Mode;
          }
          if (other.IsSwing != false) {
            IsSwing = other.IsSwing;
          }
          if (other.SwingFactor != 0) {
            SwingFactor = other.SwingFactor;
          }
          if (other.SwingDuration != 0) {
            SwingDuration = other.SwingDuration;
          }
        }

        /// <summary>
        /// Each recognized tag overwrites its field, and the last occurrence in the input wins.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                mode_ = (global::Msg.HitActionMsg.Types.AdjustHitMode) input.ReadEnum();
                break;
              }
              case 16: {
                IsSwing = input.ReadBool();
                break;
              }
              case 24: {
                SwingFactor = input.ReadInt32();
                break;
              }
              case 32: {
                SwingDuration = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Zero, AdjHitParam, is the default and the value an absent AdjustHit.Mode decodes to.
      /// </summary>
      public enum AdjustHitMode {
        [pbr::OriginalName("ADJ_HIT_PARAM")] AdjHitParam = 0,
        [pbr::OriginalName("ADJ_HIT_SWING")] AdjHitSwing = 1,
        [pbr::OriginalName("ADJ_HIT_FACTOR")] AdjHitFactor = 2,
        [pbr::OriginalName("ADJ_HIT_DURATION")] AdjHitDuration = 3,
      }

      /// <summary>
      /// Has the same swing fields as AdjustHit, plus two optional Points at fields 2 and 3. That
      /// pushes IsSwing, SwingFactor and SwingDuration to fields 4 to 6 with tags 32, 40 and 48, so
      /// the two classes' bytes are not interchangeable. An AdjustHit's IsSwing (tag 16) read here
      /// would be skipped as unknown.
      /// </summary>
      public sealed class AdjustPutt : pb::IMessage<AdjustPutt> {
        private static readonly pb::MessageParser<AdjustPutt> _parser = new pb::MessageParser<AdjustPutt>(() => new AdjustPutt());
        public AdjustPutt() {
        }

        /// <summary>
        /// The scalars are copied directly; ArrowPos and ArrowRot are taken from their Clone when
        /// present.
        /// </summary>
        public AdjustPutt(AdjustPutt other) : this() {
          mode_ = other.mode_;
          ArrowPos = other.arrowPos_ != null ? other.ArrowPos.Clone() : null;
          ArrowRot = other.arrowRot_ != null ? other.ArrowRot.Clone() : null;
          isSwing_ = other.isSwing_;
          swingFactor_ = other.swingFactor_;
          swingDuration_ = other.swingDuration_;
        }

        public static pb::MessageParser<AdjustPutt> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[5]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public AdjustPutt Clone() {
          return new AdjustPutt(this);
        }

        public const int ModeFieldNumber = 1;
        private global::Msg.HitActionMsg.Types.AdjustPuttMode mode_ = 0;
        public global::Msg.HitActionMsg.Types.AdjustPuttMode Mode {
          get { return mode_; }
          set {
            mode_ = value;
          }
        }

        /// <summary>
        /// Null means absent. The setter keeps the caller's Point reference, and ArrowRot below
        /// behaves the same way.
        /// </summary>
        public const int ArrowPosFieldNumber = 2;
        private global::Msg.Point arrowPos_;
        public global::Msg.Point ArrowPos {
          get { return arrowPos_; }
          set {
            arrowPos_ = value;
          }
        }

        public const int ArrowRotFieldNumber = 3;
        private global::Msg.Point arrowRot_;
        public global::Msg.Point ArrowRot {
          get { return arrowRot_; }
          set {
            arrowRot_ = value;
          }
        }

        public const int IsSwingFieldNumber = 4;
        private bool isSwing_;
        public bool IsSwing {
          get { return isSwing_; }
          set {
            isSwing_ = value;
          }
        }

        public const int SwingFactorFieldNumber = 5;
        private int swingFactor_;
        public int SwingFactor {
          get { return swingFactor_; }
          set {
            swingFactor_ = value;
          }
        }

        public const int SwingDurationFieldNumber = 6;
        private int swingDuration_;
        public int SwingDuration {
          get { return swingDuration_; }
          set {
            swingDuration_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as AdjustPutt);
        }

        /// <summary>
        /// The Points are compared with object.Equals, so null matches only null, and the scalars
        /// are compared by value.
        /// </summary>
        public bool Equals(AdjustPutt other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Mode != other.Mode) return false;
          if (!object.Equals(ArrowPos, other.ArrowPos)) return false;
          if (!object.Equals(ArrowRot, other.ArrowRot)) return false;
          if (IsSwing != other.IsSwing) return false;
          if (SwingFactor != other.SwingFactor) return false;
          if (SwingDuration != other.SwingDuration) return false;
          return true;
        }

        public override int GetHashCode() {
          int hash = 1;
          if (Mode != 0) hash ^= Mode.GetHashCode();
          if (arrowPos_ != null) hash ^= ArrowPos.GetHashCode();
          if (arrowRot_ != null) hash ^= ArrowRot.GetHashCode();
          if (IsSwing != false) hash ^= IsSwing.GetHashCode();
          if (SwingFactor != 0) hash ^= SwingFactor.GetHashCode();
          if (SwingDuration != 0) hash ^= SwingDuration.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes Mode, then ArrowPos (tag 18), ArrowRot (tag 26) and the swing fields, in field
        /// order.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (Mode != 0) {
            output.WriteRawTag(8);
            output.WriteEnum((int) Mode);
          }
          if (arrowPos_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(ArrowPos);
          }
          if (arrowRot_ != null) {
            output.WriteRawTag(26);
            output.WriteMessage(ArrowRot);
          }
          if (IsSwing != false) {
            output.WriteRawTag(32);
            output.WriteBool(IsSwing);
          }
          if (SwingFactor != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(SwingFactor);
          }
          if (SwingDuration != 0) {
            output.WriteRawTag(48);
            output.WriteInt32(SwingDuration);
          }
        }

        /// <summary>
        /// Each present Point adds its tag byte plus its length-prefixed size. The swing fields are
        /// counted as in AdjustHit.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Mode != 0) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Mode);
          }
          if (arrowPos_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(ArrowPos);
          }
          if (arrowRot_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(ArrowRot);
          }
          if (IsSwing != false) {
            size += 1 + 1;
          }
          if (SwingFactor != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(SwingFactor);
          }
          if (SwingDuration != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(SwingDuration);
          }
          return size;
        }

        /// <summary>
        /// The Points merge into instances this message owns, and the scalars are copied only when
        /// they are non-default.
        /// </summary>
        public void MergeFrom(AdjustPutt other) {
          if (other == null) {
            return;
          }
          if (other.Mode != 0) {
            Mode = other.Mode;
          }
          if (other.arrowPos_ != null) {
            if (arrowPos_ == null) {
              arrowPos_ = new global::Msg.Point();
            }
            ArrowPos.MergeFrom(other.ArrowPos);
          }
          if (other.arrowRot_ != null) {
            if (arrowRot_ == null) {
              arrowRot_ = new global::Msg.Point();
            }
            ArrowRot.MergeFrom(other.ArrowRot);
          }
          if (other.IsSwing != false) {
            IsSwing = other.IsSwing;
          }
          if (other.SwingFactor != 0) {
            SwingFactor = other.SwingFactor;
          }
          if (other.SwingDuration != 0) {
            SwingDuration = other.SwingDuration;
          }
        }

        /// <summary>
        /// Tags 18 and 26 merge into the existing Points, or create them if missing. The scalar
        /// tags overwrite their fields.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                mode_ = (global::Msg.HitActionMsg.Types.AdjustPuttMode) input.ReadEnum();
                break;
              }
              case 18: {
                if (arrowPos_ == null) {
                  arrowPos_ = new global::Msg.Point();
                }
                input.ReadMessage(arrowPos_);
                break;
              }
              case 26: {
                if (arrowRot_ == null) {
                  arrowRot_ = new global::Msg.Point();
                }
                input.ReadMessage(arrowRot_);
                break;
              }
              case 32: {
                IsSwing = input.ReadBool();
                break;
              }
              case 40: {
                SwingFactor = input.ReadInt32();
                break;
              }
              case 48: {
                SwingDuration = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Zero, AdjPuttParam, is what an absent AdjustPutt.Mode decodes to.
      /// </summary>
      public enum AdjustPuttMode {
        [pbr::OriginalName("ADJ_PUTT_PARAM")] AdjPuttParam = 0,
        [pbr::OriginalName("ADJ_PUTT_SWING")] AdjPuttSwing = 1,
        [pbr::OriginalName("ADJ_PUTT_FACTOR")] AdjPuttFactor = 2,
        [pbr::OriginalName("ADJ_PUTT_DURATION")] AdjPuttDuration = 3,
      }

      /// <summary>
      /// Holds three int32 fields, HitZDegree, PushZDegree and Strength, with varint tags 8, 16 and
      /// 24.
      /// </summary>
      public sealed class BallShootState : pb::IMessage<BallShootState> {
        private static readonly pb::MessageParser<BallShootState> _parser = new pb::MessageParser<BallShootState>(() => new BallShootState());
        public BallShootState() {
        }

        /// <summary>
        /// A plain copy of three ints.
        /// </summary>
        public BallShootState(BallShootState other) : this() {
          hitZDegree_ = other.hitZDegree_;
          pushZDegree_ = other.pushZDegree_;
          strength_ = other.strength_;
        }

        public static pb::MessageParser<BallShootState> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[6]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public BallShootState Clone() {
          return new BallShootState(this);
        }

        /// <summary>
        /// A negative value is legal and is encoded as a 10-byte varint.
        /// </summary>
        public const int HitZDegreeFieldNumber = 1;
        private int hitZDegree_;
        public int HitZDegree {
          get { return hitZDegree_; }
          set {
            hitZDegree_ = value;
          }
        }

        public const int PushZDegreeFieldNumber = 2;
        private int pushZDegree_;
        public int PushZDegree {
          get { return pushZDegree_; }
          set {
            pushZDegree_ = value;
          }
        }

        public const int StrengthFieldNumber = 3;
        private int strength_;
        public int Strength {
          get { return strength_; }
          set {
            strength_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as BallShootState);
        }

        /// <summary>
        /// Compares the three ints in field order.
        /// </summary>
        public bool Equals(BallShootState other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (HitZDegree != other.HitZDegree) return false;
          if (PushZDegree != other.PushZDegree) return false;
          if (Strength != other.Strength) return false;
          return true;
        }

        public override int GetHashCode() {
          int hash = 1;
          if (HitZDegree != 0) hash ^= HitZDegree.GetHashCode();
          if (PushZDegree != 0) hash ^= PushZDegree.GetHashCode();
          if (Strength != 0) hash ^= Strength.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes each non-zero int as a one-byte tag followed by its varint.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (HitZDegree != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(HitZDegree);
          }
          if (PushZDegree != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(PushZDegree);
          }
          if (Strength != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(Strength);
          }
        }

        /// <summary>
        /// Worked example: HitZDegree -30 and Strength 80 give (1 + 10) + (1 + 1) = 13. The
        /// negative value takes the full sign-extended varint.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (HitZDegree != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(HitZDegree);
          }
          if (PushZDegree != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(PushZDegree);
          }
          if (Strength != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Strength);
          }
          return size;
        }

        /// <summary>
        /// Copies only non-zero values, so merging cannot reset a degree to 0.
        /// </summary>
        public void MergeFrom(BallShootState other) {
          if (other == null) {
            return;
          }
          if (other.HitZDegree != 0) {
            HitZDegree = other.HitZDegree;
          }
          if (other.PushZDegree != 0) {
            PushZDegree = other.PushZDegree;
          }
          if (other.Strength != 0) {
            Strength = other.Strength;
          }
        }

        /// <summary>
        /// Recognized tags overwrite their fields, and anything else is skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                HitZDegree = input.ReadInt32();
                break;
              }
              case 16: {
                PushZDegree = input.ReadInt32();
                break;
              }
              case 24: {
                Strength = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// One sample within a BallTrace. It holds two optional Points, Pos and Vel (tags 10 and 18),
      /// an int State (tag 24), a float Time in fixed32 form (tag 37 = 4 &lt;&lt; 3 | 5) and a bool
      /// IsCollision (tag 40).
      /// </summary>
      public sealed class BallTraceFrame : pb::IMessage<BallTraceFrame> {
        private static readonly pb::MessageParser<BallTraceFrame> _parser = new pb::MessageParser<BallTraceFrame>(() => new BallTraceFrame());
        public BallTraceFrame() {
        }

        /// <summary>
        /// The Points are taken from Clone when present, and the scalar fields are copied directly.
        /// </summary>
        public BallTraceFrame(BallTraceFrame other) : this() {
          Pos = other.pos_ != null ? other.Pos.Clone() : null;
          Vel = other.vel_ != null ? other.Vel.Clone() : null;
          state_ = other.state_;
          time_ = other.time_;
          isCollision_ = other.isCollision_;
        }

        public static pb::MessageParser<BallTraceFrame> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[7]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public BallTraceFrame Clone() {
          return new BallTraceFrame(this);
        }

        public const int PosFieldNumber = 1;
        private global::Msg.Point pos_;
        public global::Msg.Point Pos {
          get { return pos_; }
          set {
            pos_ = value;
          }
        }

        public const int VelFieldNumber = 2;
        private global::Msg.Point vel_;
        public global::Msg.Point Vel {
          get { return vel_; }
          set {
            vel_ = value;
          }
        }

        public const int StateFieldNumber = 3;
        private int state_;
        public int State {
          get { return state_; }
          set {
            state_ = value;
          }
        }

        public const int TimeFieldNumber = 4;
        /// <summary>
        /// Time 0 or -0 is omitted and decodes as +0. Any other float costs a 4-byte value plus its
        /// tag.
        /// </summary>
        private float time_;
        public float Time {
          get { return time_; }
          set {
            time_ = value;
          }
        }

        public const int IsCollisionFieldNumber = 5;
        private bool isCollision_;
        public bool IsCollision {
          get { return isCollision_; }
          set {
            isCollision_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as BallTraceFrame);
        }

        /// <summary>
        /// Time is compared with exact float equality.
        /// </summary>
        public bool Equals(BallTraceFrame other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(Pos, other.Pos)) return false;
          if (!object.Equals(Vel, other.Vel)) return false;
          if (State != other.State) return false;
          if (Time != other.Time) return false;
          if (IsCollision != other.IsCollision) return false;
          return true;
        }

        public override int GetHashCode() {
          int hash = 1;
          if (pos_ != null) hash ^= Pos.GetHashCode();
          if (vel_ != null) hash ^= Vel.GetHashCode();
          if (State != 0) hash ^= State.GetHashCode();
          if (Time != 0F) hash ^= Time.GetHashCode();
          if (IsCollision != false) hash ^= IsCollision.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes Pos, Vel, State, Time and IsCollision in field order, skipping each default.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (pos_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Pos);
          }
          if (vel_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(Vel);
          }
          if (State != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(State);
          }
          if (Time != 0F) {
            output.WriteRawTag(37);
            output.WriteFloat(Time);
          }
          if (IsCollision != false) {
            output.WriteRawTag(40);
            output.WriteBool(IsCollision);
          }
        }

        /// <summary>
        /// Worked example: no Points, State 2, Time 1.5 and IsCollision true give (1 + 1) + (1 + 4)
        /// + (1 + 1) = 9.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (pos_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Pos);
          }
          if (vel_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Vel);
          }
          if (State != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(State);
          }
          if (Time != 0F) {
            size += 1 + 4;
          }
          if (IsCollision != false) {
            size += 1 + 1;
          }
          return size;
        }

        /// <summary>
        /// The Points merge into owned instances. The scalars are overwritten only by non-default
        /// values.
        /// </summary>
        public void MergeFrom(BallTraceFrame other) {
          if (other == null) {
            return;
          }
          if (other.pos_ != null) {
            if (pos_ == null) {
              pos_ = new global::Msg.Point();
            }
            Pos.MergeFrom(other.Pos);
          }
          if (other.vel_ != null) {
            if (vel_ == null) {
              vel_ = new global::Msg.Point();
            }
            Vel.MergeFrom(other.Vel);
          }
          if (other.State != 0) {
            State = other.State;
          }
          if (other.Time != 0F) {
            Time = other.Time;
          }
          if (other.IsCollision != false) {
            IsCollision = other.IsCollision;
          }
        }

        /// <summary>
        /// Tag 37 expects a fixed32 float. A Time sent as any other wire type has a different tag
        /// and is skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                if (pos_ == null) {
                  pos_ = new global::Msg.Point();
                }
                input.ReadMessage(pos_);
                break;
              }
              case 18: {
                if (vel_ == null) {
                  vel_ = new global::Msg.Point();
                }
                input.ReadMessage(vel_);
                break;
              }
              case 24: {
                State = input.ReadInt32();
                break;
              }
              case 37: {
                Time = input.ReadFloat();
                break;
              }
              case 40: {
                IsCollision = input.ReadBool();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Holds an ordered list of BallTraceFrame at field 1 and an int Timestamp at field 2 (tag
      /// 16). It is the only class here with a repeated field.
      /// </summary>
      public sealed class BallTrace : pb::IMessage<BallTrace> {
        private static readonly pb::MessageParser<BallTrace> _parser = new pb::MessageParser<BallTrace>(() => new BallTrace());
        public BallTrace() {
        }

        /// <summary>
        /// The frame list is taken from frames_.Clone(), and the timestamp is copied directly.
        /// </summary>
        public BallTrace(BallTrace other) : this() {
          frames_ = other.frames_.Clone();
          timestamp_ = other.timestamp_;
        }

        public static pb::MessageParser<BallTrace> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[8]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public BallTrace Clone() {
          return new BallTrace(this);
        }

        public const int FramesFieldNumber = 1;
        /// <summary>
        /// Encodes and decodes each frame as its own field-1 record, with tag 10 = 1 &lt;&lt; 3 | 2
        /// and a length prefix, building each element with BallTraceFrame.Parser. A single static
        /// codec serves every BallTrace instance.
        /// </summary>
        private static readonly pb::FieldCodec<global::Msg.HitActionMsg.Types.BallTraceFrame> _repeated_frames_codec
            = pb::FieldCodec.ForMessage(10, global::Msg.HitActionMsg.Types.BallTraceFrame.Parser);
        /// <summary>
        /// Readonly and created with the object, so Frames is never null and has no setter. Callers
        /// change the list in place, for example with Add or Clear.
        /// </summary>
        private readonly pbc::RepeatedField<global::Msg.HitActionMsg.Types.BallTraceFrame> frames_ = new pbc::RepeatedField<global::Msg.HitActionMsg.Types.BallTraceFrame>();
        public pbc::RepeatedField<global::Msg.HitActionMsg.Types.BallTraceFrame> Frames {
          get { return frames_; }
        }

        public const int TimestampFieldNumber = 2;
        private int timestamp_;
        /// <summary>
        /// Field 2, written after all the frames, and omitted when it is zero.
        /// </summary>
        public int Timestamp {
          get { return timestamp_; }
          set {
            timestamp_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as BallTrace);
        }

        /// <summary>
        /// Compares the frame lists through RepeatedField.Equals, which checks the count and each
        /// element in order, and then compares Timestamp.
        /// </summary>
        public bool Equals(BallTrace other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if(!frames_.Equals(other.frames_)) return false;
          if (Timestamp != other.Timestamp) return false;
          return true;
        }

        /// <summary>
        /// The list hash is XORed in even when the list is empty, unlike the default-gated scalar
        /// terms.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          hash ^= frames_.GetHashCode();
          if (Timestamp != 0) hash ^= Timestamp.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes one tag-10 record per frame, in list order, before the timestamp. An empty list
        /// writes nothing.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          frames_.WriteTo(output, _repeated_frames_codec);
          if (Timestamp != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(Timestamp);
          }
        }

        public int CalculateSize() {
          int size = 0;
          // Worked example: two frames whose bodies are 9 bytes each cost 1 + 1 + 9 = 11 each, or
          // 22 together, and Timestamp 1000 adds 1 + 2, for a total of 25.
          size += frames_.CalculateSize(_repeated_frames_codec);
          if (Timestamp != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Timestamp);
          }
          return size;
        }

        /// <summary>
        /// Appends other's frames after the existing ones instead of replacing them. A trace with 3
        /// frames merged with one holding 2 ends up with 5.
        /// </summary>
        public void MergeFrom(BallTrace other) {
          if (other == null) {
            return;
          }
          frames_.Add(other.frames_);
          if (other.Timestamp != 0) {
            Timestamp = other.Timestamp;
          }
        }

        /// <summary>
        /// Each tag-10 record appends one frame, so frames keep their wire order, and a split
        /// stream keeps adding to the same list.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                // AddEntriesFrom parses the current record into a new BallTraceFrame through the
                // codec and adds it to frames_.
                frames_.AddEntriesFrom(input, _repeated_frames_codec);
                break;
              }
              case 16: {
                Timestamp = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Holds BallId and an optional BallPos Point. Their field numbers are 5 and 6 rather than 1
      /// and 2, so the tags are 40 = 5 &lt;&lt; 3 | 0 and 50 = 6 &lt;&lt; 3 | 2.
      /// </summary>
      public sealed class RoundStart : pb::IMessage<RoundStart> {
        private static readonly pb::MessageParser<RoundStart> _parser = new pb::MessageParser<RoundStart>(() => new RoundStart());
        public RoundStart() {
        }

        /// <summary>
        /// BallId is copied directly, and BallPos is taken from its Clone when present.
        /// </summary>
        public RoundStart(RoundStart other) : this() {
          ballId_ = other.ballId_;
          BallPos = other.ballPos_ != null ? other.BallPos.Clone() : null;
        }

        public static pb::MessageParser<RoundStart> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[9]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public RoundStart Clone() {
          return new RoundStart(this);
        }

        /// <summary>
        /// The numbering starts at 5. Input that uses fields 1 or 2 for these values would not
        /// match any case and would be skipped.
        /// </summary>
        public const int BallIdFieldNumber = 5;
        private int ballId_;
        public int BallId {
          get { return ballId_; }
          set {
            ballId_ = value;
          }
        }

        public const int BallPosFieldNumber = 6;
        private global::Msg.Point ballPos_;
        public global::Msg.Point BallPos {
          get { return ballPos_; }
          set {
            ballPos_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as RoundStart);
        }

        public bool Equals(RoundStart other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (BallId != other.BallId) return false;
          if (!object.Equals(BallPos, other.BallPos)) return false;
          return true;
        }

        public override int GetHashCode() {
          int hash = 1;
          if (BallId != 0) hash ^= BallId.GetHashCode();
          if (ballPos_ != null) hash ^= BallPos.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes BallId with tag 40, then BallPos with tag 50, each only when it is present.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (BallId != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(BallId);
          }
          if (ballPos_ != null) {
            output.WriteRawTag(50);
            output.WriteMessage(BallPos);
          }
        }

        /// <summary>
        /// Both fields have numbers at most 15, so each still costs one tag byte plus its value.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (BallId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(BallId);
          }
          if (ballPos_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(BallPos);
          }
          return size;
        }

        /// <summary>
        /// BallId is copied only when it is non-zero. BallPos merges into an instance this message
        /// owns.
        /// </summary>
        public void MergeFrom(RoundStart other) {
          if (other == null) {
            return;
          }
          if (other.BallId != 0) {
            BallId = other.BallId;
          }
          if (other.ballPos_ != null) {
            if (ballPos_ == null) {
              ballPos_ = new global::Msg.Point();
            }
            BallPos.MergeFrom(other.BallPos);
          }
        }

        /// <summary>
        /// Tag 40 reads BallId, and tag 50 merges into BallPos, or creates it first.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 40: {
                BallId = input.ReadInt32();
                break;
              }
              case 50: {
                if (ballPos_ == null) {
                  ballPos_ = new global::Msg.Point();
                }
                input.ReadMessage(ballPos_);
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// A pair of varint int32 fields, Id (tag 8) and State (tag 16).
      /// </summary>
      public sealed class UserOperation : pb::IMessage<UserOperation> {
        private static readonly pb::MessageParser<UserOperation> _parser = new pb::MessageParser<UserOperation>(() => new UserOperation());
        public UserOperation() {
        }

        /// <summary>
        /// A plain copy of two ints.
        /// </summary>
        public UserOperation(UserOperation other) : this() {
          id_ = other.id_;
          state_ = other.state_;
        }

        public static pb::MessageParser<UserOperation> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Msg.HitActionMsg.Descriptor.NestedTypes[10]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public UserOperation Clone() {
          return new UserOperation(this);
        }

        /// <summary>
        /// Zero is omitted on the wire, so an Id of 0 decodes the same as a missing Id.
        /// </summary>
        public const int IdFieldNumber = 1;
        private int id_;
        public int Id {
          get { return id_; }
          set {
            id_ = value;
          }
        }

        public const int StateFieldNumber = 2;
        private int state_;
        public int State {
          get { return state_; }
          set {
            state_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as UserOperation);
        }

        /// <summary>
        /// Compares Id and then State by value.
        /// </summary>
        public bool Equals(UserOperation other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Id != other.Id) return false;
          if (State != other.State) return false;
          return true;
        }

        public override int GetHashCode() {
          int hash = 1;
          if (Id != 0) hash ^= Id.GetHashCode();
          if (State != 0) hash ^= State.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes Id, then State, each only when it is non-zero.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (Id != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Id);
          }
          if (State != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(State);
          }
        }

        /// <summary>
        /// Worked example: Id 1 and State 0 give 1 + 1 = 2 bytes, because the zero State is not
        /// counted.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Id != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
          }
          if (State != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(State);
          }
          return size;
        }

        /// <summary>
        /// Copies only non-zero values, so a merge cannot reset State to 0.
        /// </summary>
        public void MergeFrom(UserOperation other) {
          if (other == null) {
            return;
          }
          if (other.Id != 0) {
            Id = other.Id;
          }
          if (other.State != 0) {
            State = other.State;
          }
        }

        /// <summary>
        /// Tags 8 and 16 overwrite Id and State, and any other tag is skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                Id = input.ReadInt32();
                break;
              }
              case 16: {
                State = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

}

#endregion Designer generated code
