using System;

namespace WelraLix.ExcelAddIn
{
    // Define an enumeration for column data types
    public enum ColDataType
    {
        /// <summary>
        /// String is 0, so an unset ColDataType defaults to String.
        /// </summary>
        String,
        Number,
        Date
    }
}
