/*
 * Rewrites each visit's compressed diagnosis XML so that diagnosis rows carry the Ordinal of the
 * procedure rows they reference, then writes the changed XML back. All diagnosis documents are
 * loaded into memory first, keyed by VisitID. Procedure documents are then streamed and matched
 * against them. A progress window runs on a separate thread, and the worker reports to it through
 * the shared tot and max fields. The version statement is returned rather than executed, so the
 * caller decides when to run it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Versioning {
	public partial class Versioning {
		private string buildUpdate(dynamic connection) {
			ProgressState progressState = new ProgressState();
			progressState.myprog = new progress();
			// The window lives on its own background thread, so every update from this method is
			// marshalled with Invoke.
			Thread thread = new Thread(new ThreadStart(progressState.ShowProgress));
			thread.IsBackground = true;
			thread.Start();
			string visitCommand = "";
			visitCommand = "select VisitID,VisitDiagnosis from visitdiagnosis";
			var command = getCommand(visitCommand, connection);
			var visitRuns = command.ExecuteReader();
			Dictionary<string, XDocument> visitDiagnosis = new Dictionary<string, XDocument>();
			while (visitRuns.Read()) {
				// Both regex passes turn their matches into "&amp;" before parsing; a VisitID seen
				// twice makes Add throw.
				visitDiagnosis.Add(visitRuns["VisitID"].ToString(), XDocument.Parse(fudgedAmpersReg.Replace(ampersReg.Replace(DataConversion.GZipToString((byte[])visitRuns["visitDiagnosis"]), "&amp;"), "&amp;")));
			}
			visitRuns.Close();
			visitCommand = "select count(*) as max from visitProcedures";
			command = getCommand(visitCommand, connection);
			visitRuns = command.ExecuteReader();
			visitRuns.Read();
			// The maximum counts every procedure row, but tot advances only for visits that have a
			// diagnosis document.
			progressState.max = int.Parse(visitRuns["max"].ToString());
			visitRuns.Close();
			visitCommand = "select VisitID,VisitProcedures from visitProcedures";
			command = getCommand(visitCommand, connection);
			visitRuns = command.ExecuteReader();
			visitCommand = "";
			Dictionary<string, byte[]> ProceduresToUpdate = new Dictionary<string, byte[]>();
			progressState.tot = 0;
			while (visitRuns.Read()) {
				XDocument visitDiag = XDocument.Parse(fudgedAmpersReg.Replace(ampersReg.Replace(DataConversion.GZipToString((byte[])visitRuns["visitProcedures"]), "&amp;"), "&amp;"));
				// Visits with no diagnosis document are skipped, and nothing is written for them.
				if (visitDiagnosis.ContainsKey(visitRuns["VisitID"].ToString()) == true) {
					XDocument diagnosisRows = visitDiagnosis[visitRuns["VisitID"].ToString()];
					// A diagnosis row matches when its VisitDiagnosis equals the procedure's and
					// the procedure's Ordinal appears as a whole number in its VisitProcedure
					// attribute, so several diagnosis rows can take the same Ordinal.
					foreach (XElement rw in visitDiag.Element("table").Elements("row").Select(SelectRow)) {
						// For example, a VisitProcedure of "1, 3" splits into "1" and "3", so
						// Ordinal "3" matches while "13" does not.
						IEnumerable<XElement> refRows = from vdia in diagnosisRows.Element("table").Elements("row")
						where vdia.Attribute("VisitDiagnosis").Value.Equals(rw.Attribute("VisitDiagnosis").Value) && Regex.Split(vdia.Attribute("VisitProcedure").Value, @"\D+").Contains(rw.Attribute("Ordinal").Value)
						select vdia;
						if (refRows.Any() == true) {
							foreach (XElement rw2 in refRows) {
								rw2.SetAttributeValue("Ordinal", rw.Attribute("Ordinal").Value);
							}
						}
					}
					// The diagnosis document was modified in place above; a VisitID repeated in
					// visitProcedures makes Add throw.
					ProceduresToUpdate.Add(visitRuns["VisitID"].ToString(), DataConversion.StringToGZip(diagnosisRows.ToString()));
					progressState.tot = progressState.tot + 1;
					try {
						// Failures are swallowed, for instance when the window handle does not
						// exist yet.
						progressState.myprog.Invoke(new MethodInvoker(progressState.ReportReadProgress));
					} catch (Exception) {
					}
				}
			}
			visitRuns.Close();
			progressState.tot = 0;
			// This Invoke is not guarded, so the loop waits until the window has a handle.
			while (progressState.myprog.IsHandleCreated == false) {
				Thread.Sleep(50);
			}
			progressState.myprog.Invoke(new MethodInvoker(progressState.EndReadProgress));
			// The write phase reuses tot, which was reset to zero, counting up to the number of
			// queued visits.
			progressState.max = ProceduresToUpdate.Count;
			foreach (string i in ProceduresToUpdate.Keys) {
				visitCommand = "update visitDiagnosis set visitDiagnosis=@diagnosis where visitID=@visitID";
				var updateCommand = getCommand(visitCommand, connection);
				var parameters = updateCommand.Parameters;
				parameters.AddWithValue("@diagnosis", ProceduresToUpdate[i]);
				parameters.AddWithValue("@visitID", i);
				updateCommand.ExecuteNonQuery();
				progressState.tot = progressState.tot + 1;
				try {
					progressState.myprog.Invoke(new MethodInvoker(progressState.ReportWriteProgress));
				} catch (Exception) {
				}
			}
			try {
				progressState.myprog.Invoke(new MethodInvoker(progressState.EndWriteProgress));
			} catch (Exception) {
			}
			// The statement is only returned; the caller is expected to run it.
			visitCommand = "UPDATE DatabaseVersion SET Version='8.0';";
			return visitCommand;
		}
	}
}
