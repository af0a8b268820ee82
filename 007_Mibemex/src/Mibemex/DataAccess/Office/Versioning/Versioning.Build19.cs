/*
 * Upgrades visitMaster data for version 19 while a progress form runs on a background thread. A
 * row count decides whether any work exists. If it does, every row is read and an update is queued
 * for each row whose SubServiceTypeID is "-1" and whose ServiceTypeID has a mapping. The queued
 * updates run after the reader closes, progress goes to the form through Invoke, and the form is
 * closed on both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Mibemex.DataAccess.Office.Versioning;
using Microsoft.Win32;
using System.Windows.Forms;


namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        string build19(dynamic connection)
        {
            progress myprog = new progress();
            Thread pworker = new Thread(() =>
            {
              myprog.progAmountComplete.Maximum = 100;
              myprog.Text = "Updating visitMaster(Part 1/2)";
              // ShowDialog blocks this worker thread and runs the form's message loop there, so
              // the main thread must reach the form through Invoke.
              myprog.ShowDialog();
            });
            pworker.IsBackground = true;
            pworker.Start();

            string sql = "select count(*) as max from visitMaster;";
            var vf = getCommand(sql, connection);
            var vfReader = vf.ExecuteReader();
            vfReader.Read();
            int max = int.Parse(vfReader["max"].ToString());
            vfReader.Close();


            int tot = 0;
            if (max > 0)
            {
              List<string> qrys = new List<string>();

              sql = "select * from visitMaster;";
              vf = getCommand(sql, connection);
              vfReader = vf.ExecuteReader();

              while(vfReader.Read())
              {
                string sevtype=vfReader["ServiceTypeID"].ToString();
                string subsevtype=vfReader["SubServiceTypeID"].ToString();

                Dictionary<string, string> evtypechange = new Dictionary<string, string>();
                evtypechange.Add("1000", "1005");
                evtypechange.Add("2300", "3200");

                // For example, ServiceTypeID "1000" with SubServiceTypeID "-1" becomes "1005";
                // rows with any other subtype are left alone.
                if (subsevtype == "-1" && evtypechange.ContainsKey(sevtype))
                {
                    subsevtype = evtypechange[sevtype];
                    // Quotes in VisitID are doubled so the value stays inside its SQL literal.
                    qrys.Add("update visitMaster set subserviceTypeID='" + subsevtype + "' where visitid='" + vfReader["VisitID"].ToString().Replace("'", "''") + "'");
                }

              }

              vfReader.Close();

              while(!myprog.IsHandleCreated) Thread.Sleep(50);
              // Invoke needs the form's window handle, hence the polling wait above.
              myprog.Invoke(new MethodInvoker( () =>
              {
                myprog.Text = "Saving feeschedule data to visitMaster (Part 2/2)";
                myprog.progAmountComplete.Value = 0;
              }));

              tot = 0; max = 0;
              // max now counts queued updates, so the bar tracks saves, not rows read.
              max = qrys.Count;

              foreach (string qry in qrys)
              {
                vf = getCommand(qry, connection);
                vf.ExecuteNonQuery();
                tot++;

                try
                {
                  myprog.Invoke(new MethodInvoker(() =>
                  {
                    // With tot 3 and max 8, 37.5 truncates to 37.
                    int tt = (int)(((float)tot / (float)max) * 100);
                    if (tt < 0) myprog.progAmountComplete.Value = 0;
                    else if (tt > 100) myprog.progAmountComplete.Value = 100;
                    else myprog.progAmountComplete.Value = tt;
                    myprog.Text = "Saving Visit: Record " + tot.ToString() + " of " + max.ToString() + " saved";
                  }));
                }
                catch (Exception e)
                {
                }

              }
              // Closing ends ShowDialog, letting the worker thread finish.
              myprog.Invoke(new MethodInvoker(() => myprog.Close()));
            }
            else
            {
              while(!myprog.IsHandleCreated) Thread.Sleep(50);
              myprog.Invoke(new MethodInvoker(() => myprog.Close()));
            }

            // The version statement is only returned here; this method does not run it.
            return "UPDATE DatabaseVersion SET Version='19.0';";
        }
    }
}
