using System;

namespace Mibemex.DataAccess.Registry
{
    public class Registry
    {
        /// <summary>Verifies the Sub Key exists, or creates it if not.</summary>
        /// <param name="SubKeyName">Registry sub key to which to test/add.
        ///                 Example: @"SOFTWARE\Company\Example\Config"</param>
        /// CurrentUser key is the base registry key added to the sub key
        /// <returns>Whether or not the sub key was added.</returns>
        public static bool EnsureKeyExists(string SubKeyName)
        {
            Microsoft.Win32.RegistryKey rk = null;
            try
            {
                // Get the sub key
                rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SubKeyName);
                if (rk == null)
                { // The sub key doesn't exist.  Create it.
                    // ReadWriteSubTree only applies to this handle, which is closed right away.
                    rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(SubKeyName, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                rk.Close();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            { // In either event, make sure the key gets disposed
                // Runs on the success path too, after Close; a second release of the handle is
                // harmless.
                rk?.Dispose();
            }
        }
        /// <summary>Sets a key value in the given sub key.</summary>
        /// <returns>Whether or not the value got set.</returns>
        public static bool SetKeyValue(string SubKeyName, string ValueName, string Value)
        {
            // Make sure the key exists.  Then update it.
            if (EnsureKeyExists(SubKeyName))
            {
                try
                {
                    // Opened writable here because EnsureKeyExists closes its own handle before
                    // returning.
                    using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SubKeyName, true))
                    {
                        rk.SetValue(ValueName, Value, Microsoft.Win32.RegistryValueKind.String);
                        rk.Close();
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>Gets a key value from the given sub key.</summary>
        public static string GetKeyValue(string SubKeyName, string ValueName)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SubKeyName))
                {
                    // A missing sub key gives a null rk and a missing value gives null from
                    // GetValue; both become "", so callers cannot tell them from a stored empty
                    // string.
                    string sKeyValue = rk?.GetValue(ValueName)?.ToString() ?? "";
                    rk?.Close();
                    return sKeyValue;
                }
            }
            catch
            {
                return "";
            }
        }
        /// <summary>Deletes a key value from the given sub key,</summary>
        /// <returns>Whether or not the value got deleted.</returns>
        public static bool DeleteKeyValue(string SubKeyName, string ValueName)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SubKeyName, true))
                {
                    // Throws if the sub key or the value is missing (rk is null or DeleteValue
                    // fails), which the catch turns into false.
                    rk.DeleteValue(ValueName);
                    rk.Close();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>Deletes the sub key. Use only if it's a user-defined one.</summary>
        public static bool DeleteKey(string SubKeyName)
        {
            try
            {
                // DeleteSubKey fails on a key that still has child keys, and on a missing key;
                // both return false.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(SubKeyName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string GetDecryptedOrDefault(string SubKeyName, string ValueName,
                                                    string DefaultValue = "")
        {
            string sKeyValue = GetKeyValue(SubKeyName, ValueName);
            // A missing value, an unreadable key and a stored empty string all read back as "", so
            // all three return DefaultValue.
            if (string.IsNullOrEmpty(sKeyValue)) return DefaultValue;
            // Any failure in decryption, including a value written in plain text by SetKeyValue,
            // yields DefaultValue instead of an exception.
            try { return Mibemex.Encryption.Encryption.Decrypt(sKeyValue); }
            catch { return DefaultValue; }
        }

        public static void SetEncrypted(string SubKeyName, string ValueName, string value)
        {
            // The bool from SetKeyValue is dropped, so a failed write goes unreported; the value
            // is stored as Base64 text.
            SetKeyValue(SubKeyName, ValueName, (string)Mibemex.Encryption.Encryption.Encrypt(value, Mibemex.Encryption.EncryptionReturnTypes.Base64String));
        }
    }
}
