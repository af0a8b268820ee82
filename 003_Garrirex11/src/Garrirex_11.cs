/*
 * Defines an empty class with only a public constructor, and a row type keyed by a code and two
 * optional service IDs. Rows carry date bounds and a status flag but compare equal on the key
 * alone, so they behave as one entry in hashed collections.
 */
using System;
using System.Collections.Generic;

namespace Garrirex_11
{
    public class clsGarrirex
    {
        public clsGarrirex(){}
    }

    class CombinedCodeRow
    {
        /// <summary>
        /// Flags values combine bitwise, so Either (3) equals New (1) | Established (2).
        /// </summary>
        [Flags]
        public enum StatusCodes
        {
            None = 0,
            New = 1,
            Established = 2,
            Either = 3,
        }
        public static readonly int ADDON_SERVICE_ID = 100000000;
        /// <summary>
        /// Holds the same number as ADDON_SERVICE_ID, written as a string.
        /// </summary>
        public static readonly string STR_ADDON_SERVICE_ID = "100000000";

        public string Code;
        public int? ServiceTypeID = null;
        public int? SubServiceTypeID = null;
        public DateTime? BeginDate = null;
        public DateTime? EndDate = null;
        public StatusCodes StatusCode = StatusCodes.None;

        /// <summary>
        /// Two rows differing only in BeginDate, EndDate or StatusCode are equal; null or a
        /// non-CombinedCodeRow gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            CombinedCodeRow o = obj as CombinedCodeRow;
            if (o != null 
                && Code == o.Code 
                && ServiceTypeID == o.ServiceTypeID 
                && SubServiceTypeID == o.SubServiceTypeID)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Hashes exactly the fields Equals compares, so equal rows hash alike; a null Code or null
        /// ID hashes to 0 instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1957484342;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Code);
            hashCode = hashCode * -1521134295 + ServiceTypeID.GetHashCode();
            hashCode = hashCode * -1521134295 + SubServiceTypeID.GetHashCode();
            return hashCode;
        }
    }
}
