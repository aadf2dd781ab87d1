namespace WelraLix.ExcelAddIn
{
    // Define an enumeration for column types
    public enum ColType
    {
        /// <summary>
        /// Members take 0, 1, 2 in order; Header is the default.
        /// </summary>
        Header,
        Meta,
        Field
    }
}
