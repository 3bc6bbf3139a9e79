using Xunit;

namespace App.Portable.Tests
{
    public class LoginTests
    {
        [Fact]
        public void goodLoginShowsJobFilterWithTheUsersCustomers()
        {
            TestPhone.start();
            string screen = TestPhone.login("alice", "alice123", "== Job Filter ==");

            // The combo shows its selected customer, then all its choices in brackets; the first
            // linked customer is preselected.
            Assert.Contains("cbxCustomer: Harbour Freight  (Harbour Freight | Inland Traders)", screen);
            Assert.DoesNotContain("-- popup --", screen);
        }

        [Fact]
        public void wrongPasswordLeavesTheServersMessageWithOk()
        {
            TestPhone.start();
            string screen = TestPhone.login("alice", "alice", "[Ok]");

            Assert.Contains("== Customer Login ==", screen);
            Assert.EndsWith("-- popup --\nlogin failed:request failed: invalid user or password\n[Ok]", screen);
        }
    }
}
