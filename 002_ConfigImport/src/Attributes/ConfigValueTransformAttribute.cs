/*
 * An attribute that holds one transform for reading and one for writing, each a delegate that maps
 * a value to a new value. The enum constructor picks built-in string or bool conversions through
 * GetDelegate. The other constructor binds named methods on the given types by reflection. Any
 * side left unset, or set to None, becomes a lambda that returns its input unchanged, so the enum
 * constructor never leaves a transform null.
 */
using System;

namespace ConfigImport.Attributes {
    public class ConfigValueTransformAttribute : Attribute {
        public enum ConfigValueTransform {
            None,
            ToUpper,
            ToLower,
            FirstUpElseDown,
            BoolToBmsString,
        }
        /// <summary>
        /// Takes the incoming value and returns the converted one; an implementation may return the
        /// input itself.
        /// </summary>
        public delegate object TransformDelegate(object invalue);
        public ConfigValueTransformAttribute(ConfigValueTransform readConvert, ConfigValueTransform writeConvert) {
            ReadTransform = GetDelegate(readConvert);
            WriteTransform = GetDelegate(writeConvert);
        }
        /// <summary>
        /// Each side binds to the named method only when both its type and its name are given;
        /// otherwise values pass through unchanged.
        /// </summary>
        public ConfigValueTransformAttribute(Type readType, string readName, Type writeType, string writeName) {
            if (readType != null && !string.IsNullOrEmpty(readName)) {
                ReadTransform = Delegate.CreateDelegate(typeof(TransformDelegate), readType.GetMethod(readName)) as TransformDelegate;
            } else {
                ReadTransform = (invalue) => { return invalue; };
            }
            if (writeType != null && !string.IsNullOrEmpty(writeName)) {
                WriteTransform = Delegate.CreateDelegate(typeof(TransformDelegate), writeType.GetMethod(writeName)) as TransformDelegate;
            } else {
                WriteTransform = (invalue) => { return invalue; };
            }
        }
        /// <summary>
        /// Each built-in string transform returns its input as is when it is not a non-empty
        /// string.
        /// </summary>
        private object ToUpper(object inValue) {
            var S = inValue as string;
            if (!string.IsNullOrEmpty(S)) {
                return S.ToUpperInvariant();
            }
            return inValue;
        }
        private object ToLower(object inValue) {
            var S = inValue as string;
            if (!string.IsNullOrEmpty(S)) {
                return S.ToLowerInvariant();
            }
            return inValue;
        }
        /// <summary>
        /// Lowercases the whole string, then uppercases its first character. For example, "hELLO"
        /// becomes "Hello", and "a" becomes "A" with no second part appended.
        /// </summary>
        private object FirstUpElseDown(object inValue) {
            var S = inValue as string;
            if (!string.IsNullOrEmpty(S)) {
                var Lower = S.ToLowerInvariant();
                var Res = Lower.Substring(0, 1).ToUpperInvariant();
                if (Lower.Length > 1) {
                    return Res + Lower.Substring(1);
                }
                return Res;
            }
            return inValue;
        }
        /// <summary>
        /// Maps a boxed bool to "T" or "F"; any other value, including null, is returned as is.
        /// </summary>
        private object BoolToBmsString(object inValue) {
            var getBool = inValue as bool?;
            if (getBool == null) {
                return inValue;
            } else if (getBool.Value) {
                return "T";
            }
            return "F";
        }
        /// <summary>
        /// Simple helper function to transfer some
        /// transform needs into code functions.
        /// </summary>
        /// <param name="transformStyle"></param>
        /// <returns></returns>
        protected TransformDelegate GetDelegate(ConfigValueTransform transformStyle) {
            // Values not listed here, including None, reach the identity lambda below.
            switch (transformStyle) {
            case ConfigValueTransform.ToLower: return ToLower;
            case ConfigValueTransform.ToUpper: return ToUpper;
            case ConfigValueTransform.FirstUpElseDown: return FirstUpElseDown;
            case ConfigValueTransform.BoolToBmsString: return BoolToBmsString;
            }
            return (invalue) => { return invalue; };
        }
        public TransformDelegate ReadTransform { get; protected set; }
        public TransformDelegate WriteTransform { get; protected set; }
    }
}
