/*
 * Loads, edits and saves the application's settings as two XDocuments. Each file is read at
 * construction with a short retry while another process holds it, and is rebuilt empty when its
 * XML is corrupt. Every read and write resolves a name to one document through FindNode or
 * AddValue, and setters mark that document dirty through CheckUpdatedFile. Nothing reaches disk
 * until SaveChanges writes the dirty documents. Settings can be copied in either direction between
 * the two documents, and the nine database connection fields stored here encrypted are read back
 * into clsConnection objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Linq;

using Mibemex;
using Mibemex.Encryption;

namespace Mibemex
{
    /// <summary>
    /// Holds two XML documents with the same "Mibemex" root: a shared file beside the install and
    /// a per-user file under the roaming application data folder. Names in UserSettings go to the
    /// user file unless UseServerConfig is true; every other name always lives in the shared file.
    /// </summary>
    public class MibemexConfiguration
    {
        /// <summary>
        /// Time budget in milliseconds for the LoadConfig and SaveConfig retries when another
        /// process holds the file; retries run back to back with no pause between them.
        /// </summary>
        private const int RETRY_LIMIT = 1000;

        /// <summary>
        /// Shared document loaded from str_FilePath; holds every name that is not routed to the
        /// user document.
        /// </summary>
        private XDocument xdoc_Configuration;
        /// <summary>
        /// Per-user document loaded from str_RoamingFilePath.
        /// </summary>
        private XDocument xdoc_UserConfiguration;
        private string str_DirectoryPath;
        private string str_FilePath;
        private string str_RoamingDirectoryPath;
        private string str_RoamingFilePath;

        /// <summary>
        /// Dirty flags: SaveChanges writes a document only while its flag is set and clears the
        /// flag after a successful save.
        /// </summary>
        private bool UpdateUser = false;
        private bool UpdateServer = false;

        /// <summary>
        /// Set when the shared file was missing or unreadable, so there is nothing in it worth
        /// migrating into a new user file.
        /// </summary>
        private bool CreatedServerConfig = false;

        /// <summary>
        /// Names routed to the user document by FindNode and AddValue; also the list
        /// MigrateConfigToUser walks when filling the user file from the shared file.
        /// </summary>
        private static List<string> lstUserSettings = new List<string>() {
            "conversionFactor",
            "overRideFilter",
            "OverrideSort",
            "UseFilteredProviders",
            "UseOtherService",
            "OrderAlphabetically",
            "RequireMDM",
            "PreferTime",
            "MultipleHPI",
            "ShowBraleNiaCursors",
            "quickPrint",
            "FinErrAbsolute",
            "RequireConsultVerification",
            "ExcludeProcedureOnly",
            "AMADecisionDefault",
            "SingleProcedure",
            "DxByVisit",
            "SkipEmptyHistoryExam",
            "OfficePath",
            "OfficeDatabase",
            "OfficeUsername",
            "OfficePassword",
            "ProvidedPath",
            "ProvidedDatabase",
            "ProvidedUsername",
            "ProvidedPassword",
            "IsWindowsAuthentication",
            "Connections",
            "Filters",
            "bttnReqProvider",
            "cboServiceCategory",
            "cboSpecialty",
            "rbtnVisitDate",
            "rbtnAuditDate",
            "dateBegin",
            "cboBilledEM",
            "cboVariance",
            "cboStatus",
            "cboSubCategory",
            "cboNoteMacro",
            "cboReviewerUser",
            "bttnAttnProvider",
            "rbtnManQueryMode",
            "rbtnAutoQueryMode",
            "mddProvider",
            "mddAttending",
            "mddRequesting",
            "WhatsNewNotify",
            "WhatsNewVersion",
            "ShowServiceStatus",
            "IncludeArchivedReviewerFilter",
            "SplitEncounterDetailMDM"};
        /// <summary>
        /// Set form of the list, used for the lookup on every read and write.
        /// </summary>
        private static HashSet<string> UserSettings = new HashSet<string>(lstUserSettings);

        /// <summary>
        /// The shared document must be ready before the user document, because migrating into a new
        /// user file reads from it.
        /// </summary>
        public MibemexConfiguration()
        {
            str_DirectoryPath = MibemexVariables.MibemexDirectory;
            // The shared file sits in the directory two levels above the current working
            // directory, as resolved by MibemexDirectory.
            str_FilePath = str_DirectoryPath + @"\MibemexConfiguration.cfg";
            str_RoamingDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mibemex");
            str_RoamingFilePath = Path.Combine(str_RoamingDirectoryPath, "icUserConfig.cfg");

            if (!Directory.Exists(str_DirectoryPath))
            {
                Directory.CreateDirectory(str_DirectoryPath);
            }

            if (!Directory.Exists(str_RoamingDirectoryPath))
            {
                Directory.CreateDirectory(str_RoamingDirectoryPath);
            }

            // A brand-new shared document exists only in memory here and reaches disk on the next
            // SaveChanges.
            if (!File.Exists(str_FilePath))
            {
                CreatedServerConfig = true;
                xdoc_Configuration = new XDocument();
                XElement xel_Root = new XElement("Mibemex");
                xdoc_Configuration.Add(xel_Root);
                UpdateServer = true;
            }
            else
            {
                LoadConfig(ref xdoc_Configuration, str_FilePath, true);
            }

            if (!File.Exists(str_RoamingFilePath))
            {
                xdoc_UserConfiguration = new XDocument();
                XElement xel_Root = new XElement("Mibemex");
                xdoc_UserConfiguration.Add(xel_Root);




                // When a user file is first created while a shared file already existed, values
                // are copied over so the user keeps the settings the shared file held.
                if (!CreatedServerConfig)
                {
                    MigrateConfigToUser();
                }

                // Even when nothing was migrated, the empty user document is flagged so the next
                // SaveChanges writes the file.
                UpdateUser = true;
            }
            else
            {
                LoadConfig(ref xdoc_UserConfiguration, str_RoamingFilePath, false);
            }
        }

        /// <summary>
        /// Fills in missing or empty values and then saves the dirty documents. ValueExists treats
        /// an empty element as missing, so an empty ShowSplash element gets "Y". Booleans are
        /// written in two styles, "Y" and "True", and GetBool reads either.
        /// </summary>
        public void EnsureDefaultsSet()
        {
            if (!ValueExists("AutomaticUpdates"))
                SetValue("AutomaticUpdates", "Y", false);

            if (!ValueExists("ShowSplash"))
                SetValue("ShowSplash", "Y", false);

            String strConversionFactor = TryGetValue("conversionFactor", false);

            // A value below 1, such as "0.5", is reset to "100.00"; a missing or empty value gets
            // the same default.
            if (String.IsNullOrEmpty(strConversionFactor) || float.Parse(strConversionFactor) < 1)
                SetValue("conversionFactor", "100.00", false);

            Boolean bAddedOverrideFilterSetting = false;

            if (!ValueExists("overRideFilter"))
            {
                bAddedOverrideFilterSetting = true;
                SetValue("overRideFilter", "Y", false);
            }

            // A new OverrideSort copies overRideFilter: true when that setting was just added,
            // otherwise its parsed value, falling back to true when it cannot be read.
            if (!ValueExists("OverrideSort"))
            {
                if (bAddedOverrideFilterSetting)
                    SetValue("OverrideSort", true, false);
                else
                    SetValue("OverrideSort", TryGetBool("overRideFilter", false, false, true), false);
            }

            if (!ValueExists("UseFilteredProviders"))
                SetValue("UseFilteredProviders", false, false);

            if (!ValueExists("UserTimeout"))
                SetValue("UserTimeout", "300", false);

            if (!ValueExists("PollingInterval"))
                SetValue("PollingInterval", "60", false);

            if (!ValueExists("FinErrAbsolute"))
                SetValue("FinErrAbsolute", "Y", false);

            if (!ValueExists("RequireConsultVerification"))
                SetValue("RequireConsultVerification", "true", false);

            SaveChanges();
        }

        /// <summary>
        /// config is passed by ref, so assigning it replaces the field itself (xdoc_Configuration
        /// or xdoc_UserConfiguration); the SaveChanges call after corrupt XML relies on this to
        /// write the new empty document.
        /// </summary>
        private void LoadConfig(ref XDocument config, string path, bool isServer)
        {
            bool retry = true;
            Stopwatch sw = new Stopwatch();
            sw.Start();

            while (retry)
            {
                try
                {
                    config = XDocument.Load(path);

                    retry = false;
                }
                catch (IOException e)
                {
                    // The stopwatch is paused while the handler runs, so the 1000 ms budget counts
                    // only time spent in load attempts. Any other IOException, or a lock lasting
                    // past the budget, is rethrown to the caller.
                    sw.Stop();

                    //this means another app using file - likely a race condition so we should wait for it
                    //to release it,
                    if (e.Message.ToLower().Contains("another process") && sw.ElapsedMilliseconds < RETRY_LIMIT)
                    {
                        sw.Start();
                    }
                    else
                    {
                        retry = false;
                        throw;
                    }
                }
                catch (XmlException)
                {

                    //Resove configuration corruption
                    if (isServer)
                    {
                        // A file that is not valid XML is discarded and replaced on disk by an
                        // empty Mibemex root; for the shared file it is also marked as freshly
                        // created, so no migration draws from it.
                        UpdateServer = true;
                        CreatedServerConfig = true;
                    }
                    else
                    {
                        UpdateUser = true;
                    }

                    config = new XDocument();
                    XElement xel_Root = new XElement("Mibemex");
                    config.Add(xel_Root);
                    // During construction the shared file is loaded while the user flag is still
                    // false, so this call writes only the shared file.
                    SaveChanges();

                    // A rebuilt user file is refilled from the shared file, as in the constructor
                    // when the user file is missing.
                    if (!isServer && !CreatedServerConfig)
                    {
                        MigrateConfigToUser();
                    }

                    retry = false;
                }
                catch
                {
                    retry = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes a child under a named parent element, creating the parent under a root when it is
        /// absent; the parent name, not the child name, decides which document receives a new
        /// parent. Only the first child with that name is changed. Marks the file dirty but does
        /// not save.
        /// </summary>
        public void SetValue(string _Parent, string _Name, string _Value, bool _Encrypt)
        {
            if (_Encrypt)
                _Value = (string)Encryption.Encryption.Encrypt(_Value, EncryptionReturnTypes.ReturnString);

            XElement parent = this.FindNode(_Parent);

            if (parent == null)
            {
                parent = new XElement(_Parent);
                XElement child = new XElement(_Name, _Value);
                parent.Add(child);

                AddValue(_Parent, parent);
            }
            else if (parent.Elements(_Name).Any()) // changes the value of it exists
                parent.Element(_Name).Value = _Value;
            else // adds if it doesn't exist
            {
                XElement value = new XElement(_Name, _Value);
                parent.Add(value);
            }

            CheckUpdatedFile(parent?.Document);
        }

        /// <summary>
        /// Encrypts _Value, not the attribute's current value. A detached attribute has no
        /// Document, so both files are flagged dirty.
        /// </summary>
        public void SetValue(XAttribute _Attribute, string _Value, bool _Encrypt)
        {
            if (_Encrypt)
                _Attribute.Value = (string)Encryption.Encryption.Encrypt(_Value, EncryptionReturnTypes.ReturnString);
            else
                _Attribute.Value = _Value;

            CheckUpdatedFile(_Attribute?.Document);
        }

        /// <summary>
        /// Booleans are stored as "True" or "False", which GetBool accepts.
        /// </summary>
        public void SetValue(string _Name, bool _Value, bool _Encrypt)
        {
            SetValue(_Name, _Value.ToString(), _Encrypt);
        }
        /// <summary>
        /// Core setter: updates the first element with that name, at any depth, in the document
        /// FindNode selects, or adds a new one under that document's root through AddValue. Setting
        /// Value replaces any child elements with the text.
        /// </summary>
        public void SetValue(string _Name, string _Value, bool _Encrypt)
        {
            if (_Encrypt)
                _Value = (string)Encryption.Encryption.Encrypt(_Value, EncryptionReturnTypes.ReturnString);

            XElement element = this.FindNode(_Name);

            if (element == null)
            {
                element = new XElement(_Name, _Value);

                AddValue(_Name, element);
            }
            else
                element.Value = _Value;

            CheckUpdatedFile(element?.Document);
        }

        /// <summary>
        /// Replaces a whole element subtree. After ReplaceWith the old parent is detached, so its
        /// Document is null and CheckUpdatedFile flags both files. With _Encrypt, the element's
        /// concatenated text, including that of nested elements, is encrypted, and its children are
        /// replaced by that single text.
        /// </summary>
        public void SetValue(string _Parent, XElement _Value, bool _Encrypt)
        {
            if (_Encrypt)
                _Value.Value = (string)Encryption.Encryption.Encrypt(_Value.Value, EncryptionReturnTypes.ReturnString);

            XElement parent = this.FindNode(_Parent);

            if (parent == null)
            {
                AddValue(_Parent, _Value);
                // Finds the element again by name, so the dirty flag comes from the document it
                // was actually added to.
                parent = this.FindNode(_Parent);
            }
            else
                parent.ReplaceWith(_Value);

            CheckUpdatedFile(parent?.Document);
        }

        /// <summary>
        /// Missing and empty elements both count as absent, and any exception during lookup yields
        /// false.
        /// </summary>
        public bool ValueExists(string _Name, bool ForceServer = false)
        {
            try
            {
                XElement element = FindNode(_Name, ForceServer);

                if (element == null)
                    return false;

                if (string.IsNullOrEmpty(element.Value))
                    return false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns "" both for a missing element and for a value that fails to decrypt. ForceServer
        /// reads the shared document even for names in UserSettings.
        /// </summary>
        public string GetValue(string _Name, bool _Decrypt, bool ForceServer = false)
        {
            XElement element = this.FindNode(_Name, ForceServer);

            if (element == null) return "";

            if (_Decrypt) // Decrypts the value if it should be decrypted
            {
                try
                {
                    return Encryption.Encryption.Decrypt(element.Value);
                }
                catch
                {
                    return "";
                }
            }
            else return element.Value;
        }
        /// <summary>
        /// These overloads always decrypt and let decryption exceptions propagate; the TryGetValue
        /// forms below turn those exceptions into null.
        /// </summary>
        public string GetValue(XElement _Value) { return Encryption.Encryption.Decrypt(_Value.Value); }
        public string GetValue(XAttribute _Value) { return Encryption.Encryption.Decrypt(_Value.Value); }

        /// <summary>
        /// Returns null only when something throws; a missing name still gives "" from GetValue.
        /// </summary>
        public string TryGetValue(string _Name, bool _Decrypt, bool ForceServer = false)
        { try { return GetValue(_Name, _Decrypt, ForceServer); } catch { return null; } }
        public string TryGetValue(XElement _Value) { try { return GetValue(_Value); } catch { return null; } }
        public string TryGetValue(XAttribute _Value) { try { return GetValue(_Value); } catch { return null; } }

        public bool TryGetBool(string _Name, bool _Decrypt, bool ForceServer = false, bool Default = false)
        { try { return GetBool(_Name, _Decrypt, ForceServer, Default); } catch { return Default; } }

        /// <summary>
        /// Parsing order: Boolean.TryParse first ("true" or "false" in any case), then Y or 1 and N
        /// or 0 in any case, otherwise Default. For example, "y" gives true, "False" gives false,
        /// and "yes" or "" gives Default.
        /// </summary>
        public bool GetBool(string _Name, bool _Decrypt, bool ForceServer = false, bool Default = false)
        {
            string Value = TryGetValue(_Name, _Decrypt, ForceServer);

            if (string.IsNullOrEmpty(Value))
                return Default;

            if (Boolean.TryParse(Value, out bool BoolValue))
                return BoolValue;
            else
            {
                switch (Value.ToUpper())
                {
                    case "Y":
                    case "1":
                        return true;
                    case "N":
                    case "0":
                        return false;
                    default:
                        return Default;
                }
            }
        }

        /// <summary>
        /// Returns the live element, not a copy, so edits made through it change the loaded
        /// document but set no dirty flag; SaveChanges writes them only if that document is flagged
        /// some other way.
        /// </summary>
        public XElement GetXML(string _Name, bool ForceServer = false)
        {
            return FindNode(_Name, ForceServer);
        }

        /// <summary>
        /// Removes the first match from whichever document FindNode selects and flags that
        /// document; the file changes only on SaveChanges.
        /// </summary>
        public void DeleteValue(string _Name)
        {
            XElement element = this.FindNode(_Name);

            if (element != null)
            {
                if (element.Document == xdoc_UserConfiguration)
                    UpdateUser = true;
                else
                    UpdateServer = true;

                element.Remove();
            }
        }

        /// <summary>
        /// The value is added under the root of the chosen document; an XElement that already has a
        /// parent is cloned by LINQ to XML rather than moved.
        /// </summary>
        private void AddValue(string Name, object Value)
        {
            if (!UseServerConfig && UserSettings.Contains(Name))
            {
                UpdateUser = true;
                xdoc_UserConfiguration.Element("Mibemex").Add(Value);
            }
            else
            {
                UpdateServer = true;
                xdoc_Configuration.Element("Mibemex").Add(Value);
            }
        }

        /// <summary>
        /// A flag stays set when its save throws, so a later call tries that file again.
        /// </summary>
        public void SaveChanges()
        {
            if (UpdateServer)
            {
                SaveConfig(xdoc_Configuration, str_FilePath);
                UpdateServer = false;
            }

            if (UpdateUser)
            {
                SaveConfig(xdoc_UserConfiguration, str_RoamingFilePath);
                UpdateUser = false;
            }
        }

        /// <summary>
        /// Uses the same retry rule as LoadConfig: a sharing violation is retried without pause
        /// until 1000 ms of attempt time have passed, and anything else is rethrown.
        /// </summary>
        private void SaveConfig(XDocument config, string path)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            bool retry = true;


            while (retry)
            {
                try
                {
                    config.Save(path);
                    retry = false;
                }
                catch (IOException e)
                {
                    sw.Stop();

                    //this means another app using file - likely a race condition so we should wait for it
                    //to release it,
                    if (e.Message.ToLower().Contains("another process") && sw.ElapsedMilliseconds < RETRY_LIMIT)
                    {
                        sw.Start();
                    }
                    else
                    {
                        retry = false;
                        throw;
                    }
                }
                catch
                {
                    retry = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// UseServerConfig sends every name to the shared document; otherwise names in UserSettings
        /// are read from the user document unless ForceServer is set. Descendants matches at any
        /// depth, so the first element with that name in document order wins, even one nested
        /// inside another element.
        /// </summary>
        private XElement FindNode(string _Name, bool ForceServer = false)
        {
            if (!UseServerConfig && !ForceServer && UserSettings.Contains(_Name))
                return xdoc_UserConfiguration.Descendants(_Name).FirstOrDefault();
            else
                return xdoc_Configuration.Descendants(_Name).FirstOrDefault();
        }

        /// <summary>
        /// A null document means the edited node is detached and its owner cannot be known, so both
        /// files are flagged.
        /// </summary>
        private void CheckUpdatedFile(XDocument EditDoc)
        {
            if (EditDoc == null)
            {
                UpdateUser = true;
                UpdateServer = true;
            }
            else if (EditDoc == xdoc_UserConfiguration)
                UpdateUser = true;
            else
                UpdateServer = true;
        }

        /// <summary>
        /// Copies settings from the shared document into the user document and saves. When the two
        /// directories differ, only the nine connection fields are copied, as stored and so still
        /// encrypted. When they match, Connections and Filters are copied whole, then every
        /// UserSettings name missing from the user file is filled from the shared file. Values go
        /// through SetValue, so with UseServerConfig true they land back in the shared document.
        /// </summary>
        private void MigrateConfigToUser()
        {
            if (!isConfigPathMatch)
            {
                String[] nodesToMigrate = { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword", "ProvidedPath", "ProvidedDatabase", "ProvidedUsername", "ProvidedPassword", "IsWindowsAuthentication"};
                foreach (string nodeName in nodesToMigrate)
                {
                    string nodeValue = GetValue(nodeName, false, true);
                    if (!string.IsNullOrEmpty(nodeValue))
                    {
                        SetValue(nodeName, nodeValue, false);
                    }
                }
            }
            else
            {
                XElement mibemexNode = xdoc_UserConfiguration.Element("Mibemex");
                String[] nodesToMigrate = { "Connections", "Filters" };

                foreach (string nodeName in nodesToMigrate)
                {
                    // GetXML with ForceServer reads the shared copy, and Add clones it because it
                    // still belongs to the shared document.
                    XElement serverNode = GetXML(nodeName, true);
                    if (serverNode != null)
                    {
                        mibemexNode.Element(nodeName)?.Remove();
                        mibemexNode.Add(serverNode);
                    }
                }

                foreach (string name in lstUserSettings)
                {
                    // Values already in the user document are kept; only names absent from it are
                    // filled.
                    if (!xdoc_UserConfiguration.Descendants(name).Any())
                    {
                        string val = GetValue(name, false, true);
                        if (!string.IsNullOrEmpty(val))
                        {
                            SetValue(name, val, false);
                        }
                    }
                }
            }

            UpdateUser = true;
            SaveChanges();
        }

        /// <summary>
        /// Read lazily from the shared document's UseServerConfig node and then cached, so later
        /// edits to that node made outside this property are not seen. The setter updates the
        /// cache, then writes the node to the shared document, since the name is not a user
        /// setting, and marks it dirty without saving.
        /// </summary>
        public bool UseServerConfig
        {
            get
            {
                if (!_UseServerConfig.HasValue)
                {
                    XElement configNode = xdoc_Configuration.Descendants("UseServerConfig").FirstOrDefault();
                    if (configNode != null)
                    {
                        _UseServerConfig = DataConversion.ToBoolean(configNode.Value);
                    }
                    else
                    {
                        _UseServerConfig = false;
                    }
                }
                return _UseServerConfig.Value;
            }
            set
            {
                _UseServerConfig = value;
                SetValue("UseServerConfig", value.ToString(), false);
            }
        }
        private bool? _UseServerConfig;
        /// <summary>
        /// True when the shared directory and the roaming directory are the same string after a
        /// trailing backslash is added, compared exactly and case-sensitively; computed once.
        /// </summary>
        public bool isConfigPathMatch
        {
            get
            {
                if (!_isConfigPathMatch.HasValue)
                {
                    string pathNormalized1 = str_DirectoryPath;
                    if (!pathNormalized1.EndsWith("\\"))
                    {
                        pathNormalized1 += "\\";
                    }
                    string pathNormalized2 = str_RoamingDirectoryPath;
                    if (!pathNormalized2.EndsWith("\\"))
                    {
                        pathNormalized2 += "\\";
                    }
                    _isConfigPathMatch = (pathNormalized1 == pathNormalized2);
                }
                return _isConfigPathMatch.Value;
            }
        }
        private bool? _isConfigPathMatch;

        /// <summary>
        /// Stored encrypted as "yyyy/MM/dd"; in a .NET custom format the "/" becomes the current
        /// culture's date separator, and DateTime.TryParse reads it back with that culture. The
        /// getter returns null for missing, undecryptable or unparsable values; the setter writes
        /// an empty string for null and saves immediately.
        /// </summary>
        public DateTime? CheckDate
        {
            get
            {
                string strCheckDate = TryGetValue("CheckDate", true);

                if (String.IsNullOrEmpty(strCheckDate))
                    return null;

                if (DateTime.TryParse(strCheckDate, out DateTime dt))
                    return dt.Date;
                else
                    return null;
            }

            set
            {
                string strCheckDate = value?.Date.ToString("yyyy/MM/dd") ?? "";
                SetValue("CheckDate", strCheckDate, true);
                SaveChanges();
            }
        }

        /// <summary>
        /// true copies user values into the shared file and false copies shared values into the
        /// user file; both directions save.
        /// </summary>
        public void MigrateConfig(bool isToServer)
        {
            if (isToServer)
            {
                MigrateConfigToServer();
            }
            else
            {
                MigrateConfigToUser();
            }
        }

        /// <summary>
        /// Walks only the top-level children of the user root. Connections and Filters replace the
        /// shared copy only when the user copy has child elements. Any other name overwrites the
        /// text of the first matching shared element with the user node's concatenated text, or is
        /// deep-copied under the shared root.
        /// </summary>
        private void MigrateConfigToServer()
        {
            XElement nodeRootuser = xdoc_UserConfiguration.Element("Mibemex");
            if (nodeRootuser != null)
            {
                XElement nodeRootConfig = xdoc_Configuration.Element("Mibemex");
                if (nodeRootConfig == null)
                {
                    XElement xel_Root = new XElement("Mibemex");
                    xdoc_Configuration.Add(xel_Root);
                    nodeRootConfig = xdoc_Configuration.Element("Mibemex");
                }

                foreach (XElement node in nodeRootuser.Elements())
                {
                    string nodeName = node.Name.LocalName;

                    if (nodeName == "Connections" || nodeName == "Filters")
                    {
                        if (node.HasElements)
                        {
                            XElement nodeIcTo = nodeRootConfig.Element(nodeName);
                            nodeIcTo?.Remove();
                            nodeIcTo = new XElement(node);
                            nodeRootConfig.Add(nodeIcTo);
                        }
                    }
                    else if (xdoc_Configuration.Descendants(nodeName).Any()) //already existing node, just change the value
                    {
                        xdoc_Configuration.Descendants(nodeName).FirstOrDefault().Value = node.Value;
                    }
                    else //doesn't exist - add it overall
                    {
                        XElement nodeIcTo = new XElement(node);
                        nodeRootConfig.Add(nodeIcTo);
                    }
                }
                UpdateServer = true;
                SaveChanges();
            }
        }

        /// <summary>
        /// Reads the nine connection fields decrypted and trimmed; user keeps the previous
        /// UseServerConfig value. ForceServer reads from the shared document, while ForceUser sets
        /// UseServerConfig to false for the reads so user-setting names resolve to the user
        /// document, then restores it. Each set of that property writes the UseServerConfig node
        /// and marks the shared file dirty. Missing values come back as "", so Trim never sees
        /// null.
        /// </summary>
        public clsConnection GetSavedConnection(bool ForceServer = false, bool ForceUser = false)
        {
            bool user = UseServerConfig;

            if (ForceUser)
                UseServerConfig = false;

            string OfficePath = GetValue("OfficePath", true, ForceServer).Trim();
            string OfficeDatabase = GetValue("OfficeDatabase", true, ForceServer).Trim();
            string OfficeUsername = GetValue("OfficeUsername", true, ForceServer).Trim();
            string OfficePassword = GetValue("OfficePassword", true, ForceServer).Trim();

            string ProvidedPath = GetValue("ProvidedPath", true, ForceServer).Trim();
            string ProvidedDatabase = GetValue("ProvidedDatabase", true, ForceServer).Trim();
            string ProvidedUsername = GetValue("ProvidedUsername", true, ForceServer).Trim();
            string ProvidedPassword = GetValue("ProvidedPassword", true, ForceServer).Trim();

            // Only the text "true", in any case, counts; "Y" or "1" give false here.
            bool WindowsAuthentication = GetValue("IsWindowsAuthentication", true, ForceServer).ToLower() == "true";

            if (ForceUser)
                UseServerConfig = user;

            clsConnection retConn = new clsConnection()
            {
                IsWindowsAuthentication = WindowsAuthentication,
                OfficePath = OfficePath,
                OfficeDatabase = OfficeDatabase,
                OfficeUsername = OfficeUsername,
                OfficePassword = OfficePassword,
                ProvidedPath = ProvidedPath,
                ProvidedDatabase = ProvidedDatabase,
                ProvidedUsername = ProvidedUsername,
                ProvidedPassword = ProvidedPassword,
                IsServer = true
            };

            if (retConn.IsBlank)
                return null;
            else
                return retConn;
        }

        /// <summary>
        /// Does nothing for null or blank input. ForceUser wins when both flags are set. All nine
        /// fields are encrypted and written through the routing in effect, then the prior
        /// UseServerConfig is restored and the dirty documents are saved.
        /// </summary>
        public void SetSavedConnection(clsConnection conn, bool ForceServer = false, bool ForceUser = false)
        {
            if (conn == null || conn.IsBlank)
                return;

            bool user = UseServerConfig;

            if (ForceUser)
                UseServerConfig = false;
            else if (ForceServer)
                UseServerConfig = true;

            SetValue("OfficePath", conn.OfficePath, true);
            SetValue("OfficeDatabase", conn.OfficeDatabase, true);
            SetValue("OfficeUsername", conn.OfficeUsername, true);
            SetValue("OfficePassword", conn.OfficePassword, true);

            SetValue("ProvidedPath", conn.ProvidedPath, true);
            SetValue("ProvidedDatabase", conn.ProvidedDatabase, true);
            SetValue("ProvidedUsername", conn.ProvidedUsername, true);
            SetValue("ProvidedPassword", conn.ProvidedPassword, true);

            // Lowercased so that the readers' comparison with "true" matches.
            SetValue("IsWindowsAuthentication", conn.IsWindowsAuthentication.ToString().ToLower(), true);

            if (ForceServer || ForceUser)
                UseServerConfig = user;

            SaveChanges();
        }

        /// <summary>
        /// Unlike GetSavedConnection, this rejects incomplete settings and reads only with the
        /// current routing.
        /// </summary>
        public clsConnection GetCurrentConnection()
        {
            clsConnection GetConnectionFromConfig(bool ForceServer)
            {
                string OfficePath = GetValue("OfficePath", true, ForceServer)?.Trim();
                string OfficeDatabase = GetValue("OfficeDatabase", true, ForceServer)?.Trim();
                string OfficeUsername = GetValue("OfficeUsername", true, ForceServer)?.Trim();
                string OfficePassword = GetValue("OfficePassword", true, ForceServer)?.Trim();

                string ProvidedPath = GetValue("ProvidedPath", true, ForceServer)?.Trim();
                string ProvidedDatabase = GetValue("ProvidedDatabase", true, ForceServer)?.Trim();
                string ProvidedUsername = GetValue("ProvidedUsername", true, ForceServer)?.Trim();
                string ProvidedPassword = GetValue("ProvidedPassword", true, ForceServer)?.Trim();

                bool WindowsAuthentication = GetValue("IsWindowsAuthentication", true, ForceServer)?.Trim().ToLower() == "true";

                // Credentials pass when Windows authentication is on or all four user names and
                // passwords are present; locations pass only when all four paths and databases are
                // present. For example, Windows authentication with empty user names but every
                // path and database set still returns a connection.
                bool authyMetrics = WindowsAuthentication || (!String.IsNullOrEmpty(OfficeUsername) && !String.IsNullOrEmpty(OfficePassword) && !String.IsNullOrEmpty(ProvidedUsername) && !String.IsNullOrEmpty(ProvidedPassword));
                bool badMetrics = !(!String.IsNullOrEmpty(OfficePath) && !String.IsNullOrEmpty(OfficeDatabase) && !String.IsNullOrEmpty(ProvidedPath) && !String.IsNullOrEmpty(ProvidedDatabase));

                // Don't return connection info for a bad custom config
                if (!authyMetrics || badMetrics)
                    return null;
                else
                    return new clsConnection()
                    {
                        OfficePath = OfficePath,
                        OfficeDatabase = OfficeDatabase,
                        OfficeUsername = OfficeUsername,
                        OfficePassword = OfficePassword,
                        ProvidedPath = ProvidedPath,
                        ProvidedDatabase = ProvidedDatabase,
                        ProvidedUsername = ProvidedUsername,
                        ProvidedPassword = ProvidedPassword,
                        IsServer = true,
                        IsWindowsAuthentication = WindowsAuthentication
                    };
            }
            

            return GetConnectionFromConfig(false);
        }


        /// <summary>
        /// Reads the first Server child of the Connections element and scans its row elements from
        /// last to first, so the newest row is tried first. Every attribute is decrypted; a row
        /// whose OfficePath decrypts to "" is skipped, and the first other row is returned. Returns
        /// null when there is no Connections element, no Server child or no usable row.
        /// </summary>
        public clsConnection GetLastSavedConnection()
        {

            XElement successful = GetXML("Connections");

            if (successful != null)
            {
                if (successful.Elements("Server").Any()) //new format - encrypted
                {
                    //need to loop backwards now - newest will be on the bottom
                    var connections = successful.Element("Server").Elements("row")?.Reverse();
                    if (connections != null)
                    {
                        foreach (XElement ActiveConn in connections)
                        {

                            clsConnection RetrieveConn = new clsConnection();
                            RetrieveConn.OfficePath = Encryption.Encryption.Decrypt(ActiveConn.Attribute("OfficePath").Value);

                            //if the first conn value is empty, it's blank so try the previous one
                            if (RetrieveConn.OfficePath == "")
                                continue;

                            RetrieveConn.OfficeDatabase = Encryption.Encryption.Decrypt(ActiveConn.Attribute("OfficeDatabase").Value);
                            RetrieveConn.OfficeUsername = Encryption.Encryption.Decrypt(ActiveConn.Attribute("OfficeUsername").Value);
                            RetrieveConn.OfficePassword = Encryption.Encryption.Decrypt(ActiveConn.Attribute("OfficePassword").Value);
                            RetrieveConn.ProvidedPath = Encryption.Encryption.Decrypt(ActiveConn.Attribute("ProvidedPath").Value);
                            RetrieveConn.ProvidedDatabase = Encryption.Encryption.Decrypt(ActiveConn.Attribute("ProvidedDatabase").Value);
                            RetrieveConn.ProvidedUsername = Encryption.Encryption.Decrypt(ActiveConn.Attribute("ProvidedUsername").Value);
                            RetrieveConn.ProvidedPassword = Encryption.Encryption.Decrypt(ActiveConn.Attribute("ProvidedPassword").Value);
                            RetrieveConn.IsServer = true;
                            RetrieveConn.IsWindowsAuthentication = Encryption.Encryption.Decrypt(ActiveConn.Attribute("IsWindowsAuthentication").Value).ToLower() == "true";

                            return RetrieveConn;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }
    }
}
