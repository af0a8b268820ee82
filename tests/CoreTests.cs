/*
 * Tests the start-up licence gate, activation, and the shared helpers: configuration, registry,
 * compression and conversion, thread waiting and encryption. Each test builds its own objects
 * after the constructor has set the session values. The only state tests share is that session
 * state and whatever the configuration store and registry keep between runs.
 */
using System;
using System.IO;
using Mibemex.Licensing;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The start's licence gate and activation (001), and the core helpers every part uses (004, 009).</summary>
    public class CoreTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts after
        /// Program.SetSessionValues has run.
        /// </summary>
        public CoreTests() { Program.SetSessionValues(); }

        [Fact]
        public void LicenceGateRefusesWithoutALicence()
        {
            var licence = new Licensing.Licensing();
            // With no licence loaded from the registry, verification must fail and leave at least
            // one activation error.
            licence.LoadLicenseFromRegistry();
            Assert.False(licence.VerifyMibemexInformation());
            Assert.NotEmpty(licence.activationErrors);
        }

        [Fact]
        public void ActivationRefusesALicenceStringOrFileThatIsNotValid()
        {
            var licence = new Licensing.Licensing();
            using (var activation = new frmActivation(licence))
            {
                // Activate takes the loading step as a delegate, so one check covers both a pasted
                // string and a file, and both must be refused.
                Assert.False(activation.Activate(() => licence.LoadLicenseString("not a licence")));
                string file = Path.GetTempFileName();
                // A text line that is not a valid licence; the file route must refuse it just as
                // the string route did.
                File.WriteAllText(file, "bm90IGEgbGljZW5jZQ==\n");
                Assert.False(activation.Activate(() => licence.LoadLicenseFile(file)));
            }
            // Failed activations must leave the licence inactive.
            Assert.False(licence.IsMibemexActive());
        }

        [Fact]
        public void ConfigurationKeepsAnEncryptedValueAcrossSaveAndReload()
        {
            var config = new MibemexConfiguration();
            config.SetValue("OfficePassword", "s3cret", true);
            config.SaveChanges();
            // A second configuration object reads what SaveChanges wrote, so the value must come
            // from the store and not from the first object. Read without decryption it must differ
            // from the plain text; read with decryption it must match.
            var reloaded = new MibemexConfiguration();
            Assert.NotEqual("s3cret", reloaded.GetValue("OfficePassword", false));
            Assert.Equal("s3cret", reloaded.GetValue("OfficePassword", true));
        }

        [Fact]
        public void DataConversionRoundTripsGZipAndConverts()
        {
            string text = "<Visit ID=\"12\">Établi</Visit>";
            // Markup and a non-ASCII letter go through compression and back, so the text encoding
            // must survive the round trip.
            Assert.Equal(text, DataConversion.StringToGZip(text).GZipToString());
            Assert.Equal(42, "42".ToInteger());
            // DBNull converts to -1 instead of throwing.
            Assert.Equal(-1, DataConversion.ToInteger(DBNull.Value));
            Assert.Equal(2.5, "2.5".ToDouble());
            Assert.True("True".ToBoolean());
            // A leap-day date string checks that ISO year-month-day order parses.
            Assert.Equal(new DateTime(2020, 2, 29), "2020-02-29".ToDateTime());
            // An anonymous object copied onto a class by its own properties.
            var office = DataConversion.CopyProperties<Mibemex.DataAccess.Office.Office.clsOfficesData, object>(new { Name = "Eastside", City = "Lund" }, false);
            Assert.Equal(new[] { "Eastside", "Lund" }, new[] { office.Name, office.City });
        }

        [Fact]
        public void RegistryStoresDeletesAnEncryptedValue()
        {
            const string key = @"Software\Mibemex\Tests";
            DataAccess.Registry.Registry.SetEncrypted(key, "LastUser", "admin");
            // The raw stored value must differ from the plain text, and reading it back with
            // decryption must restore it.
            Assert.NotEqual("admin", DataAccess.Registry.Registry.GetKeyValue(key, "LastUser"));
            Assert.Equal("admin", DataAccess.Registry.Registry.GetDecryptedOrDefault(key, "LastUser"));
            Assert.True(DataAccess.Registry.Registry.DeleteKeyValue(key, "LastUser"));
            // Once the value is deleted, the default given as the last argument is returned.
            Assert.Equal("none", DataAccess.Registry.Registry.GetDecryptedOrDefault(key, "LastUser", "none"));
        }

        [Fact]
        public void ThreadWaiterCountsDownTheThreadsItWaitedFor()
        {
            var waiter = new ThreadWaiter(100);
            var thread = new System.Threading.Thread(() => { });
            waiter.AddThreads(new[] { thread }, 1);
            // The thread is registered but never started. After Wait on it, the waiter must report
            // no threads left.
            waiter.Wait(new[] { thread });
            Assert.False(waiter.hasThreads);
        }

        [Fact]
        public void EncryptionDecryptsEveryFormItWrites()
        {
            // Every EncryptionReturnTypes value is tried, so a new enum member is covered at once.
            // Decrypt takes no form argument, so it must tell the forms apart on its own.
            foreach (Encryption.EncryptionReturnTypes form in Enum.GetValues(typeof(Encryption.EncryptionReturnTypes)))
                Assert.Equal("pa55 wörd", Encryption.Encryption.Decrypt(Encryption.Encryption.Encrypt("pa55 wörd", form)));
        }
    }
}
