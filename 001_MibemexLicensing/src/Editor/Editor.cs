
/*
 * Constructing an Editor stores a new LicenseRegistry in inherited clsReg.
 */
namespace Mibemex.Licensing.Editor
{
    class Editor : clsInformation
    {
        public Editor(){
            clsReg = new LicenseRegistry();
        }
    }
}
