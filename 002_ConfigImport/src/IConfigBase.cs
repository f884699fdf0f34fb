namespace ConfigImport {
    public interface IConfigBase {
        /// <summary>
        /// Config entry state can be enabled, commented or disabled.
        /// The difference between command and disabled, is the interpretation of a user.
        /// A comment is a line for documenting and a disabled config line could be re-active in a second.
        /// Normaly only the enabled ones are used.
        /// </summary>
        ConfigState State { get; set; }
        /// <summary>
        /// an optional comment. Could be used to provide documentation options on the current config line.
        /// </summary>
        string Comment { get; set; }
    }
}
