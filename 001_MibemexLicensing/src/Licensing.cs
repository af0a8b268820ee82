/*
 * Manages machine-bound licenses for four products, each kept in its own in-memory record
 * (cls_Mibemex, cls_Editor, cls_Intelimerge, cls_Garrirex). A license is a dash-separated
 * plaintext that starts with SystemID and a product letter. It is encrypted with one shared
 * symmetric key and stored as Base64 in registry values L, U, E and M under
 * Software\Mibemex\<product>, and mirrored into a SQLite file through clsMibemexSQLite. Key files
 * and strings are decoded by LoadLicenseString, persisted by SaveLicenseToRegistry, reloaded by
 * LoadLicenseFromRegistry and checked by the Verify methods. Those methods compare memory with the
 * SQLite copy, test dates against today and match SystemID with a WMI hardware fingerprint.
 * User-facing problems are appended to activationErrors with a priority, while most storage errors
 * are caught and logged rather than thrown.
 */
namespace Mibemex.Licensing
{
    using global::Mibemex.Dialog;
    using global::Mibemex.Encryption;
    using global::Mibemex.Licensing.Editor;
    using global::Mibemex.Licensing.Mibemex;
    using global::Mibemex.Licensing.Garrirex;
    using global::Mibemex.Licensing.Intelimerge;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Numerics;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Every method works on the same shared state: the four product records, the cipher and key,
    /// the SQLite mirror and the unlimitedDistribution flag. Load, save and verify calls therefore
    /// have to run on the same instance to see each other's results.
    /// </summary>
    public class Licensing
    {
        /// <summary>
        /// Collects user-facing activation problems from the save, load and verify methods. Nothing
        /// in this class clears it, so entries from earlier calls remain until a caller removes
        /// them.
        /// </summary>
        public List<activationError> activationErrors = new List<activationError>();
        /// <summary>
        /// Cipher used by GetBase64 and DecodeLicense together with _key. Every stored license,
        /// concurrent-user, evaluation and email string passes through this one pair, so data
        /// written with it must be read back with the same pair.
        /// </summary>
        private Symmetric _symmetric;
        private Data _key;
        /// <summary>
        /// Holds the plaintext most recently passed to GetBase64; nothing else in the class reads
        /// it.
        /// </summary>
        private Data _data;
        /// <summary>
        /// Registry wrapper whose CreateKey and SetKeyValue results decide the return value of
        /// SaveLicenseToRegistry.
        /// </summary>
        private LicenseRegistry cls_Registry;
        private global::Mibemex.Licensing.Editor.Editor cls_Editor;
        private global::Mibemex.Licensing.Mibemex.Mibemex cls_Mibemex;
        private global::Mibemex.Licensing.Intelimerge.Intelimerge cls_Intelimerge;
        private global::Mibemex.Licensing.Garrirex.Garrirex cls_Garrirex;
        /// <summary>
        /// SQLite mirror of the registry values; the Verify methods treat its copy as the reference
        /// that the in-memory records must match.
        /// </summary>
        private clsMibemexSQLite cls_MibemexSQLite;
        /// <summary>
        /// Number of days from today that ExpireLicenses moves expiration dates to. With 3, an
        /// expiration further out than today plus three days is cut back to that day.
        /// </summary>
        private const int EXPIRATION_GRACE_PERIOD_DAYS = 3;
        /// <summary>
        /// Per-instance cache of the hardware fingerprint, filled on the first GetCPUID call.
        /// </summary>
        private string CPUID;
        /// <summary>
        /// Set by callers to the unlimited flag in effect before a new key is loaded.
        /// LoadLicenseString restores unlimitedDistribution from it when a load fails, and uses it
        /// to pick the wording of the wrong-machine message.
        /// </summary>
        public bool WasUnlimitedDistribution;

        /// <summary>
        /// True when a decoded license string had more than four dash-separated parts, i.e. the
        /// trailing -true. While it is set, VerifyMibemexInformation and LoadLicenseString skip the
        /// comparison of SystemID with the local fingerprint.
        /// </summary>
        public bool unlimitedDistribution;
        
        /// <summary>
        /// Builds the registry and SQLite helpers and the cipher, then calls ResetData so the four
        /// product records start empty. No license is read until one of the Load methods runs.
        /// </summary>
        public Licensing()
        {
            this.cls_Registry = new LicenseRegistry();
            this._symmetric = new Symmetric(Symmetric.EncryptionProvider.Rijndael, true);
            // The key comes from fixed text shared by all instances, so any instance can decode
            // strings written by another.
            this._key = new Data("<license-key>");
            this.cls_Editor = new global::Mibemex.Licensing.Editor.Editor();
            this.cls_MibemexSQLite = new clsMibemexSQLite();
            this.ResetData();
        }

        /// <summary>
        /// Reports the SQLite helper's FileCreated flag; while it is true, CreateLicenseDatabase
        /// returns false without creating anything.
        /// </summary>
        public bool CreatedSQLite =>  cls_MibemexSQLite.FileCreated;

        /// <summary>
        /// Machine identifier that forms part 0 of every license plaintext. The Set*Information
        /// methods read it, so it must be set before they are called, and LoadLicenseString and
        /// LoadLicenseFromRegistry overwrite it from decoded data.
        /// </summary>
        public string SystemID { get; set; }

        /// <summary>
        /// Returns the fingerprint from FingerPrint.Value and caches it in CPUID, so WMI is queried
        /// at most once per instance. FingerPrint also caches the value across instances.
        /// </summary>
        public string GetCPUID()
        {
            if (CPUID == null)
            {
                CPUID = FingerPrint.Value();
            }
            return CPUID;
        }

        /// <summary>
        /// Replaces all four product records with new instances, discarding Active flags, license
        /// strings, evaluations and email fields. SystemID, unlimitedDistribution and
        /// activationErrors are left unchanged.
        /// </summary>
        public void ResetData()
        {
            this.cls_Mibemex = new global::Mibemex.Licensing.Mibemex.Mibemex();
            this.cls_Editor = new global::Mibemex.Licensing.Editor.Editor();
            this.cls_Intelimerge = new global::Mibemex.Licensing.Intelimerge.Intelimerge();
            this.cls_Garrirex = new global::Mibemex.Licensing.Garrirex.Garrirex();
        }

        /// <summary>
        /// Marks the Mibemex record active and builds its two encrypted strings from SystemID. The
        /// license plaintext is SystemID-I-ProductID-Expiration, with -true appended when
        /// unlimited; the concurrent-user plaintext is SystemID-I-Users. For example, SystemID
        /// 1234, product P1, expiration X and 5 users give 1234-I-P1-X and 1234-I-5. Readers split
        /// on '-' and take ProductID from index 2 and Expiration from index 3, so none of these
        /// values may contain a dash.
        /// </summary>
        public void SetMibemexInformation(string _ProductID, string _ExpirationDate, string _ConcurrentUsers, bool unlimited = false)
        {
            cls_Mibemex.Active = true;
            cls_Mibemex.ProductID = _ProductID;
            cls_Mibemex.Expiration = _ExpirationDate;
            cls_Mibemex.ConcurrentUsers = DataConversion.ToInteger(_ConcurrentUsers);
            string SystemIDTemp = this.SystemID + "-I-" + _ProductID + "-" + _ExpirationDate;//Added so that the licensing only applies to a certain system.
            if (unlimited)
            {
                SystemIDTemp += "-true";
            }
            
            // The concurrent-user plaintext carries no -true suffix, so with dash-free values it
            // splits into exactly three parts. LoadLicenseString relies on that part count to tell
            // it apart from the license line.
            string SystemIDTemp2 = this.SystemID + "-I-" + _ConcurrentUsers;
            cls_Mibemex.License = GetBase64(SystemIDTemp);
            cls_Mibemex.ConcurrentUserLicense = GetBase64(SystemIDTemp2);
        }

        /// <summary>
        /// Uses the Mibemex scheme with letter E and no product ID. The license plaintext is
        /// SystemID-E-Expiration, plus -true when unlimited, and the user plaintext is
        /// SystemID-E-Users. LoadLicenseString separates the two by whether
        /// DataConversion.ToInteger of part 2 is above zero, so the user count should be positive.
        /// </summary>
        public void SetEditorInformation(string _ExpirationDate, string _ConcurrentUsers, bool unlimited = false)
        {
            cls_Editor.Active = true;
            cls_Editor.Expiration = _ExpirationDate;
            cls_Editor.ConcurrentUsers = DataConversion.ToInteger(_ConcurrentUsers);
            string systemIdTemp = SystemID + "-E-" + _ExpirationDate;
            string systemIDTemp2 = SystemID + "-E-" + _ConcurrentUsers;
            if (unlimited)
            {
                systemIdTemp += "-true";
            }

            cls_Editor.License = GetBase64(systemIdTemp);
            cls_Editor.ConcurrentUserLicense = GetBase64(systemIDTemp2);
        }

        /// <summary>
        /// Same scheme with letter M: SystemID-M-Expiration, optionally with -true, for the license
        /// and SystemID-M-Users for the concurrent-user string.
        /// </summary>
        public void SetIntelimergeInformation(string _ExpirationDate, string _ConcurrentUsers, bool unlimited= false)
        {
            cls_Intelimerge.Active = true;
            cls_Intelimerge.Expiration = _ExpirationDate;
            cls_Intelimerge.ConcurrentUsers = DataConversion.ToInteger(_ConcurrentUsers);
            string SystemIDTemp = this.SystemID + "-M-" + _ExpirationDate;
            string SystemIDTemp2 = this.SystemID + "-M-" + _ConcurrentUsers;
            if (unlimited)
            {
                SystemIDTemp += "-true";
            }
            cls_Intelimerge.License = GetBase64(SystemIDTemp);
            cls_Intelimerge.ConcurrentUserLicense = GetBase64(SystemIDTemp2);
        }

        /// <summary>
        /// Same scheme with letter C: SystemID-C-Expiration, optionally with -true, for the license
        /// and SystemID-C-Users for the concurrent-user string.
        /// </summary>
        public void SetGarrirexInformation(string _ExpirationDate, string _ConcurrentUsers, bool unlimited = false)
        {
            cls_Garrirex.Active = true;
            cls_Garrirex.Expiration = _ExpirationDate;
            cls_Garrirex.ConcurrentUsers = DataConversion.ToInteger(_ConcurrentUsers);
            string SystemIDTemp = this.SystemID + "-C-" + _ExpirationDate;
            string SystemIDTemp2 = this.SystemID + "-C-" + _ConcurrentUsers;
            if (unlimited)
            {
                SystemIDTemp += "-true";
            }
            cls_Garrirex.License = GetBase64(SystemIDTemp);
            cls_Garrirex.ConcurrentUserLicense = GetBase64(SystemIDTemp2);
        }

        /// <summary>
        /// Writes each product's encrypted license (L) and concurrent-user license (U) under its
        /// own registry key and mirrors the pair into SQLite. Each product has its own try block,
        /// so one failure does not stop the others. When a product's block throws, its registry
        /// values and SQLite row are blanked so no half-written pair remains. The result becomes
        /// false only when CreateKey or SetKeyValue returns false, and in that case a priority-1
        /// registryPermissions error is recorded.
        /// </summary>
        public bool SaveLicenseToRegistry()
        {
            bool returnBool = true;
            try
            {
                // The && chain short-circuits, so after the first CreateKey that returns false the
                // remaining keys are not attempted. An exception here is only logged and does not
                // change the result.
                if (!(cls_Registry.CreateKey(@"Software\Mibemex\Mibemex") && cls_Registry.CreateKey(@"Software\Mibemex\Editor") && cls_Registry.CreateKey(@"Software\Mibemex\Intelimerge") && cls_Registry.CreateKey(@"Software\Mibemex\Garrirex")))
                {
                    returnBool = false;
                }

            }
            catch (Exception Exception)
            {
                frmError.logException(Exception);
            }
            try
            {
                if (!(cls_Registry.SetKeyValue(@"Software\Mibemex\Mibemex", "L", this.cls_Mibemex.License) && cls_Registry.SetKeyValue(@"Software\Mibemex\Mibemex", "U", this.cls_Mibemex.ConcurrentUserLicense)))
                {
                    returnBool = false;
                }

                // M holds the email record as one encrypted, tab-separated string: address,
                // deactivated flag, using-email flag. Null flags are written as False and True.
                // Reading this.EmailAddress can itself load the stored value through
                // InitializeEmail before it is written back.
                if (string.IsNullOrEmpty(this.EmailAddress))
                {
                    this.cls_Registry.SetKeyValue(@"Software\Mibemex\Mibemex", "M", "");
                }
                else
                {
                    this.cls_Registry.SetKeyValue(@"Software\Mibemex\Mibemex", "M",
                        this.GetBase64(this.cls_Mibemex.EmailAddress + "\t" + (this.cls_Mibemex.EmailDeactivated ?? false) + "\t" + (this.cls_Mibemex.IsUsingEmail ?? true)));
                }
                // The SQLite mirror is written after the registry inside the same try block, so a
                // throw here still runs the catch that blanks both stores.
                cls_MibemexSQLite.SetMibemexLicense(this.cls_Mibemex.License, this.cls_Mibemex.ConcurrentUserLicense);
            }
            catch (Exception Exception)
            {
                // Both values are blanked rather than leaving a license without its matching
                // concurrent-user string, because the Verify methods compare the pair against
                // SQLite.
                if (!(cls_Registry.SetKeyValue(@"Software\Mibemex\Mibemex", "L", "") && cls_Registry.SetKeyValue(@"Software\Mibemex\Mibemex", "U", "")))
                {
                    returnBool = false;
                }
                cls_Registry.SetKeyValue(@"Software\Mibemex\Mibemex", "M", "");
                cls_MibemexSQLite.SetMibemexLicense("", "");
                frmError.logException(Exception);
            }

            try
            {
                if (!(cls_Registry.SetKeyValue(@"Software\Mibemex\Editor", "L", this.cls_Editor.License) && cls_Registry.SetKeyValue(@"Software\Mibemex\Editor", "U", this.cls_Editor.ConcurrentUserLicense)))
                {
                    returnBool = false;
                }
                cls_MibemexSQLite.SetEditorLicense(this.cls_Editor.License, this.cls_Editor.ConcurrentUserLicense);
            }
            catch (Exception Exception)
            {
                if (!(cls_Registry.SetKeyValue(@"Software\Mibemex\Editor", "L", "") && cls_Registry.SetKeyValue(@"Software\Mibemex\Editor", "U", "")))
                {
                    returnBool = false;
                }
                cls_MibemexSQLite.SetEditorLicense("", "");
                frmError.logException(Exception);
            }

            try
            {
                if (!(cls_Registry.SetKeyValue(@"Software\Mibemex\Intelimerge", "L", this.cls_Intelimerge.License) && cls_Registry.SetKeyValue(@"Software\Mibemex\Intelimerge", "U", this.cls_Intelimerge.ConcurrentUserLicense)))
                {
                    returnBool = false;
                }
                cls_MibemexSQLite.SetIntelimergeLicense(this.cls_Intelimerge.License, this.cls_Intelimerge.ConcurrentUserLicense);
            }
            catch (Exception Exception)
            {
                if (!(cls_Registry.SetKeyValue(@"Software\Mibemex\Intelimerge", "L", "") && cls_Registry.SetKeyValue(@"Software\Mibemex\Intelimerge", "U", "")))
                {
                    returnBool = false;
                }
                cls_MibemexSQLite.SetIntelimergeLicense("", "");
                frmError.logException(Exception);
            }

            try
            {
                if (!(cls_Registry.SetKeyValue(@"Software\Mibemex\Garrirex", "L", cls_Garrirex.License) && cls_Registry.SetKeyValue(@"Software\Mibemex\Garrirex", "U", cls_Garrirex.ConcurrentUserLicense)))
                {
                    returnBool = false;
                }
                cls_MibemexSQLite.SetGarrirexLicense(this.cls_Garrirex.License, this.cls_Garrirex.ConcurrentUserLicense);
            }
            catch(Exception Exception)
            {
                if (!(cls_Registry.SetKeyValue(@"Software\Mibemex\Garrirex", "L", "") && cls_Registry.SetKeyValue(@"Software\Mibemex\Garrirex", "U", "")))
                {
                    returnBool = false;
                }
                cls_MibemexSQLite.SetGarrirexLicense("","");
                frmError.logException(Exception);
            }
            // One combined error covers every false result, whichever key or value caused it.
            if (!returnBool)
            {
                activationError newError;
                newError.priorityLevel = 1;
                newError.message = "You do not have read/write/create permissions to the registry. Try running Mibemex as Administrator before reattempting the activation.";
                newError.errorType = type.registryPermissions;
                activationErrors.Add(newError);
            }
            return returnBool;
        }
        
        /// <summary>
        /// Returns true when an evaluation string is stored in either the registry E value or the
        /// SQLite file. A lookup that throws counts as absent, and only the two non-empty branches
        /// can set the result.
        /// </summary>
        public bool MibemexEvaluationExists()
        {
            bool returnBool = true;
            bool mibemexEvaluationExists = false;
            try
            {
                if (cls_Registry.GetKeyValue(@"Software\Mibemex\Mibemex", "E") != "")
                {
                    mibemexEvaluationExists |= returnBool;
                }
                else
                {
                    mibemexEvaluationExists |= mibemexEvaluationExists;
                }
            }
            catch
            {
                mibemexEvaluationExists |= mibemexEvaluationExists;
            }

            try
            {
                // The SQLite value is tested without decoding, so any non-empty string counts as
                // an evaluation.
                if (cls_MibemexSQLite.GetMibemexEvaluation() != "")
                {
                    mibemexEvaluationExists |= returnBool;
                }
                else
                {
                    mibemexEvaluationExists |= mibemexEvaluationExists;
                }
            }
            catch
            {
                mibemexEvaluationExists |= mibemexEvaluationExists;
            }

            return mibemexEvaluationExists;
        }
        
        /// <summary>
        /// Stores the plain evaluation text in memory only. SaveEvaluationToRegistry or
        /// CopyLicenseToFile encrypt and persist it, and the Verify methods read it with
        /// DateTime.Parse, so it is expected to be a date string.
        /// </summary>
        public void SetMibemexEvaluation(string _Evaluation)
        {
            this.cls_Mibemex.Evaluation = _Evaluation;
        }

        /// <summary>
        /// Same registry-or-SQLite test as MibemexEvaluationExists, but uses IsNullOrEmpty so that
        /// a null value also counts as absent.
        /// </summary>
        public bool EditorEvaluationExists()
        {
            bool value = false;
            try
            {
                if(!string.IsNullOrEmpty(cls_Registry.GetKeyValue(@"Software\Mibemex\Editor", "E")))
                {
                    value = true;
                }
            }
            catch { }

            try
            {
                if (!string.IsNullOrEmpty(cls_MibemexSQLite.GetEditorEvaluation())) 
                {
                    value = true;
                }
            }
            catch
            { }
            return value;
                
        }
       
        public void SetEditorEvaluation(string _Evaluation)
        {
            cls_Editor.Evaluation = _Evaluation;  
        }

        
        /// <summary>
        /// Same registry-or-SQLite test for the Intelimerge E value; exceptions count as absent.
        /// </summary>
        public bool IntelimergeEvaluationExists()
        {
            bool Value = true;
            bool IntelimergeEvaluationExists = false;
            try
            {
                if (cls_Registry.GetKeyValue(@"Software\Mibemex\Intelimerge", "E") != "")
                {
                    IntelimergeEvaluationExists |= Value;
                }
                else 
                {
                    IntelimergeEvaluationExists |= false;
                }
            }
            catch
            {
                IntelimergeEvaluationExists |= false;
            }
            try
            {
                if (cls_MibemexSQLite.GetIntelimergeEvaluation() != "")
                {
                    IntelimergeEvaluationExists |= Value;
                }
                else
                {
                    IntelimergeEvaluationExists |= false;
                }
            }
            catch
            {
                IntelimergeEvaluationExists |= false;
            }
            return IntelimergeEvaluationExists;
        }
      
        public void SetIntelimergeEvaluation(string _Evaluation)
        {
            cls_Intelimerge.Evaluation = _Evaluation;
        }

        /// <summary>
        /// Same registry-or-SQLite test for the Garrirex E value; exceptions count as absent.
        /// </summary>
        public bool GarrirexEvaluationExists()
        {
            bool Value = true;
            bool GarrirexEvaluationExists = false;
            try
            {
                if (cls_Registry.GetKeyValue(@"Software\Mibemex\Garrirex", "E") != "")
                {
                    GarrirexEvaluationExists |= Value;
                }
                else
                {
                    GarrirexEvaluationExists |= false;
                }
            }
            catch
            {
                GarrirexEvaluationExists |= false;
            }
            try
            {
                if (cls_MibemexSQLite.GetGarrirexEvaluation() != "")
                {
                    GarrirexEvaluationExists |= Value;
                }
                else
                {
                    GarrirexEvaluationExists |= false;
                }
            }
            catch
            {
                GarrirexEvaluationExists |= false;
            }
            return GarrirexEvaluationExists;
        }
       
        public void SetGarrirexEvaluation(string _Evaluation)
        {
            cls_Garrirex.Evaluation = _Evaluation;
        }

        /// <summary>
        /// Creates the four product keys. Then, for each product with a non-empty in-memory
        /// evaluation, it writes the encrypted form to the registry E value and to SQLite. Every
        /// exception is swallowed without logging or adding to activationErrors, so nothing reports
        /// a failed write; the *EvaluationExists methods can be used afterwards to check what was
        /// stored.
        /// </summary>
        public void SaveEvaluationToRegistry()
        {
            try
            {
                cls_Registry.CreateKey(@"Software\Mibemex\Mibemex");
                cls_Registry.CreateKey(@"Software\Mibemex\Editor");
                cls_Registry.CreateKey(@"Software\Mibemex\Intelimerge");
                cls_Registry.CreateKey(@"Software\Mibemex\Garrirex");
            }
            catch { }
            try
            {
                // Registry first, then SQLite, in one try block. If the registry write throws, the
                // SQLite copy is skipped, and later VerifyMibemexInformation compares the decoded
                // SQLite copy with this in-memory value.
                if (!string.IsNullOrEmpty(cls_Mibemex.Evaluation))
                {
                    cls_Registry.SetKeyValue(@"Software\Mibemex\Mibemex", "E", this.GetBase64(cls_Mibemex.Evaluation));
                    cls_MibemexSQLite.SetMibemexEvaluation(this.GetBase64(this.cls_Mibemex.Evaluation));
                }
            }
            catch { }
            try
            {
                if (!string.IsNullOrEmpty(cls_Editor.Evaluation))
                {
                    cls_Registry.SetKeyValue(@"Software\Mibemex\Editor", "E", this.GetBase64(cls_Editor.Evaluation));
                    cls_MibemexSQLite.SetEditorEvaluation(this.GetBase64(cls_Editor.Evaluation));
                }
            }
            catch { }
            try
            {
                if (!string.IsNullOrEmpty(cls_Intelimerge.Evaluation))
                {
                    cls_Registry.SetKeyValue(@"Software\Mibemex\Intelimerge", "E", this.GetBase64(cls_Intelimerge.Evaluation));
                    cls_MibemexSQLite.SetIntelimergeEvaluation(this.GetBase64(cls_Intelimerge.Evaluation));
                }
            }
            catch { }
            try
            {
                if (!string.IsNullOrEmpty(cls_Garrirex.Evaluation))
                {
                    cls_Registry.SetKeyValue(@"Software\Mibemex\Garrirex", "E", this.GetBase64(cls_Garrirex.Evaluation));
                    cls_MibemexSQLite.SetGarrirexEvaluation(this.GetBase64(cls_Garrirex.Evaluation));
                }
            }
            catch { }
        }

        public string getMibemexExpiration()
        {
            return this.cls_Mibemex.Expiration;
        }

        /// <summary>
        /// Returns the raw Evaluation text. LoadLicenseString sets it to the same value as the
        /// Mibemex expiration.
        /// </summary>
        public string getRemainingEvaluation()
        {
            return this.cls_Mibemex.Evaluation;
        }

        /// <summary>
        /// Runs checks in a fixed order and stops at the first failure by throwing, which the catch
        /// turns into false. The order is: SQLite license, SQLite concurrent-user license,
        /// evaluation copy and date, expiration date, Active flag, machine fingerprint. Most
        /// failures add their activationError before throwing. The catch adds one only for
        /// decryption padding errors and FormatException, so other exceptions return false with
        /// just a log entry. Dates are compared with DateTime.Today, so a license expiring today
        /// still passes.
        /// </summary>
        public bool VerifyMibemexInformation()
        {
            try
            {
                string temp = cls_MibemexSQLite.GetMibemexLicense();
                
                // The license comparison is skipped when the in-memory license is exactly empty.
                // An unlicensed record then passes this step but fails the Active check further
                // down.
                if (temp != this.cls_Mibemex.License && this.cls_Mibemex.License != "")
                {
                    // The SQLite getter returns the literal text mismatch in a case it detects
                    // itself. That case gets its own advice naming the SQLite file.
                    if(temp == "mismatch")
                    {
                        activationError newError;
                        newError.priorityLevel = 1;
                        newError.message = "The license information in the key file does not match the license for the Mibemex installation. Try deleting the " + clsMibemexSQLite.FileName + " file.";
                        newError.errorType = type.sdfLicenseMismatch;
                        activationErrors.Add(newError);

                    }
                    else
                    {
                        activationError newError;
                        newError.priorityLevel = 1;
                        newError.message = "The license information in the key file does not match the license for the Mibemex installation. Verify that you have the proper permissions to the registry, MibemexConfiguration.cfg, and " + clsMibemexSQLite.FileName + ". Also verify that Microsoft DotNET Framework is installed.";
                        newError.errorType = type.sdfLicenseMismatch;
                        activationErrors.Add(newError);
                    }
                    
                    // The exception text carries both strings into the log; the user-facing
                    // message is the error added just above.
                    throw new Exception("SQLite License information mismatch: " + temp + ", " + cls_Mibemex.License);
                }
                // This comparison runs even when both strings are empty, and it adds no
                // activationError, so a mismatch here only logs and returns false.
                if (this.cls_MibemexSQLite.GetMibemexConcurrentUserLicense() != this.cls_Mibemex.ConcurrentUserLicense)
                {
                    throw new Exception("SQLite Concurrent user information mismatch");
                }
                // These checks run only when an evaluation is present. The decrypted SQLite copy
                // must equal the in-memory plaintext, and a past evaluation date fails only while
                // the record is inactive.
                if (this.cls_Mibemex.Evaluation != null && this.cls_Mibemex.Evaluation != "")
                {
                    if (this.DecodeLicense(this.cls_MibemexSQLite.GetMibemexEvaluation()) != this.cls_Mibemex.Evaluation)
                    {
                        activationError newError;
                        newError.priorityLevel = 2;
                        newError.message = "The SQLite evaluation license does not match the license in the key file.";
                        newError.errorType = type.evaluationLicenseMismatch;
                        activationErrors.Add(newError);
                        throw new Exception("SQLite Evaluation License information mismatch");
                    }
                    // CompareTo below zero means the date is strictly before today. An inactive
                    // record with an evaluation dated yesterday fails, while one dated today
                    // passes.
                    if (DateTime.Parse(this.cls_Mibemex.Evaluation).CompareTo(DateTime.Today) < 0 && !this.cls_Mibemex.Active)
                    {
                        activationError newError;
                        newError.priorityLevel = 4;
                        newError.message = "Your license has expired. Please verify that you are using a current key file.";
                        newError.errorType = type.expired;
                        activationErrors.Add(newError);
                        throw new Exception("License is expired");
                    }
                }
                // An empty Expiration skips this check. A non-date string makes DateTime.Parse
                // throw FormatException, which the catch reports as unreadable license data.
                if (!string.IsNullOrEmpty(this.cls_Mibemex.Expiration))
                {
                    if (DateTime.Parse(this.cls_Mibemex.Expiration).CompareTo(DateTime.Today) < 0)
                    {
                        activationError newError;
                        newError.priorityLevel = 4;
                        newError.message = "Your license has expired. Please verify that you are using a current key file.";
                        newError.errorType = type.expired;
                        activationErrors.Add(newError);
                        throw new Exception("License is expired");

                    }
                }
                // An inactive record fails here even when every date is valid, and it gets the
                // same expired message.
                if (!this.cls_Mibemex.Active)
                {
                    activationError newError;
                    newError.priorityLevel = 4;
                    newError.message = "Your license has expired. Please verify that you are using a current key file.";
                    newError.errorType = type.expired;
                    activationErrors.Add(newError);
                    throw new Exception("License is expired");
                }
                // With unlimitedDistribution the local CPUID is set to SystemID and the condition
                // below also tests the flag, so the fingerprint is not computed and the machine
                // check cannot fail.
                string CPUID = "";
                if (unlimitedDistribution)
                {
                    CPUID = this.SystemID;
                }
                else
                {
                    CPUID = this.GetCPUID();
                }
                    
                // Without the flag, part 0 of the license must equal the WMI fingerprint of this
                // computer. A mismatch is reported at priority 3.
                if ((this.SystemID != CPUID) && !unlimitedDistribution)
                {
                    activationError newError;
                    newError.priorityLevel = 3;
                    newError.message = "The key file you are using is not for your computer.";
                    newError.errorType = type.wrongMachine;
                    activationErrors.Add(newError);
                    throw new Exception("SystemID mismatch: " + this.SystemID + ", " + CPUID);
                }
                return true;

            }
            catch (Exception ex)
            {
                // Decryption failures are recognized by the word Padding in the message rather
                // than by exception type.
                if (ex.Message.Contains("Padding"))
                {
                    activationError newError;
                    newError.priorityLevel = 3;
                    newError.message = "Mibemex has encountered a problem with decrypting the key.";
                    newError.errorType = type.other;
                    activationErrors.Add(newError);
                }
                else if (ex is FormatException)
                {
                    activationError newError;
                    newError.priorityLevel = 3;
                    newError.message = "License data unreadable. Please repair Mibemex before attempting to activate.";
                    newError.errorType = type.other;
                    activationErrors.Add(newError);

                }

                frmError.logException(ex);
                return false;
            }
        }
        
        public bool IsMibemexActive()
        {
            return this.cls_Mibemex.Active;
        }
        
        public string GetMibemexProductID()
        {
            return this.cls_Mibemex.ProductID;
        }
        
        public string GetMibemexLicense()
        {
            return this.cls_Mibemex.License;
        }
        
        public string GetMibemexEvaluation()
        {
            return this.cls_Mibemex.Evaluation;
        }
        
        public int GetMibemexUserCount()
        {
            return this.cls_Mibemex.ConcurrentUsers;
        }

        /// <summary>
        /// Reading EmailAddress can trigger InitializeEmail, which loads the stored flags first.
        /// When the address is null, the getter reports false instead of the record's flag.
        /// </summary>
        public bool? EmailDeactivated
        {
            get
            {
                if (this.EmailAddress != null)
                {
                    return this.cls_Mibemex.EmailDeactivated;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                this.cls_Mibemex.EmailDeactivated = value;
            }
        }
        
        /// <summary>
        /// Returns the stored flag as it is. After InitializeEmail finds no M value it is false,
        /// and SaveLicenseToRegistry writes a null flag as True.
        /// </summary>
        public bool? IsUsingEmail
        {
            get
            {
                return this.cls_Mibemex?.IsUsingEmail;
            }
            set
            {
                this.cls_Mibemex.IsUsingEmail = value;
            }
        }
        /// <summary>
        /// Loads the email record from the registry M value only while the in-memory address is
        /// null, so later calls return the cached address without touching the registry. An empty M
        /// sets the address to empty and both flags to false. Otherwise M is decrypted and split on
        /// tabs with empty entries dropped: part 0 is the address, part 1 the deactivated flag and
        /// part 2 the using-email flag. Each flag is taken only if the in-memory flag is still
        /// null.
        /// </summary>
        private string InitializeEmail()
        {
            string Result = this.cls_Mibemex.EmailAddress;
            if (Result == null)
            {
                Result = this.cls_Registry.GetKeyValue(@"Software\Mibemex\Mibemex", "M");
                if (string.IsNullOrEmpty(Result))
                {
                    this.cls_Mibemex.EmailAddress = "";
                    this.cls_Mibemex.EmailDeactivated = false;
                    this.cls_Mibemex.IsUsingEmail = false;
                }
                else
                {
                    // Example: a stored plaintext A, tab, True, tab, False gives address A,
                    // EmailDeactivated true and IsUsingEmail false when both flags were null. A
                    // flag already set in this session wins over the stored one.
                    string[] Temp = this.DecodeLicense(Result).Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    Result = Temp[0];
                    if (Temp.Count() >= 2)
                    {
                        this.cls_Mibemex.EmailDeactivated = (this.cls_Mibemex.EmailDeactivated ?? DataConversion.ToBoolean(Temp[1]));
                        if (Temp.Count() >= 3)
                        {
                            this.cls_Mibemex.IsUsingEmail = (this.cls_Mibemex.IsUsingEmail ?? DataConversion.ToBoolean(Temp[2]));
                        }
                    }
                }
                this.cls_Mibemex.EmailAddress = Result;
            }
            return Result;
        }
        /// <summary>
        /// Loads from the registry lazily on first read. Setting the address only changes memory,
        /// and setting null makes the next read go back to the registry.
        /// </summary>
        public string EmailAddress
        {
            get
            {
                string Result = this.cls_Mibemex.EmailAddress;
                if (Result == null)
                {
                    Result = InitializeEmail();
                }
                return Result;
            }
            set
            {
                this.cls_Mibemex.EmailAddress = value;
            }
        }
        /// <summary>
        /// Runs the SQLite and date checks of VerifyMibemexInformation but reports failure only by
        /// returning false. It never adds to activationErrors or logs, and it has no machine check.
        /// The evaluation is checked only while the record is inactive. Expiration is required: an
        /// empty or unparsable value makes DateTime.Parse throw, and the catch returns false.
        /// </summary>
        public bool VerifyEditorInformation(bool showMessage = false, Form ParentForm = null)
        {
            try
            {
                if (this.cls_MibemexSQLite.GetEditorLicense() != this.cls_Editor.License)
                {
                    return false;
                }
                if (this.cls_MibemexSQLite.GetEditorConcurrentUserLicense() != this.cls_Editor.ConcurrentUserLicense)
                {
                    return false;
                }
                if (!this.cls_Editor.Active && this.cls_Editor.Evaluation != null && this.cls_Editor.Evaluation != "")
                {
                    if (this.DecodeLicense(cls_MibemexSQLite.GetEditorEvaluation()) != this.cls_Editor.Evaluation)
                    {
                        return false;
                    }
                    if (DateTime.Parse(this.cls_Editor.Evaluation).CompareTo(DateTime.Today) < 0 && !this.cls_Editor.Active)
                    {
                        return false;
                    }
                }
                // Counts whole days from today to expiration. An expiration ten days ahead gives
                // 10, today gives 0 and still passes, and yesterday gives -1 and fails.
                int DaysTillExpired = DateTime.Parse(this.cls_Editor.Expiration).Subtract(DateTime.Today).Days;

                if (DaysTillExpired < 0)
                {
                    return false;
                }

                // With showMessage, the warning appears when 0 to 15 days remain. It comes before
                // the Active check, so an inactive record can show the warning and still return
                // false.
                if (showMessage)
                {
                    if (DaysTillExpired <= 15)
                    {
                        string message = string.Format("Your Activation will Expire in {0} day(s)", DaysTillExpired);
                        string caption = "BraleNia Activation";
                        if (ParentForm != null)
                        {
                            DialogResult result = MessageBox.Show(ParentForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }

                if (!this.cls_Editor.Active)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        public bool IsEditorActive()
        {
            return DataConversion.ToBoolean(this.cls_Editor.Active);
        }
        
        /// <summary>
        /// Returns true only when neither SQLite nor memory holds an editor evaluation, so true
        /// means no evaluation has been recorded yet. There is no try block, so an exception from
        /// the SQLite getter reaches the caller.
        /// </summary>
        public bool IsEditorEvaluated()
        {
            if (string.IsNullOrEmpty(this.cls_MibemexSQLite.GetEditorEvaluation()) && string.IsNullOrEmpty(this.cls_Editor.Evaluation))
                return true;
            else
                return false;
        }
        
        public string GetEditorEvaluation()
        {
            return this.cls_Editor.Evaluation;
        }
        
        public string GetEditorLicense()
        {
            return this.cls_Editor.License;
        }
        
        public int GetEditorUserCount()
        {
            return this.cls_Editor.ConcurrentUsers;
        }

        public string getEditorExpiration()
        {
            return this.cls_Editor.Expiration;
        }

        /// <summary>
        /// Runs the same silent checks as VerifyEditorInformation without the warning. Here the
        /// evaluation comparison runs whenever an evaluation exists. Expiration is required,
        /// because DateTime.Parse of an empty or null value throws and the catch returns false.
        /// </summary>
        public bool VerifyIntelimergeInformation()
        {
            try
            {
                if (this.cls_MibemexSQLite.GetIntelimergeLicense() != this.cls_Intelimerge.License)
                {
                    return false;
                }
                if (this.cls_MibemexSQLite.GetIntelimergeConcurrentUserLicense() != this.cls_Intelimerge.ConcurrentUserLicense)
                {
                    return false;
                }
                if (this.cls_Intelimerge.Evaluation != null && this.cls_Intelimerge.Evaluation != "")
                {
                    if (this.DecodeLicense(this.cls_MibemexSQLite.GetIntelimergeEvaluation()) != this.cls_Intelimerge.Evaluation)
                    {
                        return false;
                    }
                    if (DateTime.Parse(this.cls_Intelimerge.Evaluation).CompareTo(DateTime.Today) < 0 && !this.cls_Intelimerge.Active)
                    {
                        return false;
                    }
                }
                if (DateTime.Parse(this.cls_Intelimerge.Expiration).CompareTo(DateTime.Today) < 0)
                {
                    return false;
                }
                if (!this.cls_Intelimerge.Active)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        public bool IsIntelimergeActive()
        {
            return DataConversion.ToBoolean(this.cls_Intelimerge.Active);
        }
        /// <summary>
        /// Returns true only when no Intelimerge evaluation exists in SQLite or in memory;
        /// exceptions from the SQLite getter are not caught.
        /// </summary>
        public bool IsIntelimergeEvaluated()
        {
            if (string.IsNullOrEmpty(this.cls_MibemexSQLite.GetIntelimergeEvaluation()) && string.IsNullOrEmpty(this.cls_Intelimerge.Evaluation))
                return true;
            else
                return false;
        }
        public string GetIntelimergeEvaluation()
        {
            return this.cls_Intelimerge.Evaluation;
        }
        
        public int GetIntelimergeUserCount()
        {
            return this.cls_Intelimerge.ConcurrentUsers;
        }

        public string getGarrirexExpiration()
        {
            return this.cls_Garrirex.Expiration;
        }


        /// <summary>
        /// Runs the checks of VerifyIntelimergeInformation with one difference. A record without an
        /// evaluation string counts as a production version, and it still passes while inactive if
        /// its licenses match SQLite and its expiration parses and is not in the past. An inactive
        /// record that has an evaluation fails.
        /// </summary>
        public bool VerifyGarrirexInformation()
        {
            try
            {
                Boolean garrirexProdVersion = false;
                if (this.cls_MibemexSQLite.GetGarrirexLicense() != this.cls_Garrirex.License)
                {
                    return false;
                }
                if (this.cls_MibemexSQLite.GetGarrirexConcurrentUserLicense() != this.cls_Garrirex.ConcurrentUserLicense)
                {
                    return false;
                }
                if (this.cls_Garrirex.Evaluation != null && this.cls_Garrirex.Evaluation != "")
                {
                    if (this.DecodeLicense(this.cls_MibemexSQLite.GetGarrirexEvaluation()) != this.cls_Garrirex.Evaluation)
                    {
                        return false;
                    }
                    if (DateTime.Parse(this.cls_Garrirex.Evaluation).CompareTo(DateTime.Today) < 0 && !this.cls_Garrirex.Active)
                    {
                        return false;
                    }
                }
                else
                {
                    garrirexProdVersion = true;
                }
                if (DateTime.Parse(this.cls_Garrirex.Expiration).CompareTo(DateTime.Today) < 0)
                {
                    return false;
                }
                if (!this.cls_Garrirex.Active)
                {
                    if (garrirexProdVersion)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        public bool IsGarrirexActive()
        {
            return DataConversion.ToBoolean(this.cls_Garrirex.Active);
        }
        
        /// <summary>
        /// Returns true only when no Garrirex evaluation exists in SQLite or in memory; exceptions
        /// from the SQLite getter are not caught.
        /// </summary>
        public bool IsGarrirexEvaluated()
        {
            if (string.IsNullOrEmpty(this.cls_MibemexSQLite.GetGarrirexEvaluation()) && string.IsNullOrEmpty(this.cls_Garrirex.Evaluation))
                return true;
            else
                return false;
        }
        
        public string GetGarrirexEvaluation()
        {
            return this.cls_Garrirex.Evaluation;
        }
        
        public string GetGarrirexLicense()
        {
            return this.cls_Garrirex.License;
        }

        public int GetGarrirexUserCount()
        {
            return this.cls_Garrirex.ConcurrentUsers;
        }

        /// <summary>
        /// Rebuilds all four records from the registry after ResetData, decrypting each product's
        /// L, U and E values in separate try blocks. A present, decodable L marks the product
        /// active, and a missing or failing L leaves it inactive. A U that fails to decode keeps
        /// the product active with ConcurrentUsers at its reset value. E values that fail to read
        /// or decode add a priority-1 registryPermissions error. SystemID and unlimitedDistribution
        /// come only from the Mibemex license.
        /// </summary>
        public void LoadLicenseFromRegistry()
        {
            string temp;
            string temp2;
            string temp3;

            string[] subTemp1;
            string[] subTemp2;

            this.ResetData();

            try
            {
                // ResetData cleared the email, so this rereads M. A throw here also skips the
                // Mibemex license read, because both share one catch.
                this.InitializeEmail();
                temp = this.cls_Registry.GetKeyValue(@"Software\Mibemex\Mibemex", "L");
                temp3 = this.cls_Registry.GetKeyValue(@"Software\Mibemex\Mibemex", "U");
                if (!string.IsNullOrEmpty(temp))
                {
                    // Decoded parts are: 0 SystemID, 1 letter, 2 ProductID, 3 Expiration, and an
                    // optional fifth part (-true) that marks unlimited distribution. For example,
                    // 1234-I-P1-X-true gives SystemID 1234, product P1, expiration X and unlimited
                    // true. Too few parts throws after Active is set, and the catch resets Active
                    // to false.
                    subTemp1 = this.DecodeLicense(temp).Split('-');

                    this.cls_Mibemex.Active = true;
                    this.cls_Mibemex.License = temp;
                    this.SystemID = subTemp1[0];
                    this.cls_Mibemex.ProductID = subTemp1[2];
                    this.cls_Mibemex.Expiration = subTemp1[3];
                    if (subTemp1.Length > 4)
                    {
                        unlimitedDistribution = true;
                    }
                    else
                    {
                        unlimitedDistribution = false;
                    }
                    this.cls_Mibemex.ConcurrentUserLicense = temp3;
                    if (!string.IsNullOrEmpty(temp3))
                    {
                        try
                        {
                            subTemp2 = this.DecodeLicense(temp3).Split('-');
                            // The concurrent-user plaintext is SystemID-I-Users, so part 2 is the
                            // count.
                            this.cls_Mibemex.ConcurrentUsers = DataConversion.ToInteger(subTemp2[2]);
                        }
                        catch { }
                    }
                }
                else
                {
                    this.cls_Mibemex.Active = false;
                }
            }
            catch
            {
                this.cls_Mibemex.Active = false;
            }
            
            try
            {
                // The Mibemex E value is decoded without an empty check. Any exception while
                // reading or decoding it is recorded as a priority-1 error, and Evaluation keeps
                // its reset value.
                temp2 = this.DecodeLicense(cls_Registry.GetKeyValue(@"Software\Mibemex\Mibemex", "E"));
                this.cls_Mibemex.Evaluation = temp2;
            }
            catch
            {
                activationError newError;
                newError.priorityLevel = 1;
                newError.message = "Mibemex is unable to read the registry key (E) for Mibemex";
                newError.errorType = type.registryPermissions;
                activationErrors.Add(newError);
            }

            try
            {
                temp = this.cls_Registry.GetKeyValue(@"Software\Mibemex\Editor", "L");
                temp3 = this.cls_Registry.GetKeyValue(@"Software\Mibemex\Editor", "U");

                if (!string.IsNullOrEmpty(temp))
                {
                    // The Editor plaintext is SystemID-E-Expiration with an optional -true. Part 2
                    // is the expiration; the suffix is not inspected here, so
                    // unlimitedDistribution stays as the Mibemex license set it.
                    subTemp1 = this.DecodeLicense(temp).Split('-');

                    this.cls_Editor.Active = true;
                    this.cls_Editor.License = temp;
                    this.cls_Editor.Expiration = subTemp1[2];
                    this.cls_Editor.ConcurrentUserLicense = temp3;
                    if (!string.IsNullOrEmpty(temp3))
                    {
                        try
                        {
                            subTemp2 = this.DecodeLicense(temp3).Split('-');
                            this.cls_Editor.ConcurrentUsers = DataConversion.ToInteger(subTemp2[2]);
                        }
                        catch { }
                    }

                }
                else
                {
                    this.cls_Editor.Active = false;
                }
            }
            catch
            {
                this.cls_Editor.Active = false;
            }

            try
            {
                string editorEval	= cls_Registry.GetKeyValue(@"Software\Mibemex\Editor", "E");
                // Only a non-empty E is decoded, so an absent evaluation leaves Evaluation at its
                // reset value without an error.
                if (editorEval != "")
                {
                    temp2 = this.DecodeLicense(editorEval);

                    this.cls_Editor.Evaluation = temp2;

                }
            }
            catch
            {
                activationError newError;
                newError.priorityLevel = 1;
                newError.message = "Mibemex is unable to read the registry key (E) for BraleNia";
                newError.errorType = type.registryPermissions;
                activationErrors.Add(newError);
            }
            
            try
            {
                temp = cls_Registry.GetKeyValue(@"Software\Mibemex\Intelimerge", "L");
                if (!string.IsNullOrEmpty(temp))
                {
                    // Intelimerge reads U only when L is present. Active is set before the
                    // expiration index is read, so a short plaintext ends in the catch with Active
                    // false.
                    temp3 = cls_Registry.GetKeyValue(@"Software\Mibemex\Intelimerge", "U");
                    subTemp1 = this.DecodeLicense(temp).Split('-');

                    this.cls_Intelimerge.Active = true;
                    this.cls_Intelimerge.License = temp;
                    this.cls_Intelimerge.ConcurrentUserLicense = temp3;
                    this.cls_Intelimerge.Expiration = subTemp1[2];
                    if (!string.IsNullOrEmpty(temp3))
                    {
                        try
                        {
                            subTemp2 = this.DecodeLicense(temp3).Split('-');
                            this.cls_Intelimerge.ConcurrentUsers = DataConversion.ToInteger(subTemp2[2]);
                        }
                        catch { }
                    }
                }
                else
                {
                    this.cls_Intelimerge.Active = false;
                }
            }
            catch
            {
                this.cls_Intelimerge.Active = false;
            }
            try
            {
                string temp4 = cls_Registry.GetKeyValue(@"Software\Mibemex\Intelimerge", "E");
                if (temp4 != "")
                {
                    temp2 = this.DecodeLicense(temp4);

                    this.cls_Intelimerge.Evaluation = temp2;

                }
            }
            catch
            {
                activationError newError;
                newError.priorityLevel = 1;
                newError.message = "Mibemex is unable to read the registry key (E) for Intelimerge";
                newError.errorType = type.registryPermissions;
                activationErrors.Add(newError);
            }

            try
            {
                temp = cls_Registry.GetKeyValue(@"Software\Mibemex\Garrirex", "L");
                temp3 = cls_Registry.GetKeyValue(@"Software\Mibemex\Garrirex", "U");

                if (!string.IsNullOrEmpty(temp))
                {
                    // The Garrirex plaintext is SystemID-C-Expiration, so part 2 is the
                    // expiration, as for Editor and Intelimerge.
                    subTemp1 = this.DecodeLicense(temp).Split('-');

                    this.cls_Garrirex.Active = true;
                    this.cls_Garrirex.License = temp;
                    this.cls_Garrirex.Expiration = subTemp1[2];
                    this.cls_Garrirex.ConcurrentUserLicense = temp3;
                    if (!string.IsNullOrEmpty(temp3))
                    {
                        try
                        {
                            subTemp2 = this.DecodeLicense(temp3).Split('-');
                            this.cls_Garrirex.ConcurrentUsers = DataConversion.ToInteger(subTemp2[2]);
                        }
                        catch { }
                    }
                }
                else
                {
                    this.cls_Garrirex.Active = false;
                }
            }
            catch
            {
                this.cls_Garrirex.Active = false;
            }
            try
            {
                temp = cls_Registry.GetKeyValue(@"Software\Mibemex\Garrirex", "E");
                if (temp != "")
                {
                    temp2 = this.DecodeLicense(temp);

                    this.cls_Garrirex.Evaluation = temp2;

                }
            }
            catch
            {
                activationError newError;
                newError.priorityLevel = 1;
                newError.message = "Mibemex is unable to read the registry key (E) for Garrirex";
                newError.errorType = type.registryPermissions;
                activationErrors.Add(newError);
            }
        }

        /// <summary>
        /// Produces the same text that GenerateLicenseFile writes. For each active product, in the
        /// order Mibemex, Editor, Intelimerge, Garrirex, it writes the encrypted license line
        /// followed by the concurrent-user line. The StreamWriter buffers, so Flush must come
        /// before the bytes are read. The bytes are decoded as UTF-8, the writer's default
        /// encoding. LoadLicenseString(string) splits this text back into lines.
        /// </summary>
        public string generateLicenseString()
        {
            
            MemoryStream memStream = new MemoryStream();
            StreamWriter writer = new StreamWriter(memStream);
            // Only active products add lines, so strings left in an inactive record are not
            // exported.
            if (DataConversion.ToBoolean(this.cls_Mibemex.Active))
            {
                writer.WriteLine(this.cls_Mibemex.License);
                writer.WriteLine(this.cls_Mibemex.ConcurrentUserLicense);
            }
            if (DataConversion.ToBoolean(this.cls_Editor.Active))
            {
                writer.WriteLine(this.cls_Editor.License);
                writer.WriteLine(this.cls_Editor.ConcurrentUserLicense);
            }
            if (DataConversion.ToBoolean(this.cls_Intelimerge.Active))
            {
                writer.WriteLine(this.cls_Intelimerge.License);
                writer.WriteLine(this.cls_Intelimerge.ConcurrentUserLicense);
            }
            if (DataConversion.ToBoolean(this.cls_Garrirex.Active))
            {
                writer.WriteLine(this.cls_Garrirex.License);
                writer.WriteLine(this.cls_Garrirex.ConcurrentUserLicense);
            }

            writer.Flush();
            memStream.Seek(0, SeekOrigin.Begin);
            byte[] bytes = memStream.ToArray();
            return Encoding.UTF8.GetString(bytes);
        }
        /// <summary>
        /// Writes the active products' license and concurrent-user lines to a file named after the
        /// customer with the .tsikey extension, in path or on the desktop when path is empty.
        /// File.Create replaces an existing file of that name. The line layout matches
        /// generateLicenseString, so LoadLicenseFile can read the file back.
        /// </summary>
        public void GenerateLicenseFile(string _CustomerName, string path = "", Boolean unlimited = false)
        {
            if (path == "")
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
            FileStream memStream = File.Create(path + @"\" + _CustomerName + ".tsikey");
            StreamWriter writer = new StreamWriter(memStream);
            if (DataConversion.ToBoolean(this.cls_Mibemex.Active))
            {
                writer.WriteLine(this.cls_Mibemex.License);
                writer.WriteLine(this.cls_Mibemex.ConcurrentUserLicense);
            }
            if (DataConversion.ToBoolean(this.cls_Editor.Active))
            {
                writer.WriteLine(this.cls_Editor.License);
                writer.WriteLine(this.cls_Editor.ConcurrentUserLicense);
            }
            if (DataConversion.ToBoolean(this.cls_Intelimerge.Active))
            {
                writer.WriteLine(this.cls_Intelimerge.License);
                writer.WriteLine(this.cls_Intelimerge.ConcurrentUserLicense);
            }
            if (DataConversion.ToBoolean(this.cls_Garrirex.Active))
            {
                writer.WriteLine(this.cls_Garrirex.License);
                writer.WriteLine(this.cls_Garrirex.ConcurrentUserLicense);
            }
            // Closing the writer flushes the buffered lines into the file.
            writer.Close();
            memStream.Close();
        }

        public bool LoadLicenseString(string[] licenseStuff)
        {
            try
            {
                cls_Mibemex.License = "";
                cls_Mibemex.ConcurrentUserLicense = "";
                cls_Mibemex.Expiration = "";

                cls_Editor.License = "";
                cls_Editor.ConcurrentUserLicense = "";

                cls_Intelimerge.License = "";
                cls_Intelimerge.ConcurrentUserLicense = "";

                cls_Garrirex.License = "";
                cls_Garrirex.ConcurrentUserLicense = "";

                // unlimitedDistribution starts false for each load, so only the new lines can set
                // it.
                this.unlimitedDistribution = false;


                foreach (string s in licenseStuff)
                {
                    if (s.Trim().Length > 0)
                    {
                        // Example: 1234-E-5 goes to Editor as the concurrent-user line because 5
                        // is above zero, while 1234-E-X goes there as the license line.
                        string[] stuff = this.DecodeLicense(s).Split('-');
                        this.SystemID = stuff[0];
                        // Once a line sets the flag, it stays true for the later lines in this
                        // call, so their machine checks are skipped too.
                        if(stuff.Length > 4)
                        {
                            this.unlimitedDistribution = true;
                        }
                        // Part 0 must equal the local fingerprint unless the load is unlimited.
                        // WasUnlimitedDistribution restores the previous flag and selects the
                        // message variant.
                        if(!this.unlimitedDistribution && this.SystemID != this.GetCPUID())
                        {
                            activationError newError;
                            newError.priorityLevel = 1;
                            if(WasUnlimitedDistribution)
                            {
                                unlimitedDistribution = WasUnlimitedDistribution;
                                newError.message = "The license information in the key file does not match the license for the Mibemex installation. The current license is an MMA.";

                            } else
                            {
                                newError.message = "The license information in the key file does not match the license for the Mibemex installation.";
                            }
                            
                            newError.errorType = type.wrongMachine;
                            activationErrors.Add(newError);
                            return false;

                        }
                        if (stuff[1].Contains("I"))
                        {
                            this.cls_Mibemex.Active = true;
                            // Mibemex lines are told apart by length. The license has at least
                            // four parts (SystemID-I-ProductID-Expiration) and the concurrent-user
                            // line has three. The expiration is also copied into Evaluation, which
                            // VerifyMibemexInformation then checks against the SQLite copy.
                            if (stuff.Length > 3)
                            {
                                this.cls_Mibemex.License = s;
                                this.cls_Mibemex.ProductID = stuff[2];
                                this.cls_Mibemex.Expiration = stuff[3];
                                this.cls_Mibemex.Evaluation = stuff[3];

                            }
                            else
                            {
                                this.cls_Mibemex.ConcurrentUserLicense = s;
                                this.cls_Mibemex.ConcurrentUsers = DataConversion.ToInteger(stuff[2]);
                            }
                        }
                        else if (stuff[1].Contains("E"))
                        {
                            this.cls_Editor.Active = true;
                            // Part 2 is either a user count or an expiration date; a value that
                            // converts to a positive integer marks the concurrent-user line.
                            if (DataConversion.ToInteger(stuff[2]) > 0)
                            {
                                this.cls_Editor.ConcurrentUserLicense = s;
                                cls_Editor.ConcurrentUsers = DataConversion.ToInteger(stuff[2]);
                            }
                            else
                            {
                                this.cls_Editor.License = s;
                                this.cls_Editor.Expiration = stuff[2];
                            }
                        }
                        else if (stuff[1].Contains("M"))
                        {
                            this.cls_Intelimerge.Active = true;
                            if (DataConversion.ToInteger(stuff[2]) > 0)
                            {
                                this.cls_Intelimerge.ConcurrentUserLicense = s;
                                this.cls_Intelimerge.ConcurrentUsers = DataConversion.ToInteger(stuff[2]); 
                            }
                            else
                            {
                                this.cls_Intelimerge.License = s;
                                this.cls_Intelimerge.Expiration = stuff[2];
                            }
                        }
                        else if (stuff[1].Contains("C"))
                        {
                            this.cls_Garrirex.Active = true;
                            if (DataConversion.ToInteger(stuff[2]) > 0)
                            {
                                this.cls_Garrirex.ConcurrentUserLicense = s;
                                this.cls_Garrirex.ConcurrentUsers = DataConversion.ToInteger(stuff[2]);
                            }
                            else
                            {
                                this.cls_Garrirex.License = s;
                                this.cls_Garrirex.Expiration = stuff[2];
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Restores the flag held before the load, so a failed key does not change the
                // unlimited state.
                this.unlimitedDistribution = WasUnlimitedDistribution;
                activationError newError;
                newError.priorityLevel = 3;
                newError.message = ex.Message;
                newError.errorType = type.other;
                activationErrors.Add(newError);
                frmError.logException(ex);
                return false;
            }
        }
        /// <summary>
        /// Splits on newline and on the text &lt;br&gt;, dropping empty pieces. A carriage return
        /// from CRLF text stays attached to each piece and is passed to DecodeLicense as it is.
        /// </summary>
        public bool LoadLicenseString(string license)
        {
            string[] licenseStuff = license.Split(new string[] { "\n", "<br>" }, StringSplitOptions.RemoveEmptyEntries);
            return LoadLicenseString(licenseStuff);
        }
        /// <summary>
        /// Reads every line of the file, calls ResetData so no product from an earlier license
        /// stays active, then hands the lines to LoadLicenseString. File.Open throws for a missing
        /// file, and nothing here catches it. ResetData also clears the email record, so the email
        /// is reread from the registry on the next access.
        /// </summary>
        public bool LoadLicenseFile(string _path)
        {

            FileStream memStream = File.Open(_path, FileMode.Open, FileAccess.Read);
            StreamReader reader = new StreamReader(memStream);
            ArrayList strReader = new ArrayList();
            string temp = "";
            do
            {
                temp = reader.ReadLine();
                if (!(temp == null))
                {
                    strReader.Add(temp);
                }
            }
            while (!(temp == null));

            // ResetData runs after reading and before decoding, so a read failure leaves the
            // current records untouched.
            this.ResetData();

            reader.Close();
            memStream.Close();

            return LoadLicenseString((string[])strReader.ToArray(typeof(string)));
        }

        /// <summary>
        /// Encrypts the plaintext with the shared cipher and key and returns the ciphertext as
        /// Base64. Values written by the Set*Information methods, SaveEvaluationToRegistry,
        /// SaveLicenseToRegistry and CopyLicenseToFile all pass through here.
        /// </summary>
        private string GetBase64(string _s)
        {
            this._data = new Data(_s);
            return this._symmetric.Encrypt(this._data, this._key).Base64;
            
        }
        /// <summary>
        /// Takes Base64 text, decrypts it with the same key and returns the plaintext. It does not
        /// catch failures; each calling method decides how to handle them.
        /// </summary>
        private string DecodeLicense(string _s)
        {
            Data data = new Data();
            data.Base64 = _s;
            data = this._symmetric.Decrypt(data, this._key);
            return data.Text;

        }
        /// <summary>
        /// Returns false without touching the file when the SQLite file already exists; otherwise
        /// returns the result of CreateDatabase.
        /// </summary>
        public bool CreateLicenseDatabase()
        {
            if (cls_MibemexSQLite.FileCreated)
            {
                return false;
            }
            return cls_MibemexSQLite.CreateDatabase();
        }

        /// <summary>
        /// Copies the in-memory license pairs and the encrypted evaluations into SQLite only,
        /// skipping products with nothing to write. A write that throws is replaced by an empty
        /// pair, and any error from that is swallowed. The return value reflects only the Mibemex
        /// license pair: it is true when the pair was non-empty and written without an exception.
        /// </summary>
        public bool CopyLicenseToFile()
        {
            Boolean success = false;
            
            try
            {
                if (!string.IsNullOrEmpty(this.cls_Mibemex.License) || !string.IsNullOrEmpty(this.cls_Mibemex.ConcurrentUserLicense))
                {
                    cls_MibemexSQLite.SetMibemexLicense(this.cls_Mibemex.License, this.cls_Mibemex.ConcurrentUserLicense);
                    success = true;
                }
            }
            catch
            {
                try
                {
                    cls_MibemexSQLite.SetMibemexLicense("", "");
                }
                catch
                {

                }
            }
            
            try
            {
                if (!string.IsNullOrEmpty(this.cls_Editor.License) || !string.IsNullOrEmpty((string)this.cls_Editor.ConcurrentUserLicense))
                {
                    cls_MibemexSQLite.SetEditorLicense(this.cls_Editor.License, this.cls_Editor.ConcurrentUserLicense);
                }
            }
            catch
            {
                try
                {
                    cls_MibemexSQLite.SetEditorLicense("", "");
                }
                catch
                {

                }
            }
            try
            {
                if (!string.IsNullOrEmpty(cls_Garrirex.License) || !string.IsNullOrEmpty(cls_Garrirex.ConcurrentUserLicense))
                {
                    cls_MibemexSQLite.SetGarrirexLicense(cls_Garrirex.License, cls_Garrirex.ConcurrentUserLicense);
                }
            }
            catch
            {
                try
                {
                    cls_MibemexSQLite.SetGarrirexLicense("", "");
                }
                catch { }
            }

            try
            {
                if (!string.IsNullOrEmpty(this.cls_Intelimerge.License) || !string.IsNullOrEmpty(this.cls_Intelimerge.ConcurrentUserLicense))
                {
                    cls_MibemexSQLite.SetIntelimergeLicense(this.cls_Intelimerge.License, this.cls_Intelimerge.ConcurrentUserLicense);
                }
            }
            catch
            {
                try
                {
                    cls_MibemexSQLite.SetIntelimergeLicense("", "");
                }
                catch
                {

                }
            }

            // Evaluations are encrypted here because the records hold them as plaintext, while
            // licenses are already encrypted strings. The Verify methods decrypt the SQLite
            // evaluation before comparing it.
            if (!string.IsNullOrEmpty(cls_Mibemex.Evaluation))
            {
                try
                {
                    cls_MibemexSQLite.SetMibemexEvaluation(this.GetBase64(this.cls_Mibemex.Evaluation));
                }
                catch
                {

                }
            }
            if (!string.IsNullOrEmpty(cls_Editor.Evaluation))
            {
                try
                {
                    cls_MibemexSQLite.SetEditorEvaluation(this.GetBase64(this.cls_Editor.Evaluation));
                }
                catch
                {
                }
            }
            if (!string.IsNullOrEmpty(cls_Garrirex.Evaluation))
            {
                try
                {
                    cls_MibemexSQLite.SetGarrirexEvaluation(this.GetBase64(this.cls_Garrirex.Evaluation));
                }
                catch
                {
                }
            }
            if (!string.IsNullOrEmpty(cls_Intelimerge.Evaluation))
            {
                try
                {
                    cls_MibemexSQLite.SetIntelimergeEvaluation(this.GetBase64(this.cls_Intelimerge.Evaluation));
                }
                catch
                {
                }
            }
            return success;
        }

        /// <summary>
        /// Shortens active licenses so they end a few days from today, then saves them. It first
        /// reloads from the registry and runs three Verify methods; their results are discarded,
        /// but their activationErrors entries remain. With today T and a grace of 3 days, a Mibemex
        /// expiration of T+10 is rewritten to T+3. T+2 or T+3 returns early with nothing saved. An
        /// empty or unparsable Mibemex expiration does not return early.
        /// </summary>
        public void ExpireLicenses()
        {
            LoadLicenseFromRegistry();
            VerifyMibemexInformation();
            VerifyEditorInformation();
            VerifyGarrirexInformation();

            // The flag is set before the early return, but only SaveLicenseToRegistry at the end
            // persists it.
            this.cls_Mibemex.EmailDeactivated = true;

            DateTime expirationLimit = DateTime.Today.AddDays(EXPIRATION_GRACE_PERIOD_DAYS);
            // The / in the format is the current culture's date separator, and the result becomes
            // part of a license plaintext that readers split on '-'.
            string expirationLimitString = expirationLimit.ToString("yyyy/MM/dd");

            DateTime currentExpirationDate;

            if (DateTime.TryParse(this.getMibemexExpiration(), out currentExpirationDate)) {
                if (currentExpirationDate <= expirationLimit)
                {
                    return;
                }
            }

            // Set*Information is called without the unlimited flag, so the rewritten license
            // strings carry no -true suffix. SystemID comes from the registry load above, and
            // Intelimerge is left as loaded.
            if (cls_Mibemex.Active)
            {
                this.SetMibemexInformation(cls_Mibemex.ProductID, expirationLimitString, cls_Mibemex.ConcurrentUsers.ToString());
            }
            if (cls_Editor.Active)
            {
                this.SetEditorInformation(expirationLimitString, cls_Editor.ConcurrentUsers.ToString());
            }
            if (cls_Garrirex.Active)
            {
                this.SetGarrirexInformation(expirationLimitString, cls_Garrirex.ConcurrentUsers.ToString());
            }
            this.SaveLicenseToRegistry();
        }

        /// <summary>
        /// Delegates to operator ==, so two instances are equal when their Mibemex, Editor and
        /// Garrirex license strings match. Intelimerge and all other state are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Licensing licensing &&
                   this == licensing;
        }

        /// <summary>
        /// Combines the three license strings that operator == compares, using fixed multiplier
        /// constants; arithmetic overflow wraps in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1578466433;
            hashCode = hashCode * -1521134295 + GetMibemexLicense().GetHashCode();
            hashCode = hashCode * -1521134295 + GetEditorLicense().GetHashCode();
            hashCode = hashCode * -1521134295 + this.GetGarrirexLicense().GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Compares the three license getters pairwise and maps null to empty, so a null license
        /// and an empty one count as equal.
        /// </summary>
        public static bool operator ==(Licensing left, Licensing right)
        {
            bool result = true;
            result &= (left.GetMibemexLicense() ?? "") == (right.GetMibemexLicense() ?? "");
            result &= (left.GetEditorLicense() ?? "") == (right.GetEditorLicense() ?? "");
            result &= (left.GetGarrirexLicense() ?? "") == (right.GetGarrirexLicense() ?? "");
            return result;
        }
        public static bool operator !=(Licensing left, Licensing right)
        {
            return !(left == right);
        }
        

        /// <summary>
        /// Builds a machine identifier from WMI data. CPU, BIOS and baseboard strings are joined
        /// into one labelled text, hashed with MD5 and turned into a decimal string that license
        /// plaintexts carry as part 0.
        /// </summary>
        public class FingerPrint
        {
            static string fingerPrint = string.Empty;
            public static string Value()
            {
                // The static field is shared by all Licensing instances, so WMI is queried once
                // per process; GetCPUID adds a second, per-instance cache.
                if (string.IsNullOrEmpty(fingerPrint))
                {
                    fingerPrint = GetHash("CPU >> " + cpuId() + "\nBIOS >> " +
                    biosId() + "\nBASE >> " + baseId()
                                 );
                }
                return fingerPrint;
            }
            /// <summary>
            /// ASCIIEncoding turns any non-ASCII character in the WMI text into '?' before hashing.
            /// </summary>
            private static string GetHash(string s)
            {
                MD5 sec = new MD5CryptoServiceProvider();
                ASCIIEncoding enc = new ASCIIEncoding();
                byte[] bt = enc.GetBytes(s);
                return GetHexString(sec.ComputeHash(bt));
            }
            /// <summary>
            /// Writes each byte as two uppercase hex digits, high nibble first: 0xAB gives n2 10,
            /// printed as A, and n1 11, printed as B. The whole text is then parsed as a hex
            /// BigInteger. HexNumber parsing reads a leading digit from 8 to F as a negative
            /// two's-complement value, so Abs makes the result non-negative: FF parses as -1 and
            /// yields 1, while 7F yields 127. The decimal output contains no dash.
            /// </summary>
            private static string GetHexString(byte[] bt)
            {
                string s = string.Empty;
                for (int i = 0; i < bt.Length; i++)
                {
                    byte b = bt[i];
                    int n, n1, n2;
                    n = (int)b;
                    n1 = n & 15;
                    n2 = (n >> 4) & 15;
                    if (n2 > 9)
                        s += ((char)(n2 - 10 + 0x41)).ToString();
                    else
                        s += n2.ToString();
                    if (n1 > 9)
                        s += ((char)(n1 - 10 + 0x41)).ToString();
                    else
                        s += n1.ToString();
                }
                return BigInteger.Abs(BigInteger.Parse(s, NumberStyles.HexNumber)).ToString();
            }
            #region Original Device ID Getting Code
           
            //Return a hardware identifier
            private static string identifier(string wmiClass, string wmiProperty,
                                           string wmiMustBeTrue)
            {
                // Returns wmiProperty from the first instance whose wmiMustBeTrue property prints
                // as True. An exception while reading wmiProperty leaves the result empty and
                // moves to the next instance.
                string result = "";
                ManagementClass mc = new ManagementClass(wmiClass);
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (mo[wmiMustBeTrue].ToString() == "True")
                    {
                        //Only get the first one
                        if (result == "")
                        {
                            try
                            {
                                result = mo[wmiProperty].ToString();
                                break;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                return result;
            }
            //Return a hardware identifier
            private static string identifier(string wmiClass, string wmiProperty)
            {
                // Returns the first non-null value of wmiProperty across instances, or empty when
                // no instance has one; reading errors skip that instance.
                string result = "";
                ManagementClass mc = new ManagementClass(wmiClass);
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    //Only get the first one
                    if (result == "")
                    {
                        try
                        {
                            if (mo[wmiProperty] != null)
                            {
                                result = mo[wmiProperty].ToString();
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                return result;
            }
            private static string cpuId()
            {
                // Falls back in this order: UniqueId, then ProcessorId, then Name, with
                // Manufacturer used when Name is empty, followed by MaxClockSpeed. For example,
                // with both IDs empty, Name N and speed 3000 it returns N3000.
                List<string> properties = new List<string>() { "UniqueId", "ProcessorId", "Name", "Manufacturer", "MaxClockSpeed" };
                var results = GetPropertyDictionary("Win32_Processor", properties);

                //Uses first CPU only
                string temp = "";
                if (results.ContainsKey("UniqueId"))
                {
                    temp = results["UniqueId"];
                }
                if (temp == "")
                {
                    if (results.ContainsKey("ProcessorId"))
                    {
                        temp = results["ProcessorId"];
                    }
                    if (temp == "")
                    {
                        if (results.ContainsKey("Name"))
                        {
                            temp = results["Name"];
                        }
                        if (temp == "" && results.ContainsKey("Manufacturer"))
                        {
                            temp = results["Manufacturer"];
                        }
                        if (results.ContainsKey("MaxClockSpeed"))
                        {
                            temp += results["MaxClockSpeed"];
                        }
                    }
                }
                return temp;
            }
            private static string biosId()
            {
                List<string> properties = new List<string>() { "Manufacturer", "SerialNumber" };
                // BIOS Manufacturer followed by SerialNumber, joined without a separator and
                // skipping any that WMI did not return.
                return identifiers("Win32_BIOS", properties);

            }
            private static string diskId()
            {
                return identifier("Win32_DiskDrive", "Model")
                        + identifier("Win32_DiskDrive", "Manufacturer")
                        + identifier("Win32_DiskDrive", "Signature")
                        + identifier("Win32_DiskDrive", "TotalHeads");
            }
            private static string baseId()
            {
                List<string> properties = new List<string>() { "Model", "Manufacturer", "Name", "SerialNumber" };
                // Baseboard Model, Manufacturer, Name and SerialNumber joined in that order
                // without separators.
                return identifiers("Win32_BaseBoard", properties);
            }
            private static string videoId()
            {
                return identifier("Win32_VideoController", "DriverVersion")
                        + identifier("Win32_VideoController", "Name");
            }
            private static string macId()
            {
                return identifier("Win32_NetworkAdapterConfiguration",
                                    "MACAddress", "IPEnabled");
            }
            /// <summary>
            /// Concatenates values in list order with no separator, skipping missing properties.
            /// Manufacturer AB plus serial C gives ABC, the same as A plus BC.
            /// </summary>
            private static string identifiers(string wmiClass, List<string> properties)
            {
                string result = "";
                //get the dictionary of name-value pairs
                var resultDictionary = GetPropertyDictionary(wmiClass, properties);
                foreach (string prop in properties)
                {
                    if (resultDictionary.ContainsKey(prop))
                    {
                        result += resultDictionary[prop];
                    }
                }
                return result;
            }
            /// <summary>
            /// Queries all listed properties in one WQL SELECT and, for each property, keeps the
            /// first non-null value across instances, so values can come from different instances
            /// when the first lacks some. The loop stops once every property has a value. A
            /// property whose read throws is left out, and an exception for a whole instance skips
            /// that instance.
            /// </summary>
            private static Dictionary<string, string> GetPropertyDictionary(string wmiClass, List<string> properties)
            {
                //Initialize a dictionary to hold the return results.
                var results = new Dictionary<string, string>();
                //put that array in a comma separated string.
                var propertyString = string.Join(",", properties);
                //Put the properties in a "SELECT {0} FROM..." query.
                var query = string.Format("SELECT {0} FROM {1}", propertyString, wmiClass);
                //Create a ManagementObjectSearcher with the query.
                ManagementObjectSearcher mc = new ManagementObjectSearcher(query);
                //foreach of the manageObjects returned by the query.
                foreach (ManagementObject mo in mc.Get())
                {
                    try
                    {
                        // Where runs before ToList, so each property is tested against the
                        // dictionary as it stood before this instance was read.
                        properties.Where(p => !results.ContainsKey(p) && mo[p] != null).ToList().ForEach(p =>
                        {
                            try
                            {
                                results[p] = mo[p].ToString();
                            }
                            catch
                            {
                                //just in case we can't get one of the properties, leave the dictionary value alone. 
                            }
                        }
                        );

                        // Keys come only from the property list, so equal counts mean every listed
                        // property has been filled.
                        if (properties.Count == results.Count)
                        {
                            break;
                        }
                    }
                    catch
                    {
                    }
                }

                return results;
            }


            #endregion
        }

        /// <summary>
        /// Priority levels used in this class: 1 for registry errors, key-file mismatches and the
        /// wrong-machine case in LoadLicenseString; 2 for an evaluation mismatch; 3 for the machine
        /// mismatch in VerifyMibemexInformation, decryption failures, unreadable data and other
        /// load exceptions; 4 for expiry.
        /// </summary>
        public struct activationError
        {
            public int priorityLevel;
            public type errorType;
            public string message;
        }

        /// <summary>
        /// Categories stored in activationError.errorType. sdfLicenseMismatch marks a SQLite copy
        /// that differs from the in-memory license, and other covers decryption, parse and
        /// unexpected load exceptions.
        /// </summary>
        public enum type
        {
            expired,
            wrongMachine,
            registryPermissions,
            sdfLicenseMismatch,
            evaluationLicenseMismatch,
            other
        }

    }

}
