/*
 * Counts VisitMaster rows for a set of offices whose visit or audit date falls in a
 * start-inclusive, end-exclusive range, filtered by the deleted and archived flags. The office
 * list is passed as a table-valued parameter, and the query runs inside a TransactionScope built
 * from the class's shared transactionOptions.
 */
using System;
using System.Data;
using System.Transactions;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        private int GetQueryVisitCount(DataTable Offices, bool deleted, bool archived, bool isVisitDate, DateTime StartDate, DateTime EndDate)
        {
            using (SqlConnection cn = cls_Office.GetSQLConnection(false))
            {
                cn.Open();
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
                {
                    // Only these two literals are ever concatenated into the SQL text.
                    string dateColumnName = isVisitDate ? "VisitDate" : "AuditDate";
                    // When @Deleted is 1, the Archive test is skipped, so every deleted row counts
                    // whether or not it is archived. For example, Start 1 Jan and End 1 Feb covers
                    // all of January.
                    string query = "SELECT COUNT(1) FROM VisitMaster v WHERE Deleted = @Deleted AND (@Deleted = 1 OR Archive = @Archived) AND " + dateColumnName + " >= @Start AND " + dateColumnName + " < @End AND Exists(Select 1 from @Offices o where o.Item = v.OfficeID COLLATE SQL_Latin1_General_CP1_CI_AS)";
                    using (SqlCommand cmd = new SqlCommand(query, cn))
                    {
                        SqlParameter Offices0 = new SqlParameter("Offices", SqlDbType.Structured);
                        Offices0.Value = Offices;
                        // Must name a table type on the server whose Item column holds the office
                        // IDs.
                        Offices0.TypeName = "StringList";
                        SqlParameter Deleted1 = new SqlParameter("Deleted", SqlDbType.Bit);
                        Deleted1.Value = deleted ? 1 : 0;
                        SqlParameter Archived2 = new SqlParameter("Archived", SqlDbType.Bit);
                        Archived2.Value = archived ? 1 : 0;
                        SqlParameter Start3 = new SqlParameter("Start", SqlDbType.DateTime2);
                        Start3.Value = StartDate;
                        SqlParameter End4 = new SqlParameter("End", SqlDbType.DateTime2);
                        End4.Value = EndDate;

                        cmd.Parameters.Add(Offices0);
                        cmd.Parameters.Add(Deleted1);
                        cmd.Parameters.Add(Archived2);
                        cmd.Parameters.Add(Start3);
                        cmd.Parameters.Add(End4);
                        // COUNT yields an int, so the cast holds even when no rows match (the
                        // result is 0).
                        int count = (int)cmd.ExecuteScalar();
                        scope.Complete();
                        return count;
                    }
                }
            }
        }
    }
}
