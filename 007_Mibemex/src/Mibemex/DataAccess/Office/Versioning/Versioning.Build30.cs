/*
 * Migrates note macros stored as compressed XML in VisitAuditPrep into a new
 * VisitAuditPrepNoteMacros link table, and shows progress while it works. A progress dialog runs
 * on its own thread and is updated through Invoke. The rows are read and parsed first, then
 * inserted one by one inside a single transaction. The method returns the version-update statement
 * and leaves running it to the caller.
 */
#pragma warning disable 1591

namespace Mibemex.DataAccess.Office.Versioning
{
	#region Using Directives
	using System; 
	using System.Collections.Generic; 
	using System.Data.SqlClient; 
	using System.Linq; 
	using System.Threading; 
	using System.Windows.Forms; 
	using System.Xml.Linq; 
	#endregion
	
	public partial class Versioning
	{
		#region Private Methods
		private string build30(SqlConnection connection)
		{
			progress myprog = new progress();
			int numSteps = 5;
			int curStep = 1;
			// ShowDialog blocks its thread, so the dialog gets its own background thread and the
			// migration carries on here.
			Thread dt = new Thread(() =>
			{
				myprog.progAmountComplete.Maximum = 100;
				myprog.Text = "Updating VisitIncidentTo(Part " + curStep.ToString() + "/" + numSteps.ToString() + ")";
				myprog.ShowDialog();
			});
			dt.IsBackground = true;
			dt.Start();
			// Invoke needs the window handle, so wait until the dialog has created it before
			// making any database calls.
			while (!myprog.IsHandleCreated)
				Thread.Sleep(10);

			int max = 0;
			string sql = "select count(*) as max from VisitAuditPrep;";
			SqlDataReader dateValues = getCommand(sql, connection).ExecuteReader();

			dateValues.Read();
			max = int.Parse(dateValues["max"].ToString());
			dateValues.Close();

			int tot = 0;

			SqlTransaction transaction = connection.BeginTransaction();
			try
			{
				List<Tuple<string, string>> inserts = new List<Tuple<string, string>>();

				sql = "";

				// The composite primary key allows each macro only once per prep row, and the
				// cascade drops the links when a prep row is deleted.
				sql ="create table VisitAuditPrepNoteMacros(VisitAuditPrepID varchar(50) not null foreign key references VisitAuditPrep(VisitAuditPrepID) on delete cascade,NoteMacroID varchar(50) not null foreign key references NoteMacros(NoteMacroID),primary key(VisitAuditPrepID,NoteMacroID));";
				getCommand(sql, connection, transaction).ExecuteNonQuery();

				sql = "select * from VisitAuditPrep where NoteMacros is not null;";
				dateValues = getCommand(sql, connection, transaction).ExecuteReader();
				while (dateValues.Read())
				{
					string id = dateValues["VisitAuditPrepID"].ToString();
					// Each compressed blob holds XML with a "table" root whose "row" elements
					// carry a NoteMacroID attribute, and each row yields one (prep id, macro id)
					// pair.
					foreach (var newItem in XDocument.Parse(Mibemex.DataConversion.GZipToString((byte[])dateValues["NoteMacros"])).Element("table").Elements("row"))
					{
						inserts.Add(Tuple.Create(id, newItem.Attribute("NoteMacroID").Value));
					}
				}
				dateValues.Close();

				myprog.Invoke(new MethodInvoker(delegate ()
				{
					myprog.Text = "Saving Audit Prep NoteMacros data (Part " + curStep.ToString() + "/" + numSteps.ToString() + ")";
					myprog.progAmountComplete.Value = 0;
				}));

				tot = 0;
				max = 0;
				max = inserts.Count;
				// Tuple equality compares values, so repeated pairs are reduced to one before
				// inserting.
				inserts = inserts.Distinct().ToList();

				foreach (var insert in inserts)
				{
					// The T-SQL try/catch silently skips a row that fails, such as one with an
					// unknown NoteMacroID, so the batch goes on.
					SqlCommand myCommand = new SqlCommand("begin try insert into VisitAuditPrepNoteMacros(VisitAuditPrepID,NoteMacroID) values (@VisitAuditPrepID,@NoteMacroID) end try begin catch end catch;", connection, transaction);
					myCommand.Parameters.AddWithValue("@VisitAuditPrepID", insert.Item1);
					myCommand.Parameters.AddWithValue("@NoteMacroID", insert.Item2);
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						throw ex;
					}
					tot++;
					// A failed progress update is ignored so it cannot stop the migration.
					try
					{
						myprog.Invoke(new MethodInvoker(delegate ()
						{
							// For example, tot 3 and max 4 give 75.
							int prog = (int)((float)tot / (float)max * 100);
							if (prog < 0)
								myprog.progAmountComplete.Value = 0;
							else if (prog > 100)
								myprog.progAmountComplete.Value = 100;
							else
								myprog.progAmountComplete.Value = prog;
							myprog.Text = "Saving Visit: Record " + tot.ToString() + " of " + max.ToString() + " saved";
						}));

					}
					catch (Exception) { }
				}

				// The commit covers the table creation too, so any exception above undoes both.
				transaction.Commit();
			}
			catch (Exception ex)
			{
				transaction.Rollback();
				throw ex;
			}

			myprog.Invoke(new MethodInvoker(delegate ()
			{
				myprog.Close();
			}));
			return "UPDATE DatabaseVersion SET Version='30.0';";
		}
		#endregion
	}
}
#pragma warning restore 1591
