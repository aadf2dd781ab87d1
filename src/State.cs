namespace WelraLix.ExcelAddIn
{
    // Define an enumeration for state
    public enum State
    {
        /// <summary>
        /// Error is 0, so an unassigned State reads as Error, not Success.
        /// </summary>
        Error,
        Success
    }
}
