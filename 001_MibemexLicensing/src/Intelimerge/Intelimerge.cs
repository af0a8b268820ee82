
/*
 * Intelimerge keeps its new LicenseRegistry in a private field, not clsReg.
 */
namespace Mibemex.Licensing.Intelimerge
{
    class Intelimerge : clsInformation
    {
        LicenseRegistry cls_Registry;
        public Intelimerge() { cls_Registry = new LicenseRegistry(); }
    }
}
