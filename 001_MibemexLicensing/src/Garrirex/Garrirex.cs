

/*
 * Constructing a Garrirex stores a new LicenseRegistry in inherited clsReg.
 */
namespace Mibemex.Licensing.Garrirex
{
    class Garrirex : clsInformation
    {
        public Garrirex() { clsReg = new LicenseRegistry(); }
    }
}
