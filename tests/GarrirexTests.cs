using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Garrirex_11;
using Mibemex.DataAccess.Office.Office;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The billed frequency screen (003 Garrirex11) and its dialogs.</summary>
    public class GarrirexTests
    {
        [Fact]
        public void ListNameDialogRefusesAnEmptyName()
        {
            using (var dialog = new frmBilledFrequencyListName("  "))
            {
                dialog.Show();
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dialog);
                    if (message == null) return;
                    timer.Stop();
                    message.Close();
                };
                timer.Start();
                ((Button)dialog.Controls.Find("bttnOK", true).Single()).PerformClick();
                timer.Dispose();
                Assert.Equal(DialogResult.None, dialog.DialogResult);

                dialog.Controls.Find("txtBilledFrequencyListName", true).Single().Text = "Spring";
                ((Button)dialog.Controls.Find("bttnOK", true).Single()).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("Spring", dialog.BilledFrequencyListName);
            }
        }

        [Fact]
        public void ReportDataOfTwoListsLoadsIntoTheReportWithTheirShares()
        {
            var list = new GarrirexReportList();
            list.Add("Office", new Dictionary<string, int> { { "99213", 30 }, { "99214", 10 }, { "99417", 4 } });
            list.Add("National", new Dictionary<string, int> { { "99213", 50 }, { "99214", 50 } });
            XDocument xml = list.ToReportXml("Utilization", new clsOfficesData { Name = "Main St" }, 2020, "12", CPTCodes(), AddonCodes(),
                new List<ProvidedServer.ServiceTypes> { new ProvidedServer.ServiceTypes { ServiceTypeID = 1, ServiceType = "Office Visit" } },
                new List<ProvidedServer.SubServiceTypes> { new ProvidedServer.SubServiceTypes { TypeID = 1, ID = 1, Type = "Established" } });
            string text = xml.ToString(SaveOptions.DisableFormatting).Replace("<table><Header>", "<table><Header><displayPageNumbers>True</displayPageNumbers>");

            var data = new ReportsGenerator.DataLoading.GarrirexData();
            data.LoadData(text, new ReportsGenerator.DataLoading.ReportInformation.ReportPreferences());

            Assert.Equal(2, data.totalNumberOfDataSets);
            Assert.Equal("2020", data.dataYear);
            var visits = data.services.Single(s => s.serviceTypeID == "1");
            Assert.Equal("Office Visit", visits.serviceTypeName);
            var code = visits.serviceCodes.Single(c => c.code == "99213");
            Assert.Equal(new[] { "Office", "National" }, code.dataSets.Select(d => d.name));
            Assert.Equal(new[] { 30, 50 }, code.dataSets.Select(d => d.frequency));
            Assert.Equal(new[] { 75f, 50f }, code.dataSets.Select(d => d.percent));
            var addon = data.services.Single(s => s.serviceTypeID == "100000000").serviceCodes.Single();
            Assert.Equal(new[] { 0f, 0f }, addon.dataSets.Select(d => d.percent));
        }

        private static List<ProvidedServer.CPTCodes> CPTCodes()
        {
            DateTime begin = new DateTime(2011, 1, 1), end = new DateTime(2099, 12, 31);
            return new List<ProvidedServer.CPTCodes>
            {
                new ProvidedServer.CPTCodes { Code = "99213", ServiceTypeID = 1, SubServiceTypeID = 1, Established = true, BeginDate = begin, EndDate = end },
                new ProvidedServer.CPTCodes { Code = "99214", ServiceTypeID = 1, SubServiceTypeID = 1, Established = true, BeginDate = begin, EndDate = end },
                new ProvidedServer.CPTCodes { Code = "99203", ServiceTypeID = 1, SubServiceTypeID = 1, New = true, BeginDate = begin, EndDate = end },
                new ProvidedServer.CPTCodes { Code = "99213/G0001x2", ServiceTypeID = 1, SubServiceTypeID = 1, Established = true, BeginDate = begin, EndDate = end },
                new ProvidedServer.CPTCodes { Code = "99215", ServiceTypeID = 1, SubServiceTypeID = 1, Established = true, BeginDate = begin, EndDate = new DateTime(2015, 12, 31) },
            };
        }

        private static List<ProvidedServer.Addon> AddonCodes()
        {
            return new List<ProvidedServer.Addon> { new ProvidedServer.Addon { Code = "99417", BeginDate = new DateTime(2011, 1, 1), EndDate = new DateTime(2099, 12, 31) } };
        }
    }
}
