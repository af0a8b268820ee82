/*
 * Writes each list report as a spreadsheet. Every CreatePackage starts a SpreadSheet titled with
 * reportData.title, passes AddList the items and (header, value) pairs, then saves to filePath.
 * Reports that pass null for headerColumns and headerText show all their columns. The others show
 * only the columns that headerColumns names, in its order, and only where the headerText entry
 * equals a pair's header exactly.
 */
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.ExcelReports
{
    // The list reports as spreadsheets: the columns and rows of the matching Word report.

    public class PayorSpreadSheet
    {
        public void CreatePackage(string filePath, Payor data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // With no column selection, all three columns appear in the order listed.
            sheet.AddList(data.indvPayor, null, null,
                ("Payor ID", o => o.payorID), ("Payor", o => o.payorName), ("Default Fee Schedule", o => o.defaultFeeSchedule));
            sheet.Save(filePath);
        }
    }

    public class PatientSpreadSheet
    {
        public void CreatePackage(string filePath, Patients data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // For the name cell, lastName "Smith" and firstName "Ann" give "Smith, Ann", an empty
            // last name gives "Ann" and an empty first name gives "Smith". Both names must be
            // non-null, since Length is read.
            sheet.AddList(data.singlePatient, data.headerColumns, data.headerText,
                ("Patient Name", o => o.lastName.Length < 1 ? o.firstName : o.firstName.Length < 1 ? o.lastName : o.lastName + ", " + o.firstName),
                ("Patient ID", o => o.patientID), ("Gender", o => o.gender), ("Date of Birth", o => o.DOB));
            sheet.Save(filePath);
        }
    }

    public class SpecialtySpreadSheet
    {
        public void CreatePackage(string filePath, SpecialtyData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Both specialty columns always appear, since no selection is passed.
            sheet.AddList(data.SpecialtyList, null, null, ("Specialty Code", o => o.code), ("Specialty Name", o => o.specialtyName));
            sheet.Save(filePath);
        }
    }

    public class RiskElementSpreadSheet
    {
        public void CreatePackage(string filePath, RiskElement data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // A headerColumns key whose headerText value differs from every header here adds no
            // column. If no key matches, each row is empty.
            sheet.AddList(data.riskList, data.headerColumns, data.headerText,
                ("Risk Element", o => o.element), ("Type of Risk", o => o.type), ("Risk Level", o => o.level));
            sheet.Save(filePath);
        }
    }

    public class ResidentSpreadSheet
    {
        public void CreatePackage(string filePath, ResidentData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            sheet.AddList(data.residentList, data.headerColumns, data.headerText,
                ("Resident ID", o => o.ID), ("First Name", o => o.firstName), ("Last Name", o => o.lastName), ("Archived?", o => o.archived.ToString()));
            sheet.Save(filePath);
        }
    }

    public class FeeScheduleSpreadSheet
    {
        public void CreatePackage(string filePath, FeeScheduleData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Ten columns are offered, and a selection in headerColumns picks a subset of them and
            // sets its order.
            sheet.AddList(data.feeScheduleList, data.headerColumns, data.headerText,
                ("Code", o => o.code), ("Facility Fee", o => o.facilityFee), ("Non Facility Fee", o => o.nonFacilityFee),
                ("Work RVU", o => o.workRVU), ("Facility PE-RVU", o => o.facilityPERVU), ("Facility Total RVU", o => o.facilityTotalRVU),
                ("Non Facility PE-RVU", o => o.nonFacilityPERVU), ("Non Facility Total RVU", o => o.nonFacilityTotalRVU),
                ("Malpractice RVU", o => o.malpracticeRVU), ("Modifier", o => o.modifier));
            sheet.Save(filePath);
        }
    }

    public class AttendingProviderSpreadSheet
    {
        public void CreatePackage(string filePath, AttendingProvidersData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Provider names follow the same last-comma-first rule and the same non-null rule as
            // patient names.
            sheet.AddList(data.attendingProviderList, data.headerColumns, data.headerText,
                ("Provider Name", o => o.lastName.Length < 1 ? o.firstName : o.firstName.Length < 1 ? o.lastName : o.lastName + ", " + o.firstName),
                ("Provider ID", o => o.ID), ("Specialty", o => o.specialty), ("Exam Type", o => o.defaultExamType),
                ("Fee Schedule", o => o.defaultFeeSchedule), ("Archived", o => o.archived.ToString()));
            sheet.Save(filePath);
        }
    }

    public class ModifiersSpreadSheet
    {
        public void CreatePackage(string filePath, ModifiersData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Both modifier columns always appear, since no selection is passed.
            sheet.AddList(data.ModifiersList, null, null, ("Modifier", o => o.modifier), ("Description", o => o.description));
            sheet.Save(filePath);
        }
    }

    public class NoteMacroSpreadSheet
    {
        public void CreatePackage(string filePath, NoteMacrosData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // All four macro columns always appear, with values written as the item fields hold
            // them.
            sheet.AddList(data.noteMacro, null, null,
                ("Macro Name", o => o.name), ("Macro Type", o => o.type), ("Point Value", o => o.pointValue), ("Description", o => o.description));
            sheet.Save(filePath);
        }
    }

    public class RequestingProvidersSpreadSheet
    {
        public void CreatePackage(string filePath, RequestingProviderData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Names are built as in the attending provider list, and columns are filtered by the
            // report's selection.
            sheet.AddList(data.requestingProvider, data.headerColumns, data.headerText,
                ("Provider Name", o => o.lastName.Length < 1 ? o.firstName : o.firstName.Length < 1 ? o.lastName : o.lastName + ", " + o.firstName),
                ("Provider ID", o => o.ID), ("Specialty", o => o.specialty), ("Archived", o => o.archived.ToString()));
            sheet.Save(filePath);
        }
    }
}
