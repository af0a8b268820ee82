/*
 * Upgrades stored fee schedules by decompressing each gzipped XML table, giving every row element
 * that lacks them an empty Modifier attribute and a new FeeScheduleRowID, then re-compressing and
 * writing each table back by FeeScheduleID. A progress form runs its modal dialog on a separate
 * thread and is updated through Invoke. Every changed blob is gathered in memory before the first
 * update, so the reader is closed before writes begin. The version-setting SQL is returned rather
 * than executed.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using static Mibemex.DataConversion;

namespace Mibemex.DataAccess.Office
{
	namespace Versioning
	{
		public partial class Versioning
		{

			string build14(object connection)
			{
				progress myprog = new progress();
				// ShowDialog blocks its own thread, so running it here lets the conversion
				// continue on the calling thread.
				System.Threading.Thread thrd = new System.Threading.Thread(() =>
				{
					myprog.progAmountComplete.Maximum = 100;
					myprog.Text = "Updating feeschedules(Part 1/2)";
					myprog.ShowDialog();
				});
				thrd.Start();
				var cmd = getCommand("select count(*) as max from feeschedules;", connection);
				var reader = cmd.ExecuteReader();
				Dictionary<string, byte[]> xrows = new Dictionary<string, byte[]>();
				reader.Read();
				int max = int.Parse(reader["max"].ToString());
				reader.Close();
				int tot = 0;

				if (max > 0)
				{
					cmd = getCommand("select * from feeschedules;", connection);
					reader = cmd.ExecuteReader();
					while (reader.Read())
					{
						// Rows with null or DBNull data are skipped and never rewritten.
						if (reader["FeeScheduleData"] != null && !(reader["FeeScheduleData"] is DBNull))
						{
							var tablex = XDocument.Parse(GZipToString((byte[])reader["FeeScheduleData"]));
							foreach (var row in tablex.Element("table").Elements("row"))
							{
								if (row.Attribute("Modifier") == null)
								{
									row.SetAttributeValue("Modifier", "");
								}
								if (row.Attribute("FeeScheduleRowID") == null)
								{
									// The "N" format gives 32 hex digits without hyphens.
									row.SetAttributeValue("FeeScheduleRowID", Guid.NewGuid().ToString("N"));
								}
							}
							string id = reader["FeeScheduleID"].ToString();
							var data = StringToGZip(tablex.ToString());
							xrows.Add(id, data);
						}
					}
					reader.Close();
				}

				// Invoke needs the form's handle, which only exists once the dialog thread has
				// shown it, so this polls every 50 ms.
				while(!myprog.IsHandleCreated)
				{
					System.Threading.Thread.Sleep(50);
				}
				myprog.Invoke(new MethodInvoker(delegate {
					myprog.Text = "Saving feeschedule data to Database (Part 2/2)";
					myprog.progAmountComplete.Value = 0;
				}));
				tot = 0;
				max = 0;
				max = xrows.Count;
				foreach(var id in xrows.Keys)
				{
					cmd = getCommand("update feeschedules set FeeScheduleData=@feesched where FeeScheduleID=@feeschedid", connection);
					cmd.Parameters.AddWithValue("@feesched", xrows[id]);
					cmd.Parameters.AddWithValue("@feeschedid", id);
					cmd.ExecuteNonQuery();
					tot = tot + 1;
					try
					{
						myprog.Invoke(new MethodInvoker(delegate
						{
							// For example, 3 of 4 saved gives 0.75 * 100 = 75; the value is
							// clamped to the 0..100 range set as Maximum.
							int Asentage = (int)(((float)tot / (float)max) * 100);
							if (Asentage < 0)
							{
								myprog.progAmountComplete.Value = 0;
							}
							else if (Asentage > 100)
							{
								myprog.progAmountComplete.Value = 100;
							}
							else
							{
								myprog.progAmountComplete.Value = Asentage;
							}
							myprog.Text = "Saving feeschedule data: Record " + tot.ToString() + " of " + max.ToString() + " saved";
						}));
					}
					catch (Exception)
					{

					}
				}
				myprog.Invoke(new MethodInvoker(delegate
				{
					// Closing the form ends ShowDialog, letting the dialog thread finish.
					myprog.Close();
				}));
				return "UPDATE DatabaseVersion SET Version='14.0';";
			}
		}
	}
}
