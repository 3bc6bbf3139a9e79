/*
 * Exercises Tools and SearchData against real inputs. A local HttpListener echo server answers the
 * web requests, and reflection loads types, including one from an assembly path added at run time.
 * Other tests cover byte copying, Base64, lenient JSON and value helpers, and a search history
 * kept in a temporary file named by APP_PREFERENCES.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using App.Portable.Models;
using App.Portable.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace App.Portable.Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// Answers "method header body Café" as UTF-8, gzipped under /zip.
        /// </summary>
        static string startEchoServer()
        {
            string url = TestPhone.freeUrl();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The loop never ends and serves one request at a time on a pool thread, closing each
            // reply before waiting for the next.
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // When X-Token is absent the header value is null and joins as empty, so a GET
                    // with no body echoes "GET", three spaces and "Café".
                    byte[] answer = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + context.Request.Headers["X-Token"] + " " + body + " Café");
                    Stream output = context.Request.Url.AbsolutePath == "/zip" ? new GZipStream(context.Response.OutputStream, CompressionMode.Compress) : context.Response.OutputStream;
                    output.Write(answer, 0, answer.Length);
                    // Closing the GZipStream writes the gzip trailer; without it the client would
                    // read a truncated stream.
                    output.Close();
                    context.Response.Close();
                }
            });
            return url;
        }

        [Fact]
        public void makeWebRequestPostsOrGetsAndReadsTheAnswer()
        {
            string url = startEchoServer();

            // The method follows the body: a non-empty body echoes POST and an empty one echoes
            // GET.
            Assert.Equal("POST abc {\"a\":1} Café", Tools.makeWebRequest(url, "{\"a\":1}", false, "X-Token", "abc"));
            Assert.Equal("GET   Café", Tools.makeWebRequest(url, "", false));
            // The expected text equals the plain answer, so the gzipped reply must come back
            // decompressed when the flag is true.
            Assert.Equal("GET   Café", Tools.makeWebRequest(url + "zip", "", true));
            // The body "é" is echoed intact, so it must go out as UTF-8, which the server decodes.
            using (Stream answer = Tools.makeWebRequestAsStream(url + "zip", "é", true))
            {
                Assert.Equal("POST  é Café", new StreamReader(answer).ReadToEnd());
            }
        }

        [Fact]
        public void classPathLoaderFindsTypesAndCallsStaticMethods()
        {
            Assert.IsType<Tools>(Tools.createClassInstance(Tools.loadClass("App.Portable.Utils.Tools")));
            // An unknown type name gives null rather than an exception.
            Assert.Null(Tools.loadClass("App.Portable.Utils.NoSuchClass"));
            // toDefault(" ", "x") returns "x": a blank first value falls back to the second.
            Assert.Equal("x", Tools.callStaticMethod("App.Portable.Utils.Tools", "toDefault", new object[] { " ", "x" }));

            // The type is not found until its assembly, taken from the folder that holds the core
            // library, is added with addClassPath.
            Assert.Null(Tools.loadClass("Microsoft.VisualBasic.Strings"));
            ClassPathLoader.addClassPath(Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "Microsoft.VisualBasic.Core.dll"));
            Assert.Equal("Microsoft.VisualBasic.Strings", Tools.loadClass("Microsoft.VisualBasic.Strings").FullName);
        }

        [Fact]
        public void streamCopiesKeepEveryByte()
        {
            // The byte values cycle through 0 to 255, so any dropped or reordered byte changes the
            // result.
            byte[] bytes = Enumerable.Range(0, 2500).Select(i => (byte)i).ToArray();
            Assert.Equal(bytes, Tools.copyInputStreamToByteArray(new MemoryStream(bytes)));
            // The stream holds only the first 2000 bytes, and the copy must stop at its end.
            Assert.Equal(bytes.Take(2000), Tools.copyInputStreamToByteArray(new MemoryStream(bytes, 0, 2000)));
            // Offset 1 with length -1 encodes from index 1 to the end, so bytes 1, 2 and 3 give
            // "AQID".
            Assert.Equal("AQID", Tools.byte2Base64String(new byte[] { 0, 1, 2, 3 }, 1, -1));
        }

        [Fact]
        public void valueRulesTreatBlanksMissingAndBadValuesAlike()
        {
            // Null and a blank string count as equal, while "a" and "A" do not, so the comparison
            // is case-sensitive.
            Assert.True(Tools.hasSameValue(null, " "));
            Assert.False(Tools.hasSameValue(null, "a"));
            Assert.False(Tools.hasSameValue("a", "A"));
            Assert.True(Tools.hasSameValue("a", "a"));

            JObject data = JObject.Parse("{bad:'x1'}");
            // Missing keys and non-numeric values both fall back to 0, and a missing string falls
            // back to "".
            Assert.Equal(0, Tools.getInt(data, "missing"));
            Assert.Equal(0, Tools.getInt(data, "bad"));
            Assert.Equal(0, Tools.getDouble(data, "bad"));
            Assert.Equal("", Tools.getString(data, "missing"));

            Assert.Equal("2020-03-07", Tools.dateToString(new DateTime(2020, 3, 7)));
            Assert.Equal("", Tools.dateToString(null));
            // The points differ by one degree in the second coordinate only, and about 111.3 km,
            // given in metres, is one degree along a meridian.
            Assert.InRange(Tools.calculateGeoDistance(151, -33, 151, -34), 111280, 111300);
        }

        [Fact]
        public void searchHistoryDropsARepeatAndRemovesById()
        {
            // The preferences file must be set before init so that the history starts empty.
            Environment.SetEnvironmentVariable("APP_PREFERENCES", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            Session.userId = "tester";
            SearchData.init();
            SearchData.addNewSearchData("C1", "One", new DateTime(2026, 1, 2), "NSW", "2000", "Sydney");
            // The blank postcode is left out of Line2.
            SearchData.addNewSearchData("C1", "One", new DateTime(2026, 1, 2), "NSW", "", "Sydney");
            // This matches the first search in every field but the name, so it replaces that entry
            // and moves to the head.
            SearchData repeat = SearchData.addNewSearchData("C1", "Other", new DateTime(2026, 1, 2), "NSW", "2000", "Sydney");

            Assert.Equal(new[] { "State NSW Postcode 2000 Suburb Sydney", "State NSW Suburb Sydney" }, SearchData.dataList.Select(search => search.Line2));
            Assert.Same(repeat, SearchData.dataList[0]);
            Assert.False(SearchData.removeById("99"));
            Assert.True(SearchData.removeById(repeat.Id));
            // Reloading still lacks the removed entry, which shows that removeById saved the
            // change.
            SearchData.init();
            Assert.Equal("State NSW Suburb Sydney", SearchData.dataList.Single().Line2);
        }
    }
}
