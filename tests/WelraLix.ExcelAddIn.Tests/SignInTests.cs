using Xunit;
using Settings = WelraLix.ExcelAddIn.Properties.Settings;

namespace WelraLix.ExcelAddIn.Tests
{
    public class SignInTests : AddInTest
    {
        public SignInTests(ApiServer api) : base(api) { }

        [Fact]
        public void LoginShowsTheGroupsTheRolesAllow()
        {
            Assert.True(Ribbon.grpAuth.Visible);
            SignIn("ana.admin", "Admin#46");
            Assert.False(Ribbon.grpAuth.Visible);
            Assert.True(Ribbon.grpLogOff.Visible);
            Assert.True(Ribbon.grpAssets.Visible);
            Assert.True(Ribbon.btnSubmitChanges.Visible);
            Assert.False(string.IsNullOrEmpty(Settings.Default.Token));
            Assert.Equal("46", Settings.Default.BillingAccountId);
        }
    }
}
