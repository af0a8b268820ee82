/*
 * Holds a license's active flag, key strings, expiration, evaluation and concurrent-user count
 * with a LicenseRegistry reference; this class itself never fills them.
 */
namespace Mibemex.Licensing
{
    internal class clsInformation
    {
        public LicenseRegistry clsReg;
        public clsInformation()
        {
        }
        public bool Active { get; set; }
        public string License { get; set; }
        public string ConcurrentUserLicense { get; set; }
        public string Expiration { get; set; }
        public int ConcurrentUsers { get; set; }
        public string Evaluation { get; set; }
    }
}
