using System;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Config {
    /// <summary>
    /// Fehlerprotokoll für das Einlesen der Config
    /// </summary>
    public class ConfigError {
        public enum CommentSection {
            Name = 0,
            Position = 1,
            LineNr = 2,
            ErrorText = 3
        }
        /// <summary>
        /// Referenz auf die aufgetretene Exception
        /// </summary>
        public Exception ErrorException {
            get;
            set;
        }

        /// <summary>
        /// Objekt bei dem der Fehler auftrat
        /// </summary>
        public Object ConfigObject {
            get;
            set;
        }

        /// <summary>
        /// Typ, bei dem der Fehler auftrat
        /// </summary>
        public Type PropertyType {
            get;
            set;
        }

        /// <summary>
        /// Eigenschaft, bei der der Fehler auftrat
        /// </summary>
        public string PropertyName {
            get;
            set;
        }


        /// <summary>
        /// Kommentar/Einordnung des ConfigErrors
        /// </summary>
        public SortedList<CommentSection, string> Comment {
            get;
            set;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ConfigError() {
            Comment = new SortedList<CommentSection, string>();
        }
    }
}
