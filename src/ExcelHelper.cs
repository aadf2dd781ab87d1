namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Imported statically by Col.cs; none of its members are used there.
    /// </summary>
    public static class ExcelHelper
    {
    }
}
