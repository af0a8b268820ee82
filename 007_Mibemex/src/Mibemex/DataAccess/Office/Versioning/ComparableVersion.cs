/*
 * Holds a two-part major.minor version, either parsed from text or given as two numbers, and
 * orders versions by major first, using minor only to break ties. Parsing is forgiving: any part
 * that is not a number becomes 0, and parts after the second are ignored. Equality, hashing and
 * all six comparison operators read only the two public fields.
 */
using System;
using System.Linq;

namespace Mibemex.DataAccess.Office.Versioning
{
    public class ComparableVersion
    {
        public int MajorVersion;
        public int MinorVersion;


        /// <summary>
        /// Splits on dots and drops empty pieces, so "16.0.4266" gives 16.0, and ".5" gives major 5
        /// because the empty leading piece is removed. int.TryParse leaves its out value at 0 when
        /// a piece is not a number, so "x.3" gives 0.3.
        /// </summary>
        public ComparableVersion(string fullVersion)
        {
            int vMajorVersion = 0;
            int vMinorVersion = 0;

            if (fullVersion.Contains('.'))
            {
                var divided = fullVersion.Split(new string[] { ".", }, StringSplitOptions.RemoveEmptyEntries);

                if (divided.Count() > 0)
                    int.TryParse(divided[0], out vMajorVersion);

                if (divided.Count() > 1)
                    int.TryParse(divided[1], out vMinorVersion);

                
            }
            else
            {
                // Text without a dot is read as the major part alone; for example "12" gives 12.0,
                // and non-numeric text gives 0.0.
                int.TryParse(fullVersion, out vMajorVersion);
            }

            MajorVersion = vMajorVersion;
            MinorVersion = vMinorVersion;
        }

        public ComparableVersion(int Major, int Minor = 0)
        {
            MajorVersion = Major;
            MinorVersion = Minor;
        }

        public override string ToString()
        {
            return MajorVersion.ToString() + "." + MinorVersion.ToString();
        }

        /// <summary>
        /// Major decides unless the two are equal; for example 15.9 &lt; 16.0 is true and 16.1 &lt;
        /// 16.0 is false.
        /// </summary>
        public static bool operator <(ComparableVersion v1, ComparableVersion v2)
        {
            if (v1.MajorVersion < v2.MajorVersion)
                return true;
            if (v1.MajorVersion == v2.MajorVersion && v1.MinorVersion < v2.MinorVersion)
                return true;
            return false;
        }

        public static bool operator >(ComparableVersion v1, ComparableVersion v2)
        {
            if (v1.MajorVersion > v2.MajorVersion)
                return true;
            if (v1.MajorVersion == v2.MajorVersion && v1.MinorVersion > v2.MinorVersion)
                return true;
            return false;
        }
        public static bool operator <=(ComparableVersion v1, ComparableVersion v2)
        {
            if (v1.MajorVersion < v2.MajorVersion)
                return true;
            if (v1.MajorVersion == v2.MajorVersion && v1.MinorVersion <= v2.MinorVersion)
                return true;
            return false;
        }

        public static bool operator >=(ComparableVersion v1, ComparableVersion v2)
        {
            if (v1.MajorVersion > v2.MajorVersion)
                return true;
            if (v1.MajorVersion == v2.MajorVersion && v1.MinorVersion >= v2.MinorVersion)
                return true;
            return false;
        }
        /// <summary>
        /// Both operands must be non-null, because their fields are read directly.
        /// </summary>
        public static bool operator ==(ComparableVersion v1, ComparableVersion v2)
        {
            if (v1.MajorVersion == v2.MajorVersion && v1.MinorVersion == v2.MinorVersion)
                return true;
            return false;
        }

        public static bool operator !=(ComparableVersion v1, ComparableVersion v2) => !(v1 == v2);

        public override bool Equals(object obj)
        {
            var data = obj as ComparableVersion;
            // The cast to object makes the null test a reference comparison; the overloaded
            // operator would read the fields of a null operand.
            return (object)data != null && (data == this);
        }

        /// <summary>
        /// Mixes the same two fields that Equals compares, so equal versions hash alike; the
        /// multiplication wraps on overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 1238167344;
            hashCode = hashCode * -1521134295 + MajorVersion.GetHashCode();
            hashCode = hashCode * -1521134295 + MinorVersion.GetHashCode();
            return hashCode;
        }
    }
}
