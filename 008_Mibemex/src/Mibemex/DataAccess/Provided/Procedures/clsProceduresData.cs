/*
 * Holds one procedure code record, filled from the stored entity through the explicit conversion
 * or the loaders in clsProcedures. Version always reads -1 and discards any assigned value. Both
 * display strings start empty until a conversion or clsProcedureDisplay sets them.
 */
using System;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.Procedures
{
    public class clsProceduresData : iDiagnosisAndProcedures
    {
        public string Code
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public DateTime BeginDate
        {
            get;
            set;
        }
        public DateTime EndDate
        {
            get;
            set;
        }
        public int Version
        {
            get
            {
                return -1;
            }
            set { }
        }

        string _CodeFirstDisplay = "";
        public string CodeFirstDisplay
        {
            get
            {
                return _CodeFirstDisplay;
            }
            set { _CodeFirstDisplay = value; }
        }

        string _DescriptionFirstDisplay = "";
        public string DescriptionFirstDisplay
        {
            get
            {
                return _DescriptionFirstDisplay;
            }
            set { _DescriptionFirstDisplay = value; }
        }

        /// <summary>
        /// BeginDate.Value and EndDate.Value throw InvalidOperationException when the entity lacks
        /// a date. The display strings join code and description with one space, in both orders.
        /// </summary>
        public static explicit operator clsProceduresData(ProvidedServer.Procedures orig)
        {
            return new clsProceduresData
            {
                Code = orig.Code,
                Description = orig.Description,
                BeginDate = orig.BeginDate.Value,
                EndDate = orig.EndDate.Value,
                CodeFirstDisplay = orig.Code + " " + orig.Description,
                DescriptionFirstDisplay = orig.Description + " " + orig.Code
            };
        }

    }


}
