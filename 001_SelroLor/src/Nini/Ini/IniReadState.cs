namespace SelroLor.Nini.Ini
{
    /// <summary>
    /// Notes what state the FileIniDataReader is currently in.
    /// </summary>
    public enum IniReadState
    {
        /// <summary>
        /// The IsOpened method has not been called, and the file hasn't been opened.
        /// </summary>
        Closed,
        /// <summary>
        /// EOF in the file.
        /// </summary>
        EndOfFile,
        /// <summary>
        /// In an error state.  EOF is set to true.
        /// </summary>
        Error,
        /// <summary>
        /// Initial state.  Close method not called, but no reads made.
        /// </summary>
        Initial,
        /// <summary>
        /// Currently reading the file, so it's interactive.
        /// </summary>
        Interactive
    }
}
