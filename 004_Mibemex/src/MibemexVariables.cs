/*
 * Keeps process-wide values in a static table keyed by lowercased name, and converts the nine
 * connection fields stored there to and from a clsConnection. It also exposes paths derived from
 * the current working directory and a helper that refreshes a control's data binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;

using Mibemex.Encryption;

namespace Mibemex
{
    public static class MibemexVariables
    {
        /// <summary>
        /// Keys are stored lowercased, so "OfficePath" and "officepath" are the same entry; values
        /// are boxed objects of any type.
        /// </summary>
        private static Hashtable ht_Properties = new Hashtable();

        /// <summary>
        /// Adds or overwrites the entry while holding a lock on the table.
        /// </summary>
        public static void SetData<T>(string _Key, T _Value)
        {
            lock (ht_Properties)
            {
                if (!ht_Properties.Contains(_Key.ToLower()))
                    ht_Properties.Add(_Key.ToLower(), _Value);
                else
                    ht_Properties[_Key.ToLower()] = _Value;
            }
        }

        /// <summary>
        /// Refreshes the binding for DataSource in the control's binding context; the cast needs a
        /// list-style binding manager and throws InvalidCastException otherwise.
        /// </summary>
        public static void UpdateDataBinding(Control ctrl, Object DataSource)
        {
            ((CurrencyManager)ctrl.BindingContext[DataSource]).Refresh();
        }

        public static void RemoveData(string key)
        {
            if (ht_Properties.ContainsKey(key.ToLower()))
                ht_Properties.Remove(key.ToLower());
        }

        /// <summary>
        /// Casts the stored object to T: a wrong type throws InvalidCastException, and a missing
        /// key yields null, which casts to null for reference types but throws for value types such
        /// as bool.
        /// </summary>
        public static T GetData<T>(string _Key)
        {
            return (T)ht_Properties[_Key.ToLower()];
        }

        public static bool DataExists(string _Key)
        {
            return ht_Properties.ContainsKey(_Key.ToLower());
        }

        /// <summary>
        /// Checks only that the key exists; the cast can still throw when the stored value has
        /// another type.
        /// </summary>
        public static bool TryGetData<T>(string _Key, out T value)
        {
            if (DataExists(_Key))
            {
                value = GetData<T>(_Key);
                return true;
            }
            value = default(T);
            return false;
        }

        /// <summary>
        /// Both paths resolve against the process's current working directory on each call;
        /// MibemexDirectory is two levels above it.
        /// </summary>
        public static string WorkingDirectory
        {
            get { return System.IO.Path.GetFullPath(@"./"); }
        }
        public static string MibemexDirectory
        {
            get { return System.IO.Path.GetFullPath(@"../../"); }
        }

        /// <summary>
        /// Needs the validity flag plus all nine connection keys; SetConnection writes only the
        /// nine, so IsValidConnection must be set separately through SetData.
        /// </summary>
        public static bool HasConnectionInformation
        {
            get
            {
                return DataExists("IsValidConnection") &&
                    DataExists("OfficePath") &&
                    DataExists("OfficeDatabase") &&
                    DataExists("OfficeUsername") &&
                    DataExists("OfficePassword") &&
                    DataExists("ProvidedPath") &&
                    DataExists("ProvidedDatabase") &&
                    DataExists("ProvidedUsername") &&
                    DataExists("ProvidedPassword") &&
                    DataExists("IsWindowsAuthentication");
            }
        }

        /// <summary>
        /// Returns null unless every key exists and IsValidConnection is true; string values are
        /// trimmed as they are read back.
        /// </summary>
        public static clsConnection GetCurrentConnection()
        {
            if (HasConnectionInformation && GetData<bool>("IsValidConnection"))
            { //all this data only ever gets set when an interaction is valid
                var OfficePath = GetData<string>("OfficePath")?.Trim();
                var OfficeDatabase = GetData<string>("OfficeDatabase")?.Trim();
                var OfficeUsername = GetData<string>("OfficeUsername")?.Trim();
                var OfficePassword = GetData<string>("OfficePassword")?.Trim();

                var ProvidedPath = GetData<string>("ProvidedPath")?.Trim();
                var ProvidedDatabase = GetData<string>("ProvidedDatabase")?.Trim();
                var ProvidedUsername = GetData<string>("ProvidedUsername")?.Trim();
                var ProvidedPassword = GetData<string>("ProvidedPassword")?.Trim();

                var WindowsAuthentication = GetData<bool>("IsWindowsAuthentication");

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
            else
                return null;
        }

        /// <summary>
        /// Null or blank connections are ignored, leaving earlier values in place.
        /// IsWindowsAuthentication is stored as a bool to match GetData&lt;bool&gt; in
        /// GetCurrentConnection.
        /// </summary>
        public static void SetConnection(clsConnection connection)
        {
            if (connection != null && !connection.IsBlank)
            {
                SetData("OfficePath", connection.OfficePath);
                SetData("OfficeDatabase", connection.OfficeDatabase);
                SetData("OfficeUsername", connection.OfficeUsername);
                SetData("OfficePassword", connection.OfficePassword);
                SetData("ProvidedPath", connection.ProvidedPath);
                SetData("ProvidedDatabase", connection.ProvidedDatabase);
                SetData("ProvidedUsername", connection.ProvidedUsername);
                SetData("ProvidedPassword", connection.ProvidedPassword);
                SetData("IsWindowsAuthentication", connection.IsWindowsAuthentication);
            }
        }


        /// <summary>
        /// Shared, writable XML declaration text ending in a newline.
        /// </summary>
        public static string XMLEcodingHeader = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n";
    }
}
