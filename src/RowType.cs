namespace WelraLix.ExcelAddIn
{
    // Define an enumeration for row types
    public enum RowType
    {
        /// <summary>
        /// Header is 0, so an uninitialised RowType reads as Header.
        /// </summary>
        Header,
        Data
    }
}
