/*
 * Sets inherited clsReg to a new LicenseRegistry, then holds product ID and email settings as
 * settable properties.
 */
using System;
namespace Mibemex.Licensing.Mibemex
{
    class Mibemex : clsInformation
    {
        public Mibemex()
        {
            clsReg = new LicenseRegistry();
        }

        public String ProductID { get; set; }
        public String EmailAddress { get; set; }
        public bool? EmailDeactivated { get; set; }
        public bool? IsUsingEmail { get; set; }

    }
}
