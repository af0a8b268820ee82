/*
 * Writes the encounter detail sheet to filePath: a title row, a fixed header row, then one row for
 * each visit in data.visits.
 */
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.ExcelReports
{
    // The encounter detail report as a spreadsheet: one row per visit, with its summary.

    public class EncounterDetailSpreadSheet
    {
        public void CreatePackage(string filePath, encounterDetailData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            sheet.AddRow("Patient ID", "Patient", "Visit Date", "Provider", "Reviewer", "Service Type", "History", "Exam", "Decision",
                "Prov Code", "Rev Code", "Var", "Payor", "Specialty");
            // The cells must follow the fourteen headers above in order. The visit date goes
            // through ToShortDateString, so its format follows the current culture.
            foreach (encounterDetailData.visitStruct o in data.visits)
                sheet.AddRow(o.patientID, o.patient, o.visitDate.ToShortDateString(), o.provider, o.reviewer, o.serviceType, o.historyLevel, o.examLevel,
                    o.decisionLevel, o.ProviderCode, o.ReviewerCode, o.variance, o.payor, o.specialty);
            sheet.Save(filePath);
        }
    }
}
