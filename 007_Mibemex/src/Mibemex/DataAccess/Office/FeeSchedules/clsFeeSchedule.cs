/*
 * Reads and writes fee schedule headers and their per-code fee rows for one office object. Most
 * lookups and simple saves go through the Entity Framework context from `cls_Office.GetEntity()`.
 * Bulk row writes use a raw `SqlConnection` with `SqlBulkCopy` inside a `TransactionScope`. Adding
 * a schedule inserts the header and then bulk-copies its rows. Updating bulk-copies the rows into
 * a temp table, MERGEs them into FeeScheduleData, and then rewrites the revision and archive
 * columns. The only shared state is the office reference given to the constructor, so each call
 * opens and disposes its own context or connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Data.Entity;
using System.Transactions;
using Mibemex.DataAccess.Office.SQLTypes;
using Mibemex.DataAccess.Office.Audit_Trail;
using AuditTrail = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail;
using OfficeServer;

namespace Mibemex.DataAccess.Office.FeeSchedules
{
    internal class clsFeeSchedule
    {
        /// <summary>
        /// Used by both bulk copies, the direct one in AddFeeSchedule and the temp-table one in
        /// MergeDataTableIntoTable; 3 * 60 gives 180 seconds.
        /// </summary>
        private const int bulkTimeoutSeconds = 3 * 60; // 3 minutes
        /// <summary>
        /// Rows sent per round trip by each bulk copy; for example, 6000 rows go as batches of
        /// 2500, 2500 and 1000.
        /// </summary>
        private const int bulkBatchSize = 2500;

        /// <summary>
        /// Supplies both the EF contexts (GetEntity) and the raw connections (GetSQLConnection)
        /// used throughout.
        /// </summary>
        private clsOffice cls_Office;

        public clsFeeSchedule(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// The header is written with Revision 1 and the server's UTC time, whatever revision
        /// BFData carries, and the returned ID is read from BFData rather than from the entity.
        /// </summary>
        public string AddFeeSchedule(clsFeeScheduleData BFData)
        {
            //start a timer on this function to see how long it takes
            var sw = Stopwatch.StartNew();
            using (var dataContext = cls_Office.GetEntity())
            {
                OfficeServer.FeeSchedules posted_data = new OfficeServer.FeeSchedules();
                // The rows later bulk-copied are whatever posted_data.FeeScheduleData holds after
                // this copy.
                clsFeeScheduleData.CopyProperties(BFData, posted_data, dataContext);

                // Convert to DataTable
                var fsDataTable = ConvertFSDataEntitiesToDataTable(posted_data);
                // A null table means building it threw; stopping here means neither the header nor
                // any rows are written.
                if (fsDataTable == null)
                {
                    throw new Exception("Fee Schedule could not be converted to a data table.");
                }

                // Use Bulk Insertion
                using (SqlConnection sqlConnection = cls_Office.GetSQLConnection())
                {
                    try
                    {
                        // Opening the connection inside this scope enlists it, so the header
                        // insert and the bulk copy commit together; if Complete is not reached,
                        // disposing the scope rolls both back.
                        using (var tran = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
                        {
                            // First insert the fee schedule record
                            SqlCommand cmdUpdates = new SqlCommand("insert into FeeSchedules (FeeScheduleID,FeeScheduleName,OfficeID,Revision,RevisionDate) values(@fsID, @fsName, @fsOfficeID, 1, GETUTCDATE());", sqlConnection);
                            cmdUpdates.Parameters.AddWithValue("@fsID", posted_data.FeeScheduleID);
                            cmdUpdates.Parameters.AddWithValue("@fsName", posted_data.FeeScheduleName);
                            cmdUpdates.Parameters.AddWithValue("@fsOfficeID", posted_data.OfficeID);
                            // Must stay after the scope is created; a connection opened before the
                            // scope would not join the transaction.
                            sqlConnection.Open();
                            cmdUpdates.ExecuteNonQuery();

                            // Then perform bulk insert of the data
                            SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(sqlConnection)
                            {
                                DestinationTableName = "FeeScheduleData",
                                BulkCopyTimeout = bulkTimeoutSeconds,
                                BatchSize = bulkBatchSize
                            };
                            // No ColumnMappings are set, so SqlBulkCopy maps DataTable columns to
                            // FeeScheduleData by position, and the column order built in
                            // ConvertFSDataEntitiesToDataTable must match the table's.
                            sqlBulkCopy.WriteToServer(fsDataTable);
                            sqlBulkCopy.Close();

                            // Done! Close the SQL connection
                            sqlConnection.Close();

                            // Complete the transaction
                            tran.Complete();
                        }
                    }
                    catch
                    {
                        // Closing here and rethrowing leaves the scope undisposed-complete, so
                        // everything written on this connection is rolled back.
                        sqlConnection.Close();
                        throw;
                    }
                }
            }
            // Stop the timer
            sw.Stop();
            // Elapsed milliseconds go to the console only; nothing else reads the stopwatch.
            Console.WriteLine("AddFeeSchedule: " + sw.ElapsedMilliseconds.ToString());
            return BFData.FeeScheduleID;

        }

        public void CopyFeeSchedule(string baseOfficeID, string targetOfficeID, string newFeeScheduleID, string oldFeeScheduleID)
        {
            using (var dataContext = this.cls_Office.GetEntity())
            {
                // The copy is done entirely by the context's CopyFeeSchedule method; this wrapper
                // only owns the context's lifetime.
                dataContext.CopyFeeSchedule(baseOfficeID, targetOfficeID, newFeeScheduleID, oldFeeScheduleID);
            }
        }

        public void CopyReplaceFeeSchedule(string baseOfficeID, string targetOfficeID, string targetFeeScheduleID, string baseFeeScheduleID)
        {
            using (var dataContext = this.cls_Office.GetEntity())
            {
                // Same pattern as CopyFeeSchedule, delegating to the context's
                // CopyReplaceFeeSchedule.
                dataContext.CopyReplaceFeeSchedule(baseOfficeID, targetOfficeID, targetFeeScheduleID, baseFeeScheduleID);
            }

        }
        /// <summary>
        /// Unlike AddFeeSchedule, rows are saved through EF rather than bulk copy, and every
        /// schedule is added before one SaveChanges call; an empty input just saves nothing.
        /// </summary>
        public void AddFeeSchedules(IEnumerable<clsFeeScheduleData> BFData)
        {
            using (var dataContext = this.cls_Office.GetEntity())
            {
                foreach (clsFeeScheduleData fs in BFData)
                {
                    OfficeServer.FeeSchedules posted_data = new OfficeServer.FeeSchedules();
                    clsFeeScheduleData.CopyProperties(fs, posted_data, dataContext);
                    dataContext.FeeSchedules.Add(posted_data);
                }
                dataContext.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the context's result, or -1 if the call throws; the exception itself is not
        /// passed on.
        /// </summary>
        public int CreateFeeschedule(string FeescheduleID, string Officeid, string FeescheduleName, DateTime EffectiveDate, string ProvDB)
        {
            int result = -1;
            using (var dataContext = this.cls_Office.GetEntity())
            {
                try
                {
                    result = dataContext.CreateFeeSchedule(FeescheduleID, Officeid, FeescheduleName, EffectiveDate, ProvDB);
                }
                catch
                {
                    result = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// First() throws if no schedule has the given ID. No SaveChanges is called, so the only
        /// header fields that reach the database are the ones written by the UPDATE below; the rows
        /// go through the MERGE.
        /// </summary>
        public void UpdateFeeSchedule(clsFeeScheduleData BFData, bool ContentUpdated = false)
        {
            //start a timer on this function to see how long it takes
            var sw = Stopwatch.StartNew();
            using (var dataContext = this.cls_Office.GetEntity())
            {
                OfficeServer.FeeSchedules toUpdate = dataContext.FeeSchedules.Where(p => p.FeeScheduleID == BFData.FeeScheduleID).First();
                // Read before CopyProperties overwrites it, so the later comparison can tell
                // whether the archive flag changed.
                bool fromArchive = toUpdate.Archive;

                clsFeeScheduleData.CopyProperties(BFData, toUpdate, dataContext);
                if (ContentUpdated)
                {
                     // For example, Revision 3 becomes 4, stamped with the audit trail's
                     // timestamp.
                     ++toUpdate.Revision;
                     toUpdate.RevisionDate = AuditTrail.GetTimeStamp();
                }

                using (SqlConnection sqlConnection = this.cls_Office.GetSQLConnection())
                {
                    var fs_fsdata = ConvertFSDataEntitiesToDataTable(toUpdate);
                    try
                    {
                        using (var tran = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
                        {
                            // Opened inside the scope, so the temp table, the MERGE and the header
                            // UPDATE share one transaction.
                            sqlConnection.Open();
                            // Use the MERGE statement to insert or update into the dbo.FeeScheduleData table in the Office
                            MergeDataTableIntoTable(fs_fsdata, sqlConnection);

                            // For example, with ContentUpdated false and Archive changed from
                            // false to true, the UPDATE still runs and writes back the unchanged
                            // Revision and RevisionDate along with the new flag.
                            if (ContentUpdated || toUpdate.Archive != fromArchive)
                            {
                                using (var sqlUpdate = new SqlCommand("UPDATE FeeSchedules SET Revision = @Revision, RevisionDate = @RevisionDate, Archive = @Archive WHERE FeeScheduleID = @ID", sqlConnection))
                                {
                                    sqlUpdate.Parameters.Add(new SqlParameter() { ParameterName = "@Revision", Value = toUpdate.Revision, SqlDbType = System.Data.SqlDbType.Int });
                                    sqlUpdate.Parameters.Add(new SqlParameter() { ParameterName = "@RevisionDate", Value = toUpdate.RevisionDate, SqlDbType = System.Data.SqlDbType.DateTime2 });
                                    // The bool is sent as 1 or 0 for the bit column.
                                    sqlUpdate.Parameters.Add(new SqlParameter() { ParameterName = "@Archive", Value = toUpdate.Archive ? 1 : 0, SqlDbType = System.Data.SqlDbType.Bit });
                                    sqlUpdate.Parameters.Add(new SqlParameter() { ParameterName = "@ID", Value = toUpdate.FeeScheduleID, SqlDbType = System.Data.SqlDbType.VarChar });
                                    sqlUpdate.ExecuteNonQuery();
                                }
                            }

                            // Done! Close the SQL connection
                            sqlConnection.Close();

                            // Complete the transaction
                            tran.Complete();
                        }
                    }
                    catch
                    {
                        // Rethrowing without Complete rolls back the MERGE and the header update.
                        sqlConnection.Close();
                        throw;
                    }
                }
            }
            // Stop the timer
            sw.Stop();
            Console.WriteLine("UpdateFeeSchedule: " + sw.ElapsedMilliseconds.ToString());
        }

        /// <summary>
        /// Nothing happens when the ID is not found or the name is unchanged, so a no-op rename
        /// does not bump the revision.
        /// </summary>
        public void RenameFeeSchedule(clsFeeScheduleWithoutXMLData FSData)
        {
            using (var dataContext = this.cls_Office.GetEntity())
            {
                dataContext.Configuration.LazyLoadingEnabled = true;
                OfficeServer.FeeSchedules toUpdate = dataContext.FeeSchedules.Where(p => p.FeeScheduleID == FSData.FeeScheduleID).FirstOrDefault();
                if (toUpdate != null)
                {
                    if (toUpdate.FeeScheduleName != FSData.FeeScheduleName)
                    {
                        toUpdate.FeeScheduleName = FSData.FeeScheduleName;
                        toUpdate.RevisionDate = AuditTrail.GetTimeStamp();
                        // For example, a rename at Revision 5 saves Revision 6 with a fresh
                        // RevisionDate.
                        toUpdate.Revision = toUpdate.Revision + 1;
                        dataContext.SaveChanges();
                    }
                }
            }
        }

        public void DeleteFeeSchedule(string _FeeScheduleID)
        {
            using (var dataContext = this.cls_Office.GetEntity())
            {
                // A missing ID returns silently rather than throwing.
                OfficeServer.FeeSchedules toDelete = dataContext.FeeSchedules.Where(p => p.FeeScheduleID == _FeeScheduleID).FirstOrDefault();
                if (toDelete == null)
                    return;
                // The context's SetRefsNull is given the schedule ID, its office ID, the table
                // name and the key column, and runs before the entity is removed.
                dataContext.SetRefsNull(toDelete.FeeScheduleID, toDelete.OfficeID, "FeeSchedules", "FeeScheduleID");
                dataContext.FeeSchedules.Remove(toDelete);
                dataContext.SaveChanges();
            }
        }

        /// <summary>
        /// The conversion happens inside the using block while the context is still alive; null is
        /// returned when the ID is not found.
        /// </summary>
        public clsFeeScheduleData GetFeeSchedule(string _FeeScheduleID)
        {
            using (var dataContext = this.cls_Office.GetEntity())
            {
                OfficeServer.FeeSchedules FS = dataContext.FeeSchedules.Where(p => p.FeeScheduleID == _FeeScheduleID).FirstOrDefault();
                if (FS != null)
                    return (clsFeeScheduleData)FS;
            }
            return null;
        }

        public string GetFeeScheduleID(string officeID, string _FeeScheduleName)
        {
            // A null name throws on Trim; a blank or whitespace-only name returns null without a
            // query.
            _FeeScheduleName = _FeeScheduleName.Trim();
            if (string.IsNullOrEmpty(_FeeScheduleName))
                return null;

            using (var dataContext = this.cls_Office.GetEntity())
            {
                // Both sides are trimmed, so an input of "  X " matches a stored name "X "; the
                // first match's ID is returned, or null if none.
                return dataContext.FeeSchedules
                            .Where(p => p.FeeScheduleName.Trim() == _FeeScheduleName && p.OfficeID == officeID)
                            .Select(p => p.FeeScheduleID)
                            .FirstOrDefault();
            }
        }

        /// <summary>
        /// Results are sorted by name; an office with no schedules gets null, not an empty
        /// sequence.
        /// </summary>
        public IEnumerable<clsFeeScheduleData> GetFeeSchedules(string _OfficeID)
        {
            using (efOffice dataContext = this.cls_Office.GetEntity())
            {
                var val = dataContext.FeeSchedules.Where(p => p.OfficeID == _OfficeID).OrderBy(p => p.FeeScheduleName).ToList();
                int i = 0;
                if (val.Any())
                {
                    var listData = new clsFeeScheduleData[val.Count()];
                    foreach (OfficeServer.FeeSchedules FS in val)
                    {
                        listData[i] = (clsFeeScheduleData)FS;
                        ++i;
                    }
                    return listData.AsEnumerable<clsFeeScheduleData>();
                }
            }
            return null;
        }

        /// <summary>
        /// A null LastTimestamp returns every schedule of the office; otherwise only strictly newer
        /// revisions are returned, so a schedule revised exactly at LastTimestamp is left out. No
        /// matches gives an empty sequence, not null.
        /// </summary>
        internal IEnumerable<clsFeeScheduleData> GetFeeSchedules(string _OfficeID, DateTime? LastTimestamp)
        {
            clsFeeScheduleData[] listData = null;
            using (var dataContext = this.cls_Office.GetEntity())
            {
                var val = dataContext.FeeSchedules.Where(p => p.OfficeID == _OfficeID && (p.RevisionDate > LastTimestamp || LastTimestamp == null)).OrderBy(p => p.FeeScheduleName).ToList();
                int i = 0;
                listData = new clsFeeScheduleData[val.Count];
                foreach (OfficeServer.FeeSchedules FS in val)
                {
                    listData[i] = (clsFeeScheduleData)FS;
                    ++i;
                }
                return listData.AsEnumerable<clsFeeScheduleData>();
            }
        }
        //must be returned as a list for intellisense
        //to work in the remote code.
        public List<clsFeeSchedulesDataData> getFeesAndRVUs(IEnumerable<string> Procedures, IEnumerable<string> Modifiers, string FeescheduleID)
        {
            // A null list from the context's getFeesAndRVUs gives null; otherwise each row is
            // converted and returned as a List.
            using (efOffice dataContext = this.cls_Office.GetEntity())
            {
                ICollection<FeeScheduleData> list = dataContext.getFeesAndRVUs(Procedures, Modifiers, FeescheduleID);
                if (list != null)
                {
                    return list.Select(x => (clsFeeSchedulesDataData)x).ToList<clsFeeSchedulesDataData>();
                }
                return null;
            }
        }

        public IEnumerable<clsFeeScheduleWithoutXMLData> GetFeeSchedulesWithoutXML(string _OfficeID)
        {
            using (efOffice dataContext = this.cls_Office.GetEntity())
            {
                // Same filter and order as GetFeeSchedules(string), and it also returns null when
                // the office has none.
                var val = dataContext.FeeSchedules.Where(p => p.OfficeID == _OfficeID).OrderBy(p => p.FeeScheduleName).ToList();
                int i = 0;
                if (val.Any())
                {
                    var listData = new clsFeeScheduleWithoutXMLData[val.Count()];
                    foreach (OfficeServer.FeeSchedules FS in val)
                    {
                        listData[i] = (clsFeeScheduleWithoutXMLData)FS;
                        ++i;
                    }
                    return listData.AsEnumerable<clsFeeScheduleWithoutXMLData>();
                }
            }
            return null;
        }

        public clsFeeScheduleWithoutXMLData GetFeeScheduleWithoutXML(string _FeeScheduleID)
        {
            using (var dataContext = this.cls_Office.GetEntity())
            {
                // Returns null when the ID is not found.
                OfficeServer.FeeSchedules FS = dataContext.FeeSchedules.Where(p => p.FeeScheduleID == _FeeScheduleID).FirstOrDefault();
                if (FS != null)
                    return (clsFeeScheduleWithoutXMLData)FS;
            }
            return null;
        }

        public IEnumerable<clsFeeScheduleWithoutXMLData> GetFeeSchedulesWithoutXML(string _OfficeID, DateTime? LastTimestamp)
        {
            clsFeeScheduleWithoutXMLData[] listData = null;
            using (efOffice dataContext = this.cls_Office.GetEntity())
            {
                // Same filter as the other timestamp overload, but here no matches returns null
                // instead of an empty sequence.
                var val = dataContext.FeeSchedules.Where(p => p.OfficeID == _OfficeID && (p.RevisionDate > LastTimestamp || LastTimestamp == null)).OrderBy(p => p.FeeScheduleName).ToList();
                int i = 0;
                if (val.Any())
                {
                    listData = new clsFeeScheduleWithoutXMLData[val.Count()];
                    foreach (OfficeServer.FeeSchedules FS in val)
                    {
                        listData[i] = (clsFeeScheduleWithoutXMLData)FS;
                        ++i;
                    }
                    return listData.AsEnumerable<clsFeeScheduleWithoutXMLData>();
                }
            }
            return null;
        }

        internal void SaveFeeSchedule(clsFeeScheduleData SelectedFeeSchedule)
        {
            using (efOffice dataContext = this.cls_Office.GetEntity())
            {
                // The lookup needs both the ID and the office to match; anything else is treated
                // as new and added. In both cases one SaveChanges writes the result through EF.
                OfficeServer.FeeSchedules postedData = dataContext.FeeSchedules.Where(o => o.FeeScheduleID == SelectedFeeSchedule.FeeScheduleID && o.OfficeID == SelectedFeeSchedule.OfficeID).FirstOrDefault();

                if(postedData == null)
                {
                    postedData = new OfficeServer.FeeSchedules();
                    clsFeeScheduleData.CopyProperties(SelectedFeeSchedule, postedData, dataContext);
                    dataContext.FeeSchedules.Add(postedData);
                }
                else
                {
                    clsFeeScheduleData.CopyProperties(SelectedFeeSchedule, postedData, dataContext);
                    //if already exists don't add
                }
                dataContext.SaveChanges();
            }
        }

        //Following functions post fee schedule data as datatables via bulk copy
        #region DataTablesAndTVPs Functions

        //This function produces a data table which is bulk copied into the database
        private DataTable ConvertFSDataEntitiesToDataTable(OfficeServer.FeeSchedules FSEntity)
        {
            // Any exception while building the table becomes a null return, and each caller
            // decides what to do with it.
            try
            {
                //Creates Columns of datatable similar to table design
                DataTable FSdataTable = new DataTable();
                // This order must match both FeeScheduleData (for AddFeeSchedule) and the
                // #FeeScheduleData temp table, because both bulk copies map columns by position.
                FSdataTable.Columns.Add("FeescheduleID", typeof(string));
                FSdataTable.Columns.Add("Code", typeof(string));
                FSdataTable.Columns.Add("NonFacilityFee", typeof(decimal));
                FSdataTable.Columns.Add("MalpracticeRVU", typeof(decimal));
                FSdataTable.Columns.Add("NonFacilityPERVU", typeof(decimal));
                FSdataTable.Columns.Add("WorkRVU", typeof(decimal));
                FSdataTable.Columns.Add("NonFacilityTotalRVU", typeof(decimal));
                FSdataTable.Columns.Add("Modifier", typeof(string));
                FSdataTable.Columns.Add("FacilityFee", typeof(decimal));
                FSdataTable.Columns.Add("FacilityPERVU", typeof(decimal));
                FSdataTable.Columns.Add("FacilityTotalRVU", typeof(decimal));

                //Loop through FS data rows in the main entity and insert into new dataTable
                foreach (FeeScheduleData FSDataRow in FSEntity.FeeScheduleData)
                {
                    DataRow newRow = FSdataTable.NewRow();
                    // Each row keeps its own FeescheduleID; nothing here forces it to equal the
                    // parent entity's ID.
                    newRow["FeescheduleID"] = FSDataRow.FeescheduleID;
                    newRow["Code"] = FSDataRow.Code;
                    newRow["NonFacilityFee"] = FSDataRow.NonFacilityFee;
                    newRow["MalpracticeRVU"] = FSDataRow.MalpracticeRVU;
                    newRow["NonFacilityPERVU"] = FSDataRow.NonFacilityPERVU;
                    newRow["WorkRVU"] = FSDataRow.WorkRVU;
                    newRow["NonFacilityTotalRVU"] = FSDataRow.NonFacilityTotalRVU;
                    newRow["Modifier"] = FSDataRow.Modifier;
                    newRow["FacilityFee"] = FSDataRow.FacilityFee;
                    newRow["FacilityPERVU"] = FSDataRow.FacilityPERVU;
                    newRow["FacilityTotalRVU"] = FSDataRow.FacilityTotalRVU;
                    FSdataTable.Rows.Add(newRow);
                }

                return FSdataTable;

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Expects conn to be already open and inside the caller's transaction. The temp table
        /// belongs to this connection's session, so calling this twice on one open connection fails
        /// at CREATE TABLE.
        /// </summary>
        private void MergeDataTableIntoTable(DataTable dtFeeSchedule, SqlConnection conn)
        {
            var innersw = Stopwatch.StartNew();
            //Create the temp table, then bulk insert into it
            using (var command = new SqlCommand(
                @"CREATE TABLE #FeeScheduleData(
                            [FeescheduleID] [varchar](50) NOT NULL,
	                        [Code] [varchar](255) NOT NULL,
                        	[NonFacilityFee] [decimal](9, 2) NOT NULL,
                        	[MalpracticeRVU] [decimal](9, 5) NOT NULL,
                        	[NonFacilityPERVU] [decimal](9, 5) NOT NULL,
                        	[WorkRVU] [decimal](9, 5) NOT NULL,
                        	[NonFacilityTotalRVU] [decimal](9, 5) NOT NULL,
                        	[Modifier] [varchar](50) NOT NULL,
                        	[FacilityFee] [decimal](9, 2) NOT NULL,
                        	[FacilityPERVU] [decimal](9, 5) NOT NULL,
                        	[FacilityTotalRVU] [decimal](9, 5) NOT NULL,
                            PRIMARY KEY CLUSTERED 
                            (
                            	[FeescheduleID] ASC,
                            	[Code] ASC,
                            	[Modifier] ASC
                            )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                            ) ON [PRIMARY];", conn))
            {
                // The primary key on (FeescheduleID, Code, Modifier) has IGNORE_DUP_KEY OFF, so
                // two source rows with the same three values make the bulk copy below throw. Every
                // column is NOT NULL.
                command.ExecuteNonQuery();
                innersw.Stop();
                innersw.Restart();


                // Must use the same connection, because a # temp table is visible only to the
                // session that created it.
                SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(conn)
                {
                    DestinationTableName = "#FeeScheduleData",
                    BulkCopyTimeout = bulkTimeoutSeconds,
                    BatchSize = bulkBatchSize
                };
                sqlBulkCopy.WriteToServer(dtFeeSchedule);
                sqlBulkCopy.Close();
                
                innersw.Stop();
                innersw.Restart();
                //Use the MERGE sql query to INSERT or UPDATE into the main dbo.FeeScheduleData
                string mainSql = "MERGE INTO FeeScheduleData as Target USING #FeeScheduleData AS Source "
                        + "ON Target.FeeScheduleID = Source.FeeScheduleID AND Target.Code = Source.Code AND Target.Modifier = Source.Modifier "
                        + "WHEN MATCHED THEN "
                        + "UPDATE SET Target.FeescheduleID = Source.FeescheduleID, Target.Code = Source.Code, Target.NonFacilityFee = Source.NonFacilityFee, "
                        + "Target.MalpracticeRVU = Source.MalpracticeRVU, Target.NonFacilityPERVU = Source.NonFacilityPERVU, Target.WorkRVU = Source.WorkRVU, "
                        + "Target.NonFacilityTotalRVU = Source.NonFacilityTotalRVU, Target.Modifier = Source.Modifier, Target.FacilityFee = Source.FacilityFee, "
                        + "Target.FacilityPERVU = Source.FacilityPERVU, Target.FacilityTotalRVU = Source.FacilityTotalRVU "
                        + "WHEN NOT MATCHED BY TARGET THEN "
                        + "INSERT (FeescheduleID, Code, NonFacilityFee, MalpracticeRVU, NonFacilityPERVU, WorkRVU, NonFacilityTotalRVU, Modifier, FacilityFee, FacilityPERVU, FacilityTotalRVU) "
                        + "VALUES (Source.FeescheduleID, Source.Code, Source.NonFacilityFee, Source.MalpracticeRVU, Source.NonFacilityPERVU, Source.WorkRVU, Source.NonFacilityTotalRVU, Source.Modifier, Source.FacilityFee, Source.FacilityPERVU, Source.FacilityTotalRVU);";
                // Rows are matched on ID, Code and Modifier. Matches have all columns overwritten
                // and unmatched source rows are inserted. For example, if the target holds codes A
                // and B and the source holds A and C, then A is updated, C is inserted and B is
                // left untouched.
                command.CommandText = mainSql;
                command.ExecuteNonQuery();
                innersw.Stop();
            }
        }

        /// <summary>
        /// Maps each sending-office schedule ID to the receiving-office schedule with the same
        /// name. tableName chooses which table's references to follow: Payors links through
        /// DefaultFeeScheduleID, and any other table links through FeeScheduleID.
        /// </summary>
        internal Dictionary<string, string> GetMatchingFeeSchedules(string receivingOfficeID, string sendingOfficeID, string tableName, IEnumerable<string> qrySelectedProviders)
        {
            using (SqlConnection conn = cls_Office.GetSQLConnection())
            {
                conn.Open();

                string IDWithinTable = "FeeScheduleID";
                if(tableName == "Payors")
                {
                    IDWithinTable = "DefaultFeeScheduleID";
                }

                string quotedTableName;
                using (SqlCommandBuilder commandBuilder = new SqlCommandBuilder())
                {
                    // QuoteIdentifier wraps the name in brackets and doubles any closing bracket,
                    // so Payors becomes [Payors] before it is spliced into the SQL.
                    quotedTableName = commandBuilder.QuoteIdentifier(tableName);
                }

                SqlCommand sqlCommand = new SqlCommand();
                sqlCommand.Connection = conn;

                // A null or empty provider list falls through to the unfiltered query below.
                if(qrySelectedProviders != null && qrySelectedProviders.Any())
                {
                    // The inner join to @ProviderList keeps only schedules referenced by a row of
                    // the chosen table whose ProviderID is in the list. The WHERE on the receiving
                    // office drops sending schedules that have no same-named counterpart there.
                    sqlCommand.CommandText = "SELECT DISTINCT sendingOfficeFS.FeeScheduleID as sendingOfficeFSID, receivingOfficeFS.FeeScheduleID as receivingOfficeFSID\r\n" + 
                                    "                                FROM FeeSchedules as sendingOfficeFS\r\n" + 
									"								left join FeeSchedules as receivingOfficeFS\r\n" +
									"								on receivingOfficeFS.FeeScheduleName = sendingOfficeFS.FeeScheduleName\r\n" +
									"								left join "+quotedTableName+" as p\r\n" + 
									"								on p."+IDWithinTable+" = sendingOfficeFS.FeeScheduleID\r\n" +
                                                    "                                join @ProviderList l on l.Item = p.ProviderID COLLATE SQL_Latin1_General_CP1_CI_AS\r\n"+
									"								WHERE receivingOfficeFS.OfficeID = @ReceivingOfficeID --receiving office\r\n" +
									"								and sendingOfficeFS.OfficeID = @SendingOfficeID --sending office\r\n" +
									"								and receivingOfficeFS.FeeScheduleID is not null";

                    // The query reads this parameter as a table with an Item column, compared
                    // against ProviderID under the SQL_Latin1_General_CP1_CI_AS collation.
                    SqlParameter qrySelectedProvidersParam = clsSQLTypes.StringListParameter("@ProviderList", qrySelectedProviders);
                    sqlCommand.Parameters.Add(qrySelectedProvidersParam);
                }
                else
                {
                    // Here the left join to the chosen table filters nothing, and DISTINCT
                    // collapses the duplicates it produces when several rows reference the same
                    // schedule.
                    sqlCommand.CommandText = "SELECT DISTINCT sendingOfficeFS.FeeScheduleID as sendingOfficeFSID, receivingOfficeFS.FeeScheduleID as receivingOfficeFSID\r\n" + 
                                    "                                FROM FeeSchedules as sendingOfficeFS\r\n" + 
									"								left join FeeSchedules as receivingOfficeFS\r\n" +
									"								on receivingOfficeFS.FeeScheduleName = sendingOfficeFS.FeeScheduleName\r\n" +
									"								left join "+quotedTableName+" as p\r\n" + 
									"								on p."+IDWithinTable+" = sendingOfficeFS.FeeScheduleID\r\n" +
									"								WHERE receivingOfficeFS.OfficeID = @ReceivingOfficeID --receiving office\r\n" +
									"								and sendingOfficeFS.OfficeID = @SendingOfficeID --sending office\r\n" +
									"								and receivingOfficeFS.FeeScheduleID is not null";
                }


                // A null office ID is sent as NULL, and an equality test against NULL matches no
                // row, so the result is an empty dictionary.
                SqlParameter receivingOfficeIDParam = new SqlParameter("@ReceivingOfficeID", (object)receivingOfficeID ?? DBNull.Value);
                SqlParameter sendingOfficeIDParam = new SqlParameter("@SendingOfficeID", (object)sendingOfficeID ?? DBNull.Value);
                sqlCommand.Parameters.Add(receivingOfficeIDParam);
                sqlCommand.Parameters.Add(sendingOfficeIDParam);

                DataTable dataTable = new DataTable();

                SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlCommand);
                sqlAdapter.Fill(dataTable);
                sqlAdapter.Dispose();

                sqlCommand.Dispose();

                Dictionary<string, string> result = new Dictionary<string, string>();
                foreach (DataRow row in dataTable.Rows)
                {
                    // If one sending schedule's name matches several receiving schedules, each row
                    // overwrites the key, and the last row read wins.
                    result[row["sendingOfficeFSID"].ToString()] = row["receivingOfficeFSID"].ToString();
                }

                conn.Close();
                conn.Dispose();

                return result;
            }
        }
        #endregion
    }
}
