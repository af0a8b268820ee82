/*
 * Covers several pieces: version comparison, the ordered run of upgrade steps, a password block
 * added to the end of a file, zip extraction, a failing SQL statement reaching the caller, the
 * what's-new notice check, and the JSON request helper. The JSON tests go through Serve, which
 * takes a free loopback port and answers requests on a background thread, one per listed status
 * and in order. Serve records each posted body, waits for the call to finish and then closes the
 * listener. The other tests work on temporary files, the registry or the session values and need
 * no server.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Cydario;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Downloader;
using Mibemex.DataAccess.Office.Versioning;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The web client and file helpers of 006, and the office database upgrade (007 Versioning).</summary>
    public class ServersVersioningTests
    {
        [Fact]
        public void ComparableVersionOrdersByMajorThenMinor()
        {
            // Major is compared first, so 2.9 is below 3.0 even though its minor part, 9, is above
            // 0.
            Assert.True(new ComparableVersion("2.9") < new ComparableVersion("3.0"));
            Assert.True(new ComparableVersion(87, 1) > new ComparableVersion(87, 0));
            // Per this assertion, a third component such as the ".1" in "3.7.1" plays no part in
            // the comparison.
            Assert.True(new ComparableVersion("3.7.1") == new ComparableVersion(3, 7));
            // A lone number parses as a major version with minor zero, so "5" equals 5.0 and <=
            // holds.
            Assert.True(new ComparableVersion("5") <= new ComparableVersion(5, 0));
        }

        [Fact]
        public void RunChangesRunsTheStepsAboveTheDatabaseVersionInOrder()
        {
            var versioning = new Versioning();
            var ran = new List<string>();
            // Each step keeps its version but its action is swapped for one that records that
            // version, so no database is touched and a null connection can be passed.
            versioning.changes = versioning.changes
                .Select(c => new Change(c.Version, conn => ran.Add(c.Version.ToString()))).ToList();

            // Starting from 86.0, the steps above that version run in ascending order; with this
            // flag the run ends after 88.0.
            versioning.RunChanges(null, new ComparableVersion(86, 0), false);
            Assert.Equal(new[] { "87.0", "87.1", "88.0" }, ran);

            ran.Clear();
            // With the flag true and a start of 125.3, only the two later steps, 125.4 and 125.5,
            // are expected to run.
            versioning.RunChanges(null, new ComparableVersion(125, 3), true);
            Assert.Equal(new[] { "125.4", "125.5" }, ran);
        }

        [Fact]
        public void PasswordBlockIsWrittenAndReadBackAtTheEndOfAFile()
        {
            string file = Path.GetTempFileName();
            // Three thousand bytes of arbitrary content (i * 7, cut to a byte), so the password
            // block must start at offset 3000.
            File.WriteAllBytes(file, Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray());

            clsPass.newPass(file, "first:sig");
            Assert.Equal("first:sig", clsPass.getPassword(file));
            using (var fs = File.OpenRead(file))
                Assert.Equal(3000, clsPass.getBoundaryPosition(fs));

            // Setting a new password replaces the stored one, so reading it back gives only
            // "second".
            clsPass.setPassword(file, "second");
            Assert.Equal("second", clsPass.getPassword(file));
        }

        [Fact]
        public void ZipFileIsSavedAndExtracted()
        {
            byte[] zip;
            using (var ms = new MemoryStream())
            {
                using (var archive = new Ionic.Zip.ZipFile())
                {
                    archive.AddEntry("Provided_125.5.sql", "SELECT 1");
                    archive.Save(ms);
                }
                zip = ms.ToArray();
            }
            // A fresh directory for each run keeps files from earlier runs out of the extraction.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            Assert.True(clsZipFile.ExtractZip(zip, Path.Combine(dir, "p.zip"), dir));
            Assert.Equal("SELECT 1", File.ReadAllText(Path.Combine(dir, "Provided_125.5.sql")));
            // Three arbitrary bytes are not a zip archive, so ExtractZip reports false rather than
            // throwing.
            Assert.False(clsZipFile.ExtractZip(new byte[] { 1, 2, 3 }, Path.Combine(dir, "bad.zip"), Path.Combine(dir, "bad")));
        }

        [Fact]
        public void FailingStatementReachesTheCallerInsteadOfZeroRows()
        {
            // No connection is open, so the statement fails.
            Assert.Throws<InvalidOperationException>(() => new SQLServer().ExecuteSQL("DELETE FROM Users"));
        }

        [Fact]
        public void WhatsNewNoticeShowsOnlyWhileTheStoredVersionIsOlder()
        {
            Program.SetSessionValues();
            MibemexVariables.SetData("MibemexVersion", "1.10.0");
            var config = new MibemexConfiguration();
            // The stored version 1.9.5 is older than 1.10.0 only when the parts are compared as
            // numbers (9 < 10); an ordinal string comparison would put "1.9.5" after "1.10.0" and
            // hide the notice.
            config.SetValue("WhatsNewNotify", true, false);
            config.SetValue("WhatsNewVersion", "1.9.5", false);
            config.SaveChanges();
            Assert.True(clsChangelog.ShouldShowNotice());

            // Once the stored version equals the running one, the notice is no longer due.
            config.SetValue("WhatsNewVersion", "1.10.0", false);
            config.SaveChanges();
            Assert.False(clsChangelog.ShouldShowNotice());
        }

        /// <summary>Answers one request per given status, with the JSON body; returns what was posted.</summary>
        private static List<string> Serve(Action<string> call, string json, params int[] statuses)
        {
            // Binding port 0 makes the system pick a free port; the probe is stopped at once so
            // that HttpListener can take that port.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var posted = new List<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The server thread answers exactly statuses.Length requests, in the order given, and
            // reads each request body before it replies.
            var server = new Thread(() =>
            {
                foreach (int status in statuses)
                {
                    // GetContext blocks until the next request arrives.
                    var ctx = listener.GetContext();
                    using (var reader = new StreamReader(ctx.Request.InputStream))
                        posted.Add(reader.ReadToEnd());
                    byte[] body = Encoding.UTF8.GetBytes(json);
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            });
            server.Start();
            try
            {
                call("http://127.0.0.1:" + port);
                // The join is capped at ten seconds, so a call that sends fewer requests than
                // expected cannot hang the test.
                server.Join(10000);
            }
            finally
            {
                // Closing the listener also ends any GetContext still waiting on the server
                // thread.
                listener.Close();
            }
            return posted;
        }

        [Fact]
        public void JsonRequestPostsItsValuesAndReadsTheAnswer()
        {
            ProvidedData data = null;
            Exception e = null;
            ErrorJson error = null;
            var posted = Serve(host =>
                data = smallRequest.GetJsonRequest<ProvidedData>(host, "/provided/retrieve",
                    new NameValueCollection { { "major", "125" }, { "minor", "5" } }, out e, out error),
                "{\"major\":125,\"minor\":6,\"notes\":\"n\",\"url\":\"https://x.example/p.zip\"}", 200);

            // The NameValueCollection is posted form-encoded, in insertion order.
            Assert.Equal(new[] { "major=125&minor=5" }, posted);
            Assert.Equal(6, data.minor);
            Assert.Equal("https://x.example/p.zip", data.url);
            Assert.Null(error);
        }

        [Fact]
        public void JsonRequestReturnsTheSitesErrorBody()
        {
            ProvidedData data = null;
            Exception e = null;
            ErrorJson error = null;
            Serve(host =>
                data = smallRequest.GetJsonRequest<ProvidedData>(host, "/provided/retrieve",
                    new NameValueCollection { { "major", "0" } }, out e, out error),
                "{\"code\":\"E1\",\"message\":\"bad version\"}", 400);

            Assert.Null(data);
            // On a 400 answer the body is read as an ErrorJson and the data result stays null.
            Assert.Equal("bad version", error.message);
        }
    
        [Fact]
        public void ProxyAuthenticationRequiredRetriesWithTheStoredCredentials()
        {
            // Values "pu" and "pp" under this current-user key hold the proxy user name and
            // password, each encrypted to a hex string.
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Mibemex\Mibemex"))
            {
                key.SetValue("pu", Encryption.Encryption.Encrypt("proxyuser", Encryption.EncryptionReturnTypes.HexString));
                key.SetValue("pp", Encryption.Encryption.Encrypt("proxypass", Encryption.EncryptionReturnTypes.HexString));
            }
            ProvidedData data = null;
            Exception e = null;
            ErrorJson error = null;
            var posted = Serve(host =>
                data = smallRequest.GetJsonRequest<ProvidedData>(host, "/provided/retrieve",
                    new NameValueCollection { { "major", "125" } }, out e, out error),
                "{\"major\":125,\"minor\":7}", 407, 200);

            // Two posts reach the server: the first is answered 407, and the retry with the stored
            // credentials gets the 200 that carries minor 7.
            Assert.Equal(2, posted.Count);
            Assert.Equal(7, data.minor);
        }
    }
}
