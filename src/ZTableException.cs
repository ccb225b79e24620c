/*
 * IOException subtype thrown by the table loaders for bad input; ErrorReader builds its message
 * with string.Format.
 */
using System.IO;

public sealed class ZTableException : IOException
{
    internal ZTableException(string message) : base(message)
    {
    }

    internal static ZTableException ErrorReader(string fort, params object[] args)
    {
        string message = string.Format(fort, args);
        return new ZTableException(message);
    }
}
