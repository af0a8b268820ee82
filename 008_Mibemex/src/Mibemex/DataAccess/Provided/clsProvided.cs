/*
 * Builds connection strings for the provided SQL Server database and hands out Entity Framework
 * contexts over its efProvided model. It then uses those contexts to fill WinForms context menus
 * with lookup items. Each instance builds its base entity connection string once, either from
 * stored session variables or from explicit arguments; GetEntity copies it on each call, and
 * PrintSchema reuses its inner SQL part. The static helpers build plain SqlConnectionStringBuilder
 * objects, trying session variables first and configuration as a fallback, and serve the
 * permission check. The two menu builders walk element types, then their sub-types, then elements,
 * opening a fresh context for each nested query and linking every DataMenuItem to the item above
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Provided {
  /// <summary>
  /// Both constructors call Initialize, and every instance method depends on the entity connection
  /// string that Initialize sets.
  /// </summary>
  public class clsProvided {
    #region Constructors
    /// <summary>
    /// Takes server, database and credentials from the session variables, the same keys the
    /// parameterless GetSqlConnectionStringBuilder checks first.
    /// </summary>
    public clsProvided() {
      Initialize(str_Path: MibemexVariables.GetData<string>(_Key: "ProvidedPath"), str_Database: MibemexVariables.GetData<string>(_Key: "ProvidedDatabase"),
          str_Username: MibemexVariables.GetData<string>(_Key: "ProvidedUsername"), str_Password: MibemexVariables.GetData<string>(_Key: "ProvidedPassword"));
    }

    /// <summary>
    /// Lets callers target a given server and database. The authentication mode still comes from
    /// the IsWindowsAuthentication session variable inside Initialize, not from these arguments.
    /// </summary>
    public clsProvided(string str_Path, string str_Database, string str_Username, string str_Password) {
      Initialize(str_Path: str_Path, str_Database: str_Database, str_Username: str_Username, str_Password: str_Password);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Fills ecsb_ConnectionString, the only state an instance holds, so it must run before
    /// GetEntity or PrintSchema is used.
    /// </summary>
    private void Initialize(string str_Path, string str_Database, string str_Username, string str_Password) {
      ecsb_ConnectionString = new EntityConnectionStringBuilder();

      // MARS lets one connection keep several readers open at once, and pooling lets the many
      // short-lived contexts opened by the menu builders reuse physical connections.
      SqlConnectionStringBuilder scsb_ConnectionString = new SqlConnectionStringBuilder
      {
        DataSource = str_Path,
        InitialCatalog = str_Database,
        MultipleActiveResultSets = true,
        Pooling = true,
      };

      // With Windows authentication, the username and password arguments are ignored entirely.
      if (MibemexVariables.GetData<bool>(_Key: "IsWindowsAuthentication")) {
        scsb_ConnectionString.IntegratedSecurity = true;
      } else {
        scsb_ConnectionString.UserID = str_Username;
        scsb_ConnectionString.Password = str_Password;
      }
      
      // This runs after the fields above are set, so any key it sets takes precedence over them.
      new ConnectionStringParameters(_IsOffice: false).ApplySettings(builder: scsb_ConnectionString);

      // The entity builder wraps the SQL string with the provider name and the model resources
      // that EF needs to map efProvided.
      ecsb_ConnectionString.Provider = "System.Data.SqlClient";
      ecsb_ConnectionString.ProviderConnectionString = scsb_ConnectionString.ConnectionString;
      ecsb_ConnectionString.Metadata = @"res://*/efProvided.csdl|
                                               res://*/efProvided.ssdl|
                                               res://*/efProvided.msl";
    }

    /// <summary>
    /// Returns a new efProvided context on every call, and the caller owns it and must dispose it,
    /// as the menu builders do with using blocks. Work happens on a copy of the stored builder, so
    /// options added here never carry into later calls.
    /// </summary>
    public ProvidedServer.efProvided GetEntity(bool UseCustomPacketSize=false, bool DisableTracking = false, bool DisableLazyLoading = false) {
      // The default TDS packet size is 4k. We optimize by setting thr packet size to the largest value that is
      // nicely aligned with the NTFS clustersize. Cluster sizes greater than this are not used due to severe
      // fragmentation issues. Increasing packet size also reserves other ports for communication.
      EntityConnectionStringBuilder ecsb_Entity = new EntityConnectionStringBuilder(ecsb_ConnectionString.ConnectionString);
      if (UseCustomPacketSize) {
        // PacketSize is read from configuration as a number of kilobytes.
        int int_PacketSize = DataConversion.ToInteger(_value: new MibemexConfiguration().GetValue("PacketSize", false, false));
        // Values below 0 or above 32 fall back to DEFAULT_LARGE_PACKET_SIZE. For example, 64
        // becomes 16, and 33 becomes 16 as well.
        if (int_PacketSize < 0 || int_PacketSize > 32) { int_PacketSize = DEFAULT_LARGE_PACKET_SIZE; }
        // A configured 0 passes the range check but fails this test, so no Packet Size key is
        // added and the driver default stays in force.
        if (int_PacketSize > 0) {
          // The value is in kilobytes, so 16 becomes "Packet Size=16384". It is appended to this
          // call's copy of the connection string only.
          ecsb_Entity.ProviderConnectionString += ";Packet Size=" + (int_PacketSize * 1024).ToString();
        }
      }

      ProvidedServer.efProvided ef_Provided = new ProvidedServer.efProvided(
        connectionString: ecsb_Entity.ConnectionString
      );
      // Turns off EF's automatic change detection, which suits read-heavy use; with it off, EF no
      // longer runs change detection on its own.
      if (DisableTracking) { ef_Provided.Configuration.AutoDetectChangesEnabled = false; }
      // With lazy loading off, navigation properties are not filled on first access and must be
      // loaded explicitly.
      if (DisableLazyLoading) { ef_Provided.Configuration.LazyLoadingEnabled = false; }
      return ef_Provided;
    }

    /// <summary>
    /// Builds a fresh builder from explicit values with the same settings Initialize uses, but
    /// returns plain ADO.NET settings rather than an EF wrapper. It touches no instance state, so
    /// it works without a clsProvided.
    /// </summary>
    public static SqlConnectionStringBuilder GetSqlConnectionStringBuilder(string ProvidedPath, string ProvidedDatabase, bool isWindowsAuthentication, string ProvidedUserName, string ProvidedPassword) {
      SqlConnectionStringBuilder Builder = new SqlConnectionStringBuilder {
        DataSource = ProvidedPath,
        InitialCatalog = ProvidedDatabase,
        MultipleActiveResultSets = true,
        Pooling = true
      };

      if (isWindowsAuthentication) {
        Builder.IntegratedSecurity = true;
      } else {
        Builder.UserID = ProvidedUserName;
        Builder.Password = ProvidedPassword;
      }

      new ConnectionStringParameters(_IsOffice: false).ApplySettings(builder: Builder);

      return Builder;
    }

    /// <summary>
    /// Uses session variables only when all five keys exist; if even one is absent, it rereads
    /// every value from configuration instead. Returns null when no server or database can be found
    /// there.
    /// </summary>
    public static SqlConnectionStringBuilder GetSqlConnectionStringBuilder() {
      if(MibemexVariables.DataExists(_Key: "ProvidedPath") &&
         MibemexVariables.DataExists(_Key: "ProvidedDatabase") &&
         MibemexVariables.DataExists(_Key: "IsWindowsAuthentication") &&
         MibemexVariables.DataExists(_Key: "ProvidedUsername") &&
         MibemexVariables.DataExists(_Key: "ProvidedPassword"))
      {
        return GetSqlConnectionStringBuilder(
          ProvidedPath: MibemexVariables.GetData<string>(_Key: "ProvidedPath"),
          ProvidedDatabase: MibemexVariables.GetData<string>(_Key: "ProvidedDatabase"),
          isWindowsAuthentication: MibemexVariables.GetData<bool>(_Key: "IsWindowsAuthentication"),
          ProvidedUserName: MibemexVariables.GetData<string>(_Key: "ProvidedUsername"),
          ProvidedPassword: MibemexVariables.GetData<string>(_Key: "ProvidedPassword")
        );
      } else {
        MibemexConfiguration Config = new MibemexConfiguration();
        // Only the exact lowercase text "true" enables Windows authentication, so "True" or "1"
        // selects SQL authentication.
        bool isWindowsAuthentication = Config.GetValue("IsWindowsAuthentication", true, false) == "true";
        // Values are trimmed so stray spaces in configuration do not reach the connection string.
        string ProvidedPath = Config.GetValue("ProvidedPath", true, false).Trim();
        string ProvidedDatabase = Config.GetValue("ProvidedDatabase", true, false).Trim();
        string ProvidedUserName = Config.GetValue("ProvidedUsername", true, false).Trim();
        string ProvidedPassword = Config.GetValue("ProvidedPassword", true, false).Trim();

        // Credentials may be blank, since Windows authentication needs none, but an empty server
        // or database makes the result null.
        if(ProvidedPath.Length == 0 || ProvidedDatabase.Length == 0) { return null; }

        return GetSqlConnectionStringBuilder(
          ProvidedPath: ProvidedPath,
          ProvidedDatabase: ProvidedDatabase,
          isWindowsAuthentication: isWindowsAuthentication,
          ProvidedUserName: ProvidedUserName,
          ProvidedPassword: ProvidedPassword
        );
      }
    }

    /// <summary>
    /// Returns true or false only when a path is passed or a ProvidedPath session variable exists,
    /// and null otherwise, so callers can tell "not configured" apart from "remote". An explicit
    /// path wins over the stored one.
    /// </summary>
    public static bool? IsLocal(string path = null) {
      if (path != null || MibemexVariables.DataExists(_Key: "ProvidedPath")) {
        string str_Path = path ?? MibemexVariables.GetData<string>(_Key: "ProvidedPath");

        // All three tests are prefix matches, so instance names still count:
        // "localhost\SQLEXPRESS" gives true, and so does "pc1\SQL" on a machine named PC1. Only
        // the localhost and machine-name tests ignore case, and an empty machine name skips the
        // third test.
        if (str_Path.StartsWith("127.0.0.1") || //local machine
            str_Path.ToLower().StartsWith("localhost") || //loopback to local machine
            (!string.IsNullOrEmpty(Environment.MachineName) && str_Path.ToLower().StartsWith(Environment.MachineName.ToLower()))) //machine name
        {
          return true;
        } else {
          return false;
        }
      } else {
        return null;
      }
    }

    /// <summary>
    /// Returns true only if a connection opens and the current login holds all nine database
    /// permissions checked below. A null argument falls back to the parameterless builder; if that
    /// also yields null, or anything throws while connecting or reading, the answer is false
    /// instead of an exception.
    /// </summary>
    public static bool CanExecuteProvidedScript(SqlConnectionStringBuilder builder = null) {
      if (builder == null) { builder = GetSqlConnectionStringBuilder(); }

      if (builder == null) { return false; }

      try {
        HashSet<string> assigned_privileges = new HashSet<string>();

        // Create and open a connection to the target database
        using (SqlConnection connection = new SqlConnection(connectionString: builder.ConnectionString)) {
          connection.Open();

          // Query to get distinct privileges for the current user
          string query = "SELECT DISTINCT permission_name FROM fn_my_permissions(null, 'Database')";
          using (SqlCommand sql_Command = new SqlCommand(cmdText: query, connection: connection)) {
            using (SqlDataReader reader = sql_Command.ExecuteReader()) {
              while (reader.Read()) {
                string privilegeName = reader.GetString(0);
                // Names are upper-cased before storing so the checks below match however the
                // server cases them, and the set absorbs any repeats.
                if (privilegeName != null) { assigned_privileges.Add(privilegeName.ToUpper()); }
              }
            }
          }
        }

        // Check if the user has all the necessary privileges
        return
          assigned_privileges.Contains(item: "ALTER") &&
          assigned_privileges.Contains(item: "ALTER ANY SCHEMA") &&
          assigned_privileges.Contains(item: "CREATE SCHEMA") &&
          assigned_privileges.Contains(item: "CREATE TABLE") &&
          assigned_privileges.Contains(item: "DELETE") &&
          assigned_privileges.Contains(item: "EXECUTE") &&
          assigned_privileges.Contains(item: "INSERT") &&
          assigned_privileges.Contains(item: "SELECT") &&
          assigned_privileges.Contains(item: "UPDATE");
      } catch {
        // A failed open, rejected credentials or a denied query all land here and count as lacking
        // permission.
        return false;
      }
    }

    /// <summary>
    /// Writes every table, with its columns' names, data types and maximum lengths, to a text file.
    /// It uses the SQL part of the stored connection string directly rather than an EF context.
    /// </summary>
    public void PrintSchema() {
      using (SqlConnection conn = new SqlConnection(connectionString: ecsb_ConnectionString.ProviderConnectionString)) {
        conn.Open();

        DataTable dt_Tables = conn.GetSchema(collectionName: "Tables");
        // Columns for all tables are fetched in one call and then filtered in memory per table by
        // TABLE_NAME.
        DataTable dt_Columns = conn.GetSchema(collectionName: "Columns");
        // FileMode.CreateNew throws if the file already exists, so the previous output must be
        // removed before each run.
        FileStream fs = new FileStream(path: @"C:\Schema.txt", mode: FileMode.CreateNew);
        StreamWriter sw = new StreamWriter(stream: fs);
        foreach (DataRow dr_Table in dt_Tables.Rows) {
          var filteredColumns =
            from r in dt_Columns.AsEnumerable() where r["TABLE_NAME"].ToString() == dr_Table["TABLE_NAME"].ToString() select r;
          sw.WriteLine(value: "===========================================");
          sw.WriteLine(value: dr_Table["TABLE_NAME"].ToString());
          sw.WriteLine(value: "===========================================");
          foreach (DataRow dr in filteredColumns) {
            sw.WriteLine(value: "Column Name: \t\t" + dr["COLUMN_NAME"].ToString());
            sw.WriteLine(value: "Data Type: \t\t"   + dr["DATA_TYPE"].ToString());
            // For columns without a character length the value is DBNull, whose ToString is empty,
            // so the line ends after the tabs.
            sw.WriteLine(value: "Max Length: \t\t"  + dr["CHARACTER_MAXIMUM_LENGTH"].ToString());
            sw.WriteLine(value: "-------------------------------------------");
          }
          sw.WriteLine(value: "");
        }
        // The writer is closed before the stream so its buffered text is flushed to the file.
        sw.Close();
        fs.Close();

        conn.Close();
      }
    }

    /// <summary>
    /// Builds a context menu of lookup items grouped under History, Exam and Decision, for element
    /// types with ID 1, 2 or 3; any other element type ID adds nothing. Each item's Tag holds the
    /// database ID of the row it shows, and its Parent points one level up. Unlike
    /// GetDocumentEditorMenu, it appends no separator or Cancel item.
    /// </summary>
    public ContextMenuStrip DocumentEditorMenuData() {
      using (ProvidedServer.efProvided ef_Provided = GetEntity()) {
        ContextMenuStrip cms_TypeLookup = new ContextMenuStrip();
        // Element types are visited in ID order, so the top-level groups appear as History, Exam,
        // Decision when all three exist.
        foreach(ProvidedServer.ElementTypes ElementType in ef_Provided.ElementTypes.OrderBy(keySelector: e => e.ElementTypesID)) {
          switch(ElementType.ElementTypesID) {
            // History nests three levels: History, then each history type ordered by TypeID, then
            // that type's elements ordered by HistoryElementID.
            case 1: //history
              using (ProvidedServer.efProvided ef_Provided1 = GetEntity()) {
                DataMenuItem mi_History = new DataMenuItem();
                mi_History.Text = "History";
                mi_History.Tag = ElementType.ElementTypesID;
                mi_History.Parent = null;

                foreach (ProvidedServer.HistoryTypes HistoryType in ef_Provided.HistoryTypes.OrderBy(keySelector: h => h.TypeID)) {
                  DataMenuItem mi_HistoryType = new DataMenuItem();
                  mi_HistoryType.Text = HistoryType.HistoryType;
                  mi_HistoryType.Tag = HistoryType.TypeID;
                  mi_HistoryType.Parent = mi_History;

                  // A separate context per history type keeps this query apart from the outer one,
                  // which is still being enumerated.
                  using (ProvidedServer.efProvided ef_Provided2 = GetEntity()) {
                    foreach (ProvidedServer.HistoryElements HistoryElement in ef_Provided2.HistoryElements.Where(predicate: e => e.TypeID == HistoryType.TypeID).OrderBy(keySelector: e => e.HistoryElementID)) {
                      DataMenuItem mi_Element = new DataMenuItem();
                      mi_Element.Text = HistoryElement.Element;
                      mi_Element.Tag = HistoryElement.HistoryElementID;
                      mi_Element.Parent = mi_HistoryType;
                      mi_HistoryType.DropDownItems.Add(value: mi_Element);
                    }
                  }

                  mi_History.DropDownItems.Add(value: mi_HistoryType);
                  cms_TypeLookup.Items.Add(value: mi_History);
                }
              }
              break;
            case 2: //exams
              using (ProvidedServer.efProvided ef_Provided1 = GetEntity()) {
                DataMenuItem mi_Exam = new DataMenuItem();
                mi_Exam.Text = "Exam";
                mi_Exam.Tag = ElementType.ElementTypesID;

                foreach (ProvidedServer.ExamTypes ExamType in ef_Provided.ExamTypes.OrderBy(keySelector: h => h.ExamTypeID)) {
                  DataMenuItem mi_ExamType = new DataMenuItem();
                  mi_ExamType.Text = ExamType.ExamType;
                  mi_ExamType.Tag = ExamType.ExamTypeID;
                  mi_ExamType.Parent = mi_Exam;

                  // SystemAreaKey is a semicolon-separated list of system area IDs. For example,
                  // "2;5" yields two submenus, for areas 2 and 5, in list order rather than ID
                  // order.
                  foreach(var strID in ExamType.SystemAreaKey.Split(separator: ';')) {
                    using (ProvidedServer.efProvided ef_Provided2 = GetEntity()) {
                      int int_SystemArea = DataConversion.ToInteger(_value: strID);
                      // First throws if no ExamSystemAreas row has that ID, which aborts the whole
                      // menu build.
                      ProvidedServer.ExamSystemAreas qry_SystemArea = ef_Provided2.ExamSystemAreas.Where(predicate: s => s.SystemAreaID == int_SystemArea).First();

                      DataMenuItem mi_SystemArea = new DataMenuItem();
                      mi_SystemArea.Text = qry_SystemArea.SystemArea;
                      mi_SystemArea.Tag = int_SystemArea;
                      mi_SystemArea.Parent = mi_ExamType;

                      using (ProvidedServer.efProvided ef_Provided3 = GetEntity()) {
                        // Elements must match both the exam type and the system area, so the same
                        // area under two exam types can list different elements.
                        foreach (ProvidedServer.ExamElements ExamElement in ef_Provided3.ExamElements.Where(predicate: e => e.ExamTypeID == ExamType.ExamTypeID && e.SystemAreaID == qry_SystemArea.SystemAreaID).OrderBy(keySelector: e => e.ExamElementID)) {
                          DataMenuItem mi_Element = new DataMenuItem();
                          mi_Element.Text = ExamElement.Description;
                          mi_Element.Tag = ExamElement.ExamElementID;
                          mi_Element.Parent = mi_SystemArea;
                          mi_SystemArea.DropDownItems.Add(value: mi_Element);
                        }
                      }

                      mi_ExamType.DropDownItems.Add(value: mi_SystemArea);
                    }
                  }

                  mi_Exam.DropDownItems.Add(value: mi_ExamType);
                }

                cms_TypeLookup.Items.Add(value: mi_Exam);
              }
              break;
            case 3: //decision-making
              using (ProvidedServer.efProvided ef_Provided1 = GetEntity()) {
                DataMenuItem mi_Decision = new DataMenuItem();
                mi_Decision.Text = "Decision";
                mi_Decision.Tag = ElementType.ElementTypesID;

                // Decision types are processed in TypeID order, and each becomes a submenu of
                // Decision.
                foreach (ProvidedServer.MDMTypes DecisionType in ef_Provided1.MDMTypes.OrderBy(keySelector: d => d.TypeID)) {
                  DataMenuItem mi_DecisionType = new DataMenuItem();
                  mi_DecisionType.Text = DecisionType.Type;
                  mi_DecisionType.Tag = DecisionType.TypeID;
                  mi_DecisionType.Parent = mi_Decision;

                  using (ProvidedServer.efProvided ef_Provided2 = GetEntity()) {
                    // Decision type 6 is laid out differently: its elements come from RiskElements
                    // and are sorted into three fixed category submenus by CategoryID.
                    if (DecisionType.TypeID == 6) {
                      var qry_DecisionElements = ef_Provided2.RiskElements.OrderBy(keySelector: d => d.ElementID);
                      
                      DataMenuItem mi_DecisionCategoryA = new DataMenuItem();
                      mi_DecisionCategoryA.Text = "Presenting Problem(s)";
                      mi_DecisionCategoryA.Tag = 1;
                      mi_DecisionCategoryA.Parent = mi_DecisionType;

                      DataMenuItem mi_DecisionCategoryB = new DataMenuItem();
                      mi_DecisionCategoryB.Text = "Diagnostic Procedure(s) Ordered";
                      mi_DecisionCategoryB.Tag = 2;
                      mi_DecisionCategoryB.Parent = mi_DecisionType;

                      DataMenuItem mi_DecisionCategoryC = new DataMenuItem();
                      mi_DecisionCategoryC.Text = "Management Option(s) Selected";
                      mi_DecisionCategoryC.Tag = 3;
                      mi_DecisionCategoryC.Parent = mi_DecisionType;

                      foreach (ProvidedServer.RiskElements DecisionElement in qry_DecisionElements) {
                        DataMenuItem mi_DecisionElement = new DataMenuItem();
                        mi_DecisionElement.Text = DecisionElement.Description;
                        mi_DecisionElement.Tag = DecisionElement.ElementID;

                        // Elements whose CategoryID is not 1, 2 or 3 match no case and are left
                        // out of the menu.
                        switch(DecisionElement.CategoryID) {
                          case 1: mi_DecisionElement.Parent = mi_DecisionCategoryA; mi_DecisionCategoryA.DropDownItems.Add(value: mi_DecisionElement); break;
                          case 2: mi_DecisionElement.Parent = mi_DecisionCategoryB; mi_DecisionCategoryB.DropDownItems.Add(value: mi_DecisionElement); break;
                          case 3: mi_DecisionElement.Parent = mi_DecisionCategoryC; mi_DecisionCategoryC.DropDownItems.Add(value: mi_DecisionElement); break;
                        }                        
                      }

                      // All three category submenus are added even when no element falls into
                      // them.
                      mi_DecisionType.DropDownItems.Add(value: mi_DecisionCategoryA);
                      mi_DecisionType.DropDownItems.Add(value: mi_DecisionCategoryB);
                      mi_DecisionType.DropDownItems.Add(value: mi_DecisionCategoryC);
                    } else {
                      // Other decision types list their MDMElements flat, ordered by DisplayOrder
                      // with ElementID breaking ties.
                      var qry_DecisionElements = ef_Provided2.MDMElements.Where(predicate: d => d.TypeID == DecisionType.TypeID).OrderBy(keySelector: d => d.DisplayOrder).ThenBy(keySelector: d => d.ElementID);
                      foreach (ProvidedServer.MDMElements DecisionElement in qry_DecisionElements) {
                        DataMenuItem mi_DecisionElement = new DataMenuItem();
                        mi_DecisionElement.Text = DecisionElement.Description;
                        mi_DecisionElement.Tag = DecisionElement.ElementID;
                        mi_DecisionElement.Parent = mi_DecisionType;
                        mi_DecisionType.DropDownItems.Add(value: mi_DecisionElement);
                      }
                    }
                  }

                  mi_Decision.DropDownItems.Add(value: mi_DecisionType);
                }

                cms_TypeLookup.Items.Add(value: mi_Decision);
              }
              break;
          }
        }

        return cms_TypeLookup;
      }
    }

    /// <summary>
    /// Builds the same History, Exam and Decision hierarchy as DocumentEditorMenuData, with the
    /// same ordering, Tag and Parent rules, then appends a separator and a Cancel item.
    /// </summary>
    public ContextMenuStrip GetDocumentEditorMenu() {
      using (ProvidedServer.efProvided ef_Provided = GetEntity()) {
        ContextMenuStrip cms_TypeLookup = new ContextMenuStrip();
        foreach (ProvidedServer.ElementTypes ElementType in ef_Provided.ElementTypes.OrderBy(keySelector: e => e.ElementTypesID)) {
          switch (ElementType.ElementTypesID) {
            case 1: //history
              using (ProvidedServer.efProvided ef_Provided1 = GetEntity()) {
                DataMenuItem mi_History = new DataMenuItem();
                mi_History.Text = "History";
                mi_History.Tag = ElementType.ElementTypesID;
                mi_History.Parent = null;

                // Each level reads through its own context from GetEntity, and MARS in the
                // connection string lets these nested queries run while outer results are still
                // open.
                foreach (ProvidedServer.HistoryTypes HistoryType in ef_Provided1.HistoryTypes.OrderBy(keySelector: h => h.TypeID)) {
                  DataMenuItem mi_HistoryType = new DataMenuItem();
                  mi_HistoryType.Text = HistoryType.HistoryType;
                  mi_HistoryType.Tag = HistoryType.TypeID;
                  mi_HistoryType.Parent = mi_History;

                  using (ProvidedServer.efProvided ef_Provided2 = GetEntity()) {
                    foreach (ProvidedServer.HistoryElements HistoryElement in ef_Provided2.HistoryElements.Where(predicate: e => e.TypeID == HistoryType.TypeID).OrderBy(keySelector: e => e.HistoryElementID)) {
                      DataMenuItem mi_Element = new DataMenuItem();
                      mi_Element.Text = HistoryElement.Element;
                      mi_Element.Tag = HistoryElement.HistoryElementID;
                      mi_Element.Parent = mi_HistoryType;
                      mi_HistoryType.DropDownItems.Add(value: mi_Element);
                    }
                  }

                  mi_History.DropDownItems.Add(value: mi_HistoryType);
                  cms_TypeLookup.Items.Add(value: mi_History);
                }
              }
              break;
            case 2: //exams
              using (ProvidedServer.efProvided ef_Provided1 = GetEntity()) {
                DataMenuItem mi_Exam = new DataMenuItem();
                mi_Exam.Text = "Exam";
                mi_Exam.Tag = ElementType.ElementTypesID;

                foreach (ProvidedServer.ExamTypes ExamType in ef_Provided1.ExamTypes.OrderBy(keySelector: h => h.ExamTypeID)) {
                  DataMenuItem mi_ExamType = new DataMenuItem();
                  mi_ExamType.Text = ExamType.ExamType;
                  mi_ExamType.Tag = ExamType.ExamTypeID;
                  mi_ExamType.Parent = mi_Exam;

                  foreach (var strID in ExamType.SystemAreaKey.Split(separator: ';')) {
                    using (ProvidedServer.efProvided ef_Provided2 = GetEntity()) {
                      int int_SystemArea = DataConversion.ToInteger(_value: strID);
                      // As in DocumentEditorMenuData, an ID in SystemAreaKey with no matching row
                      // makes First throw, and no menu is returned.
                      ProvidedServer.ExamSystemAreas qry_SystemArea = ef_Provided2.ExamSystemAreas.Where(predicate: s => s.SystemAreaID == int_SystemArea).First();

                      DataMenuItem mi_SystemArea = new DataMenuItem();
                      mi_SystemArea.Text = qry_SystemArea.SystemArea;
                      mi_SystemArea.Tag = int_SystemArea;
                      mi_SystemArea.Parent = mi_ExamType;

                      using (ProvidedServer.efProvided ef_Provided3 = GetEntity()) {
                        foreach (ProvidedServer.ExamElements ExamElement in ef_Provided3.ExamElements.Where(predicate: e => e.ExamTypeID == ExamType.ExamTypeID && e.SystemAreaID == qry_SystemArea.SystemAreaID).OrderBy(keySelector: e => e.ExamElementID)) {
                          DataMenuItem mi_Element = new DataMenuItem();
                          mi_Element.Text = ExamElement.Description;
                          mi_Element.Tag = ExamElement.ExamElementID;
                          mi_Element.Parent = mi_SystemArea;
                          mi_SystemArea.DropDownItems.Add(value: mi_Element);
                        }
                      }

                      mi_ExamType.DropDownItems.Add(value: mi_SystemArea);
                    }
                  }

                  mi_Exam.DropDownItems.Add(value: mi_ExamType);
                }

                cms_TypeLookup.Items.Add(value: mi_Exam);
              }
              break;
            case 3: //decision-making
              using (ProvidedServer.efProvided ef_Provided1 = GetEntity()) {
                DataMenuItem mi_Decision = new DataMenuItem();
                mi_Decision.Text = "Decision";
                mi_Decision.Tag = ElementType.ElementTypesID;

                foreach (ProvidedServer.MDMTypes DecisionType in ef_Provided1.MDMTypes.OrderBy(keySelector: d => d.TypeID)) {
                  DataMenuItem mi_DecisionType = new DataMenuItem();
                  mi_DecisionType.Text = DecisionType.Type;
                  mi_DecisionType.Tag = DecisionType.TypeID;
                  mi_DecisionType.Parent = mi_Decision;

                  using (ProvidedServer.efProvided ef_Provided2 = GetEntity()) {
                    // Type 6 again draws on RiskElements, split into the three fixed categories,
                    // while other types list MDMElements directly.
                    if (DecisionType.TypeID == 6) {
                      var qry_DecisionElements = ef_Provided2.RiskElements.OrderBy(keySelector: d => d.ElementID);

                      DataMenuItem mi_DecisionCategoryA = new DataMenuItem();
                      mi_DecisionCategoryA.Text = "Presenting Problem(s)";
                      mi_DecisionCategoryA.Tag = 1;
                      mi_DecisionCategoryA.Parent = mi_DecisionType;

                      DataMenuItem mi_DecisionCategoryB = new DataMenuItem();
                      mi_DecisionCategoryB.Text = "Diagnostic Procedure(s) Ordered";
                      mi_DecisionCategoryB.Tag = 2;
                      mi_DecisionCategoryB.Parent = mi_DecisionType;

                      DataMenuItem mi_DecisionCategoryC = new DataMenuItem();
                      mi_DecisionCategoryC.Text = "Management Option(s) Selected";
                      mi_DecisionCategoryC.Tag = 3;
                      mi_DecisionCategoryC.Parent = mi_DecisionType;

                      foreach (ProvidedServer.RiskElements DecisionElement in qry_DecisionElements) {
                        DataMenuItem mi_DecisionElement = new DataMenuItem();
                        mi_DecisionElement.Text = DecisionElement.Description;
                        mi_DecisionElement.Tag = DecisionElement.ElementID;

                        switch (DecisionElement.CategoryID) {
                          case 1: mi_DecisionElement.Parent = mi_DecisionCategoryA; mi_DecisionCategoryA.DropDownItems.Add(value: mi_DecisionElement); break;
                          case 2: mi_DecisionElement.Parent = mi_DecisionCategoryB; mi_DecisionCategoryB.DropDownItems.Add(value: mi_DecisionElement); break;
                          case 3: mi_DecisionElement.Parent = mi_DecisionCategoryC; mi_DecisionCategoryC.DropDownItems.Add(value: mi_DecisionElement); break;
                        }
                      }

                      mi_DecisionType.DropDownItems.Add(value: mi_DecisionCategoryA);
                      mi_DecisionType.DropDownItems.Add(value: mi_DecisionCategoryB);
                      mi_DecisionType.DropDownItems.Add(value: mi_DecisionCategoryC);
                    } else {
                      var qry_DecisionElements = ef_Provided2.MDMElements.Where(predicate: d => d.TypeID == DecisionType.TypeID).OrderBy(keySelector: d => d.DisplayOrder).ThenBy(keySelector: d => d.ElementID);
                      foreach (ProvidedServer.MDMElements DecisionElement in qry_DecisionElements) {
                        DataMenuItem mi_DecisionElement = new DataMenuItem();
                        mi_DecisionElement.Text = DecisionElement.Description;
                        mi_DecisionElement.Tag = DecisionElement.ElementID;
                        mi_DecisionElement.Parent = mi_DecisionType;
                        mi_DecisionType.DropDownItems.Add(value: mi_DecisionElement);
                      }
                    }
                  }

                  mi_Decision.DropDownItems.Add(value: mi_DecisionType);
                }

                cms_TypeLookup.Items.Add(value: mi_Decision);
              }
              break;
          }
        }

        // The separator divides the lookup groups from Cancel, which carries no Tag, unlike every
        // lookup item above, all of which hold a row or type ID.
        cms_TypeLookup.Items.Add(value: new ToolStripSeparator());
        DataMenuItem mi_Cancel = new DataMenuItem();
        mi_Cancel.Text = "Cancel";
        mi_Cancel.Parent = null;

        cms_TypeLookup.Items.Add(value: mi_Cancel);

        return cms_TypeLookup;
      }
    }
    #endregion

    #region Private Constants
    /// <summary>
    /// Fallback packet size in kilobytes, used by GetEntity only when the configured PacketSize
    /// lies outside 0 to 32.
    /// </summary>
    private const int DEFAULT_LARGE_PACKET_SIZE = 16;
    #endregion

    #region Private Variables
    /// <summary>
    /// Base entity connection string built once by Initialize. GetEntity copies it on each call and
    /// PrintSchema reads its ProviderConnectionString, so neither changes it.
    /// </summary>
    private EntityConnectionStringBuilder ecsb_ConnectionString;
    #endregion
  }

  /// <summary>
  /// A menu item with a typed link to the DataMenuItem one level above it, set by the menu
  /// builders; top-level items and Cancel leave it null.
  /// </summary>
  public class DataMenuItem : ToolStripMenuItem {
    public DataMenuItem Parent { get; set; }
  }
}
