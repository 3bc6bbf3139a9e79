/*
 * Checks that logging out clears the jobs and pins one user saw, so the next user starts from the
 * job filter.
 */
using Xunit;

namespace App.Portable.Tests
{
    public class LogoutTests
    {
        [Fact]
        public void logoutClearsListAndPinsAndTheNextUserSeesOnlyTheirHistory()
        {
            TestPhone.start();
            TestPhone.login("alice", "alice123", "== Job Filter ==");
            TestPhone.search("NSW", "2026-12-01");
            TestPhone.waitFor("pin V1", "tap Map");
            TestPhone.waitFor("== Customer Login ==", "tap Logout");

            TestPhone.login("bob", "bob123", "== Job Filter ==");
            string screen = TestPhone.waitFor("== Active Jobs ==", "tap Cancel");
            // Still in map mode, as the List toolbar item shows, yet no pins are left from the
            // first user's search.
            Assert.StartsWith("== Active Jobs ==\ntoolbar: [List]\n", screen);
            Assert.DoesNotContain("pin ", screen);
            Assert.EndsWith("toolbar: [Map]\n[Search]\n[Logout]", TestPhone.waitFor("toolbar: [Map]", "tap List"));
            TestPhone.waitFor("== Customer Login ==", "tap Logout");
        }
    }
}
