/*
 * Converts in both directions between VarEnum codes and .NET types through one shared SortedList,
 * sVarEnumTypes__. GetSystemType reads it by key and returns null for an unlisted code.
 * GetVariantType scans it by value and returns VT_NULL when no code maps to the type, and
 * GetVariantTypeFromObject feeds it the runtime type of an instance. The table is static and
 * readonly, so all three methods see the same fixed mapping.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZENMETIX.Toolbox.Data.Extensions.Variant {
    /// <summary>
    /// extension methods that assist with the conversion between the VarEnum enumerations 
    /// and corresponding SystemTypes - helps to make code quite readable
    /// </summary>
    public static class VarEnumExtension {
        /// <summary>
        /// returns the system type for the var enum
        /// </summary>
        /// <param name="self">var enum type specifier</param>
        /// <returns>type corresponding to the var enums specification</returns>
        /// <remarks>returns null is no corresponding type is known to the system</remarks>
        public static Type GetSystemType(this VarEnum self) {
            // The key test comes first, so an unlisted code returns null instead of the
            // KeyNotFoundException the indexer would throw.
            if (!sVarEnumTypes__.ContainsKey(self)) {
                return null;
            }
                
            return sVarEnumTypes__[self];
        }

        /// <summary>
        /// returns the variant type correlated to the system type passed
        /// </summary>
        /// <param name="self">id of the system type for which the corresponding var enum type should be found</param>
        /// <returns>var enum type corresponding to the system type passed during invocation</returns>
        /// <remarks>returns VT_NULL if no mapping could be found in the present code</remarks>
        public static VarEnum GetVariantType(this Type self) {
            // The scan runs in ascending VarEnum order, so when a type appears under two codes the
            // lower code wins. int is listed under VT_I4 (3) and VT_INT (22), so typeof(int)
            // yields VT_I4; uint is listed under VT_UI4 (19) and VT_UINT (23), so it yields
            // VT_UI4. Types are compared exactly, so a nullable or derived type finds no entry.
            foreach (var kvp in sVarEnumTypes__) {
                if (kvp.Value == self) {
                    return kvp.Key;
                }
            }
            return VarEnum.VT_NULL;
        }

        /// <summary>
        /// determines the corresponding variant type for a given object - just syntactic sugar
        /// </summary>
        /// <param name="self">the object that the variant should be determined for</param>
        /// <returns>var enum type corresponding to the system type of the object passed during invocation</returns>
        /// <remarks>returns VT_NULL if no mapping could be found in the present code</remarks>
        public static VarEnum GetVariantTypeFromObject(this Object self) {
            // GetType on a null object throws NullReferenceException. A boxed value reports its
            // own type, so a boxed int gives VT_I4.
            return self.GetType().GetVariantType();
        }

        /// <summary>
        /// mapping table for var enums and to appropriate .NET system objects
        /// </summary>
        private static readonly SortedList<VarEnum, Type> sVarEnumTypes__ = new SortedList<VarEnum, Type> {
            {VarEnum.VT_BOOL, typeof(Boolean)},
            {VarEnum.VT_BSTR, typeof(string)},
            {VarEnum.VT_DATE, typeof(DateTime)},
            {VarEnum.VT_I1, typeof(sbyte)},
            {VarEnum.VT_UI1, typeof(byte)},
            {VarEnum.VT_I2, typeof(short)},
            {VarEnum.VT_UI2, typeof(UInt16)},
            {VarEnum.VT_I4, typeof(Int32)},
            {VarEnum.VT_UI4, typeof(UInt32)},
            {VarEnum.VT_I8, typeof(Int64)},
            {VarEnum.VT_UI8, typeof(UInt64)},
            {VarEnum.VT_R4, typeof(Single)},
            {VarEnum.VT_R8, typeof(Double)},
            {VarEnum.VT_DECIMAL, typeof(decimal)},
            {VarEnum.VT_INT, typeof(int)},
            {VarEnum.VT_UINT, typeof(uint)},
        };
    }
}
