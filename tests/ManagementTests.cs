using System;
using System.Data;
using System.IO;
using System.Linq;
using Mibemex.DataAccess.FlatFile;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The office management window (005 Management) and its import dialog.</summary>
    public class ManagementTests
    {
        [Fact]
        public void ImportDialogReadsQuotedFieldsAndMapsHeadersOntoTheImportersColumns()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(file, "Provider ID,Last Name,First Name\r\nRP1,\"Smith, Jr.\",\"Ann \"\"Annie\"\"\"\r\nRP2,Doe,\"Two\nLines\"\r\n");
            try
            {
                using (var import = new frmImport { origin = "RequestingProvider", AddBlankColumns = true })
                {
                    import.LoadFile(file);
                    DataTable dt = import.resultDT;

                    // The requesting provider import reads "ProviderID"; the file's "Provider ID" lands there.
                    Assert.Equal(new[] { "ProviderID", "Last Name", "First Name", "Specialty", "Archive" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                    Assert.Equal(2, dt.Rows.Count);
                    Assert.Equal(new object[] { "RP1", "Smith, Jr.", "Ann \"Annie\"", "", "" }, dt.Rows[0].ItemArray);
                    Assert.Equal("Two\nLines", dt.Rows[1]["First Name"]);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
