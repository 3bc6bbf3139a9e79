/*
 * Checks that the app opens on the customer login screen and shows text typed into txtUser.
 */
using Xunit;

namespace App.Portable.Tests
{
    public class StartTests
    {
        [Fact]
        public void appShowsCustomerLogin()
        {
            TestPhone.start();
            // Waiting for "bob" means the captured screen already holds the typed name.
            string screen = TestPhone.waitFor("bob", "set txtUser bob");

            Assert.StartsWith("== Customer Login ==", screen);
            Assert.Contains("User Name:\ntxtUser: bob\nPassword:\ntxtPassword: \n[Login]", screen);
        }
    }
}
