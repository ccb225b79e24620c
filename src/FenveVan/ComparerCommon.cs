/*
 * Provides reusable comparers that serve the generic and non-generic comparison and equality
 * interfaces at once. A derived class supplies only the typed Compare, Equals and GetHashCode, and
 * the base class maps the object-typed interface calls onto them. Along the way the base class
 * handles nulls and rejects values that are not T with an ArgumentException. Each concrete
 * comparer names itself as the second type argument, so the base can expose a shared static
 * Instance of that exact derived type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

#pragma warning disable 1591

namespace FenveVan
{
	public interface IComparerCommon<T> : IComparer, IComparer<T>, IEqualityComparer, IEqualityComparer<T>
	{

	}
	

	public abstract class DefaultComparer<T, DefaultClass> : IComparerCommon<T>
		where DefaultClass : DefaultComparer<T, DefaultClass>, new()
	{
		public static readonly DefaultClass Instance = new DefaultClass(); 
	
		#region IComparer<T> 成员
		public abstract int Compare(T x, T y);

		int IComparer.Compare(object x, object y)
		{
			// Nulls sort first: Compare(null, x) is -1, Compare(x, null) is 1 and two nulls give
			// 0, so only two non-null values reach the typed Compare.
			if (x == null)
				return y != null ? -1 : 0;
			else if (y == null)
				return 1;
			else if (x is T && y is T)
				return Compare((T)x, (T)y);
			else
				throw new ArgumentException("InvalidArgumentForComparison");
		}
		public abstract bool Equals(T x, T y);

		bool IEqualityComparer.Equals(object x, object y)
		{
			// ReferenceEquals covers two nulls and the same boxed object. A single null falls
			// through to false, while two non-null values that are not T throw.
			if (Object.ReferenceEquals(x, y))
				return true;
			else if (x != null && y != null)
			{
				if (x is T && y is T)
					return Equals((T)x, (T)y);
				else
					throw new ArgumentException("InvalidArgumentForComparison");
			}
			return false;
		}
		public abstract int GetHashCode(T x);

		int IEqualityComparer.GetHashCode(object obj)
		{
			if (obj != null)
			{
				if (obj is T)
					return GetHashCode((T)obj);
				else
					throw new ArgumentException("InvalidArgumentForComparison");
			}
			// A null object hashes to 0, which is consistent with two nulls counting as equal.
			return 0; //默认为0
		}
		#endregion
	}

    #region 常用比较器

    public class GuidComparer : DefaultComparer<Guid, GuidComparer>
    {
        public override int Compare(Guid x, Guid y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(Guid x, Guid y)
        {
            return x == y;
        }

        public override int GetHashCode(Guid x)
        {
            return x.GetHashCode();
        }
    }

    public class TimeSpanComparer : DefaultComparer<TimeSpan, TimeSpanComparer>
    {
        public override int Compare(TimeSpan x, TimeSpan y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(TimeSpan x, TimeSpan y)
        {
            return TimeSpan.Equals(x, y);
        }

        public override int GetHashCode(TimeSpan x)
        {
            return x.GetHashCode();
        }
    }

    public class DateTimeComparer : DefaultComparer<DateTime, DateTimeComparer>
    {
        public override int Compare(DateTime x, DateTime y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(DateTime x, DateTime y)
        {
            return x == y;
        }

        public override int GetHashCode(DateTime obj)
        {
            return obj.GetHashCode();
        }
    }

    public class IPEndPointComparer : DefaultComparer<IPEndPoint, IPEndPointComparer>
    {
        public override int Compare(IPEndPoint x, IPEndPoint y)
        {
            int result = CompareAddress(x.Address, y.Address);
            if (result == 0)
            {
                return x.Port.CompareTo(y.Port);
            }
            return result;
        }

        private static int CompareAddress(IPAddress a, IPAddress b)
        {
            // Different address families order by their enum value. IPv4 compares the numeric
            // Address property, and other families compare bytes left to right, then by length,
            // then by ScopeId for IPv6.
            if (a.AddressFamily != b.AddressFamily)
                return ((int)a.AddressFamily).CompareTo((int)b.AddressFamily);
            if (a.AddressFamily == AddressFamily.InterNetwork)
                return a.Address.CompareTo(b.Address);
            byte[] ab = a.GetAddressBytes();
            byte[] bb = b.GetAddressBytes();
            for (int i = 0; i < ab.Length && i < bb.Length; i++)
            {
                if (ab[i] != bb[i])
                    return ab[i].CompareTo(bb[i]);
            }
            if (ab.Length != bb.Length)
                return ab.Length.CompareTo(bb.Length);
            return a.AddressFamily == AddressFamily.InterNetworkV6 ? a.ScopeId.CompareTo(b.ScopeId) : 0;
        }

        public override bool Equals(IPEndPoint x, IPEndPoint y)
        {
            bool x_null = x == null;
            bool y_null = y == null;

            if (x_null && y_null)
                return true;
            if (x_null || y_null)
                return false;

            // Two non-null endpoints defer to IPEndPoint.Equals, so address and port decide
            // equality.
            return x.Equals(y);
        }

        public override int GetHashCode(IPEndPoint obj)
        {
            return obj.GetHashCode();
        }
    }
    #endregion
}
