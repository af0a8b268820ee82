namespace Mibemex.DataAccess.Office.Reports
{
    /// <summary>
    /// The report outputs, as the ints that frmReportOptionsMin hands to
    /// CreateSelectedReport.CreateReport. PDF saves the .docx then the .pdf; the *Open members
    /// open the file afterwards.
    /// </summary>
    public enum ReportType
    {
        Word = 1,
        WordOpen = 2,
        Excel = 3,
        PDF = 4,
        PDF_Open = 5,
        EMail = 6
    }
}
