/*
 * Runs the app on a fresh preferences file to check that search history orders, reruns and removes
 * searches, and keeps them across a restart.
 */
using System;
using System.IO;
using Xunit;

namespace App.Portable.Tests
{
    public class HistoryTests
    {
        [Fact]
        public void historyListsSearchesNewestFirstAndRerunsAndRemovesThem()
        {
            // A new file each run, so no earlier history shows; it is reused below to prove what
            // was saved.
            string preferences = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            TestPhone.start(preferences);
            TestPhone.login("alice", "alice123", "== Job Filter ==");
            TestPhone.search("NSW", "2026-12-01");
            TestPhone.waitFor("== Job Filter ==", "tap Search", "tap Filter");
            TestPhone.search("VIC", "2026-12-01");
            TestPhone.waitFor("== Job Filter ==", "tap Search", "tap Filter");
            TestPhone.search("NSW", "2026-12-01");
            // Repeating the NSW search moves it back to row 1 instead of adding a third row.
            string screen = TestPhone.waitFor("== Search History ==", "tap Search");

            Assert.Contains("\n1. Harbour Freight start 2026-12-01 | State NSW", screen);
            Assert.Contains("\n2. Harbour Freight start 2026-12-01 | State VIC", screen);
            Assert.DoesNotContain("\n3. ", screen);
            Assert.Contains("\n1. PU A5 (V2) | ", TestPhone.waitFor("== Active Jobs ==", "item 2"));

            TestPhone.waitFor("[X]", "tap Search", "swipe 1");
            screen = TestPhone.waitFor("[Cancel]", "tap X");
            Assert.DoesNotContain("State NSW", screen);
            TestPhone.waitFor("== Active Jobs ==", "back");

            // Same preferences file again: login now opens Search History, where only the VIC
            // search remains after the swipe and X removed NSW.
            TestPhone.start(preferences);
            screen = TestPhone.login("alice", "alice123", "== Search History ==");
            Assert.Contains("\n1. Harbour Freight start 2026-12-01 | State VIC", screen);
            Assert.DoesNotContain("\n2. ", screen);
            TestPhone.waitFor("== Active Jobs ==", "tap Cancel");
        }
    }
}
