/*
 * Stores and reads each office's point preferences through the entity context, and scores audited
 * visits with them. GetAppliedPoints drives the scoring. GetReauditObjects projects the office's
 * live visits in a date range into ReauditPointObject rows, and GetPointsXML reads the
 * possible-points and no-code values once. CalculatePoints then scores each visit, reading the
 * office's settings from the PointPreferencesData field, which GetAppliedPoints must set first.
 * Scores are averaged per attending provider and joined to provider records in a DataTable.
 * CheckExistingPoints and DoBatchUpsert together copy one preference set onto many offices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Images;
using Mibemex.DataAccess.Office.PointPreferences;
using OfficeServer;
using System.Data;

using System.Xml.Schema;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.SQLTypes;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data.Linq.SqlClient;
using System.Windows.Forms;
using System.Data.Entity;
using System.Threading;

namespace Mibemex.DataAccess.Office.PointPreferences
{
    internal class clsPointPreferences
    {
        /// <summary>
        /// Source of every entity context and SQL connection opened here; the constructor sets it
        /// once.
        /// </summary>
        clsOffice cls_Office;

        /// <summary>
        /// RunGetVisitMaster sets this to a query that has not run yet, so enumerating it needs the
        /// context that was passed in to still be open.
        /// </summary>
        private IEnumerable<OfficeServer.VisitMaster> VisitMasterData;
        /// <summary>
        /// RunGetNoteMacros sets this only when the office has at least one macro; otherwise the
        /// earlier value stays.
        /// </summary>
        private IEnumerable<clsNoteMacrosData> NoteMacrosData;

        /// <summary>
        /// GetAppliedPoints sets this before scoring. CalculatePoints reads the IT, TP, procedure
        /// and diagnosis settings from here rather than from its PointData parameter.
        /// </summary>
        private clsPointPreferencesData PointPreferencesData;
        private List<OfficeServer.NoteMacros> listOfNoteMacros;
             

        public clsPointPreferences(clsOffice _Office)
        {
            cls_Office = _Office;  

        }

        /// <summary>
        /// Inserts a new row, filled by the CopyProperties overload that takes the context. Nothing
        /// checks whether the office already has a row.
        /// </summary>
        public void SavePointPreferences(clsPointPreferencesData PPData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                OfficeServer.PointPreferences PP = new OfficeServer.PointPreferences();
                clsPointPreferencesData.CopyProperties(PPData, PP, ef_Office);

                ef_Office.PointPreferences.Add(PP);
                ef_Office.SaveChanges();
            }
        }

        public void UpdatePointPreferences(clsPointPreferencesData PPData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                // First throws when the office has no row, so this only works for an office that
                // already has saved preferences.
                OfficeServer.PointPreferences PP = ef_Office.PointPreferences.Where(p => p.OfficeID == PPData.OfficeID).First();
                clsPointPreferencesData.CopyProperties(PPData, PP, ef_Office);

                ef_Office.SaveChanges();
            }
        }

        public clsPointPreferencesData GetPointPreferences(string _OfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                OfficeServer.PointPreferences PP = ef_Office.PointPreferences.Where(o=>o.OfficeID == _OfficeID).FirstOrDefault();
                if (PP != null)
                {
                    // The cast runs the data class's conversion from the entity while the context
                    // is still open.
                    return (clsPointPreferencesData)PP;
                }
                else
                {
                    return null;
                }
            }
        }

        public void RunGetNoteMacros()
        {
            using(efOffice ef_Office = cls_Office.GetEntity())
            {
                // The office comes from the shared MibemexVariables store under the key
                // "OfficeID", not from a parameter.
                string str_OfficeID = MibemexVariables.GetData<string>("OfficeID");

                IQueryable<OfficeServer.NoteMacros> macroevents = ef_Office.NoteMacros.Where(m => m.OfficeID == str_OfficeID);

                listOfNoteMacros = macroevents.ToList();
            

                // When there are no macros, listOfNoteMacros becomes an empty list and
                // NoteMacrosData keeps its earlier value.
                if (macroevents.Count() > 0)
                {
                    clsNoteMacrosData[] nmD = new clsNoteMacrosData[macroevents.Count()];

                    int c = 0;
                    foreach (OfficeServer.NoteMacros nm in macroevents)
                    {
                        nmD[c] = (clsNoteMacrosData)nm; c++;
                    }

                    NoteMacrosData = nmD.AsEnumerable();
                }
            }
        }

        /// <summary>
        /// Builds the filtered visit query with NoteMacros and VisitFinal included, but only stores
        /// it. Rows are fetched later, by whoever enumerates VisitMasterData, through the caller's
        /// context.
        /// </summary>
        public void RunGetVisitMaster(DateTime _BeginDate, DateTime _EndDate, Mibemex.DataAccess.Office.Office.clsOfficesData OfficeID, efOffice ef_Office)
        {
            string str_OfficeID = OfficeID.OfficeID;

            IQueryable<OfficeServer.VisitMaster> visits = ef_Office.VisitMaster.Include("NoteMacros").Include("VisitFinal").Where(m => m.OfficeID == str_OfficeID
                && m.VisitDate >= _BeginDate && m.VisitDate <= _EndDate && m.Archive == false && m.Deleted == false && m.AttendingProviderID != null);

          
            VisitMasterData = visits;
        }

        /// <summary>
        /// Returns one row per attending provider holding the mean points per visit; for example,
        /// three visits scoring 90, 80 and 100 give 270 / 3 = 90. Rows are only added in the last
        /// loop, so a cancellation seen at any earlier check returns the columns with no rows.
        /// </summary>
        public DataTable GetAppliedPoints(DateTime _BeginDate, DateTime _EndDate, Mibemex.DataAccess.Office.Office.clsOfficesData Office, CancellationTokenSource cancellationTokenSource)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                DataTable dtReturn = new DataTable();

                dtReturn.Columns.Add(new DataColumn("ProviderID", typeof(string)));
                dtReturn.Columns.Add(new DataColumn("Points", typeof(double)));
                dtReturn.Columns.Add(new DataColumn("Data", typeof(clsAttendingProviderData)));

                IEnumerable<ReauditPointObject> visits = GetReauditObjects(_BeginDate, _EndDate, Office, ef_Office);


                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return dtReturn;
                }


                // If the office has no point preferences, nothing is scored and the table comes
                // back without rows.
                if(visits != null)
                {
                    if(Office.PointPreferences != null)
                    {
                        
                        var OfficeID = Office.OfficeID;
                        PointPreferencesData = Office.PointPreferences;

                        // pointsDict sums each provider's points and totalDict counts that
                        // provider's visits. Every key gets a count of at least one, so the later
                        // division never divides by zero.
                        Dictionary<string, int> pointsDict = new Dictionary<string, int>();
                        Dictionary<string, int> totalDict = new Dictionary<string, int>();

                        // Parsed once here rather than once per visit.
                        PointXMLValues pXML = GetPointsXML(PointPreferencesData);
                        List<string> APIDList = new List<string>();

                        foreach (var visit in visits)
                        {
                            if (cancellationTokenSource.IsCancellationRequested)
                            {
                                return dtReturn;
                            }
                            if (visit.AttendingProviderID != null)
                            {
                                if (pointsDict.ContainsKey(visit.AttendingProviderID) == false)
                                {
                                    pointsDict.Add(visit.AttendingProviderID, 0);
                                    totalDict.Add(visit.AttendingProviderID, 0);
                                    APIDList.Add(visit.AttendingProviderID);
                                }
                                pointsDict[visit.AttendingProviderID] += CalculatePoints(PointPreferencesData, pXML, visit);
                                totalDict[visit.AttendingProviderID] += 1;
                                
                            }

                            
                        }
                        var strOfficeID = Office.OfficeID;

                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            return dtReturn;
                        }
                        // getting Attending Users
                        APIDList = APIDList.Distinct().ToList();
                        // With lazy loading off, reading navigation properties on the loaded
                        // providers does not start further queries.
                        ef_Office.Configuration.LazyLoadingEnabled = false;
                        var AttendingUsers = ef_Office.ProvidersAttending.Where(p => p.OfficeID == strOfficeID && APIDList.Contains(p.ProviderID)).ToList();
                        Dictionary<string, clsAttendingProviderData> APDict = new Dictionary<string, clsAttendingProviderData>();

                        foreach(var au in AttendingUsers)
                        {
                            if (string.IsNullOrEmpty(au.ProviderID) == false)
                            {
                                // Assigning through the indexer means a repeated ProviderID keeps
                                // the last record instead of throwing. The entity converts to
                                // clsAttendingProviderData on assignment.
                                APDict[au.ProviderID] = au;
                            }
                        }
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            return dtReturn;
                        }
                        foreach (var stat in pointsDict)
                        {
                            // A provider with visits but no matching ProvidersAttending row in
                            // this office gets no row.
                            if (APDict.ContainsKey(stat.Key))
                            {
                                var key = stat.Key;
                                var pts = stat.Value;
                                var cnt = totalDict[key];
                                
                                // Points is a mean per visit, not a percentage, though the two
                                // match when PossiblePoints is 100.
                                double percent = ((double)(pts) / (double)(cnt));
                                DataRow drReturn = dtReturn.NewRow();
                                drReturn["ProviderID"] = key;
                                drReturn["Points"] = percent;
                                drReturn["Data"] = APDict[key];
                                dtReturn.Rows.Add(drReturn);

                            }
                        }
                    }
                }



                return dtReturn;
            }
        }

        /// <summary>
        /// Defaults are 100 possible points and 0 for no code. A value outside 0 to 100 falls back
        /// to its default, and any exception while parsing or reading leaves both defaults.
        /// Example: a Percentages root with NoCode 150 and PossiblePoints 80 gives NoCode 0 and
        /// PossiblePoints 80.
        /// </summary>
        private PointXMLValues GetPointsXML(clsPointPreferencesData PointPreferencesData)
        {
            int PossiblePoints = 100;
            int NoCode = 0;

            if (PointPreferencesData != null && string.IsNullOrEmpty(PointPreferencesData.PercentagesXML) == false)
            {
                try
                {
                    XDocument doc = XDocument.Parse(PointPreferencesData.PercentagesXML);
                    // Values are read only under a root named Percentages. A root with no child
                    // elements keeps the defaults.
                    if (doc.Root.HasElements)
                    {
                        int nocode = DataConversion.ToInteger(doc.Element("Percentages")?.Element("NoCode")?.Value);
                        int possPoints = DataConversion.ToInteger(doc.Element("Percentages")?.Element("PossiblePoints")?.Value);
                        if (nocode > 100 || nocode < 0)
                        {
                            nocode = 0;
                        }
                        if (possPoints > 100 || possPoints < 0)
                        {
                            possPoints = 100;
                        }
                        NoCode = nocode;
                        PossiblePoints = possPoints;

                    }
                    else
                    {
                        NoCode = 0;
                    }
                }
                catch
                {

                }
            }
            return new PointXMLValues { PossiblePoints = PossiblePoints, NoCode = NoCode };
        }



        /// <summary>
        /// The projection is translated to one SQL query and ToList fetches the rows, so the caller
        /// gets an in-memory list rather than a query tied to the context. The filters match
        /// RunGetVisitMaster: this office, both dates inclusive, not archived, not deleted, and
        /// with an attending provider.
        /// </summary>
        private IEnumerable<ReauditPointObject> GetReauditObjects(DateTime _BeginDate, DateTime _EndDate, Mibemex.DataAccess.Office.Office.clsOfficesData OfficeID, efOffice ef_Office)
        {
            string str_OfficeID = OfficeID.OfficeID;

            // MacroPoints sums only positive macro values; the int? cast lets the sum be null for
            // a visit without such macros.
            return ef_Office.VisitMaster.Where(m => m.OfficeID == str_OfficeID
                && m.VisitDate >= _BeginDate && m.VisitDate <= _EndDate && m.Archive == false && m.Deleted == false && m.AttendingProviderID != null)
                .Select(m => new ReauditPointObject {

                    AttendingProviderID = m.AttendingProviderID,
                    Variance = m.VisitFinal.Variance,
                    ProviderCode = m.VisitFinal.ProviderCode,
                    UserCode = m.VisitFinal.UserCode,
                    TeachingCode = m.TeachingCode,
                    MetIncidentToRequirements = m.MetIncidentToRequirements,
                    ProcedureTotal = m.VisitFinal.ProcedureTotal,
                    ProcedureAccurate = m.VisitFinal.ProcedureAccurate,
                    DiagnosisTotal = m.VisitFinal.DiagnosisTotal,
                    DiagnosisAccurate = m.VisitFinal.DiagnosisAccurate,
                    MacroPoints = m.NoteMacros
                        .Where(n => n.MacroPointValue > 0)
                        .Sum(n => (int?)n.MacroPointValue)
                }).ToList();

        }



        /// <summary>
        /// Starts from the possible points, subtracts a deduction for each finding, then clamps the
        /// result to 0 through possiblePoints. With a null PointData, only macro points come off
        /// 100. Example with 100 possible: variance "-2" costing 10, unmet incident-to costing 5,
        /// individual procedures at 3 each with 2 of 4 wrong, and 4 macro points give 100 - 10 - 5
        /// - 6 - 4 = 75.
        /// </summary>
        private int CalculatePoints(clsPointPreferencesData PointData, PointXMLValues pointsXML, ReauditPointObject visit)
        {
            int totalEarned = 100;
            int possiblePoints = 100;

            if (PointData != null)
            {

                possiblePoints = pointsXML.PossiblePoints;
                // GetPointsXML allows 0, so a configured 0 becomes 100 here.
                if(possiblePoints <= 0)
                {
                    possiblePoints = 100;
                }
                totalEarned = possiblePoints;

                int varianceDeduction = 0;

                string strVar = visit.Variance;

                // An empty variance counts as no variance when the provider and user codes match,
                // and as a wrong category otherwise.
                if (string.IsNullOrEmpty(strVar))
                {
                    if (visit.ProviderCode == visit.UserCode)
                    {
                        strVar = "0";
                    }
                    else
                    {
                        strVar = "WC";
                        varianceDeduction = PointData.VarianceWrongCategory;
                    }
                }

                // Only these strings carry a deduction; "0" and any other value leave it at 0.
                switch (strVar)
                {
                    case "1":
                        varianceDeduction = PointData.VariancePositive1;
                        break;
                    case "2":
                        varianceDeduction = PointData.VariancePositive2;
                        break;
                    case "3":
                        varianceDeduction = PointData.VariancePositive3;
                        break;
                    case "4":
                        varianceDeduction = PointData.VariancePositive4;
                        break;
                    case "5":
                        varianceDeduction = PointData.VariancePositive5;
                        break;
                    case "-1":
                        varianceDeduction = PointData.VarianceNegative1;
                        break;
                    case "-2":
                        varianceDeduction = PointData.VarianceNegative2;
                        break;
                    case "-3":
                        varianceDeduction = PointData.VarianceNegative3;
                        break;
                    case "-4":
                        varianceDeduction = PointData.VarianceNegative4;
                        break;
                    case "-5":
                        varianceDeduction = PointData.VarianceNegative5;
                        break;
                    case "WC":
                        varianceDeduction = PointData.VarianceWrongCategory;
                        break;
                }
                // A negative configured variance deduction counts as none, so variance never adds
                // points.
                if (varianceDeduction < 0) varianceDeduction = 0;
                totalEarned -= varianceDeduction;

                // MetIncidentToRequirements is nullable, and null does not count as unmet.
                if (visit.MetIncidentToRequirements == false)
                {
                    // For IT, TP, ProcedureError and DiagnosisError, -1 means no deduction.
                    totalEarned -= PointPreferencesData.IT == -1 ? 0 : PointPreferencesData.IT;
                }
                if (visit.TeachingCode == "*")
                {
                    totalEarned -= PointPreferencesData.TP == -1 ? 0 : PointPreferencesData.TP;
                }
                // The NoCode amount from the XML is taken only when the user chose "No Code" but
                // the provider did not.
                if (visit.UserCode == "No Code" && visit.ProviderCode != "No Code")
                {
                    totalEarned -= pointsXML.NoCode;
                }

                // Individual mode charges ProcedureError once per inaccurate procedure; otherwise
                // a single charge applies if any procedure is wrong. Diagnoses follow the same
                // rule below.
                if (PointPreferencesData.IndividualProcedure)
                {
                    totalEarned -= (PointPreferencesData.ProcedureError == -1 ? 0 : PointPreferencesData.ProcedureError) * (visit.ProcedureTotal - visit.ProcedureAccurate);
                }
                else
                {
                    if (visit.ProcedureAccurate < visit.ProcedureTotal)
                    {
                        totalEarned -= (PointPreferencesData.ProcedureError == -1 ? 0 : PointPreferencesData.ProcedureError);
                    }

                }

                if (PointPreferencesData.IndividualDiagnosis)
                {
                    totalEarned -= (PointPreferencesData.DiagnosisError == -1 ? 0 : PointPreferencesData.DiagnosisError) * (visit.DiagnosisTotal - visit.DiagnosisAccurate);
                }
                else
                {
                    if (visit.DiagnosisAccurate < visit.DiagnosisTotal)
                    {
                        totalEarned -= (PointPreferencesData.DiagnosisError == -1 ? 0 : PointPreferencesData.DiagnosisError);
                    }
                   
                }



            }
            // Macro points apply even when PointData is null.
            if (visit.MacroPoints != null && visit.MacroPoints > 0)
                totalEarned -= visit.MacroPoints.Value;

            if (totalEarned < 0) totalEarned = 0;
            // Settings below zero other than -1, such as an IT of -3, add points; this caps the
            // result at possiblePoints.
            if (totalEarned > possiblePoints) totalEarned = possiblePoints;

            return totalEarned;
        }


        public IEnumerable<string> CheckExistingPoints(IEnumerable<string> OfficeIDs)
        {
            var OfficeData = clsSQLTypes.StringListParameter("@OfficeIDs", OfficeIDs);

            using (System.Data.SqlClient.SqlConnection con = cls_Office.GetSQLConnection())
            {
                using (SqlCommand com = new SqlCommand("SELECT p.OfficeID FROM PointPreferences p JOIN @OfficeIDs o on o.Item = p.OfficeID COLLATE SQL_Latin1_General_CP1_CI_AS", con))
                {
                    con.Open();
                    com.Parameters.Add(OfficeData);

                    SqlDataReader dr = com.ExecuteReader();

                    List<string> idList = new List<string>();

                    while (dr.Read())
                    {
                        // Null or empty IDs are skipped.
                        string id = dr[0]?.ToString();
                        if(string.IsNullOrEmpty(id) == false)
                        {
                            idList.Add(id);
                        }
                    }
                    return idList;
                }
            }
        }

        /// <summary>
        /// Writes SourceData to every target office with one SaveChanges. Offices in
        /// ExistingOffices are updated when their row is found and added otherwise; all other
        /// targets are added. SourceData.OfficeID is overwritten for each target, so the caller's
        /// object ends up holding the last target's ID.
        /// </summary>
        public void DoBatchUpsert(HashSet<string> ExistingOffices, IEnumerable<string> TargetOffices, clsPointPreferencesData SourceData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                
                IQueryable<OfficeServer.PointPreferences> pointPreferences;
                // With more than five existing offices, every PointPreferences row is loaded once
                // and searched in memory; with five or fewer, each lookup is its own query. Loaded
                // rows stay tracked, so CopyProperties changes to them are saved.
                if (ExistingOffices.Count > 5)
                {
                    pointPreferences = ef_Office.PointPreferences.ToList().AsQueryable();
                }
                else
                {
                    pointPreferences = ef_Office.PointPreferences.AsQueryable();
                }

                foreach(string OfficeID in TargetOffices)
                {
                    SourceData.OfficeID = OfficeID;

                    if (ExistingOffices.Contains(OfficeID))
                    {
                        var PP = pointPreferences.Where(p => p.OfficeID == OfficeID).FirstOrDefault();
                        if (PP == null)
                        {
                            // Listed as existing but not found, so the row is added instead.
                            this.BulkAddPointPreferencesData(SourceData, ef_Office);
                        }
                        else
                        {
                            clsPointPreferencesData.CopyProperties(SourceData, PP, ef_Office);
                        }
                    }
                    else
                    {
                        // Adds are only queued; nothing is written until the SaveChanges below.
                        this.BulkAddPointPreferencesData(SourceData, ef_Office);
                    }
                }

                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Uses the CopyProperties overload without the context, unlike SavePointPreferences, and
        /// only adds the entity without saving.
        /// </summary>
        private void BulkAddPointPreferencesData(clsPointPreferencesData PPData, efOffice ef_Office)
        {
            OfficeServer.PointPreferences PP = new OfficeServer.PointPreferences();
            clsPointPreferencesData.CopyProperties(PPData, PP);

            ef_Office.PointPreferences.Add(PP);
        }

       

    }

    /// <summary>
    /// One visit flattened from VisitMaster and VisitFinal, holding the values CalculatePoints
    /// reads.
    /// </summary>
    public class ReauditPointObject
    {
        public string AttendingProviderID;
        public string Variance;
        public string ProviderCode;
        public string UserCode;
        public string TeachingCode;
        public bool? MetIncidentToRequirements;
        public int ProcedureTotal;
        public int ProcedureAccurate;
        public int DiagnosisTotal;
        public int DiagnosisAccurate;
        /// <summary>
        /// Sum of positive macro point values, or null when the visit has none.
        /// </summary>
        public int? MacroPoints;
    }

   
}
