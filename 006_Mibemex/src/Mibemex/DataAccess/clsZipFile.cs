/*
 * Writes the zip bytes to ZipPath, creating its folder and the target folder if needed, then
 * extracts every entry into ExtractPath. Returns true on success; any failure is logged through
 * frmError and reported as false.
 */
using System;
using System.IO;
using Mibemex.Dialog;

namespace Mibemex.DataAccess
{
    public class clsZipFile
    {
        public static bool ExtractZip(byte[] FileData, string ZipPath, string ExtractPath)
        {
            try
            {
                string zipFilePath = Path.GetDirectoryName(ZipPath);

                //Default to where the zipfile exists.
                if (!Directory.Exists(zipFilePath))
                    Directory.CreateDirectory(zipFilePath);

                if (zipFilePath != ExtractPath)
                {
                    if (!Directory.Exists(ExtractPath))
                        Directory.CreateDirectory(ExtractPath);
                }

                File.WriteAllBytes(ZipPath, FileData);

                // This overload throws if a file from the archive already exists in the target
                // folder, which ends in the catch below.
                System.IO.Compression.ZipFile.ExtractToDirectory(ZipPath, ExtractPath);
                return true;
            }
            catch (Exception exp)
            {
                frmError.logException(exp);               
            }

            return false;
        }
    }
}
