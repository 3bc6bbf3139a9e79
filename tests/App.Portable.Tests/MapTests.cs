/*
 * Checks the pins and region the map shows after a search, that a pin opens its vehicle's first
 * job, and that map or list mode survives rerunning a search from the history.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace App.Portable.Tests
{
    public class MapTests
    {
        [Fact]
        public void mapPinsTheVehiclesAndOpensTheirFirstJob()
        {
            TestPhone.start();
            TestPhone.login("alice", "alice123", "== Job Filter ==");
            TestPhone.search("NSW", "2026-12-01");
            string screen = TestPhone.waitFor("toolbar: [List]", "tap Map");

            Assert.Contains("toolbar: [List]\npin Me at -33.87,151.1\npin V1 at -33.8688,151.2093: A1,A2\npin V2 at -33.815,151.0011: A4\nregion: ", screen);
            Assert.DoesNotContain("pin V3", screen);
            // Group 0 is the whole match; after skipping it, the array holds centre latitude,
            // centre longitude, then the two spans.
            double[] region = Regex.Match(screen, "region: centre (.+),(.+) span (.+) x (.+) degrees").Groups.Values
                .Skip(1).Select(group => double.Parse(group.Value, CultureInfo.InvariantCulture)).ToArray();
            // The centre is the midpoint of V1 and V2, e.g. longitude (151.2093 + 151.0011) / 2 =
            // 151.1052, to 3 decimals.
            Assert.Equal((-33.8688 - 33.815) / 2, region[0], 3);
            Assert.Equal((151.2093 + 151.0011) / 2, region[1], 3);
            // Each half-span must reach at least half the spread between V1 and V2 (0.1041 degrees
            // of longitude) and at most 0.2.
            Assert.InRange(region[3] / 2, (151.2093 - 151.0011) / 2, 0.2);
            Assert.InRange(region[2] / 2, (33.8688 - 33.815) / 2, 0.2);

            TestPhone.waitFor("== DEL A1 Allocated ==", "pin V1");
            TestPhone.waitFor("toolbar: [List]", "up");
            TestPhone.waitFor("== Search History ==", "tap Search");
            TestPhone.waitFor("toolbar: [List]", "item 1");
            TestPhone.waitFor("toolbar: [Map]", "tap List");
            TestPhone.waitFor("== Search History ==", "tap Search");
            Assert.Contains("\n1. DEL A1 (V1) | ", TestPhone.waitFor("toolbar: [Map]", "item 1"));
        }
    }
}
