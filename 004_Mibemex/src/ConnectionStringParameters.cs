using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Mibemex {
    /// <summary>
    /// Any additional parameter that should be used for connecting to the database
    /// Primarily used for things like connection timeout, application name tagging for profiling
    /// </summary>
    public class ConnectionStringParameters {
        public Dictionary<string, string> Parameters = new Dictionary<string, string>();
        private bool IsOffice;
        public const string ROOT_NODE = "AdvancedConnection";
        private readonly string ConnectionNodeName;
        public ConnectionStringParameters(bool _IsOffice) {
            IsOffice = _IsOffice;
            // Both connections share the AdvancedConnection root; IsOffice picks the child,
            // AdvancedOffice or AdvancedProvided.
            ConnectionNodeName = "Advanced" + (IsOffice ? "Office" : "Provided");

            LoadSettings();
        }
        private void LoadSettings() {
            var config = new MibemexConfiguration();
            XElement elem = config.GetXML(ROOT_NODE, false);
            // A missing root or child gives an empty dictionary.
            Parameters = LoadToDictionary(elem);
        }
        /// <summary>
        /// Overwrites all settings using values from frm_Connection, if the builder doesn't have that property, it is written into the connection string directly.
        /// </summary>
        /// <param name="builder"></param>
        public void ApplySettings(SqlConnectionStringBuilder builder) {
            // Retain the settings the user put in via SqlConnectionSTringBUilder
            string s1 = builder.DataSource;
            string s2 = builder.InitialCatalog;
            Type t = builder.GetType();
            foreach (var kvp in Parameters) {
                // Keys are matched to builder property names case-sensitively, so "ConnectTimeout"
                // is set typed while "Connect Timeout" falls through to ReplaceParameter.
                PropertyInfo property = t.GetProperty(kvp.Key, BindingFlags.Instance | BindingFlags.Public);
                if (property != null) {
                    var propType = property.PropertyType;
                    // Exists as a readable property
                    if (propType != null) {
                        if (propType == typeof(int)) {
                            // Only int, bool and string properties are set directly; any other
                            // property type is written into the connection string as text.
                            property.SetValue(builder, DataConversion.ToInteger(kvp.Value));
                            continue;
                        } else if (propType == typeof(bool)) {
                            property.SetValue(builder, DataConversion.ToBoolean(kvp.Value));
                            continue;
                        } else if (propType == typeof(string)) {
                            property.SetValue(builder, kvp.Value);
                            continue;
                        }
                    }
                    ReplaceParameter(builder, kvp.Key, kvp.Value);
                } else {
                    ReplaceParameter(builder, kvp.Key, kvp.Value);
                }
            }

            // Restored after every parameter so a stored key naming either property cannot replace
            // the server or database.
            builder.DataSource = s1;
            builder.InitialCatalog = s2;
        }
        private void ReplaceParameter(SqlConnectionStringBuilder builder, string newParam, string newVal) {
            if (string.IsNullOrEmpty(builder.ConnectionString)) {
                // With an empty string the pair becomes the whole string, with no leading ';'.
                builder.ConnectionString = newParam + "=" + newVal;
                return;
            }
            // Matches the key, one optional space, '=' and the value up to the next ';', ignoring
            // case; "Connect Timeout=15" becomes "Connect Timeout=30".
            Regex r = new Regex(newParam + @"\s?=[^;]+", RegexOptions.IgnoreCase);
            if (r.IsMatch(builder.ConnectionString)) {
                string connect = builder.ConnectionString; // cannot be null because this func would not be called if ConnectionString is null
                connect = r.Replace(connect, newParam + "=" + newVal);
                // The builder parses the assigned string, so a keyword it does not recognise
                // throws here.
                builder.ConnectionString = connect;
            } else {
                builder.ConnectionString = builder.ConnectionString + ";" + newParam + "=" + newVal;
            }
        }
        /// <summary>
        /// Encrypts and saves the settings, call from <see cref="frm_Connection"/>
        /// </summary>
        public void SaveSettings() {
            MibemexConfiguration config = new MibemexConfiguration();
            XElement elem = config.GetXML(ROOT_NODE, false);
            // Root not created yet?
            if (elem == null) {
                // The root is registered before the child is added so later SetValue calls find
                // it.
                elem = new XElement(ROOT_NODE);
                config.SetValue(ROOT_NODE, elem, false);
            }
            XElement connectionElem = elem.Element(ConnectionNodeName);

            // Load and save the data
            bool hasElem = connectionElem != null;
            // The child is always rebuilt from the current Parameters, replacing what was stored.
            connectionElem = WriteToXElement(Parameters);
            if (!hasElem) {
                elem.Add(connectionElem);
                config.SetValue(ROOT_NODE, elem, false);
            } else {
                config.SetValue(ConnectionNodeName, connectionElem, false);
            }
            config.SaveChanges();
        }
        public Dictionary<string, string> LoadToDictionary(XElement elem) {
            XElement connElem = elem?.Element(ConnectionNodeName);
            Dictionary<string, string> ret = new Dictionary<string, string>();
            if (connElem != null && connElem.HasElements) {
                foreach (XElement param in connElem.Elements()) {
                    // Elements with empty text are skipped.
                    if (!string.IsNullOrEmpty(param.Value)) {
                        // Last thing you want is an unsolved exception because of a bad/edited config file
                        try {
                            // An entry that fails to decode or decrypt is dropped and the rest
                            // still load; a repeated name keeps the last value.
                            ret[XmlConvert.DecodeName(param.Name.ToString())] = Encryption.Encryption.Decrypt(param.Value);
                        } catch {
                            // Ignore
                            // Data will not be populated after things are wrong anyway
                        }
                    }
                }
            }
            return ret;
        }
        public XElement WriteToXElement(Dictionary<string, string> inParameters) {
            XElement connectionElem = new XElement(ConnectionNodeName);
            foreach (var kvp in inParameters) {
                // Keys pass through EncodeName here ("Connect Timeout" is stored as
                // Connect_x0020_Timeout) and DecodeName on load, so the two must stay paired.
                XElement el = new XElement(XmlConvert.EncodeName(kvp.Key));
                // Values are stored encrypted as Base64 text and decrypted by LoadToDictionary.
                el.Value = Encryption.Encryption.Encrypt(kvp.Value, Encryption.EncryptionReturnTypes.Base64);
                connectionElem.Add(el);
            }
            return connectionElem;
        }
    }
}
