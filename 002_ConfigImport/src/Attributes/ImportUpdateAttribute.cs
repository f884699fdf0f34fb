using System;

namespace ConfigImport.Attributes {
    /// <summary>
    /// Usefull to guarantee a error free user interface. All widget change events
    /// can be supressed if the update is comming from from an file import operation.
    /// </summary>
    public class ImportUpdateAttribute : Attribute {
        public ImportUpdateAttribute() {
        }
    }
}
