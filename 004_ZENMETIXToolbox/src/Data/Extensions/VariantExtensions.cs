/*
 * Maps type codes to .NET types through plain switch statements: TypeForVar translates a COM
 * VarEnum value, and SystemTypeFromVoyagerString translates a type name given as text. Both
 * methods fall back to typeof(object) for anything they do not list, so they never return null,
 * and callers must test for object to detect an unknown code. The two mappings are independent of
 * each other and of the table in VarEnumExtension, and they do not always agree with it. For
 * example, VT_BOOL, VT_DATE and VT_DECIMAL land on object here.
 */
using System;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace ZENMETIX.Toolbox.Data.Extensions {
    /// <summary>
    /// Extensions that allow to translate a native variant types 
    /// into datatypes in .NET 
    /// </summary>
    public static class VariantExtensions {
        /// <summary>
        /// Determines the system type of a given var type and 
        /// return the type in .NET
        /// </summary>
        /// <param name="self">enum flag marking the variant as one of the COM varaint types</param>
        /// <returns>mapped system type</returns>
        /// <remarks>returns the object type if no mapping is possible</remarks>
        public static Type TypeForVar(this VarEnum self) {
            // Several codes share a target: VT_HRESULT, VT_ERROR, VT_INT and VT_I4 all give int,
            // VT_UINT and VT_UI4 both give uint, and the three string codes give string.
            switch (self) {
                case VarEnum.VT_HRESULT:
                    return typeof(int);
                // VT_VOID yields typeof(void), a Type that has no instances, so callers that
                // create values from the result need to handle it separately.
                case VarEnum.VT_VOID:
                    return typeof(void);
                case VarEnum.VT_UINT:
                    return typeof(uint);
                case VarEnum.VT_INT:
                    return typeof(int);
                case VarEnum.VT_UI1:
                    return typeof(byte);
                case VarEnum.VT_UI2:
                    return typeof(ushort);
                case VarEnum.VT_UI4:
                    return typeof(uint);
                case VarEnum.VT_UI8:
                    return typeof(ulong);
                case VarEnum.VT_I1:
                    return typeof(sbyte);
                case VarEnum.VT_I2:
                    return typeof(short);
                case VarEnum.VT_I4:
                    return typeof(int);
                case VarEnum.VT_I8:
                    return typeof(long);
                case VarEnum.VT_R4:
                    return typeof(float);
                case VarEnum.VT_R8:
                    return typeof(double);
                case VarEnum.VT_ERROR:
                    return typeof(int);
                case VarEnum.VT_BSTR:
                case VarEnum.VT_LPSTR:
                case VarEnum.VT_LPWSTR:
                    return typeof (string);
                // Every other code falls through to object, including VT_BOOL, VT_DATE, VT_DECIMAL
                // and values combined with flags such as VT_ARRAY or VT_BYREF, since the switch
                // matches exact values only.
                default:
                    return typeof(Object);
            }
        }

        /// <summary>
        /// Maps a voyager datatype into the type it represents in .net
        /// </summary>
        /// <param name="dtStringRepr">voyager type as string denominator</param>
        /// <returns>representing dotnet types</returns>
        public static Type SystemTypeFromVoyagerString(this String dtStringRepr) {
            // The name is lowered with the invariant culture first, so "Int32", "INT32" and
            // "int32" map alike. A null name throws NullReferenceException before any case is
            // tried.
            switch (dtStringRepr.ToLowerInvariant()) {
                    case "bool" :
                        return typeof (bool);
                    case "bytearray" :
                        return typeof (Byte[]);
                    case "date" :
                        return typeof (DateTime);
                    // handle and wid share the 64-bit integer type.
                    case "handle":
                    case "wid" :
                        return typeof (Int64);
                    case "int8" :
                        return typeof (SByte);
                    case "int16" :
                        return typeof (Int16);
                    case "int32" :
                        return typeof (Int32);
                    case "int64" :
                        return typeof (Int64);
                    case "uint8" :
                        return typeof (Byte);
                    case "uint16" :
                        return typeof (UInt16);
                    case "uint32" :
                        return typeof (UInt32);
                    case "uint64" :
                        return typeof (UInt64);
                    case "real32" :
                        return typeof (Single);
                    case "real64" :
                        return typeof (Double);
                    case "str_unicode" :
                        return typeof (String);
                    // empty maps to typeof(void), while last, null and every unlisted name map to
                    // object, so an unknown name cannot be told apart from a known null name by
                    // the result.
                    case "empty" :
                        return typeof(void);
                case "last":
                case "null":
                    return typeof(Object);
                default:
                        return typeof(Object);
            }
        }


    }
}
