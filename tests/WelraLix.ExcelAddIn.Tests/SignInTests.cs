/*
 * Signs in through the ribbon against the shared test API and checks which ribbon groups each
 * account's rights make visible. It also checks what a sign-in leaves in Settings.Default:
 * encrypted credentials, a token, the sign-in time and, for the admin account, its preferences.
 * Settings.Default is a static singleton, so a restart is modelled by shutting Excel down and
 * building a new AddInLoader that reads whatever the last session saved. Dialog answers are
 * registered with Modal before the ribbon click that opens the dialog, because the dialog blocks
 * that click until it is answered.
 */
using System;
using System.IO;
using System.Threading;
using ExcelHost;
using Xunit;
using Interop = Microsoft.Office.Interop.Excel;
using Settings = WelraLix.ExcelAddIn.Properties.Settings;

namespace WelraLix.ExcelAddIn.Tests
{
    public class SignInTests : AddInTest
    {
        /// <summary>
        /// xUnit supplies the shared ApiServer fixture, which is passed on to AddInTest.
        /// </summary>
        public SignInTests(ApiServer api) : base(api) { }

        /// <summary>
        /// The two states are mirror images: the auth group shows only when signed out, and the
        /// log-off and help groups show only when signed in. Checking all three catches a ribbon
        /// that was only partly switched.
        /// </summary>
        private void AssertSignedIn(bool signedIn)
        {
            Assert.Equal(!signedIn, Ribbon.grpAuth.Visible);
            Assert.Equal(signedIn, Ribbon.grpLogOff.Visible);
            Assert.Equal(signedIn, Ribbon.gpHelp.Visible);
        }

        /// <summary>Excel closes and opens again with the same settings: a new ribbon loads.</summary>
        private AddInLoader Restart()
        {
            // Excel is shut down before the new loader is built, so the new ribbon starts from the
            // saved settings alone and not from the old ribbon's state.
            Excel.Shutdown();
            return new AddInLoader();
        }

        /// <summary>
        /// Admin sees the asset group and all submit buttons. The assets-only account sees the
        /// asset group without submit, sample or reports. The viewer sees neither, and its tab and
        /// sample labels differ, so labels are set per account at sign-in.
        /// </summary>
        [Theory]
        [InlineData("ana.admin", "Admin#46", true, true, "Partner Serv", "Ana Admin", "Sample Data")]
        [InlineData("di.assets", "Assets#46", true, false, "Partner Serv", "Di Assets", "Sample Data")]
        [InlineData("bo.viewer", "Viewer#47", false, false, "WelraLix", "Bo Viewer", "Datos de muestra")]
        public void LoginShowsTheGroupsTheRolesAllow(string user, string password, bool assets, bool submit, string tab, string fullName, string sampleLabel)
        {
            AssertSignedIn(false);
            SignIn(user, password);
            // VeryHidden is the level Excel's own Unhide command cannot undo, so the user cannot
            // bring this sheet back from the UI.
            Interop.Worksheet hidden = Excel.Application.ActiveWorkbook.Sheets["7UCHideSheet7"];
            Assert.Equal(Interop.XlSheetVisibility.xlSheetVeryHidden, hidden.Visible);
            AssertSignedIn(true);
            Assert.Equal(fullName, Ribbon.btnLogOut.Label);
            // Sample and reports are checked together: both show for every account except the
            // assets-only one.
            Assert.Equal(user != "di.assets", Ribbon.grpSample.Visible && Ribbon.grpUcReports.Visible);
            Assert.Equal(assets, Ribbon.grpAssets.Visible);
            // The three buttons are joined with &&, so the value is true only when all of them
            // show, and a single hidden one makes it false.
            Assert.Equal(submit, Ribbon.btnValidate.Visible && Ribbon.btnSubmitChanges.Visible && Ribbon.btnAddAsset.Visible);
            Assert.Equal(tab, Ribbon.tbExcel.Label);
            // The update notice stays hidden with the default settings; the new-version test
            // lowers CurrentExcelVersion to make it appear.
            Assert.False(Ribbon.lbUpdates.Visible);
            Assert.Equal(sampleLabel, Ribbon.grpSample.Label);
            // Both credentials are stored encrypted, and decrypting them must give back exactly
            // what was typed, since a later start signs in again with them.
            Assert.Equal(user, AddInManager.Decrypt(Settings.Default.UserName));
            Assert.Equal(password, AddInManager.Decrypt(Settings.Default.Password));
            Assert.False(string.IsNullOrEmpty(Settings.Default.Token));
            // The stored time is compared with UtcNow and must fall within the last minute, which
            // proves this sign-in wrote it.
            Assert.InRange(DateTime.UtcNow - Convert.ToDateTime(Settings.Default.AuthDateTime), TimeSpan.Zero, TimeSpan.FromMinutes(1));
            // Only the admin row checks the API key, language and time zone that the sign-in
            // stored.
            if (user == "ana.admin")
                Assert.Equal(new[] { "ak46-7f3c9d2e51b04a6f", "en-US", "America/New_York" },
                    new[] { Settings.Default.ApiKey, Settings.Default.PreferredLanguage, Settings.Default.TimeZone });
        }

        /// <summary>
        /// A wrong password leaves no token and a signed-out ribbon. The guest authenticates, so a
        /// token is stored, but it lacks the Excel right, so no data group appears. The signed-in
        /// state is asserted only for the wrong-password case.
        /// </summary>
        [Theory]
        [InlineData("ana.admin", "wrong", "Please verify you user name, password, and security rights with your administrator.", false)]
        [InlineData("cy.guest", "Guest#47", "You are missing the right 'Access Excel AddIn'. Please contact administrator to grant you this missing security right.", true)]
        public void RefusedSignInSaysWhy(string user, string password, string message, bool token)
        {
            // The login dialog's answers and the message box after it are both registered before
            // btnAuth is clicked.
            Modal.On<Login>(f => { Modal.Set(f, "txtUserName", user); Modal.Set(f, "txtPassword", password); Modal.Click(f, "btnLogin"); });
            Modal.Message();
            Click(Ribbon.btnAuth);
            Modal.AssertDone();
            // Messages are recorded as "title: text", so matching the end checks the text whatever
            // the title is.
            Assert.Contains(Modal.Messages, m => m.EndsWith(": " + message));
            Assert.False(Ribbon.grpSample.Visible || Ribbon.grpUcReports.Visible || Ribbon.grpAssets.Visible);
            Assert.Equal(token, !string.IsNullOrEmpty(Settings.Default.Token));
            if (!token) AssertSignedIn(false);
        }

        [Fact]
        public void RestartRestoresTheSessionThenSignsInAgainSilently()
        {
            // The first restart comes right after sign-in, so the session is restored from
            // settings without signing in again, and the token stays the same.
            SignIn("bo.viewer", "Viewer#47");
            string token = Settings.Default.Token;
            var again = Restart();
            Assert.Equal(new[] { true, false, true, true }, new[] { again.Ribbon.grpLogOff.Visible, again.Ribbon.grpAuth.Visible, again.Ribbon.grpSample.Visible, again.Ribbon.gpHelp.Visible });
            Assert.Equal("Bo Viewer", again.Ribbon.btnLogOut.Label);
            Assert.Equal("Datos de muestra", again.Ribbon.grpSample.Label);
            Assert.Equal(token, Settings.Default.Token);

            // Backdating the sign-in time by 20 minutes makes the next load sign in again silently
            // with the stored credentials. That gives a new token and a fresh time, while the
            // ribbon stays signed in.
            Settings.Default.AuthDateTime = DateTime.UtcNow.AddMinutes(-20).ToString();
            again.Shutdown();
            again = new AddInLoader();
            Assert.True(again.Ribbon.grpLogOff.Visible && !again.Ribbon.grpAuth.Visible);
            Assert.NotEqual(token, Settings.Default.Token);
            Assert.InRange(DateTime.UtcNow - Convert.ToDateTime(Settings.Default.AuthDateTime), TimeSpan.Zero, TimeSpan.FromMinutes(1));

            // The stored password no longer signs in: the ribbon starts signed out.
            Settings.Default.Password = AddInManager.Encrypt("changed");
            // The same backdating forces another sign-in, and this one fails with the changed
            // password.
            Settings.Default.AuthDateTime = DateTime.UtcNow.AddMinutes(-20).ToString();
            again.Shutdown();
            again = new AddInLoader();
            // After the failed silent sign-in only the auth group shows; the asset, sample and
            // help groups are hidden.
            Assert.Equal(new[] { true, false, false, false, false }, new[] { again.Ribbon.grpAuth.Visible, again.Ribbon.grpLogOff.Visible,
                again.Ribbon.grpAssets.Visible, again.Ribbon.grpSample.Visible, again.Ribbon.gpHelp.Visible });
            again.Shutdown();
            Modal.AssertDone();
        }

        [Fact]
        public void NewVersionLabelShowsForAccount46WhenTheServerVersionDiffers()
        {
            // Setting an older CurrentExcelVersion than the server reports makes the sign-in show
            // the update label.
            Settings.Default["CurrentExcelVersion"] = "0.9.0.0";
            SignIn("ana.admin", "Admin#46");
            Assert.True(Ribbon.lbUpdates.Visible);
            // The label also shows after a restart that restores the session without signing in
            // again.
            var again = Restart();
            Assert.True(again.Ribbon.lbUpdates.Visible);
            // The add-in is updated to the server's version: the next sign-in hides the notice.
            Settings.Default["CurrentExcelVersion"] = "1.0.0.0";
            // Backdating forces a real sign-in on the next load, which compares the versions
            // again.
            Settings.Default.AuthDateTime = DateTime.UtcNow.AddMinutes(-20).ToString();
            again.Shutdown();
            again = new AddInLoader();
            Assert.False(again.Ribbon.lbUpdates.Visible);
            again.Shutdown();
        }

        [Fact]
        public void LogOutClearsTheSessionAndShowsOnlyLogin()
        {
            SignIn("ana.admin", "Admin#46");
            // Logging out has to reset both the ribbon and the stored session.
            Click(Ribbon.btnLogOut);
            AssertSignedIn(false);
            Assert.False(Ribbon.grpSample.Visible || Ribbon.grpUcReports.Visible || Ribbon.grpAssets.Visible);
            // Every session field is set to an empty string rather than left stale, including the
            // translations and the full name.
            Assert.All(new[] { Settings.Default.Token, Settings.Default.AuthDateTime, Settings.Default.UserName, Settings.Default.Password, Settings.Default.Fullname, Settings.Default.TraslationsJson },
                s => Assert.Equal("", s));
            // The tab goes back to its default label.
            Assert.Equal("WelraLix", Ribbon.tbExcel.Label);
            // With no credentials left, the next start stays signed out.
            var again = Restart();
            Assert.True(again.Ribbon.grpAuth.Visible && !again.Ribbon.grpLogOff.Visible);
            again.Shutdown();
        }

        [Theory]
        [InlineData("ana.admin", "Admin#46", "https://help-partner.example/docs/Excel-Add-In.650510337.html")]
        [InlineData("bo.viewer", "Viewer#47", "https://help.example/docs/Reporting-using-the-Excel-Add-In.79626309.html")]
        public void HelpOpensTheAccountsHelpPage(string user, string password, string url)
        {
            // Mono first runs a URL given to Process.Start as a program found on PATH (its xdg-open
            // fallback does not run here): a script under the page's name records that it opened.
            string dir = Path.Combine(Path.GetTempPath(), "welralix-help-" + Guid.NewGuid().ToString("N"));
            // The script's path is the URL with "//" collapsed. A doubled slash resolves to the
            // same file as a single one, so when the URL is run from PATH it finds this script,
            // and $0 echoes the path as it was called, still with "//".
            string opened = Path.Combine(dir, "opened"), script = Path.Combine(dir, url.Replace("//", "/")), path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(Path.GetDirectoryName(script));
            // The echo ends its line with a newline, which the wait loop uses to know the file has
            // been fully written.
            File.WriteAllText(script, $"#!/bin/sh\necho \"$0\" > '{opened}'\n");
            // The script needs execute permission to be run from PATH. WaitForExit makes sure
            // chmod has finished before the click.
            System.Diagnostics.Process.Start("chmod", $"+x '{script}'").WaitForExit();
            // The temp directory is put first so it wins over every other PATH entry.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                SignIn(user, password);
                Click(Ribbon.btnHelp);
                // The URL is opened in another process, so this polls up to 100 × 50 ms = 5 s. It
                // waits for the trailing newline so a half-written file is never read.
                for (int i = 0; i < 100 && !(File.Exists(opened) && File.ReadAllText(opened).EndsWith("\n")); i++) Thread.Sleep(50);
                Assert.Equal(dir + "/" + url, File.ReadAllText(opened).Trim());
            }
            finally
            {
                // PATH and the temp directory are restored even when an assertion fails, so later
                // tests never run the script.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }
    }
}
