/*
 * Checks that tapping a job row opens that job's page and that going up returns to the same list.
 */
using Xunit;

namespace App.Portable.Tests
{
    public class JobListTests
    {
        [Fact]
        public void tappingARowOpensThatJob()
        {
            TestPhone.start();
            TestPhone.login("alice", "alice123", "== Job Filter ==");
            TestPhone.search("NSW", "2026-12-16");
            string screen = TestPhone.waitFor("== DEL A4 Proof of Delivery ==", "item 2");

            // Each Entry is drawn as its x:Name, a colon and its text, so the empty instruction
            // leaves a trailing space after the colon.
            Assert.Equal("== DEL A4 Proof of Delivery ==\nName:\ntxtBusinessName: West Mart\nAddress:\ntxtAddress1: 3 Church St Parramatta\n"
                + "txtAddress2: 2150 NSW\nVehicle:\ntxtVehicle: V2\nContact:\ntxtContact: Joy Park 0444 444 444\nJob:\ntxtJob: Delivery\n"
                + "Service:\ntxtService: Overnight\nSpecial Instruction:\ntxtInstruction: ", screen);
            Assert.Contains("\n2. DEL A4 (V2) | ", TestPhone.waitFor("== Active Jobs ==", "up"));
        }
    }
}
