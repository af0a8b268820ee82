/*
 * Applies a sequence of reference-data changes to the Procedures and CPTCodes tables, recording
 * each step as a minor version of 125 (2, 3, 4 and 5) through RunCommands. Each step builds its
 * own command list and runs it in its own transaction. A failing statement rolls back only that
 * step and leaves its version unrecorded. Updates set fixed values and inserts are wrapped in IF
 * NOT EXISTS, so running a step again leaves the data unchanged. Step 5 rewrites descriptions of
 * rows that step 4 inserts, so it must run after step 4 to have any effect.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
	public partial class Versioning
	{
		/// <summary>
		/// Version 125.2: a single end-date change, committed together with its version stamp.
		/// </summary>
		private void provV125Sub2(SqlConnection conn)
		{
			List<string> sqlCmds = new List<string>();

			// Matches by Code rather than MasterID, so every row sharing that code gets the same
			// end date. If no row has that code, zero rows change, no error is raised and the
			// version is still recorded.
			sqlCmds.Add(@"UPDATE Procedures SET EndDate = '2025-12-31 23:59:00.000' WHERE Code = 'S0189'");

			// Major 125 and minor 2 are passed to SetDBVersion only after the update has
			// succeeded.
			RunCommands(conn, 125, 2, sqlCmds);
		}

		/// <summary>
		/// Version 125.3: sets the end date of one CPTCodes entry and adds one new CPTCodes row if
		/// it is not already present.
		/// </summary>
		private void provV125Sub3(SqlConnection conn)
		{
			List<string> sqlCmds = new List<string>();

			// Keyed by an exact MasterID, so only rows with that ID change; this update and the
			// insert below touch different IDs and do not depend on each other.
			sqlCmds.Add(@"UPDATE CPTCodes SET EndDate = '2023-12-31 23:59:00.000' where MasterID = '15d788a63a174bf9b037fea86e138d2574'");
			// The exact-ID existence check makes the insert happen once: on a rerun the row is
			// found and the whole INSERT is skipped, so that MasterID is never inserted twice. The
			// row supplies every listed column, with the description text and dates stored as
			// written and the remaining values taken as listed.
			sqlCmds.Add(@"IF NOT EXISTS(SELECT 1 FROM CPTCodes where MasterID = '6f926fa0008a4d19823c019ccf4367b51')
            BEGIN
            INSERT[CPTCodes] ([MasterID], [New], [Established], [TypicalTimeSpent], [Description], [BeginDate], [EndDate], [Code], [ServiceTypeID], [SubServiceTypeID], [KeyComponents], [HistoryLevel], [ExamLevel], [DecisionLevel], [AgeLow], [AgeHigh], [TimeLow], [TimeHigh], [QuestionTypeID], [NumYes], [NumNo], [TypicalClinical], [AppropriateHistoryExam], [MaxYes], [MaxNo], [VarianceValue]) VALUES
             (N'6f926fa0008a4d19823c019ccf4367b51', 1, 1, -1, N'99305  Initial nursing facility care, per day, for the evaluation and management of a patient, which requires a medically appropriate history and/or examination and moderate level of medical decision making. When using total time on the date of the encounter for code selection, 35 minutes must be met or exceeded.', CAST(N'2024-01-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'99305', 20002780, -2, 0, -1, -1, -1, 0, 364635, 35, 49, NULL, NULL, NULL, -1, 1, -1, -1, 2)
            END");

			// Recorded as 125.3 only if both statements succeed, because RunCommands commits them
			// together with the version stamp.
			RunCommands(conn, 125, 3, sqlCmds);
		}

		/// <summary>
		/// Version 125.4: sets end dates on five existing Procedures rows and inserts two guarded
		/// batches of new rows, four statements in one transaction.
		/// </summary>
		private void provV125Sub4(SqlConnection conn)
		{
			List<string> sqlCmds = new List<string>();

			// IN with a list of MasterIDs ignores IDs that are absent from the table, so the
			// statement succeeds even when only some of the three rows exist.
			sqlCmds.Add(@"UPDATE [Procedures] SET EndDate = CAST(N'2026-03-31T23:59:00.000' AS DateTime) WHERE MasterID in (N'3ab6ae2ae21f42d9a37ab5cd7c4e7074',N'12dd9b11a0fd4ddc9a5746c2cf53d748',N'24ea9353002b44a0984e663cb093544b')");
			// The LIKE test uses the shared ID prefix followed by %, so it matches any of the 65
			// rows below, whose MasterIDs are that prefix plus a suffix from 1 to 65. If even one
			// of them exists, the whole batch is skipped. For example, a table that holds only the
			// row with suffix 12 makes the test true, and nothing is inserted. Each row sets only
			// MasterID, Description, BeginDate, EndDate and Code, and all rows share the same
			// begin and end dates; the other columns get their column defaults or NULL.
			sqlCmds.Add(@"IF NOT EXISTS (SELECT 1 FROM Procedures WHERE MasterID like '5e8f616cb03544bea3d7cd7e9ffb6926%')
            BEGIN
	            INSERT [Procedures] ([MasterID], [Description], [BeginDate], [EndDate], [Code]) VALUES 
	                (N'5e8f616cb03544bea3d7cd7e9ffb69261', N'Lecanemab-irmb, for iv inj', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J0174')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb69262', N'G4derm plus/suprello, pr ml', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A2037')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb69263', N'Omeza collag compl 100 mg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A2014')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb69264', N'Microlyte painguard pr sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A2040')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb69265', N'Foundation drs+ duo pr sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A2041')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb69266', N'Foundation drs+ solo, sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A2042')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb69267', N'Biobrane, per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A2043')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb69268', N'Biobrane glove, each', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A2044')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb69269', N'Novashield/novogen pr sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A2045')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692610', N'Fem urinary cup w/wo attch', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A4318')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692611', N'Electro pump enema, reusable', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A4479')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692612', N'Acces cust grad silic band', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A6548')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692613', N'Grip glove w microprocessor', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A8005')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692614', N'Grip glove replacement only', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A8006')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692615', N'Biofeed dig cog behav tx fda', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'A9294')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692616', N'Scafld endovas resrb drg elu', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C1743')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692617', N'Opn mplnt hpgls ns ary ps gn', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C8007')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692618', N'Rv/rpl hpgls ns inc cnt pg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C8008')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692619', N'Rmv hpgls ns ary and pg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C8009')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692620', N'Pc plm pm c ctd emb prtc', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C8010')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692621', N'Opn mplnt hpgls ns ary rec', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C8011')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692622', N'Rv/rpl hpgls ns ary rec', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C8012')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692623', N'Rmv hpls ns ary rec', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C8013')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692624', N'Inj onase abepar-brve treat', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C9309')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692625', N'Suzetrigine, orl, 1mg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'C9818')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692626', N'Cr art clc art vlv clc w rpt', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'G0680')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692627', N'App of non-sheet skin sub', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'G0681')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692628', N'App non-sheet skin sub add', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'G0682')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692629', N'App of non-sheet skin sub g', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'G0683')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692630', N'App non-sheet skin sb g addl', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'G0684')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692631', N'Inj atropine (fresenius te)', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J0463')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692632', N'Articaine ophthalmi 8% 0.4ml', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J1098')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692633', N'Inj diltiazem in 0.72% nacl', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J1164')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692634', N'Inj yimmugo 100 mg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J1553')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692635', N'Inj zopapogene per ther dose', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J3404')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692636', N'Inj, aponvie, 1 mg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J8502')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692637', N'Leupro inj, camcevi etm, 1mg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J9003')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692638', N'Gemcitabine intravesical sys', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J9183')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692639', N'Pembrolizumab 1mg berahyalur', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J9277')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692640', N'Inj, carboplatin (avyxa)', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J9278')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692641', N'Inj linvoseltamab-gcpt 1 mg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'J9601')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692642', N'Ank mcrop plant & dorsi flex', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'L2221')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692643', N'Low prosth foot shell repl', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'L5992')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692644', N'Intra inf, toci, first dose', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'M0233')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692645', N'Intra inf, toci, second dos', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'M0234')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692646', N'Inj, tocilizumab-aazg, hospi', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q0238')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692647', N'Biolab wrap flow per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4418')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692648', N'Biolab wrap flw lt per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4419')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692649', N'Biolab wrap solo per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4421')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692650', N'Ac wrap per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4422')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692651', N'Biolab tri wrap fl per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4423')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692652', N'Revive ft per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4424')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692653', N'Revive tl per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4425')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692654', N'Dermbnd tl+, tlx per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4426')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692655', N'Dermbnd dln dl+ dlx sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4427')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692656', N'Dermbnd sln sl+ slx sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4428')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692657', N'Dermbnd chn, chx per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4429')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692658', N'Renati membrane per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4435')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692659', N'Renati ac membrane per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4436')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692660', N'Revival ac per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4437')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692661', N'Pretect per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4438')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692662', N'Instagraft per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4439')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692663', N'Curamatrix per sq cm', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q4440')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692664', N'Inj, den (auk/bos), bio, 1mg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q5161')
	            , (N'5e8f616cb03544bea3d7cd7e9ffb692665', N'Inj, den (bil/bil), bio, 1mg', CAST(N'2026-04-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'Q5162')
            END");

			// A separate end-date change for two other MasterIDs; it runs after the first batch in
			// the same transaction but touches different rows, so the order between them does not
			// matter.
			sqlCmds.Add(@"UPDATE [Procedures] SET EndDate = CAST(N'2025-12-31T23:59:00.000' AS DateTime) WHERE MasterID in (N'8bc8b49d8d1f4e6595b5a777fa2382bf',N'1f83df0980dc4335b5e7cde68d928925')");
			// Same guard pattern with its own prefix: two rows with suffixes 1 and 2 that are
			// either both inserted or, if any row with the prefix already exists, both skipped.
			// Both rows share one begin date and one end date.
			sqlCmds.Add(@"IF NOT EXISTS (SELECT 1 FROM Procedures WHERE MasterID like '0f14a87c0d304a72802024cb67dd5caf%')
            BEGIN
	            INSERT [Procedures] ([MasterID], [Description], [BeginDate], [EndDate], [Code]) VALUES 
	              (N'0f14a87c0d304a72802024cb67dd5caf1', N'ASSAY OF TRANSFERRIN', CAST(N'2026-01-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'84466')
	            , (N'0f14a87c0d304a72802024cb67dd5caf2', N'NJX DRG C-CATHJ SLCTV L VNTRC/L ATRIAL ANGRPHS&I', CAST(N'2026-01-01T00:00:00.000' AS DateTime), CAST(N'2026-12-31T23:59:00.000' AS DateTime), N'93565')
            END");

			// All four statements commit with the 125.4 stamp; a failure in any of them also rolls
			// back the end-date changes.
			RunCommands(conn, 125, 4, sqlCmds);
		}

		/// <summary>
		/// Version 125.5: replaces the descriptions of the rows with suffixes 64 and 65 from the
		/// first batch of step 4.
		/// </summary>
		private void provV125Sub5(SqlConnection conn)
		{
			List<string> sqlCmds = new List<string>();

			// The two UPDATEs share one command text and run as one batch. If the step 4 rows are
			// missing, both update zero rows and the step still records 125.5.
			sqlCmds.Add(@"UPDATE Procedures SET Description = 'Inj, denosumab-kyqq, 1 mg' WHERE MasterID = '5e8f616cb03544bea3d7cd7e9ffb692664';
                           UPDATE Procedures SET Description = 'Inj, denosumab-nxxp, 1 mg' WHERE MasterID = '5e8f616cb03544bea3d7cd7e9ffb692665';");

			// Recorded as 125.5 in the same transaction as the two description updates.
			RunCommands(conn, 125, 5, sqlCmds);
		}
	}
}
