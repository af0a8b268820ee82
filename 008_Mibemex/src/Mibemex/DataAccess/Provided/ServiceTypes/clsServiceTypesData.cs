/*
 * Holds one service type row in memory, together with its place in a parent hierarchy. The
 * explicit conversion from ProvidedServer.ServiceTypes maps null IDs to -1 and seeds Parents with
 * the row itself. Setting Parent replaces Parents with a copy of the parent's dictionary plus this
 * row, so isChildOf can test ancestry with a single lookup. Static helpers turn a time type number
 * into a label and test IDs against the code 4100.
 */
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.ServiceTypes
{
    public class clsServiceTypesData
    {
        private const int SERVICE_TYPE_PROBLEM_WITH_DOCUMENTATION = 4100;

        private readonly static string[] TypeNames = new string[] { "Total", "Face to Face", "Unit/Floor", "Non Face to Face" };
        /// <summary>
        /// An index outside the table falls back to "Total". For example, 2 gives "Unit/Floor",
        /// while 7 or -1 gives "Total".
        /// </summary>
        public static string GetTimeType(int typeID)
        {
            if (typeID < 0 || typeID >= TypeNames.Length)
                return TypeNames[0];
            return TypeNames[typeID];
        }

        public bool IsProblemWithDocumentation
        {
            get
            {
                // Only the row's own ID and its direct ParentID are compared with 4100; ancestors
                // further up are not checked.
                return ServiceTypeID == SERVICE_TYPE_PROBLEM_WITH_DOCUMENTATION || ParentID == SERVICE_TYPE_PROBLEM_WITH_DOCUMENTATION;
            }
        }
        /// <summary>
        /// The number is tested as decimal text. 41007 gives true because its text starts with
        /// "4100", and -4100 gives false because its text starts with "-".
        /// </summary>
        public static bool CheckProblemWithDocumentation(int ID)
        {
            return CheckProblemWithDocumentation(ID.ToString());
        }

        public static bool CheckProblemWithDocumentation(string ID)
        {
            // This is a prefix test on the text. "4100" and "41005" both give true, and null gives
            // false.
            return ID?.StartsWith(SERVICE_TYPE_PROBLEM_WITH_DOCUMENTATION.ToString()) ?? false;
        }

        public int ServiceTypeID { get; set; }
        public string ServiceType { get; set; }
        public string HelpText { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public int ParentID { get; set; }
        public int HistoryScreenID { get; set; }
        public int ServiceLevel { get; set; }
        public byte TimeTypeID { get; set; }

        public string TimeTypeName
        {
            get
            {
                // TimeTypeID is a byte, so only the upper bound needs checking. For example, 3
                // gives "Non Face to Face" and 9 gives "Total".
                if (TimeTypeID >= TypeNames.Length)
                    return TypeNames[0];
                return TypeNames[TimeTypeID];
            }
        }

        private clsServiceTypesData _Parent;
        public clsServiceTypesData Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;

                // Assigning null clears _Parent but leaves Parents as it was.
                if (value != null)
                {
                    // The parent's dictionary is copied so that adding this row does not change
                    // the parent's own chain. Example: a parent with Parents {10: A} gives child
                    // 20 the Parents {10: A, 20: child}. Add throws ArgumentException if this
                    // ServiceTypeID is already a key in the copied dictionary.
                    Parents = new Dictionary<int, clsServiceTypesData>(value.Parents);
                    Parents.Add(ServiceTypeID, this);
                }
            }
        }
        /// <summary>
        /// Maps ServiceTypeID to the object for this row and each linked ancestor. It is null until
        /// the conversion operator runs or a parent is assigned.
        /// </summary>
        public Dictionary<int, clsServiceTypesData> Parents;

        /// <summary>
        /// BeginDate.Value and EndDate.Value throw InvalidOperationException when the source dates
        /// are null. A null ServiceTypeID or ParentId becomes -1.
        /// </summary>
        public static explicit operator clsServiceTypesData(ProvidedServer.ServiceTypes orig)
        {
            clsServiceTypesData outg = new clsServiceTypesData()
            {
                ServiceTypeID = orig.ServiceTypeID ?? -1,
                ServiceType = orig.ServiceType,
                HelpText = orig.HelpText,
                BeginDate = orig.BeginDate.Value,
                EndDate = orig.EndDate.Value,
                HistoryScreenID = orig.HistoryScreenID,
                ParentID = orig.ParentId ?? -1,
                ServiceLevel = orig.ServiceLevel,
                TimeTypeID = orig.TimeTypeID
            };
            outg.Parents = new Dictionary<int, clsServiceTypesData>();
            // A row whose ID was null, and so became -1, is not added to its own Parents.
            if (orig.ServiceTypeID.HasValue)
                outg.Parents.Add(orig.ServiceTypeID.Value, outg);
            return outg;
        }

        /// <summary>
        /// Returns true when the ID is the row's own ID. Otherwise it returns true only when a
        /// parent has been set and the ID is in Parents. Example: with Parents {10, 20, 35} on row
        /// 35, isChildOf(10) gives true; the same row with no Parent gives false.
        /// </summary>
        public bool isChildOf(int serviceId)
        {
            if (ServiceTypeID == serviceId)
            {
                return true;
            }

            return Parent != null ? Parents.ContainsKey(serviceId) : false;
        }
    }
}
