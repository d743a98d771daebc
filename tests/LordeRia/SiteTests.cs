/*
 * Walks the site's sign-in, agreement, password and access pages with Browser, which posts forms
 * and records redirects in Location. Several tests change the administrator's password and store
 * the new one in the static Browser.AdminPassword, so later sign-ins in the same run depend on
 * that value.
 */
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>
    /// The account jobs through the running site, following its forms as a browser does. The tests
    /// share the seeded administrator, whose password the password test changes.
    /// </summary>
    public class SiteTests
    {
        [Fact]
        public void SigningInShowsTheMasterPageAndItsLinksAndSigningOutEndsIt()
        {
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            // The first sign-in lands on either the agreement page or the download page, depending
            // on whether the agreement was already accepted.
            Assert.Matches("(msa|download).aspx$", b.Location);
            string help = b.Get("help.aspx");
            Assert.Contains("href=\"userpassword.aspx\"", help);
            Assert.Contains("href=\"manageug.aspx\"", help);
            Assert.Contains("(admin)", help);
            b.Get("logout.aspx");
            // After logout, asking for a page redirects to login, which shows the session has
            // ended.
            b.Get("help.aspx");
            Assert.EndsWith("login.aspx", b.Location);
        }

        [Fact]
        public void AgreeingToTheAgreementGoesOnToTheHomePage()
        {
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            b.Post("msa.aspx", b.Get("msa.aspx"), "btnSubmit1");
            Assert.EndsWith("download.aspx", b.Location);
            // Signing in again now skips the agreement and lands on download.
            b.SignIn("admin", Browser.AdminPassword);
            Assert.EndsWith("download.aspx", b.Location);
        }

        [Theory]
        [InlineData("admin", "Wrong1pass", "Invalid user name or password.")]
        [InlineData("", "Wrong1pass", "Enter your user name.")]
        public void AWrongPasswordOrAnEmptyFieldShowsItsMessage(string user, string password, string message)
        {
            var b = new Browser();
            Assert.Contains(message, b.SignIn(user, password));
            // A refused sign-in stays on the login page without a redirect, so Location is null.
            Assert.Null(b.Location);
        }

        [Fact]
        public void APageOpenedWithoutSigningInSendsToLogin()
        {
            var b = new Browser();
            b.Get("userpassword.aspx");
            Assert.EndsWith("login.aspx", b.Location);
        }

        [Fact]
        public void AChangedPasswordHoldsAfterSigningInAgain()
        {
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            string page = b.Get("userpassword.aspx");
            // Taking Ticks modulo 100000 gives a new password each run, so the history rule does
            // not refuse it.
            string newPassword = "Changed" + System.DateTime.Now.Ticks % 100000;
            page = b.Post("userpassword.aspx", page, "btnSubmit1", "txtPassword1", newPassword, "txtConfirmPassword1", newPassword);
            // The first post shows a warning with its own confirm button, and the password changes
            // only after btnSubmitWarning1 is pressed.
            Assert.Contains("btnSubmitWarning1", page);
            Assert.Contains("Your password has been changed.", b.Post("userpassword.aspx", page, "btnSubmitWarning1"));
            b.Get("logout.aspx");
            Assert.Contains("Invalid user name or password.", b.SignIn("admin", Browser.AdminPassword));
            // The static password is updated at once, so every later sign-in in the run uses the
            // new one.
            Browser.AdminPassword = newPassword;
            b.SignIn("admin", Browser.AdminPassword);
            Assert.Matches("(msa|download).aspx$", b.Location);
        }

        [Fact]
        public void AnAdministratorSetsAUsersPassword()
        {
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            // UserID 1 is the administrator's own account, shown as System Administrator.
            string page = b.Get("password.aspx?UserID=1");
            Assert.Contains("Enter the new password for System Administrator.", page);
            string newPassword = "SetByAdmin" + System.DateTime.Now.Ticks % 100000;
            page = b.Post("password.aspx?UserID=1", page, "btnSubmit1", "txtPassword1", newPassword, "txtConfirmPassword1", newPassword);
            Assert.Contains("The password of System Administrator has been changed.", page);
            Browser.AdminPassword = newPassword;
            // Signing in with a new Browser checks that the password just set is usable.
            new Browser().SignIn("admin", Browser.AdminPassword);
        }

        [Fact]
        public void AUserWhoIsNoAdministratorGetsNoAdministrationLinksAndNoAccessToTheirPages()
        {
            string userName = Db.Unique("plain");
            Db.NewUser("User", userName, "Plain1234");
            var b = new Browser();
            b.SignIn(userName, "Plain1234");
            Assert.DoesNotContain("manageug.aspx", b.Get("help.aspx"));
            b.Get("password.aspx?UserID=1");
            Assert.EndsWith("noaccess.aspx", b.Location);
            Assert.Contains("You do not have access to the page you asked for.", b.Get("noaccess.aspx"));
        }

        [Fact]
        public void AnUnhandledErrorShowsTheErrorPage()
        {
            Assert.Contains("An error occurred while processing your request.", new Browser().Get("nosuchpage.aspx"));
        }

        [Fact]
        public void TheLengthComplexityAndHistoryRulesRefuseTheirPasswords()
        {
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            string page = b.Get("userpassword.aspx");
            // Each pair holds a password and its expected message: one too short, one with no
            // upper-case letter, and the current password, which the history rule catches.
            foreach (var refused in new[] { new[] { "Ab1", "at least 8 characters" }, new[] { "alllower1", "an upper-case letter" }, new[] { Browser.AdminPassword, "one of your last passwords" } })
            {
                string shown = b.Post("userpassword.aspx", page, "btnSubmit1", "txtPassword1", refused[0], "txtConfirmPassword1", refused[0]);
                Assert.Contains(refused[1], shown);
                // No warning button means the password was refused before the confirmation step.
                Assert.DoesNotContain("btnSubmitWarning1", shown);
            }
        }
    }
}
