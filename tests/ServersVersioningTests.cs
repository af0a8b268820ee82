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
            Assert.True(new ComparableVersion("2.9") < new ComparableVersion("3.0"));
            Assert.True(new ComparableVersion(87, 1) > new ComparableVersion(87, 0));
            Assert.True(new ComparableVersion("3.7.1") == new ComparableVersion(3, 7));
            Assert.True(new ComparableVersion("5") <= new ComparableVersion(5, 0));
        }

        [Fact]
        public void RunChangesRunsTheStepsAboveTheDatabaseVersionInOrder()
        {
            var versioning = new Versioning();
            var ran = new List<string>();
            versioning.changes = versioning.changes
                .Select(c => new Change(c.Version, conn => ran.Add(c.Version.ToString()))).ToList();

            versioning.RunChanges(null, new ComparableVersion(86, 0), false);
            Assert.Equal(new[] { "87.0", "87.1", "88.0" }, ran);

            ran.Clear();
            versioning.RunChanges(null, new ComparableVersion(125, 3), true);
            Assert.Equal(new[] { "125.4", "125.5" }, ran);
        }

        [Fact]
        public void PasswordBlockIsWrittenAndReadBackAtTheEndOfAFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray());

            clsPass.newPass(file, "first:sig");
            Assert.Equal("first:sig", clsPass.getPassword(file));
            using (var fs = File.OpenRead(file))
                Assert.Equal(3000, clsPass.getBoundaryPosition(fs));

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
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            Assert.True(clsZipFile.ExtractZip(zip, Path.Combine(dir, "p.zip"), dir));
            Assert.Equal("SELECT 1", File.ReadAllText(Path.Combine(dir, "Provided_125.5.sql")));
            Assert.False(clsZipFile.ExtractZip(new byte[] { 1, 2, 3 }, Path.Combine(dir, "bad.zip"), Path.Combine(dir, "bad")));
        }

        [Fact]
        public void WhatsNewNoticeShowsOnlyWhileTheStoredVersionIsOlder()
        {
            Program.SetSessionValues();
            MibemexVariables.SetData("MibemexVersion", "1.10.0");
            var config = new MibemexConfiguration();
            config.SetValue("WhatsNewNotify", true, false);
            config.SetValue("WhatsNewVersion", "1.9.5", false);
            config.SaveChanges();
            Assert.True(clsChangelog.ShouldShowNotice());

            config.SetValue("WhatsNewVersion", "1.10.0", false);
            config.SaveChanges();
            Assert.False(clsChangelog.ShouldShowNotice());
        }

        /// <summary>Answers one request with the given status and JSON body.</summary>
        private static string Serve(int status, string json, Func<string, ProvidedData> call)
        {
            int port;
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string posted = null;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var server = new Thread(() =>
            {
                var ctx = listener.GetContext();
                using (var reader = new StreamReader(ctx.Request.InputStream))
                    posted = reader.ReadToEnd();
                byte[] body = Encoding.UTF8.GetBytes(json);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            server.Start();
            try
            {
                call("http://127.0.0.1:" + port);
                server.Join(10000);
            }
            finally
            {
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
            string posted = Serve(200, "{\"major\":125,\"minor\":6,\"notes\":\"n\",\"url\":\"https://x.example/p.zip\"}", host =>
                data = smallRequest.GetJsonRequest<ProvidedData>(host, "/provided/retrieve",
                    new NameValueCollection { { "major", "125" }, { "minor", "5" } }, out e, out error));

            Assert.Equal("major=125&minor=5", posted);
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
            Serve(400, "{\"code\":\"E1\",\"message\":\"bad version\"}", host =>
                data = smallRequest.GetJsonRequest<ProvidedData>(host, "/provided/retrieve",
                    new NameValueCollection { { "major", "0" } }, out e, out error));

            Assert.Null(data);
            Assert.Equal("bad version", error.message);
        }
    }
}
