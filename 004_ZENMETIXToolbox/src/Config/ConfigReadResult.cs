namespace ZENMETIX.Toolbox.Config {
    /// <summary>
    /// Ergebnis beim Einlesen
    /// </summary>
    public class ConfigReadResult<T> {

        /// <summary>
        /// True, wenn alles OK
        /// </summary>
        public bool Success {
            get;
        }

        /// <summary>
        /// Objekt mit den Daten wenn Success == true
        /// </summary>
        public T Result {
            get;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ConfigReadResult(bool success, T result) {
            Success = success;
            Result = result;
        }
    }
}
