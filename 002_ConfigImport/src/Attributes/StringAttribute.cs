using System;

namespace ConfigImport.Attributes {
    public class StringAttribute : Attribute, INamedAttribute {
        /// <summary>
        /// This is only a normal value definition as string.
        /// Depended of the caller, this string can be transformed into several ways.
        /// E.g. it could be a path or a NAME or the like.
        /// </summary>
        public string Value { get; set; }
        public StringAttribute(string value) {
            this.Value = value;
        }
        #region INamedAttribute
        public string KeyName { get => Value; }
        #endregion INamedAttribute
    }
}
