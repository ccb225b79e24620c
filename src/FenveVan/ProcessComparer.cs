/*
 * Orders, equates and hashes Process objects by their Id alone, so two Process instances for the
 * same process id count as equal and share a hash.
 */
using System;
using System.Diagnostics;

namespace FenveVan
{
    public class ProcessComparer : DefaultComparer<Process, ProcessComparer>
    {
        public override int Compare(Process x, Process y)
        {
            // Only Compare handles nulls: a null sorts before any process, and two nulls compare
            // equal.
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            return x.Id.CompareTo(y.Id);
        }

        public override bool Equals(Process x, Process y)
        {
            return x.Id == y.Id;
        }

        public override int GetHashCode(Process x)
        {
            return x.Id.GetHashCode();
        }
    }
}
