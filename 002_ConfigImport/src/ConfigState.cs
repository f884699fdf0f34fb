namespace ConfigImport {
    public enum ConfigState {
        /// <summary>
        /// this line is active and should be used
        /// </summary>
        Enabled,
        /// <summary>
        /// commented is disabled but actually not a comment
        /// </summary>
        Disabled,
        /// <summary>
        /// this line is only a user comment for this and has to be interpreted so
        /// </summary>
        Comment,
    }
}
