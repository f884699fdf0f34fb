/*
 * Converts values between types through a table of converter delegates keyed by source and target
 * type name, with enum parsing and Convert.ChangeType as fallbacks. The static constructor
 * registers the built-in converters through AddConverter. AddConverter stores each delegate in a
 * nested table and in a flat, lock-guarded cache, and SelectConverter rebuilds the cache key to
 * look one up. Every ConvertTo and ConvertList overload goes through InternalConvertTo, which
 * either swallows failures and returns a caller-supplied default or logs them and lets them
 * propagate. The generic ConvertTo<TGt> overloads without a default also turn any failure into
 * default(TGt).
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.IO;

using ZENMETIX.Toolbox.Data.Enumeration;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Enviroment;
using ZENMETIX.Toolbox.IO;
using ZENMETIX.Toolbox.IO.Logging;

using GenCollections = System.Collections.Generic;
using SysEnum = System.Enum;
using Drawing = System.Drawing;
using IOC = System.IO.Compression;



namespace ZENMETIX.Toolbox.Data.Conversion
{
    /// <summary>
    /// Static converter class 
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// Shape every registered converter follows: it gets the boxed source and the target type,
        /// with any Nullable already removed, and returns the boxed result, or null when it could
        /// not convert.
        /// </summary>
        public delegate object ConvertDelegate(object src, Type tgtType);



        /// <summary>
        /// Lowercase spellings that StringToBool accepts as true. Input is lowercased with the
        /// current culture before the lookup, so "TRUE" or "On" also match; text found in neither
        /// list is read as a number instead.
        /// </summary>
        public static readonly ReadOnlyCollection<string> BoolStringsTrue = new List<string>()
        {
            "t",
            "true",
            true.ToString().ToLowerInvariant(),
            "1",
            "-1",
            "on",
            "wahr"
        }.AsReadOnly();

        /// <summary>
        /// Lowercase spellings read as false; this list is checked only after the true list misses.
        /// </summary>
        public static readonly ReadOnlyCollection<string> BoolStringsFalse = new List<string>()
        {
            "f",
            "false",
            false.ToString().ToLowerInvariant(),
            "0",
            "off",
            "falsch"
        }.AsReadOnly();

        public const string ConvPatternWildcard = "*";


        /// <summary>
        /// Registered converters by source type name, then by target type name. Only AddConverter
        /// writes here; lookups in this file read sConvertorCache__ instead.
        /// </summary>
        private static readonly SortedList<string, SortedList<string, ConvertDelegate>> sConvertors__ = new SortedList<string, SortedList<string, ConvertDelegate>>();
        private static readonly object sConvertorCacheLock__ = new object();
        private static readonly SortedList<string, ConvertDelegate> sConvertorCache__ = new SortedList<string, ConvertDelegate>();


        #region Converter: Special String -> XX

        /// <summary>
        /// Parses with the invariant culture, so "1.5" is read as 1.5 whatever the thread culture.
        /// Unlike the other numeric converters it uses Parse rather than TryParse, so text that is
        /// not a number throws FormatException; a non-string input gives null.
        /// </summary>
        private static object StringToFloat(object instring, Type tgtType)
        {
             if (instring is string)
                return float.Parse((string)instring, CultureInfo.InvariantCulture);
                
            return null;
        }

        private static object StringToDouble(object instring, Type tgtType)
        {
            var input = instring as string;
            if(!input.IsNullOrEmpty())
            {
                double retval;
                // NumberStyles.Any admits thousands separators, exponents and surrounding white
                // space, e.g. "1,234.5" gives 1234.5. On failure null is returned, and
                // InternalConvertTo then decides between the default value and null.
                if (double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out retval))
                {
                    return retval;
                }
            }
           return null;
        }

        /// <summary>
        /// Shared by all integer targets up to 32 bits. The text is read as a double, rounded half
        /// away from zero and then changed to tgtType, so "2.5" gives 3 and "-2.5" gives -3. A
        /// value outside the target range, e.g. "300" for byte, makes ChangeType throw
        /// OverflowException, which InternalConvertTo handles according to its default-value mode.
        /// </summary>
        private static object StringToInt (object instring, Type tgtType)
        {
            var input = instring as string;

            if (! input.IsNullOrEmpty())
            {
                double retval;
                if (double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out retval))
                {
                    return System.Convert.ChangeType(Math.Round(retval, MidpointRounding.AwayFromZero), tgtType, CultureInfo.InvariantCulture);
                }
            }
            return null;
        }
        /// <summary>
        /// Uses the same double-based rounding as StringToInt, but only while the value lies
        /// strictly inside ±9007199254740992 (2^53), where every integer is exact as a double.
        /// Larger inputs such as "9223372036854775807" skip that path and are parsed directly as
        /// long, so they keep all their digits.
        /// </summary>
        private static object StringToInt64(object instring, Type tgtType)
        {
            var input = instring as string;

            if (!input.IsNullOrEmpty())
            {
                const double maxlim = (double)9007199254740992L;

                if (input != null)
                {
                    long retval;
                    try
                    {
                        double val;
                        if (double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out val)
                            && val > -maxlim && val < maxlim)
                        {
                            return System.Convert.ChangeType(Math.Round(val, MidpointRounding.AwayFromZero), tgtType, CultureInfo.InvariantCulture);
                        }
                    }
                    catch (OverflowException)
                    {
                    }

                    // Reached when the double path was skipped or overflowed. Text that fits
                    // neither route, such as "1e20", ends as OverflowException rather than a
                    // format error.
                    if (!long.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out retval))
                        throw new OverflowException();

                    return retval;
                }
            }
            return null;
        }
        /// <summary>
        /// Mirrors StringToInt64 for ulong. A negative number such as "-5" passes the range test,
        /// but ChangeType to UInt64 overflows. That exception is caught, ulong.TryParse then also
        /// fails, and OverflowException is thrown.
        /// </summary>
        private static object StringToUint64(object instring, Type tgtType)
        {
            var input = instring as string;

            if (!input.IsNullOrEmpty())
            {
                const double maxlim = (double)9007199254740992L;
                if (input != null)
                {
                    ulong retval;
                    try
                    {
                        double val;
                        if (double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out val)
                            && val > -maxlim && val < maxlim)
                        {
                            return System.Convert.ChangeType(Math.Round(val, MidpointRounding.AwayFromZero), tgtType, CultureInfo.InvariantCulture);
                        }
                    }
                    catch (OverflowException)
                    {
                    }

                    if (!ulong.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out retval))
                        throw new OverflowException();

                    return retval;
                }
            }
            return null;
        }

        

        /// <summary>
        /// Accepts "0x" or "#" followed by hex digits, e.g. "#FF0000"; the prefixes are matched
        /// case-sensitively. Other text is read as a decimal ARGB integer through the string-to-int
        /// converter. Because ConvertTo&lt;int&gt; returns 0 on failure, text that cannot be parsed
        /// yields FromArgb(0) rather than an exception.
        /// </summary>
        private static object StringToColor(object inString, Type tgtType)
        {
            var stringVal = inString as string;
            if (stringVal != null)
            {
                int value;
                // HexNumber lets eight digits fill all 32 bits, so "80FF0000" parses to a negative
                // int whose top byte is the alpha.
                if (stringVal.StartsWith("0x") && int.TryParse(stringVal.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out value))
                {
                    return HexToColor(stringVal.Substring(2), value);
                }
                if (stringVal.StartsWith("#") && int.TryParse(stringVal.Substring(1), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out value))
                {
                    return HexToColor(stringVal.Substring(1), value);
                }
            }

            int argb = ConvertTo<int>(inString);

            return Drawing::Color.FromArgb(argb);
        }

        /// <summary>
        /// A colour without alpha digits (RRGGBB) is opaque
        /// </summary>
        private static Drawing::Color HexToColor(string hexDigits, int value)
        {
            // Decides by digit count. "FF0000" (six digits) becomes red with alpha forced to 255,
            // while "80FF0000" keeps its own alpha 0x80. Short forms are forced opaque too, but
            // "F00" is read as the value 0x000F00.
            return hexDigits.Length > 6 ? Drawing::Color.FromArgb(value) : Drawing::Color.FromArgb(255, Drawing::Color.FromArgb(value));
        }

        private static object StringToChar(object inString, Type tgtType)
        {
            var stringVal = inString as string;
            // Takes only the first character, so "abc" gives 'a'; null or empty input returns
            // null.
            return stringVal.IsNullOrEmpty() ? null : (object)stringVal[0];
        }

        #endregion Converter: Special String -> XX

        #region Converter: Special XX -> String

        /// <summary>
        /// Unboxes directly, which the int source key of its registration allows. The int is read
        /// as a full ARGB value, so 0x00FF0000 is fully transparent red.
        /// </summary>
        private static object IntToColor(object inValue, Type tgtType)
        {
            return Drawing::Color.FromArgb((int)inValue);
        }


        /// <summary>
        /// Turns the char into a one-character string so the same tables apply: 't', '1', 'f' and
        /// '0' map directly, and a digit like '5' falls through to the numeric test.
        /// </summary>
        private static object CharToBool(object inChar, Type tgtType)
        {
            object s = inChar;

            if (inChar is char)
                s = new StringBuilder().Append(s).ToString();

            return StringToBool(s, tgtType);
        }
        /// <summary>
        /// Resolution order: null or empty gives false, then the true list, then the false list,
        /// then a numeric reading in which any nonzero number is true. For example "2" gives true
        /// and "0.0" gives false. "yes" is not a number, so ConvertTo(0.0) returns its default 0.0
        /// and the result is false.
        /// </summary>
        private static object StringToBool(object inString, Type tgtType)
        {
            var stringVal = inString as string;

            if (!string.IsNullOrEmpty(stringVal))
            {
                stringVal = stringVal.ToLower(CultureInfo.CurrentCulture);
                if (BoolStringsTrue.Contains(stringVal))
                        return true;
                if (BoolStringsFalse.Contains(stringVal))
                        return false;
                return System.Convert.ToBoolean(stringVal.ConvertTo(0.0));
            }

            return false;
        }
        /// <summary>
        /// Writes "1" or "0", which appear in the bool string lists, so the output reads back
        /// through StringToBool.
        /// </summary>
        private static object BoolToString(object inBool, Type tgtType)
        {
            if (inBool is bool)
            {
                var boolVal = (bool) inBool;

                if (!boolVal)
                    return "0";

                return "1";
            }

            return null;
        }

        /// <summary>
        /// Encodes as UTF-8 without a byte order mark; ByteArrayToString reads the bytes back to
        /// the same string.
        /// </summary>
        private static object StringToByteArray(object inString, Type tgtType)
        {
            var stringVal = inString as string;

            if (stringVal == null)
                return null;

            return Encoding.UTF8.GetBytes(stringVal);
        }

        private static object ByteArrayToString(object inBytes, Type tgtType)
        {
            var byteArray = inBytes as byte[];

            if (byteArray == null)
                return null;

            // StreamReader defaults to UTF-8 and honours a leading byte order mark, so bytes
            // produced by StringToByteArray round-trip.
            return new StreamReader(new MemoryStream(byteArray)).ReadToEnd();
        }

        private static object StringToTimeSpan(object inString, Type tgtType)
        {
            // Parses with the current culture. Malformed text throws FormatException, which
            // InternalConvertTo either swallows or rethrows.
            return TimeSpan.Parse((string)inString);
        }


        /// <summary>
        /// BinaryWriter stores a decimal as 16 bytes, the layout BytesToDecimal reads back.
        /// </summary>
        public static object DecimalToBytes(object dec, Type tgtType)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                {
                    writer.Write((decimal)dec);
                    return stream.ToArray();
                }
            }
        }

        public static object BytesToDecimal(object inValue, Type tgtType)
        {
            var convertValue = (byte[])inValue;
            // A one-byte array is taken as a single character, so the byte for '7' gives 7m; any
            // byte that is not a digit character makes Decimal.Parse throw.
            if (convertValue.Length == 1)
            {
                return Decimal.Parse(((char)convertValue[0]).ToString(CultureInfo.InvariantCulture));
            }

            using (var stream = new MemoryStream(convertValue))
            {
                using (var reader = new BinaryReader(stream))
                {
                    // Needs at least 16 bytes; a shorter array throws EndOfStreamException, and
                    // any extra bytes are ignored.
                    return reader.ReadDecimal();
                }
            }
        }

        /// <summary>
        /// Maps the short names used by TypeToString back to CLR types without regard to case, so
        /// "int32" and "Int32" both give Int32. "INT8" and "CHAR" both yield char, and "DATE" and
        /// "TIME" both yield DateTime. Other names go to Type.GetType with their original casing,
        /// which returns null for unknown names; InternalConvertTo treats that null as a failed
        /// conversion.
        /// </summary>
        public static object StringToType(object inValue, Type tgtType)
        {
            var testStr = inValue as string;
            if (testStr == null)
                return null;

            switch (testStr.ToUpperInvariant())
            {
                case "BOOL":
                    return typeof(bool);
                case "STR":
                    return typeof(string);
                case "UINT8":
                case "BYTE":
                    return typeof(byte);
                case "INT8":
                case "CHAR":
                    return typeof(char);
                case "INT16":
                    return typeof(Int16);
                case "UINT16":
                    return typeof(UInt16);
                case "INT32":
                    return typeof(Int32);
                case "UINT32":
                    return typeof(UInt32);
                case "INT64":
                    return typeof(Int64);
                case "UINT64":
                    return typeof(UInt64);
                case "FLOAT":
                    return typeof(float);
                case "DOUBLE":
                    return typeof(double);
                case "DATE":
                case "TIME":
                    return typeof(DateTime);
            }
            return Type.GetType(testStr);
        }

        /// <summary>
        /// Inverse of StringToType for the listed types, always emitting one fixed alias: byte
        /// becomes "BYTE" (not "UINT8") and DateTime becomes "DATE". Any type not listed, including
        /// sbyte and decimal, falls back to "STR".
        /// </summary>
        public static string TypeToString(Type type)
        {
            if (typeof(bool) == type)
                return "BOOL";
            if (typeof(string) == type)
                return "STR";
            if (typeof(byte) == type)
                return "BYTE";
            if (typeof(char) == type)
                return "CHAR";
            if (typeof(Int16) == type)
                return "INT16";
            if (typeof(UInt16) == type)
                return "UINT16";
            if (typeof(Int32) == type)
                return "INT32";
            if (typeof(UInt32) == type)
                return "UINT32";
            if (typeof(Int64) == type)
                return "INT64";
            if (typeof(UInt64) == type)
                return "UINT64";
            if (typeof(float) == type)
                return "FLOAT";
            if (typeof(double) == type)
                return "DOUBLE";
            if (typeof(DateTime) == type)
                return "DATE";
            return "STR";
        }

        #endregion Converter: Special XX -> String 
        #region Converting Engine
        /// <summary>
        /// Runs once before the class is first used and fills both tables. Keys come from
        /// Type.ToString(), e.g. "System.Drawing.Color", the same form InternalConvertTo builds
        /// from runtime types. A later AddConverter call for the same pair replaces the entry.
        /// </summary>
        static Converter()
        {
            AddConverter<string, Drawing::Color>(StringToColor);
            AddConverter<int, Drawing::Color>(IntToColor);

            AddConverter<byte[], string>(ByteArrayToString);

            AddConverter<char, bool>(CharToBool);
            AddConverter<char, bool?>(CharToBool);

            AddConverter<bool, string>(BoolToString);
            AddConverter<bool?, string>(BoolToString);
            AddConverter<decimal, byte[]>(DecimalToBytes);
            AddConverter<byte[], decimal>(BytesToDecimal);
            AddConverter<string, TimeSpan>(StringToTimeSpan);
            AddConverter<string, bool>(StringToBool);
            AddConverter<string, bool?>(StringToBool);

            AddConverter<string, float>(StringToFloat);
            AddConverter<string, double>(StringToDouble);

            AddConverter<string, char>(StringToChar);
            AddConverter<string, sbyte>(StringToInt);
            AddConverter<string, Int16>(StringToInt);
            AddConverter<string, Int32>(StringToInt);
            AddConverter<string, Int64>(StringToInt64);

            AddConverter<string, byte>(StringToInt);
            AddConverter<string, UInt16>(StringToInt);
            AddConverter<string, UInt32>(StringToInt);
            AddConverter<string, UInt64>(StringToUint64);

            AddConverter<string, byte[]>(StringToByteArray);

            AddConverter<string, Type>(StringToType);
        }

        /// <summary>
        /// Builds the keys from Type.ToString(), so generic types include their arguments, e.g.
        /// "System.Nullable`1[System.Boolean]".
        /// </summary>
        public static void AddConverter<TSrc, TGt>(ConvertDelegate converter)
        {
            string srcType = typeof(TSrc).ToString();
            string tgtType = typeof(TGt).ToString();

            AddConverter(srcType, tgtType, converter);
        }

        /// <summary>
        /// Registers or replaces the delegate for the exact source and target strings. Patterns are
        /// stored verbatim; because SelectConverter matches only the exact composed key, an entry
        /// is used only when its strings equal runtime type names.
        /// </summary>
        public static void AddConverter(string srcPattern, string tgtPattern, ConvertDelegate converter)
        {
            string src = srcPattern;
            string tgt = tgtPattern;

            if (!sConvertors__.ContainsKey(src))
                sConvertors__[src] = new SortedList<string, ConvertDelegate>();

            sConvertors__[src][tgt] = converter;

            // Must match the key format in SelectConverter character for character, or lookups
            // will miss.
            string key = new StringBuilder().Append("@_@").Append(src).Append("@'@").Append(tgt).ToString();

            lock (sConvertorCacheLock__)
            {
                sConvertorCache__[key] = converter;
            }
        }


        /// <summary>
        /// Returns the delegate for the exact pair, or null; on null, InternalConvertTo moves on to
        /// the enum and ChangeType fallbacks.
        /// </summary>
        private static ConvertDelegate SelectConverter(string srcType, string tgtType)
        {
            string cacheKey = new StringBuilder().Append("@_@").Append(srcType).Append("@'@").Append(tgtType).ToString();

            lock (sConvertorCacheLock__)
            {
                ConvertDelegate convOut;
                if (sConvertorCache__.TryGetValue(cacheKey, out convOut))
                {
                    return convOut;
                }
            }

            return null;

        }
        #endregion Converting Engine



        /// <summary>
        /// Converts element by element with the default-less ConvertTo&lt;TGt&gt;. An element that
        /// cannot be converted becomes default(TGt), so the output has as many items as the input;
        /// a null sequence throws.
        /// </summary>
        public static GenCollections.List<TGt> ConvertList<TGt>(this System.Collections.IEnumerable self)
        {
            var retVal = new List<TGt>();
            foreach (object obj in self)
            {
                retVal.Add(ConvertTo<TGt>(obj));
            }
            return retVal;
        }

        /// <summary>
        /// Same as the overload above, but passes culture on to the enum and ChangeType fallbacks.
        /// </summary>
        public static GenCollections.List<TGt> ConvertList<TGt>(this System.Collections.IEnumerable self, CultureInfo culture)
        {
            var retVal = new GenCollections.List<TGt>();
            foreach (object obj in self)
            {
                retVal.Add(ConvertTo<TGt>(obj, culture));
            }
            return retVal;
        }

        #region ConvertTo

        /// <summary>
        /// Failure-tolerant form: a null source, a converter that throws or returns null, or a
        /// failed fallback all yield defaultValue.
        /// </summary>
        public static TGt ConvertTo<TGt>(this object self, TGt defaultValue)
        {
            return (TGt)InternalConvertTo(self, typeof(TGt), null, true, defaultValue);
        }

        public static TGt ConvertTo<TGt>(this object self, TGt defaultValue, CultureInfo culture)
        {
            return (TGt)InternalConvertTo(self, typeof(TGt), culture, true, defaultValue);
        }

        public static object ConvertTo(this object self, Type tgtType, object defaultValue)
        {
            return InternalConvertTo(self, tgtType, null, true, defaultValue);
        }

        public static object ConvertTo(this object self, Type tgtType, object defaultValue, CultureInfo culture)
        {
            return InternalConvertTo(self, tgtType, culture, true, defaultValue);
        }

        /// <summary>
        /// Strict form: conversion errors are logged and then propagate to the caller; a null
        /// source returns null.
        /// </summary>
        public static object ConvertTo(this object self, Type tgtType)
        {
            return InternalConvertTo(self, tgtType, null, false, null);
        }

        public static object ConvertTo(this object self, Type tgtType, CultureInfo culture)
        {
            return InternalConvertTo(self, tgtType, culture, false, null);
        }

        /// <summary>
        /// Decision order: a null source returns defaultValue, identical types return self, a
        /// Nullable&lt;T&gt; target is reduced to T, then comes a registered converter, else enum
        /// handling, else Convert.ChangeType. Only one of these three branches runs, so if a
        /// registered converter fails, enum handling and ChangeType are not tried. With
        /// useDefaultValue each branch catches its own errors and falls through to defaultValue;
        /// without it, errors reach the outer catch. Example: "12.5" to int uses StringToInt and
        /// returns 13.
        /// </summary>
        private static object InternalConvertTo(this object self, Type tgtType, CultureInfo culture, bool useDefaultValue, object defaultValue)
        {
                try
                {
                    CultureInfo conversionCulture = culture;
                    object refSelf = self;
                    if (self == null)
                        return defaultValue;
                    Type selfType = self.GetType();
                    if (selfType == tgtType)
                        return self;

                    if ((tgtType.IsGenericType) && (tgtType.GetGenericTypeDefinition() == typeof(Nullable<>)))
                    {
                        // Boxing never produces a Nullable, so int? is looked up as int, and the
                        // boxed int result still casts to int?.
                        tgtType = Nullable.GetUnderlyingType(tgtType);
                    }

                    var conv = SelectConverter(selfType.ToString(), tgtType.ToString());

                    if (conv != null)
                    {
                        object retVal;

                        if (!useDefaultValue)
                        {
                            // A null result is returned as is here; for a value-type TGt, the
                            // caller's cast then throws.
                            return conv(self, tgtType);
                        }

                        try
                        {
                            retVal = conv(self, tgtType);
                            // Null counts as failure, so "abc" to int with default 7 returns 7.
                            if (retVal != null)
                                return retVal;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (tgtType.IsEnum)
                    {
                        if (!useDefaultValue)
                        {
                            if (selfType == typeof(string))
                            {
                                // A description match is tried before the member name. Enum.Parse
                                // then matches names or numeric text while ignoring case, e.g.
                                // "red" for a member named Red.
                                var enumRes = EnumHelper.ParseDescription((string)refSelf, true, tgtType);
                                if (enumRes != null)
                                    return enumRes;

                                return SysEnum.Parse(tgtType, (string)refSelf, true);
                            }
                            // Input that is not a string is first changed to the enum's underlying
                            // type, so a long 2 becomes the enum value 2 provided 2 fits that
                            // type.
                            return SysEnum.ToObject(tgtType, System.Convert.ChangeType(refSelf, SysEnum.GetUnderlyingType(tgtType), conversionCulture));
                        }
                        try
                        {
                            if (selfType == typeof(string))
                            {
                                var enumRes = EnumHelper.ParseDescription((string)refSelf, true, tgtType);
                                if (enumRes != null)
                                    return enumRes;

                                return SysEnum.Parse(tgtType, (string)refSelf, true);
                            }
                            return SysEnum.ToObject(tgtType, System.Convert.ChangeType(refSelf, SysEnum.GetUnderlyingType(tgtType), conversionCulture));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        if (!useDefaultValue)
                        {
                            // With a null culture, ChangeType uses the current culture; a source
                            // that does not implement IConvertible throws InvalidCastException.
                            var convvalue = System.Convert.ChangeType(refSelf, tgtType, conversionCulture);
                            return convvalue;
                        }
                        try
                        {
                            var convvalue = System.Convert.ChangeType(refSelf, tgtType, conversionCulture);
                            return convvalue;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    return defaultValue;
                }
                catch (Exception e)
                {
                    // Logging is optional and at Debug level; the bare throw rethrows the same
                    // exception with its stack trace.
                    if (Globals.Logger != null)
                    {
                        Globals.Logger.WriteLog(
                        new LogEntryBag(LogLevel.Debug,
                        string.Format("ConvertTo error: SourceType: {0} , TargetType: {1} , Exception: {2}",
                        self.GetType().FullName,
                        tgtType != null ? tgtType.FullName : null,
                        e)));
                    }

                    throw;
                }
            
            
        }

        /// <summary>
        /// Same like ConvertTo&lt;TGt&gt; but no defaultValue will be returned in case of an exception.
        /// The default type value (0 for int, unintialized for struct, null for class, etc.) will be returned.
        /// </summary>
        /// <returns>The converteded value.</returns>
        public static TGt ConvertTo<TGt>(this object self)
        {
            TGt retval = default(TGt);
            try
            {
                // Passes default(TGt) as defaultValue, which is returned only for a null source
                // because useDefaultValue is false.
                retval = (TGt)InternalConvertTo(self, typeof (TGt), null, false, retval);
            }
            catch (Exception)
            {
                // Catches everything, including the NullReferenceException from casting a null
                // result to a value type; for example "abc" to int gives 0.
                retval = default(TGt);
            }
            return retval;
        }


        /// <summary>
        /// Same like ConvertTo&lt;TGt&gt; but no defaultValue will be returned in case of an exception.
        /// The default type value (0 for int, unintialized for struct, null for class, etc.) will be returned.
        /// </summary>
        /// <returns>The converteded value.</returns>
        public static TGt ConvertTo<TGt>(this object self, CultureInfo culture)
        {
            TGt retval = default(TGt);
            try
            {
                // Same as the overload above, but with culture used by the enum and ChangeType
                // fallbacks.
                retval = (TGt)InternalConvertTo(self, typeof(TGt), culture, false, retval);
            }
            catch (Exception)
            {
                retval = default(TGt);
            }
            return retval;
        }
        #endregion ConvertTo

    }

}
