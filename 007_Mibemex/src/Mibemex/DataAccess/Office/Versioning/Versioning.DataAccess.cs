/*
 * Holds an office identifier string paired with a macros string; a struct, so each copy carries
 * its own two fields.
 */
using System.Data.SqlClient;
using System.IO.Compression;
using Microsoft.CSharp.RuntimeBinder;

namespace Mibemex.DataAccess.Office.Versioning
{
    internal struct dbPair
    {
        public string officeid;

        public string macros;

        public dbPair(string oid, string macs)
        {
            officeid = oid;
            macros = macs;
        }
    }
}
