/*
 * Wraps a runtime Type so it can be sorted and compared by the type's full name. All ordering,
 * equality, hashing and the operators go through CompareTo(object), which compares the ToString()
 * text of both sides ordinally. Any object whose ToString() returns the same text therefore counts
 * as equal.
 */
using System;

namespace ZENMETIX.Toolbox.Data
{
    public class CompareableType : IComparable,IComparable<CompareableType>
    {
        public CompareableType(Type uType)
        {
            UnderlyingType = uType;
        }

        public Type UnderlyingType { get; protected set; }

        public int CompareTo(object obj)
        {
            // A null argument sorts before every instance.
            if (obj == null)
                return 1;
            // Ordinal compares raw character codes, so "System.Int32" sorts before "System.String"
            // because 'I' is below 'S'.
            return String.CompareOrdinal(ToString(), obj.ToString());
        }

        public int CompareTo(CompareableType other)
        {
            return CompareTo((object)other);
        }

        public override string ToString()
        {
            // FullName can be null, and every such type maps to the empty string and compares
            // equal to the others.
            return UnderlyingType.FullName ?? "";
        }

        public override bool Equals(object obj)
        {
            return CompareTo(obj) == 0;
        }

        protected bool Equals(CompareableType other)
        {
            return CompareTo(other) == 0;
        }
        public override int GetHashCode()
        {
            // Hashes the same string the comparison uses, so instances that compare equal also
            // hash equal.
            return ToString().GetHashCode();
        }
        
        public static bool operator ==(CompareableType left, CompareableType right)
        {
            // The casts to object keep the null checks from calling this operator again.
            return ((object)left) == null ? ((object)right) == null : left.Equals(right);
        }
        public static bool operator >(CompareableType left, CompareableType right)
        {
            return left.CompareTo(right) > 0;
        }
        public static bool operator <(CompareableType left, CompareableType right)
        {
            return left.CompareTo(right) < 0;
        }
        public static bool operator >=(CompareableType left, CompareableType right)
        {
            return left.CompareTo(right) >= 0;
        }
        public static bool operator <=(CompareableType left, CompareableType right)
        {
            return left.CompareTo(right) <= 0;
        }
        public static bool operator !=(CompareableType left, CompareableType right)
        {
            return !(left == right);
        }
    }

    
}
