namespace WelraLix.ExcelAddIn
{
    // Define a static class for User Details
    public static class User
    {
        // Variable to store User Details
        public static Models.UserDetails thisUser = null;
    }
}
