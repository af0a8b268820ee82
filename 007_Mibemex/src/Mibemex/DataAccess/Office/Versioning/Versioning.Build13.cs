/*
 * Migrates user security level data to build 13 while a progress window runs on a background
 * thread. Each UserSecurityLevels row has two gzipped XML columns decompressed and parsed, a
 * matching row element removed from each, and the recompressed XML queued in a dictionary. After
 * the reader closes, the queued updates run on the same connection, with progress shown for each
 * one. The SQL that deletes one settings row and sets the version to 13.0 is returned, not run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Versioning
{
  public partial class Versioning
  {
    string build13(dynamic connection)
    {
      progress myprog = new progress();
      // The form runs on its own background thread, so every call into it goes through Invoke, and
      // this thread does not keep the process alive.
      System.Threading.Thread T = new System.Threading.Thread(
        new System.Threading.ThreadStart(myprog.doprog));
      T.IsBackground = true;
      T.Start();

      string cstr = "select count(*) as max from UserSecurityLevels;";
      dynamic cmd = getCommand(cstr, connection);
      dynamic mrd = cmd.ExecuteReader();
      mrd.Read();
      // This row count becomes the progress maximum, which is only sent once reading ends.
      int max = int.Parse(mrd["max"].ToString());
      mrd.Close();
      cstr = "select * from UserSecurityLevels";
      // Each key pairs the update SQL with the level ID, so one level can queue updates for both
      // columns; adding the same SQL and ID twice would throw.
      Dictionary<KeyValuePair<string, string>, byte[]> z = new Dictionary<KeyValuePair<string, string>, byte[]>();
      cmd = getCommand(cstr, connection);
      mrd = cmd.ExecuteReader();
      int tot = 0;
      while (mrd.Read())
      {
        var xmld = XDocument.Parse(DataConversion.GZipToString((byte[])mrd["UserSecuritySettings"]));
        // Because of FirstOrDefault, only the first matching element is removed from each column,
        // even when several names match.
        var attr = xmld.Element("table").Elements("row")
          .Where(x => x.Attribute("name").Value.Equals("NotifyNew") ||
          x.Attribute("name").Value.Equals("AutoDownload") ||
          x.Attribute("name").Value.Equals("NotifyLocal") ||
          x.Attribute("name").Value.Equals("DownloadDest") ||
          x.Attribute("name").Value.Equals("RequireAuditClient") ||
          x.Attribute("name").Value.Equals("RequireAuditSvcOfrng") ||
          x.Attribute("name").Value.Equals("AuditInitDays") ||
          x.Attribute("name").Value.Equals("AuditFreqDays") ||
          x.Attribute("name").Value.Equals("GracePeriodDaysWarning")).FirstOrDefault();
        if (attr != null)
        {
          attr.Remove();
          cstr = "update UserSecurityLevels set UserSecuritySettings=@vnm where UserSecurityLevelID=@id";
          z.Add(new KeyValuePair<string, string>(cstr, (string)mrd["UserSecurityLevelID"].ToString()),
            DataConversion.StringToGZip(xmld.ToString()));
        }
        var xmldd = XDocument.Parse(DataConversion.GZipToString((byte[])mrd["UserSecuritySettingsData"]));
        var attrd = xmldd.Element("table").Elements("row")
          .Where(x => x.Attribute("name").Value.Equals("FlagDescription") ||
          x.Attribute("name").Value.Equals("FlagName")).FirstOrDefault();
        if (attrd != null)
        {
          attrd.Remove();
          cstr = "update UserSecurityLevels set UserSecuritySettingsData=@vnm where UserSecurityLevelID=@id";
          z.Add(new KeyValuePair<string, string>(cstr, (string)mrd["UserSecurityLevelID"].ToString()),
            DataConversion.StringToGZip(xmldd.ToString()));
        }
        tot++;
        try
        {
          // Invoke needs the form's handle, so this waits until the other thread has created it.
          // Exceptions from progress calls are swallowed so the migration goes on.
          while (!myprog.IsHandleCreated) { System.Threading.Thread.Sleep(50); }
          myprog.Invoke((MethodInvoker)delegate () { myprog.loadTot(tot); });
        }
        catch (Exception e1) { }
      }
      mrd.Close();

      while (!myprog.IsHandleCreated) { System.Threading.Thread.Sleep(50); }
      try
      {
        myprog.Invoke((MethodInvoker)delegate () { myprog.loadMax(max); });
      }
      catch (Exception e1) { }

      tot = 0;
      max = 0;
      max = z.Count;
      // These updates run only after the reader is closed, so the connection is free for each
      // command.
      foreach (var k in z.Keys)
      {
        cstr = k.Key;
        cmd = getCommand(cstr, connection);
        cmd.Parameters.AddWithValue("@vnm", z[k]);
        cmd.Parameters.AddWithValue("@id", k.Value);
        cmd.ExecuteNonQuery();
        tot++;
        try
        {
          myprog.Invoke((MethodInvoker)delegate () { myprog.loadTot(tot); });
        }
        catch (Exception e1) { }
      }
      myprog.Invoke((MethodInvoker)delegate () { myprog.earlyClose(); });
      // The caller receives this SQL and decides when to execute it.
      return "delete from UserSecurityLevelSettings where UserSecurityLevelSettingID='dd3eaa80f2c44d0da1a55e4da82336da'; " +
        "UPDATE DatabaseVersion SET Version='13.0';";
    }
  }
}
