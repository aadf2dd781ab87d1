namespace WelraLix.ExcelAddIn
{
    // Define an enumeration for validation error types
    public enum ValidationErrorType
    {
        /// <summary>
        /// None is 0 and the default; reordering members changes their integer values.
        /// </summary>
        None,
        Required,
        AttributeDoesNotExist,
        Invalid,
        Success,
        NotEdit
    }
}
