/*
 * Drives the app through TestPhone the way a user would and checks the text rendering of each
 * screen. The first test logs in, searches, checks the listed jobs, and then checks that the
 * search heads the history. The second checks the popups shown when a user has no customer and
 * when a search matches nothing.
 */
using Xunit;

namespace App.Portable.Tests
{
    public class SearchTests
    {
        [Fact]
        public void searchListsTheMatchingJobsAndStandsFirstInHistory()
        {
            TestPhone.start();
            TestPhone.login("alice", "alice123", "== Job Filter ==");
            // The whole results screen is checked from its end, so the job order, the badge
            // colours and the trailing buttons must all match exactly.
            string screen = TestPhone.search("NSW", "2026-12-01", "2000", "SYDNEY");

            Assert.EndsWith("toolbar: [Map]\n1. DEL A1 (V1) | Quay Cafe 12 George St Sydney 2000 | badge: Allocated #FFFFA500\n"
                + "2. DEL A3 (V3) | Harbour Books 80 Pitt St Sydney 2000 | badge: New #FF008000\n[Search]\n[Logout]", screen);
            // The history entry is numbered 1, which shows the newest search sits at the head of
            // the list.
            screen = TestPhone.waitFor("== Search History ==", "tap Search");
            Assert.Contains("\n1. Harbour Freight start 2026-12-01 | ", screen);
            // Without a second entry, the history holds only this search.
            Assert.DoesNotContain("\n2. ", screen);
        }

        [Fact]
        public void searchWithoutCustomerOrMatchSaysSo()
        {
            TestPhone.start();
            TestPhone.login("carol", "carol123", "== Job Filter ==");
            // For this user, tapping Search gives a popup and no results, since no customer is
            // chosen.
            Assert.EndsWith("-- popup --\nNo customer selected !\n[Ok]", TestPhone.waitFor("[Ok]", "tap Search"));
            TestPhone.waitFor("== Active Jobs ==", "tap Ok", "tap Cancel");

            TestPhone.waitFor("== Customer Login ==", "tap Logout");
            TestPhone.login("alice", "alice123", "== Job Filter ==");
            // With no postcode or suburb given, the landing text is the popup button, so the call
            // returns the filter screen with its popup.
            string screen = TestPhone.search("TAS", "2026-12-01", landing: "[Ok]");
            Assert.StartsWith("== Job Filter ==", screen);
            Assert.EndsWith("-- popup --\nNo jobs\n[Ok]", screen);
        }
    }
}
