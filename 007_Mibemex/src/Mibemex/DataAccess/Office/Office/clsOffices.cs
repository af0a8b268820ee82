/*
 * Reads and writes office records. Each method opens its own entity context or SQL connection from
 * the clsOffice given to the constructor and disposes it before returning, so no tracked entities
 * outlive a call. Entity reads are turned into clsOfficesData by an explicit cast, and writes copy
 * a clsOfficesData onto the entity through clsOfficesData.CopyProperties before SaveChanges.
 * FindByNames skips the entity context: it runs one SQL query that joins the offices to their
 * point preferences and builds the data objects from the rows. Several lookups return null rather
 * than an empty result, so callers must check for null.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Mibemex.DataAccess.Office.SQLTypes;
using Mibemex.DataAccess.Office.PointPreferences;

namespace Mibemex.DataAccess.Office.Office
{
    class clsOffices
    {
        /// <summary>
        /// Source of every entity context and SQL connection used here; it is set only in the
        /// constructor, so a null passed there fails on the first call.
        /// </summary>
        clsOffice cls_Office;
        public clsOffices(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Inserts a new office in one SaveChanges. Unlike SaveOffice, it leaves Revision and
        /// RevisionDate as the caller set them.
        /// </summary>
        public void AddOffice(clsOfficesData OData)
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                OfficeServer.Offices _office = new OfficeServer.Offices();
                clsOfficesData.CopyProperties(OData, _office, db, true);
                db.Offices.Add(_office);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// First() throws InvalidOperationException when no office has this ID, so nothing is
        /// saved. Otherwise the copied values change the tracked entity, and SaveChanges writes
        /// them.
        /// </summary>
        public void UpdateOffice(clsOfficesData OData)
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                OfficeServer.Offices _office = (from o in db.Offices
                                                where
                                                o.OfficeID == OData.OfficeID
                                                select o).First();
                clsOfficesData.CopyProperties(OData, _office, db, true);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// The office lookup runs first, so an unknown ID throws before any visits or report
        /// options are touched. The office row and its ReportOptions rows are then removed together
        /// in the first SaveChanges.
        /// </summary>
        public void DeleteOffice(string _OfficeID)
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                OfficeServer.Offices _office = (from o in db.Offices where o.OfficeID == _OfficeID select o).First();
                db.DeleteVisitsInOffice(_OfficeID);

                foreach (OfficeServer.ReportOptions _report in (from o in db.ReportOptions where o.OfficeID != null && o.OfficeID == _OfficeID select o))
                {
                    db.ReportOptions.Remove(_report);
                }

                db.Offices.Remove(_office);
                db.SaveChanges();
                // The first SaveChanges must commit the office removal before HandleOrphanData
                // runs. The second SaveChanges then persists whatever changes the context is
                // tracking after that call.
                db.HandleOrphanData();
                db.SaveChanges();
            }
        }
        
        /// <summary>
        /// Include loads PointPreferences in the same query, so the cast can read them before the
        /// context is disposed. Offices come back sorted by Name, and the method returns null, not
        /// an empty sequence, when there are none.
        /// </summary>
        public IEnumerable<clsOfficesData> GetOffices()
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                List<OfficeServer.Offices> _offices =
                (from o in
                    db.Offices
                     .Include("PointPreferences")
                 orderby o.Name
                 select o).ToList();

                if (_offices.Any())
                {
                    clsOfficesData[] _offices_data = new clsOfficesData[_offices.Count()];
                    int count = 0;
                    foreach (OfficeServer.Offices _office in _offices)
                    {
                        _offices_data[count] = (clsOfficesData)_office;
                        count++;
                    }
                    return _offices_data.AsEnumerable<clsOfficesData>();
                }
                return null;
            }
        }
        
        /// <summary>
        /// Returns the IDs in no guaranteed order, or null when the table is empty.
        /// </summary>
        public IEnumerable<string> GetOfficeIDs()
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                List<string> _officeIDs =
                (from o in
                    db.Offices
                 select o.OfficeID).ToList();
                if (_officeIDs.Count > 0)
                {
                    return _officeIDs;
                }
                return null;
            }
        }

        /// <summary>
        /// A missing ID gives a new, default clsOfficesData unless ReturnNullForDefault is true.
        /// For example, GetOffice("X") with no office "X" returns an empty object, while
        /// GetOffice("X", true) returns null.
        /// </summary>
        public clsOfficesData GetOffice(string _OfficeID, bool ReturnNullForDefault = false)
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                clsOfficesData _single_office = new clsOfficesData();

                OfficeServer.Offices office =
                               (from o in
                                    db.Offices
                                where o.OfficeID == _OfficeID
                                select o).FirstOrDefault();
                if (office != null)
                {
                    _single_office = (clsOfficesData)office;
                }
                else if (ReturnNullForDefault)
                {
                    return null;
                }

                return _single_office;
            }
        }

        /// <summary>
        /// There is no ordering, so with duplicate names any one of the matching offices may come
        /// back; the method returns null when none matches.
        /// </summary>
        public clsOfficesData GetOfficeByName(string _OfficeName)
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                OfficeServer.Offices office =
                               (from o in
                                    db.Offices
                                where o.Name == _OfficeName
                                select o).FirstOrDefault();
                if (office != null)
                {
                    return (clsOfficesData)office;
                }
                return null;
            }
        }
        
        public List<clsOfficesData> FindByNames(IEnumerable<string> NameList)
        {
            //param to restrict for speed
            SqlParameter officenames = clsSQLTypes.StringListParameter("@OfficeNames", NameList);

            DataTable offices = new DataTable();
            // SqlDataAdapter.Fill opens the connection itself when it is closed and closes it
            // again, so no explicit Open is needed.
            using (SqlConnection conn = cls_Office.GetSQLConnection(false))
            {
                using (SqlCommand cmd = new SqlCommand(@"SELECT o.OfficeID
                                        ,o.Name
                                        ,o.Address
                                        ,o.City
                                        ,o.State
                                        ,o.Zip
                                        ,o.Phone
                                        ,o.Fax
                                        ,o.Visible
                                        ,o.RVUFacility
                                        ,o.RevisionDate
                                        ,o.Revision
                                        ,p.DepartmentID
                                        ,p.OfficeID as PointOfficeID
                                        ,p.VarianceNegative1
                                        ,p.VarianceNegative2
                                        ,p.VarianceNegative3
                                        ,p.VarianceNegative4
                                        ,p.VarianceNegative5
                                        ,p.VariancePositive1
                                        ,p.VariancePositive2
                                        ,p.VariancePositive3
                                        ,p.VariancePositive4
                                        ,p.VariancePositive5
                                        ,p.VarianceWrongCategory
                                        ,p.DiagnosisError
                                        ,p.IndividualDiagnosis
                                        ,p.ProcedureError
                                        ,p.IndividualProcedure
                                        ,p.IT
                                        ,p.TP
                                        ,p.PercentagesXML
                                    FROM Offices o
                                    join @OfficeNames n 
                                    on n.Item = o.Name
                                    left join PointPreferences p
                                    on p.OfficeID = o.OfficeID
                                    order by o.Name", conn))
                {
                    cmd.Parameters.Add(officenames);
                    using (SqlDataAdapter ad = new SqlDataAdapter(cmd))
                    {
                        ad.Fill(offices);
                    }
                }
            }

            var results = new List<clsOfficesData>();
            foreach (DataRow row in offices.Rows)
            {
                if (!row.IsNull("OfficeID"))
                {
                    clsPointPreferencesData point_preferences = null;

                    // A NULL PointOfficeID means the left join found no preferences row, so
                    // PointPreferences stays null. SQL NULL arrives as DBNull, not null, so the ?.
                    // and ?? fallbacks never fire: DBNull.ToString() already gives an empty
                    // string. Numeric NULLs become 0, while the two boolean columns and
                    // PercentagesXML are passed through without a null check.
                    if (!row.IsNull("PointOfficeID"))
                    {
                        point_preferences = new clsPointPreferencesData()
                        {
                            OfficeID = row["PointOfficeID"]?.ToString() ?? "",
                            DepartmentID = (row.IsNull("DepartmentID")) ? null : row["DepartmentID"]?.ToString(),
                            VarianceNegative1 = (row.IsNull("VarianceNegative1")) ? 0 : (int)DataConversion.ToInteger(row["VarianceNegative1"]),
                            VarianceNegative2 = (row.IsNull("VarianceNegative2")) ? 0 : (int)DataConversion.ToInteger(row["VarianceNegative2"]),
                            VarianceNegative3 = (row.IsNull("VarianceNegative3")) ? 0 : (int)DataConversion.ToInteger(row["VarianceNegative3"]),
                            VarianceNegative4 = (row.IsNull("VarianceNegative4")) ? 0 : (int)DataConversion.ToInteger(row["VarianceNegative4"]),
                            VarianceNegative5 = (row.IsNull("VarianceNegative5")) ? 0 : (int)DataConversion.ToInteger(row["VarianceNegative5"]),
                            VariancePositive1 = (row.IsNull("VariancePositive1")) ? 0 : (int)DataConversion.ToInteger(row["VariancePositive1"]),
                            VariancePositive2 = (row.IsNull("VariancePositive2")) ? 0 : (int)DataConversion.ToInteger(row["VariancePositive2"]),
                            VariancePositive3 = (row.IsNull("VariancePositive3")) ? 0 : (int)DataConversion.ToInteger(row["VariancePositive3"]),
                            VariancePositive4 = (row.IsNull("VariancePositive4")) ? 0 : (int)DataConversion.ToInteger(row["VariancePositive4"]),
                            VariancePositive5 = (row.IsNull("VariancePositive5")) ? 0 : (int)DataConversion.ToInteger(row["VariancePositive5"]),
                            VarianceWrongCategory = (row.IsNull("VarianceWrongCategory")) ? 0 : (int)DataConversion.ToInteger(row["VarianceWrongCategory"]),
                            DiagnosisError = (row.IsNull("DiagnosisError")) ? 0 : (int)DataConversion.ToInteger(row["DiagnosisError"]),
                            IndividualDiagnosis = DataConversion.ToBoolean(row["IndividualDiagnosis"]),
                            ProcedureError = (row.IsNull("ProcedureError")) ? 0 : (int)DataConversion.ToInteger(row["ProcedureError"]),
                            IndividualProcedure = DataConversion.ToBoolean(row["IndividualProcedure"]),
                            IT = (row.IsNull("IT")) ? 0 : (int)DataConversion.ToInteger(row["IT"]),
                            TP = (row.IsNull("TP")) ? 0 : (int)DataConversion.ToInteger(row["TP"]),
                            PercentagesXML = row["PercentagesXML"]?.ToString(),
                        };
                    }

                    // Revision is converted without a null check, unlike RevisionDate, which maps
                    // NULL to a null DateTime?.
                    clsOfficesData cls_Office_Data = new clsOfficesData()
                    {
                        OfficeID = row["OfficeID"].ToString(),
                        Name = row["Name"]?.ToString() ?? "",
                        Address = row["Address"]?.ToString() ?? "",
                        City = row["City"]?.ToString() ?? "",
                        State = row["State"]?.ToString() ?? "",
                        Zip = row["Zip"]?.ToString() ?? "",
                        Phone = row["Phone"]?.ToString() ?? "",
                        Fax = row["Fax"]?.ToString() ?? "",
                        Visible = (DataConversion.ToBoolean(row["Visible"])),
                        RVUFacility = DataConversion.ToBoolean(row["RVUFacility"]),
                        RevisionDate = (row.IsNull("RevisionDate")) ? (System.DateTime?)null : DataConversion.ToDateTime(row["RevisionDate"]),
                        Revision = (int)DataConversion.ToInteger(row["Revision"]),
                        PointPreferences = point_preferences                        
                    };

                    results.Add(cls_Office_Data);
                }
            }

            return results;
        }
        
        /// <summary>
        /// Inserts or updates by OfficeID. For a new office, Revision 1 and the audit timestamp are
        /// written into OData before copying, so the caller's object carries them too. For an
        /// existing office the values are copied as given, and the revision is not incremented
        /// here.
        /// </summary>
        internal void SaveOffice(clsOfficesData OData)
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                OfficeServer.Offices _office_data = (from o in db.Offices
                                                     where
                                                     o.OfficeID == OData.OfficeID
                                                     select o).FirstOrDefault();
                if (_office_data == null)
                {
                    _office_data = new OfficeServer.Offices();
                    OData.Revision = 1;
                    OData.RevisionDate = Audit_Trail.AuditTrail.GetTimeStamp(false);
                    clsOfficesData.CopyProperties(OData, _office_data, db, true);
                    db.Offices.Add(_office_data);
                }
                else
                {
                    clsOfficesData.CopyProperties(OData, _office_data, db, true);
                }

                db.SaveChanges();
            }
        }

        /// <summary>
        /// True only when the context's CheckUsersLoggedIntoOffice returns a count above zero for
        /// this office ID.
        /// </summary>
        internal bool CheckUsersLoggedIntoOffice(string officeid)
        {
            using (OfficeServer.efOffice db = cls_Office.GetEntity(false))
            {
                return db.CheckUsersLoggedIntoOffice(officeid) > 0;
            }
        }


    }
}
