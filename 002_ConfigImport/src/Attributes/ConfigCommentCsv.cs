/*
 * An attribute that stores a comment text and an error text, both set once by its constructor.
 */
using System;

namespace ConfigImport.Attributes {
    public class ConfigCommentCsv : Attribute {
        public ConfigCommentCsv(string comment, string errorText = "") {
            Comment = comment;
            ErrorText = errorText;
        }
        /// <summary>
        /// Both values can only be set from within this class or a subclass.
        /// </summary>
        public string Comment { get; protected set; }
        public string ErrorText { get; protected set; }
    }
}
