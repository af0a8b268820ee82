/*
 * Stores an encrypted password inside an existing file by appending it between two copies of a
 * 16-byte marker, and later finds or rewrites it there. Lookups search from 1000 bytes before the
 * end, moving one byte at a time and comparing 16 bytes against the marker with memcmp from
 * msvcrt. newPass appends marker, hex text and marker. getPassword finds the opening marker and
 * has extractPassword collect the text up to the closing one, then decrypts it. setPassword
 * chooses between appending a new block and overwriting one in place with updatePass.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Mibemex.Encryption;

namespace Mibemex.DataAccess
{
    public static class clsPass
    {
        #region MUST CHANGE VALUES
        /// <summary>
        /// The search starts this many bytes from the end of the file. A file shorter than 1000
        /// bytes makes the seek land before the start, and FileStream throws.
        /// </summary>
        private const int offset = -1000;
        #endregion

        [System.Runtime.InteropServices.DllImport("msvcrt.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static extern IntPtr memcmp(byte[] b1, byte[] b2, IntPtr count);

        #region REPLACE VALUES SAME IN ALL PROGRAMS
        public static string getPassword(string path)
        {
            byte[] first = { 0xDE, 0xAD, 0xFA, 0xDD, 0xED, 0xBE, 0xEF, 0xAD, 0xFE, 0xED, 0xDE, 0xAF, 0xBA, 0xBE, 0xBE, 0xAD };

            using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] second = new byte[16];

                fs.Seek(offset, SeekOrigin.End);

                // Each pass moves one byte forward with ReadByte, reads up to 16 bytes, then seeks
                // back by the number read. The 16-byte window therefore slides forward one byte at
                // a time until the end of the file.
                do
                {
                    fs.ReadByte();
                    int len = fs.Read(second, 0, 16);
                    fs.Seek(len*-1, SeekOrigin.Current);

                    // On a match the stream is positioned at the first byte of the marker.
                    if (memcmp(second, first, new IntPtr(16)) != (IntPtr)0)
                        continue;
                    string retValue = Encryption.Encryption.Decrypt(extractPassword(fs));
                    fs.Close();
                    return retValue;
                } while (fs.Position != fs.Length);
                fs.Close();
                return null;
            }
        }

        /// <summary>
        /// An empty path means the office path from MibemexVariables. If no password block is
        /// found, a new one is appended. Otherwise the block is overwritten with newPassword, or
        /// with the stored OfficePassword when newPassword is empty, where null counts as "".
        /// </summary>
        public static void setPassword(string path = "", string newPassword = "")
        {
            if (path == "")
            {
                path = MibemexVariables.GetData<string>("OfficePath");
            }
            if (getPassword(path) == null)
            {
                newPass(path, newPassword);
                return;
            }
            
            if (newPassword == "")
            {
                //Get office password and transport to new database
                string password = MibemexVariables.GetData<string>("OfficePassword");
                updatePass(path,
                    Encryption.Encryption.Encrypt(password == null ? "" : password, EncryptionReturnTypes.HexString));
            }
            else
            {
                updatePass(path, Encryption.Encryption.Encrypt(newPassword, EncryptionReturnTypes.HexString));
            }
        }

        private static void updatePass(string path, string pass)
        {
            byte[] first = { 0xDE, 0xAD, 0xFA, 0xDD, 0xED, 0xBE, 0xEF, 0xAD, 0xFE, 0xED, 0xDE, 0xAF, 0xBA, 0xBE, 0xBE, 0xAD };

            using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                byte[] second = new byte[16];

                fs.Seek(offset, SeekOrigin.End);

                do
                {
                    fs.ReadByte();
                    int len = fs.Read(second, 0, 16);
                    fs.Seek(len * -1, SeekOrigin.Current);

                    if (memcmp(second, first, new IntPtr(16)) != (IntPtr)0)
                        continue;
                    writeNewPass(fs, pass);
                    fs.Close();
                    return;
                } while (fs.Position != fs.Length);
                fs.Close();
            }
        }
        /// <summary>
        /// Returns the marker's start position, or -1 if none is found, and rewinds the stream to 0
        /// in both cases.
        /// </summary>
        public static long getBoundaryPosition(Stream fs)
        {
            byte[] first = { 0xDE, 0xAD, 0xFA, 0xDD, 0xED, 0xBE, 0xEF, 0xAD, 0xFE, 0xED, 0xDE, 0xAF, 0xBA, 0xBE, 0xBE, 0xAD };

            byte[] second = new byte[16];

            fs.Seek(offset, SeekOrigin.End);

            do
            {
                fs.ReadByte();
                int len = fs.Read(second, 0, 16);
                fs.Seek(len*-1, SeekOrigin.Current);

                if (memcmp(second, first, new IntPtr(16)) != (IntPtr)0) continue;
                long retValue = fs.Position;
                fs.Seek(0, SeekOrigin.Begin);
                return retValue;
            } while (fs.Position != fs.Length);
            fs.Seek(0, SeekOrigin.Begin);
            return -1;
        }

        /// <summary>
        /// Expects the stream at the opening marker. It reads past the marker, writes the new text
        /// right after it, then writes the saved marker bytes again as the closing marker. Bytes
        /// are overwritten in place, and the file grows only if the new block runs past the old
        /// end.
        /// </summary>
        private static void writeNewPass(Stream fs, string pass)
        {
            byte[] before = new byte[16];
            byte[] passUpdate = Encoding.ASCII.GetBytes(pass);

            fs.Read(before, 0, 16);
            fs.Write(passUpdate, 0, passUpdate.Length);
            fs.Write(before, 0, 16);
        }
        public static void newPass(string path, string password = "")
        {
            byte[] first = { 0xDE, 0xAD, 0xFA, 0xDD, 0xED, 0xBE, 0xEF, 0xAD, 0xFE, 0xED, 0xDE, 0xAF, 0xBA, 0xBE, 0xBE, 0xAD };

            // Append mode puts every write at the end of the file.
            FileStream fs = File.Open(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);

            byte[] passUpdate;
            if (password == "")
            {
                //Get office password and transport to new database
                string offregKey = MibemexVariables.GetData<string>("OfficePassword");
                passUpdate =
                    Encoding.ASCII.GetBytes(Encryption.Encryption.Encrypt(offregKey == null ? "" : offregKey,
                        EncryptionReturnTypes.HexString));
            }
            else
            {
                passUpdate = Encoding.ASCII.GetBytes(Encryption.Encryption.Encrypt(password, EncryptionReturnTypes.HexString));
            }

            fs.Write(first, 0, 16);
            fs.Write(passUpdate, 0, passUpdate.Length);
            fs.Write(first, 0, 16);
            fs.Close();
        }

        /// <summary>
        /// Starts at the opening marker and skips its 16 bytes. It then takes one byte at a time
        /// until the next 16 bytes equal the marker, and decodes the collected bytes as ASCII.
        /// Without a closing marker, everything up to the end of the file is returned.
        /// </summary>
        private static string extractPassword(Stream fs)
        {
            byte[] first = { 0xDE, 0xAD, 0xFA, 0xDD, 0xED, 0xBE, 0xEF, 0xAD, 0xFE, 0xED, 0xDE, 0xAF, 0xBA, 0xBE, 0xBE, 0xAD };

            fs.Seek(16, SeekOrigin.Current);
            byte passChar;
            byte[] second = new byte[16];
            ArrayList passChars = new ArrayList();

            do
            {
                passChar = (byte)fs.ReadByte();
                int len = fs.Read(second, 0, 16);
                fs.Seek(len*-1, SeekOrigin.Current);
                passChars.Add(passChar);
                if (memcmp(second, first, new IntPtr(16)) == (IntPtr)0)
                {
                    return Encoding.ASCII.GetString((byte[])passChars.ToArray(typeof(byte)));
                }
            } while (fs.Position != fs.Length);
            return Encoding.ASCII.GetString((byte[])passChars.ToArray(typeof(byte)));
        }
        #endregion
    }
}
