/*
 * An empty marker attribute that holds no data or members.
 */
using System;

namespace ConfigImport.Attributes {
    public class ConfigAttributeIsCommentCsv : Attribute {
        public ConfigAttributeIsCommentCsv() {
        }
    }
}
