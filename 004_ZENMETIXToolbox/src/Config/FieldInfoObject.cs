/*
 * Wraps a reflected field with a read and a write transform and with value conditions grouped by
 * direction, so values can be checked, transformed and converted as they move into or out of an
 * object. ParseAttributes fills the transforms and conditions from the field's attributes and
 * needs FieldInfo set first. SetObjectValue and GetObjectValueAfterCondition then use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Base.Delegates;
using ZENMETIX.Toolbox.Data.Conversion;

namespace ZENMETIX.Toolbox.Config {
    /// <summary>
    /// Kapselt einige MEtadatan zum Reflectionsobjekt
    /// </summary>
    public class FieldInfoObject {
        /// <summary>
        /// Entsprechende Reflecteiondaten
        /// </summary>
        public FieldInfo FieldInfo {
            get;
            set;
        }

        public ConfigValueTransformAttribute.TransformDelegate ReadTransformator {
            get;
            set;
        }
        
        public ConfigValueTransformAttribute.TransformDelegate WriteTransformator {
            get;
            set;
        }

        public SortedList<ConfigConditionAttribute.ConfigMethod, List<ConfigConditionAttribute>> Conditions {
            get;
            protected set;
        }
        
        public FieldInfoObject() {
            FieldInfo = null;
            // Both transforms default to identity, so fields without a
            // ConfigValueTransformAttribute pass values through unchanged.
            ReadTransformator = (invalue) => invalue;
            WriteTransformator = (invalue) => invalue;
            Conditions = new SortedList<ConfigConditionAttribute.ConfigMethod, List<ConfigConditionAttribute>>();
        }

        /// <summary>
        /// Conditions are grouped by their Method; calling ParseAttributes twice adds the same
        /// conditions again.
        /// </summary>
        public void AddCondition(ConfigConditionAttribute condition) {
            if (!Conditions.ContainsKey(condition.Method)) {
                Conditions[condition.Method] = new List<ConfigConditionAttribute>();
            }
            Conditions[condition.Method].Add(condition);
        }

        public bool ValidateValue(ConfigConditionAttribute.ConfigMethod method, object value) {
            // A direction with no conditions always passes; otherwise every condition must accept
            // the value.
            return !Conditions.ContainsKey(method) || Conditions[method].All((condition) => condition.Evaluate(value));
        }

        public void SetObjectValue(object tgtObject, object value) {
            // The condition sees the raw value before the read transform; if it fails, the field
            // keeps its old value and no error is raised.
            if (ValidateValue(ConfigConditionAttribute.ConfigMethod.Read, value)) {
                FieldInfo.SetValue(tgtObject, Converter.ConvertTo(ReadTransformator(value), FieldInfo.FieldType));
            }
        }

        public void GetObjectValueAfterCondition(object srcObject, ConsumerDelegate<object> consumer) {
            if (consumer == null) {
                return;
            }
            // Conditions are checked on the stored field value, and only the transformed result
            // reaches the consumer; nothing is passed when a condition fails.
            var value = FieldInfo.GetValue(srcObject);
            if (ValidateValue(ConfigConditionAttribute.ConfigMethod.Write, value)) {
                consumer(WriteTransformator(value));
            }
        }

        public void ParseAttributes() {
            var configValueTransform = FieldInfo.GetCustomAttributes(typeof(ConfigValueTransformAttribute), true) as ConfigValueTransformAttribute[];
            if (configValueTransform != null && configValueTransform.Length > 0) {
                // Only the first transform attribute is used.
                ReadTransformator = configValueTransform[0].ReadTransform;
                WriteTransformator = configValueTransform[0].WriteTransform;
            }
            var configCondition = FieldInfo.GetCustomAttributes(typeof(ConfigConditionAttribute), true) as ConfigConditionAttribute[];
            if (configCondition != null) {
                foreach (var cond in configCondition) {
                    AddCondition(cond);
                }
            }
        }
    }
}
