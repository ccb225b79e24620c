using System;
using System.Linq;
using Google.Protobuf;
using UnityEngine;

namespace Msg
{
    /// <summary>
    /// Response with four scalar fields, all with implicit presence. A zero value is never written
    /// and reads back the same as an absent field.
    /// </summary>
    public sealed class UseItemRsp : IMessage<UseItemRsp>, Google.Protobuf.IMessage, IEquatable<UseItemRsp>, Google.Protobuf.IDeepCloneable<UseItemRsp>
    {
        /// <summary>
        /// The factory gives the parser a fresh instance for every parse, so parsed messages never
        /// share state.
        /// </summary>
        private static readonly MessageParser<UseItemRsp> _parser = new MessageParser<UseItemRsp>(() => new UseItemRsp());

        private ErrorCode result_;
        /// <summary>Field number for the "result" field.</summary>
        public const int ResultFieldNumber = 1;

        private int mode_;
        /// <summary>Field number for the "mode" field.</summary>
        public const int ModeFieldNumber = 2;

        private int id_;
        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 3;

        private long param_;
        /// <summary>Field number for the "param" field.</summary>
        public const int ParamFieldNumber = 4;


        /// <summary>Constructor with no arguments.</summary>
        public UseItemRsp()
        {
        }

        /// <summary>Copy constructor.</summary>
        public UseItemRsp(UseItemRsp other) : this()
        {
            // Every field is a value type, so this field-by-field copy is already a full copy.
            this.result_ = other.result_;
            this.mode_ = other.mode_;
            this.id_ = other.id_;
            this.param_ = other.param_;
        }

        /// <summary>Gets the parser.</summary>
        public static MessageParser<UseItemRsp> Parser { get { return _parser; } }

        /// <summary>Gets the reflection information for this type.</summary>
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // Index 6 is this message's position in the file descriptor's message list. Reordering
            // messages in the schema without regenerating would make this return another message's
            // descriptor.
            get { return BagReflection.Descriptor.MessageTypes[6]; }
        }

        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>Clones this message.</summary>
        public UseItemRsp Clone()
        {
            return new UseItemRsp(this);
        }

        /// <summary>Gets or sets the result.</summary>
        public ErrorCode Result
        {
            get { return result_; }
            set
            {
                result_ = value;
            }
        }

        /// <summary>Gets or sets the mode.</summary>
        public int Mode
        {
            get { return mode_; }
            set
            {
                mode_ = value;
            }
        }

        /// <summary>Gets or sets the id.</summary>
        public int Id
        {
            get { return id_; }
            set
            {
                id_ = value;
            }
        }

        /// <summary>Gets or sets the param.</summary>
        public long Param
        {
            get { return param_; }
            set
            {
                param_ = value;
            }
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public override bool Equals(object other)
        {
            // The as cast yields null for any other type, so comparing with a different message
            // type returns false rather than throwing.
            return Equals(other as UseItemRsp);
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public bool Equals(UseItemRsp other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Result != other.Result) return false;
            if (Mode != other.Mode) return false;
            if (Id != other.Id) return false;
            if (Param != other.Param) return false;
            return true;
        }

        /// <summary>Returns a hash code for this message.</summary>
        public override int GetHashCode()
        {
            int hash = 1;
            // Starts at 1 and XORs in only non-default fields. A zero field contributes nothing,
            // so messages that are equal always hash alike.
            if (Result != 0) hash ^= Result.GetHashCode();
            if (Mode != 0) hash ^= Mode.GetHashCode();
            if (Id != 0) hash ^= Id.GetHashCode();
            if (Param != 0L) hash ^= Param.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            // Produces JSON for diagnostics. Fields holding their default value are left out of
            // the text.
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            // Tag 8 is field 1 with wire type 0 (1 << 3 | 0). A Result of 0 is skipped, so the
            // zero error code never appears on the wire and is what the receiver reads back when
            // the field is absent.
            if (Result != 0)
            {
                output.WriteRawTag(8);
                output.WriteEnum((int)Result);
            }
            if (Mode != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(Mode);
            }
            if (Id != 0)
            {
                output.WriteRawTag(24);
                output.WriteInt32(Id);
            }
            // Tag 32 is field 4 as a varint (4 << 3 | 0). Fields are written in ascending field
            // number, so the output is the same for equal messages.
            if (Param != 0L)
            {
                output.WriteRawTag(32);
                output.WriteInt64(Param);
            }
        }

        /// <summary>Gets the number of bytes required to encode this message.</summary>
        public int CalculateSize()
        {
            int size = 0;
            if (Result != 0)
            {
                // The leading 1 is the tag byte; every field number here is below 16, so each tag
                // fits in one varint byte. This sum must count exactly what WriteTo emits, or the
                // output buffer is sized wrongly.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int)Result);
            }
            if (Mode != 0)
            {
                // Negative int32 values are sign-extended to ten varint bytes. So Mode = -1 costs
                // 1 + 10 = 11 bytes, while Mode = 300 costs 1 + 2 = 3.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Mode);
            }
            if (Id != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Id);
            }
            if (Param != 0L)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Param);
            }
            return size;
        }

        /// <summary>Merges another message into this one, overwriting any singular fields that were set in it.</summary>
        public void MergeFrom(UseItemRsp other)
        {
            if (other == null)
            {
                return;
            }
            // Zero in the source counts as "not set", so merging can overwrite a field but can
            // never reset it back to zero.
            if (other.Result != 0)
            {
                Result = other.Result;
            }
            if (other.Mode != 0)
            {
                Mode = other.Mode;
            }
            if (other.Id != 0)
            {
                Id = other.Id;
            }
            if (other.Param != 0L)
            {
                Param = other.Param;
            }
        }

        /// <summary>Merges the data from the specified coded input stream with the current message.</summary>
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input or of the current length limit, which ends
            // the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Unknown fields are skipped and discarded. Fields sent by a newer schema are
                    // dropped rather than rejected, and they are not kept for re-serialization.
                    default:
                        input.SkipLastField();
                        break;
                    case 8:
                        {
                            // The enum is cast without validation, so a number that ErrorCode does
                            // not define is kept as its raw value. Assigning the field directly
                            // matches the setter, which has no extra logic.
                            result_ = (ErrorCode)input.ReadEnum();
                            break;
                        }
                    case 16:
                        {
                            // If a tag repeats in the input, each read overwrites the earlier
                            // value, so the last occurrence wins.
                            Mode = input.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            Id = input.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            Param = input.ReadInt64();
                            break;
                        }
                }
            }
        }

    }

    /// <summary>
    /// Request to open a chest, naming the chest by Id and the way it is opened by Mode.
    /// </summary>
    public sealed class ChestOpenReq : IMessage<ChestOpenReq>, Google.Protobuf.IMessage, IEquatable<ChestOpenReq>, Google.Protobuf.IDeepCloneable<ChestOpenReq>
    {
        public static class Types
        {
            /// <summary>
            /// 开启模式
            /// </summary>
            public enum Mode
            {
                /// <summary>
                /// OriginalName records the schema name that the JSON formatter and reflection use
                /// for this value.
                /// </summary>
                [Google.Protobuf.Reflection.OriginalName("Free")]
                Free = 0,
                [Google.Protobuf.Reflection.OriginalName("Pay")]
                Pay = 1,
                [Google.Protobuf.Reflection.OriginalName("Buy")]
                Buy = 2,
            }
        }


        private static readonly MessageParser<ChestOpenReq> _parser = new MessageParser<ChestOpenReq>(() => new ChestOpenReq());
        private int id_;
        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 1;

        /// <summary>
        /// Free is 0, the default, so Free is the value that is never serialized. A request whose
        /// Mode is Free has no field 2 on the wire.
        /// </summary>
        private Types.Mode mode_ = Types.Mode.Free;
        /// <summary>Field number for the "mode" field.</summary>
        public const int ModeFieldNumber = 2;


        /// <summary>Constructor with no arguments.</summary>
        public ChestOpenReq()
        {
        }

        /// <summary>Copy constructor.</summary>
        public ChestOpenReq(ChestOpenReq other) : this()
        {
            id_ = other.id_;
            this.mode_ = other.mode_;
        }

        /// <summary>Gets the parser.</summary>
        public static MessageParser<ChestOpenReq> Parser { get { return _parser; } }

        /// <summary>Gets the reflection information for this type.</summary>
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return BagReflection.Descriptor.MessageTypes[7]; }
        }

        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>Clones this message.</summary>
        public ChestOpenReq Clone()
        {
            return new ChestOpenReq(this);
        }

        /// <summary>Gets or sets the id.</summary>
        public int Id
        {
            get { return id_; }
            set
            {
                id_ = value;
            }
        }

        /// <summary>Gets or sets the mode.</summary>
        public Types.Mode Mode
        {
            get { return mode_; }
            set
            {
                mode_ = value;
            }
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public override bool Equals(object other)
        {
            return Equals(other as ChestOpenReq);
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public bool Equals(ChestOpenReq other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Id != other.Id) return false;
            if (Mode != other.Mode) return false;
            return true;
        }

        /// <summary>Returns a hash code for this message.</summary>
        public override int GetHashCode()
        {
            int hash = 1;
            if (Id != 0) hash ^= Id.GetHashCode();
            // Compares against Free rather than 0 because Mode is an enum. Since Free is 0, the
            // effect is the same as for the integer fields.
            if (Mode != ChestOpenReq.Types.Mode.Free) hash ^= Mode.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Id != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(Id);
            }
            if (Mode != ChestOpenReq.Types.Mode.Free)
            {
                // Tag 16 is field 2 as a varint (2 << 3 | 0). Enums travel as int32 varints.
                output.WriteRawTag(16);
                output.WriteEnum((int)Mode);
            }
        }

        /// <summary>Gets the number of bytes required to encode this message.</summary>
        public int CalculateSize()
        {
            int size = 0;
            if (Id != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Id);
            }
            if (Mode != ChestOpenReq.Types.Mode.Free)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int)Mode);
            }
            return size;
        }

        /// <summary>Merges another message into this one, overwriting any singular fields that were set in it.</summary>
        public void MergeFrom(ChestOpenReq other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Id != 0)
            {
                Id = other.Id;
            }
            if (other.Mode != ChestOpenReq.Types.Mode.Free)
            {
                Mode = other.Mode;
            }
        }

        /// <summary>Merges the data from the specified coded input stream with the current message.</summary>
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        input.SkipLastField();
                        break;
                    case 8:
                        {
                            Id = input.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            // A number other than Free, Pay or Buy is kept as the raw cast value,
                            // so Mode can hold a value that no named member matches.
                            mode_ = (Types.Mode)input.ReadEnum();
                            break;
                        }
                }
            }
        }

    }

    /// <summary>
    /// Unlike in the request, Mode here is a plain int. It is not limited to the Types.Mode values
    /// and is shown as a number, not a name, in ToString output.
    /// </summary>
    public sealed class ChestOpenRsp : IMessage<ChestOpenRsp>, Google.Protobuf.IMessage, IEquatable<ChestOpenRsp>, Google.Protobuf.IDeepCloneable<ChestOpenRsp>
    {
        private static readonly MessageParser<ChestOpenRsp> _parser = new MessageParser<ChestOpenRsp>(() => new ChestOpenRsp());

        private ErrorCode result_;
        /// <summary>Field number for the "result" field.</summary>
        public const int ResultFieldNumber = 1;

        private int mode_;
        /// <summary>Field number for the "mode" field.</summary>
        public const int ModeFieldNumber = 2;

        private int id_;
        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 3;

        private int tabId_;
        /// <summary>Field number for the "tabId" field.</summary>
        public const int TabIdFieldNumber = 4;

        private DropList droplist_;
        /// <summary>Field number for the "droplist" field.</summary>
        public const int DroplistFieldNumber = 5;


        /// <summary>Constructor with no arguments.</summary>
        public ChestOpenRsp()
        {
        }

        /// <summary>Copy constructor.</summary>
        public ChestOpenRsp(ChestOpenRsp other) : this()
        {
            this.result_ = other.result_;
            this.mode_ = other.mode_;
            this.id_ = other.id_;
            this.tabId_ = other.tabId_;
            // Droplist is deep-cloned, so the copy shares no nested message with the source. A
            // null list stays null rather than becoming an empty one.
            Droplist = other.droplist_ != null ? other.Droplist.Clone() : null;
        }

        /// <summary>Gets the parser.</summary>
        public static MessageParser<ChestOpenRsp> Parser { get { return _parser; } }

        /// <summary>Gets the reflection information for this type.</summary>
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return BagReflection.Descriptor.MessageTypes[8]; }
        }

        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>Clones this message.</summary>
        public ChestOpenRsp Clone()
        {
            return new ChestOpenRsp(this);
        }

        /// <summary>Gets or sets the result.</summary>
        public ErrorCode Result
        {
            get { return result_; }
            set
            {
                result_ = value;
            }
        }

        /// <summary>Gets or sets the mode.</summary>
        public int Mode
        {
            get { return mode_; }
            set
            {
                mode_ = value;
            }
        }

        /// <summary>Gets or sets the id.</summary>
        public int Id
        {
            get { return id_; }
            set
            {
                id_ = value;
            }
        }

        /// <summary>Gets or sets the tabId.</summary>
        public int TabId
        {
            get { return tabId_; }
            set
            {
                tabId_ = value;
            }
        }

        /// <summary>Gets or sets the droplist.</summary>
        public DropList Droplist
        {
            get { return droplist_; }
            set
            {
                droplist_ = value;
            }
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public override bool Equals(object other)
        {
            return Equals(other as ChestOpenRsp);
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public bool Equals(ChestOpenRsp other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Result != other.Result) return false;
            if (Mode != other.Mode) return false;
            if (Id != other.Id) return false;
            if (TabId != other.TabId) return false;
            // object.Equals treats two null lists as equal and a null list against a non-null one
            // as different, without calling Equals on null.
            if (!object.Equals(Droplist, other.Droplist)) return false;
            return true;
        }

        /// <summary>Returns a hash code for this message.</summary>
        public override int GetHashCode()
        {
            int hash = 1;
            if (Result != 0) hash ^= Result.GetHashCode();
            if (Mode != 0) hash ^= Mode.GetHashCode();
            if (Id != 0) hash ^= Id.GetHashCode();
            if (TabId != 0) hash ^= TabId.GetHashCode();
            // A present but empty DropList still changes the hash. This matches Equals, which also
            // tells a null list apart from an empty one.
            if (droplist_ != null) hash ^= Droplist.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Result != 0)
            {
                output.WriteRawTag(8);
                output.WriteEnum((int)Result);
            }
            if (Mode != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(Mode);
            }
            if (Id != 0)
            {
                output.WriteRawTag(24);
                output.WriteInt32(Id);
            }
            if (TabId != 0)
            {
                output.WriteRawTag(32);
                output.WriteInt32(TabId);
            }
            // The nested message is written whenever the reference is set, even when it is empty.
            // For this field, presence is the null check, not a zero test.
            if (droplist_ != null)
            {
                // Tag 42 is field 5 with wire type 2, length-delimited (5 << 3 | 2). WriteMessage
                // puts the length prefix before the nested bytes.
                output.WriteRawTag(42);
                output.WriteMessage(Droplist);
            }
        }

        /// <summary>Gets the number of bytes required to encode this message.</summary>
        public int CalculateSize()
        {
            int size = 0;
            if (Result != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int)Result);
            }
            if (Mode != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Mode);
            }
            if (Id != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Id);
            }
            if (TabId != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(TabId);
            }
            if (droplist_ != null)
            {
                // ComputeMessageSize includes the length prefix, so an empty DropList still costs
                // 1 + 1 = 2 bytes.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Droplist);
            }
            return size;
        }

        /// <summary>Merges another message into this one, overwriting any singular fields that were set in it.</summary>
        public void MergeFrom(ChestOpenRsp other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Result != 0)
            {
                Result = other.Result;
            }
            if (other.Mode != 0)
            {
                Mode = other.Mode;
            }
            if (other.Id != 0)
            {
                Id = other.Id;
            }
            if (other.TabId != 0)
            {
                TabId = other.TabId;
            }
            // The nested list is merged field by field into the existing one rather than replaced.
            // It is created first if this message has none.
            if (other.droplist_ != null)
            {
                if (droplist_ == null)
                {
                    droplist_ = new DropList();
                }
                Droplist.MergeFrom(other.Droplist);
            }
        }

        /// <summary>Merges the data from the specified coded input stream with the current message.</summary>
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        input.SkipLastField();
                        break;
                    case 8:
                        {
                            result_ = (ErrorCode)input.ReadEnum();
                            break;
                        }
                    case 16:
                        {
                            Mode = input.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            Id = input.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            TabId = input.ReadInt32();
                            break;
                        }
                    case 42:
                        {
                            // A repeated field 5 is merged into the list already read instead of
                            // replacing it, so two occurrences of the embedded message on the wire
                            // combine into one list.
                            if (droplist_ == null)
                            {
                                droplist_ = new DropList();
                            }
                            input.ReadMessage(droplist_);
                            break;
                        }
                }
            }
        }

    }

    /// <summary>
    /// Request with no fields. Every instance equals every other, hashes to 1 and serializes to
    /// zero bytes.
    /// </summary>
    public sealed class ChestFreshReq : IMessage<ChestFreshReq>, Google.Protobuf.IMessage, IEquatable<ChestFreshReq>, Google.Protobuf.IDeepCloneable<ChestFreshReq>
    {
        private static readonly MessageParser<ChestFreshReq> _parser = new MessageParser<ChestFreshReq>(() => new ChestFreshReq());

        /// <summary>Constructor with no arguments.</summary>
        public ChestFreshReq()
        {
        }

        /// <summary>Copy constructor.</summary>
        public ChestFreshReq(ChestFreshReq other) : this()
        {
        }

        /// <summary>Gets the parser.</summary>
        public static MessageParser<ChestFreshReq> Parser { get { return _parser; } }

        /// <summary>Gets the reflection information for this type.</summary>
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return BagReflection.Descriptor.MessageTypes[9]; }
        }

        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>Clones this message.</summary>
        public ChestFreshReq Clone()
        {
            return new ChestFreshReq(this);
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public override bool Equals(object other)
        {
            return Equals(other as ChestFreshReq);
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public bool Equals(ChestFreshReq other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            return true;
        }

        /// <summary>Returns a hash code for this message.</summary>
        public override int GetHashCode()
        {
            int hash = 1;
            return hash;
        }

        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
        }

        /// <summary>Gets the number of bytes required to encode this message.</summary>
        public int CalculateSize()
        {
            int size = 0;
            return size;
        }

        /// <summary>Merges another message into this one, overwriting any singular fields that were set in it.</summary>
        public void MergeFrom(ChestFreshReq other)
        {
            // There is nothing to merge, but a null argument is still accepted and ignored.
            if (other == null)
            {
                return;
            }
        }

        /// <summary>Merges the data from the specified coded input stream with the current message.</summary>
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // With no known fields, every tag in the input is skipped and the message
                    // stays empty.
                    default:
                        input.SkipLastField();
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Response carrying Result, ChestLoginNum and ChestLoginTime. A time of 0 is not written, and
    /// an absent time reads back as 0.
    /// </summary>
    public sealed class ChestFreshRsp : IMessage<ChestFreshRsp>, Google.Protobuf.IMessage, IEquatable<ChestFreshRsp>, Google.Protobuf.IDeepCloneable<ChestFreshRsp>
    {
        private static readonly MessageParser<ChestFreshRsp> _parser = new MessageParser<ChestFreshRsp>(() => new ChestFreshRsp());

        private ErrorCode result_;
        /// <summary>Field number for the "result" field.</summary>
        public const int ResultFieldNumber = 1;

        private int chestLoginNum_;
        /// <summary>Field number for the "ChestLoginNum" field.</summary>
        public const int ChestLoginNumFieldNumber = 2;

        private long chestLoginTime_;
        /// <summary>Field number for the "ChestLoginTime" field.</summary>
        public const int ChestLoginTimeFieldNumber = 3;


        /// <summary>Constructor with no arguments.</summary>
        public ChestFreshRsp()
        {
        }

        /// <summary>Copy constructor.</summary>
        public ChestFreshRsp(ChestFreshRsp other) : this()
        {
            this.result_ = other.result_;
            this.chestLoginNum_ = other.chestLoginNum_;
            this.chestLoginTime_ = other.chestLoginTime_;
        }

        /// <summary>Gets the parser.</summary>
        public static MessageParser<ChestFreshRsp> Parser { get { return _parser; } }

        /// <summary>Gets the reflection information for this type.</summary>
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return BagReflection.Descriptor.MessageTypes[10]; }
        }

        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>Clones this message.</summary>
        public ChestFreshRsp Clone()
        {
            return new ChestFreshRsp(this);
        }

        /// <summary>Gets or sets the result.</summary>
        public ErrorCode Result
        {
            get { return result_; }
            set
            {
                result_ = value;
            }
        }

        /// <summary>Gets or sets the chestLoginNum.</summary>
        public int ChestLoginNum
        {
            get { return chestLoginNum_; }
            set
            {
                chestLoginNum_ = value;
            }
        }

        /// <summary>Gets or sets the chestLoginTime.</summary>
        public long ChestLoginTime
        {
            get { return chestLoginTime_; }
            set
            {
                chestLoginTime_ = value;
            }
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public override bool Equals(object other)
        {
            return Equals(other as ChestFreshRsp);
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public bool Equals(ChestFreshRsp other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Result != other.Result) return false;
            if (ChestLoginNum != other.ChestLoginNum) return false;
            if (ChestLoginTime != other.ChestLoginTime) return false;
            return true;
        }

        /// <summary>Returns a hash code for this message.</summary>
        public override int GetHashCode()
        {
            int hash = 1;
            if (Result != 0) hash ^= Result.GetHashCode();
            if (ChestLoginNum != 0) hash ^= ChestLoginNum.GetHashCode();
            // long.GetHashCode folds the two 32-bit halves together, so different times can still
            // collide. Equals makes the final decision.
            if (ChestLoginTime != 0L) hash ^= ChestLoginTime.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Result != 0)
            {
                output.WriteRawTag(8);
                output.WriteEnum((int)Result);
            }
            if (ChestLoginNum != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(ChestLoginNum);
            }
            if (ChestLoginTime != 0L)
            {
                output.WriteRawTag(24);
                // A non-negative int64 takes up to 9 varint bytes plus the tag, and a negative one
                // always takes 10.
                output.WriteInt64(ChestLoginTime);
            }
        }

        /// <summary>Gets the number of bytes required to encode this message.</summary>
        public int CalculateSize()
        {
            int size = 0;
            if (Result != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int)Result);
            }
            if (ChestLoginNum != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(ChestLoginNum);
            }
            if (ChestLoginTime != 0L)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(ChestLoginTime);
            }
            return size;
        }

        /// <summary>Merges another message into this one, overwriting any singular fields that were set in it.</summary>
        public void MergeFrom(ChestFreshRsp other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Result != 0)
            {
                Result = other.Result;
            }
            if (other.ChestLoginNum != 0)
            {
                ChestLoginNum = other.ChestLoginNum;
            }
            if (other.ChestLoginTime != 0L)
            {
                ChestLoginTime = other.ChestLoginTime;
            }
        }

        /// <summary>Merges the data from the specified coded input stream with the current message.</summary>
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        input.SkipLastField();
                        break;
                    case 8:
                        {
                            result_ = (ErrorCode)input.ReadEnum();
                            break;
                        }
                    case 16:
                        {
                            ChestLoginNum = input.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            ChestLoginTime = input.ReadInt64();
                            break;
                        }
                }
            }
        }

    }

    /// <summary>
    /// 升级俱乐部阶层
    /// </summary>
    public sealed class UpgradeClubReq : IMessage<UpgradeClubReq>, Google.Protobuf.IMessage, IEquatable<UpgradeClubReq>, Google.Protobuf.IDeepCloneable<UpgradeClubReq>
    {
        private static readonly MessageParser<UpgradeClubReq> _parser = new MessageParser<UpgradeClubReq>(() => new UpgradeClubReq());

        /// <summary>
        /// A ClubId of 0 is never sent. The receiver sees no field 1 and reads the id as 0.
        /// </summary>
        private int clubId_;
        /// <summary>Field number for the "ClubId" field.</summary>
        public const int ClubIdFieldNumber = 1;


        /// <summary>Constructor with no arguments.</summary>
        public UpgradeClubReq()
        {
        }

        /// <summary>Copy constructor.</summary>
        public UpgradeClubReq(UpgradeClubReq other) : this()
        {
            clubId_ = other.clubId_;
        }

        /// <summary>Gets the parser.</summary>
        public static MessageParser<UpgradeClubReq> Parser { get { return _parser; } }

        /// <summary>Gets the reflection information for this type.</summary>
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // Index 11 follows ChestFreshRsp at 10. These indexes must keep the schema's
            // declaration order.
            get { return BagReflection.Descriptor.MessageTypes[11]; }
        }

        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>Clones this message.</summary>
        public UpgradeClubReq Clone()
        {
            return new UpgradeClubReq(this);
        }

        /// <summary>Gets or sets the clubId.</summary>
        public int ClubId
        {
            get { return clubId_; }
            set
            {
                clubId_ = value;
            }
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public override bool Equals(object other)
        {
            return Equals(other as UpgradeClubReq);
        }

        /// <summary>Returns true if this is equal to the given message.</summary>
        public bool Equals(UpgradeClubReq other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (ClubId != other.ClubId) return false;
            return true;
        }

        /// <summary>Returns a hash code for this message.</summary>
        public override int GetHashCode()
        {
            int hash = 1;
            if (ClubId != 0) hash ^= ClubId.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (ClubId != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(ClubId);
            }
        }

        /// <summary>Gets the number of bytes required to encode this message.</summary>
        public int CalculateSize()
        {
            int size = 0;
            if (ClubId != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(ClubId);
            }
            return size;
        }

        /// <summary>Merges another message into this one, overwriting any singular fields that were set in it.</summary>
        public void MergeFrom(UpgradeClubReq other)
        {
            if (other == null)
            {
                return;
            }
            if (other.ClubId != 0)
            {
                ClubId = other.ClubId;
            }
        }

        /// <summary>Merges the data from the specified coded input stream with the current message.</summary>
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        input.SkipLastField();
                        break;
                    case 8:
                        {
                            ClubId = input.ReadInt32();
                            break;
                        }
                }
            }
        }

    }
}
