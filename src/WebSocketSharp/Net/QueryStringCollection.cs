/*
 * Name-value collection whose ToString writes key=value pairs joined by &. For example, a=1 and
 * b=2 give "a=1&b=2", and an empty collection gives an empty string.
 */
using System;
using System.Text;
using System.Collections.Specialized;

namespace WebSocketSharp.Net
{
  internal sealed class QueryStringCollection : NameValueCollection
  {
    #region Public Constructors

    public QueryStringCollection ()
    {
    }

    #endregion

    #region Public Methods

    public override String ToString ()
    {
      int cnt = Count;
      if (cnt == 0)
        return String.Empty;

      var buff = new StringBuilder ();
      foreach (string key in AllKeys)
        buff.AppendFormat ("{0}={1}&", key, this [key]);

      // Drops the & left after the last pair.
      if (buff.Length > 0)
        buff.Length -= 1;

      return buff.ToString ();
    }

    #endregion
  }
}
