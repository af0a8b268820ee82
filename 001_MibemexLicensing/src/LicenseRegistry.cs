using Microsoft.Win32;
using System;

namespace Mibemex.Licensing
{
    /// <summary>
    /// Wraps one registry hive; every method catches all exceptions and reports failure as false or
    /// an empty string.
    /// </summary>
    public class LicenseRegistry
    {
        public LicenseRegistry()
        {
            // With the "isCitrix" flag set, keys go under HKEY_LOCAL_MACHINE instead of the
            // per-user hive.
            if (MibemexVariables.GetData<bool>("isCitrix"))
            {
                machine = Registry.LocalMachine;
            }
        }
        /// <summary>
        /// The field initializer runs before the constructor body, so CurrentUser is the default
        /// and the constructor can only override it.
        /// </summary>
        RegistryKey machine = Registry.CurrentUser;
        /// <summary>
        /// Create a new Registry SubKey
        /// </summary>
        /// <param name="_SubKeyName">Name of the Key in the registry to store the value.</param>
        /// <returns></returns>
        public bool CreateKey(string _SubKeyName)
        {
            try
            {
                // Opening first leaves an existing key alone, so true is returned whether or not
                // the key already existed.
                RegistryKey sk1 = machine.OpenSubKey(_SubKeyName);
                if (sk1 == null)
                {
                    sk1 = machine.CreateSubKey(_SubKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                sk1.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Set a Key Value in a specified SubKey Path
        /// </summary>
        /// <param name="_SubKeyName">Name of the Key in the registry to store the value.</param>
        /// <param name="_KeyName">Name of the Value to be Stored</param>
        /// <param name="_SubKeyValue">Value of the Key</param>
        public bool SetKeyValue(string _SubKeyName, string _KeyName, string _SubKeyValue)
        {
            try
            {
                // Opened for writing; a missing subkey gives null, SetValue then throws and false
                // is returned without creating the key.
                RegistryKey sk1 = machine.OpenSubKey(_SubKeyName, true);
                sk1.SetValue(_KeyName, _SubKeyValue, RegistryValueKind.String);
                sk1.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Reading a Key Value
        /// </summary>
        /// <param name="_SubKeyName">Name of the Key in the registry to store the value.</param>
        /// <param name="_KeyName">Name of the Value to be Read.</param>
        /// <returns></returns>
        public string GetKeyValue(string _SubKeyName, string _KeyName)
        {
            try
            {
                RegistryKey sk1 = machine.OpenSubKey(_SubKeyName);
                // A missing subkey and a missing value both yield "", the same as a stored empty
                // value.
                if (sk1?.GetValue(_KeyName) == null)
                {
                    return "";
                }
                else
                {
                    var returnvalue = sk1.GetValue(_KeyName).ToString();
                    sk1.Close();
                    return returnvalue;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Deleting a Key Value
        /// </summary>
        /// <param name="_SubKeyName">Name of the Key in the registry to store the value.</param>
        /// <param name="_KeyName">Name of the Value to be Deleted.</param>
        public bool DeleteKeyValue(string _SubKeyName, string _KeyName)
        {
            try
            {
                RegistryKey sk1 = machine.OpenSubKey(_SubKeyName, true);
                // DeleteValue throws when the value is absent, so deleting a missing value returns
                // false.
                sk1.DeleteValue(_KeyName);
                sk1.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Delete a SubKey
        /// </summary>
        /// <param name="_SubKeyName">Name of the Key in the registry to store the value.</param>
        public bool DeleteKey(string _SubKeyName)
        {
            try
            {
                // DeleteSubKey throws if the key still has subkeys or does not exist, giving
                // false.
                machine.DeleteSubKey(_SubKeyName);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

}
