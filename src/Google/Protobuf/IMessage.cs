/*
 * Protobuf message contracts. A message merges from a coded input stream, writes to an output
 * stream, reports its encoded size and exposes its descriptor. The generic form adds typed
 * merging, equality and deep cloning, and descriptors expose their names and file.
 */
using System;
using Google.Protobuf.Reflection;

namespace Google.Protobuf
{
    public interface ICustomDiagnosticMessage : IMessage
    {
        string ToDiagnosticString();
    }

    public interface IDeepCloneable<T>
    {
        T Clone();
    }

    public interface IMessage
    {
        void MergeFrom(CodedInputStream input);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();

        MessageDescriptor Descriptor { get; }
    }

    public interface IMessage<T> : IMessage, IEquatable<T>, IDeepCloneable<T> where T : IMessage<T>
    {
        void MergeFrom(T message);
    }
}

namespace Google.Protobuf.Reflection
{
    public interface IDescriptor
    {
        string Name { get; }

        string FullName { get; }

        FileDescriptor File { get; }
    }
}
