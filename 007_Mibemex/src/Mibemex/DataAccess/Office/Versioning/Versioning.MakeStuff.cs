/*
 * Nests a private delegate type in the partial Versioning class, for any method that takes a
 * SqlConnection and returns nothing.
 */
using System.IO.Compression;
using System.Data.Linq;
using System.Linq.Expressions;
using Microsoft.CSharp.RuntimeBinder;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.DirectoryServices;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        private delegate void makeStuff(SqlConnection connection);
    }
}
