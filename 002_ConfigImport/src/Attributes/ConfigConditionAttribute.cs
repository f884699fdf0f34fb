/*
 * An attribute that pairs a read or write method with a condition, which Evaluate tests against a
 * value. Strings go to EvaluateString, where HasData rejects null and empty strings and NotNull
 * rejects only null. Any other value, including null, fails both conditions only when it is null.
 * None accepts everything.
 */
using System;

namespace ConfigImport.Attributes {
    public class ConfigConditionAttribute : Attribute {
        public enum ConfigConditonMethod {
            None,
            NotNull,
            HasData,
        }
        public enum ConfigMethod {
            Read,
            Write,
        }
        public ConfigConditionAttribute(ConfigMethod method, ConfigConditonMethod condition) {
            Method = method;
            ConfigConditon = condition;
        }
        public ConfigMethod Method { get; set; }
        public ConfigConditonMethod ConfigConditon { get; protected set; }
        /// <summary>
        /// Returns true unless the chosen condition fails. For example, an empty string fails
        /// HasData but passes NotNull.
        /// </summary>
        protected bool EvaluateString(string data) {
            switch (ConfigConditon) {
            case ConfigConditonMethod.HasData:
                if (string.IsNullOrEmpty(data)) {
                    return false;
                }
                break;
            case ConfigConditonMethod.NotNull:
                if (data == null) {
                    return false;
                }
                break;
            }
            return true;
        }
        public bool Evaluate(object data) {
            // A null value is not a string, so it goes to the else branch and fails both
            // conditions.
            if (data is string) {
                return EvaluateString(data as string);
            } else {
                switch (ConfigConditon) {
                case ConfigConditonMethod.HasData:
                case ConfigConditonMethod.NotNull:
                    if (data == null) {
                        return false;
                    }
                    break;
                }
            }
            return true;
        }
    }
}
