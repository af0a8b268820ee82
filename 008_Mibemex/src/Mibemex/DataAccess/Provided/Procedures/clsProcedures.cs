/*
 * Loads the procedure table in two shapes: typed clsProceduresData records, and
 * clsProcedureDisplay wrappers that add code-first and description-first strings plus cached
 * upper-case forms of them. Both loaders turn lazy loading off, read without tracking, materialize
 * every row inside the context, and then return the arrays they built. clsProcedureDisplay fixes
 * its display strings at construction and computes the upper-case versions on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.Procedures
{
    class clsProcedures
    {
        clsProvided cls_Provided;

        public clsProcedures(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }


        public IEnumerable<clsProceduresData> GetProcedures()
        {
            IQueryable<ProvidedServer.Procedures> _IQuery;
            List<ProvidedServer.Procedures> _List = null;


            clsProceduresData[] _ClsProcedures;

            using (efProvided _Provided = cls_Provided.GetEntity(true))
            {
                // With lazy loading off and AsNoTracking, the entities are not tracked and load no
                // related data on access, so they stay usable after the using block ends.
                _Provided.Configuration.LazyLoadingEnabled = false;

                _IQuery = _Provided.Procedures.AsNoTracking()
                        .Select(p => p);

                _List = _IQuery.ToList();
                int i = 0;
                _ClsProcedures = new clsProceduresData[_List.Count()];

                foreach (ProvidedServer.Procedures _Data in _List)
                {
                    // The explicit conversion reads BeginDate.Value and EndDate.Value, so a
                    // procedure stored without either date throws InvalidOperationException here.
                    _ClsProcedures[i] = (clsProceduresData)_Data;
                    i++;
                }
            }
            return _ClsProcedures;
        }

        public IEnumerable<clsProcedureDisplay> GetProcedureDisplays()
        {
            List<clsProceduresData> _List = null;


            clsProcedureDisplay[] _ClsProcedures;

            using (efProvided _Provided = cls_Provided.GetEntity(true))
            {
                _Provided.Configuration.LazyLoadingEnabled = false;
                // This projection runs in the query and turns a missing date into
                // DateTime.MinValue, so null dates do not throw here as they do in GetProcedures.
                // Only four fields are filled; the display strings come from the
                // clsProcedureDisplay constructor.
                _List = _Provided.Procedures.AsNoTracking().Select(p => new clsProceduresData()
                {
                    Code = p.Code, Description = p.Description,
                    BeginDate = p.BeginDate ?? DateTime.MinValue, EndDate = p.EndDate ?? DateTime.MinValue
                }).ToList();
                int i = 0;
                _ClsProcedures = new clsProcedureDisplay[_List.Count()];

                foreach (clsProceduresData _Data in _List)
                {
                    _ClsProcedures[i] = new clsProcedureDisplay(_Data);
                    i++;
                }
            }
            return _ClsProcedures;

        }

    }

    public class clsProcedureDisplay
    {
        public clsProceduresData Data;
        /// <summary>
        /// Writes the display strings into the passed object itself, so the caller's
        /// clsProceduresData changes too. Code "A1" with Description "Exam" gives "A1 Exam" and
        /// "Exam A1".
        /// </summary>
        public clsProcedureDisplay(clsProceduresData data)
        {
            data.CodeFirstDisplay = data.Code + " " + data.Description;
            data.DescriptionFirstDisplay = data.Description + " " + data.Code;

            Data = data;
        }

        public clsProcedureDisplay(ProvidedServer.Procedures orig)
        {
            Data = new clsProceduresData
            {
                Code = orig.Code,
                Description = orig.Description,
                BeginDate = orig.BeginDate.Value,
                EndDate = orig.EndDate.Value,
                CodeFirstDisplay = orig.Code + " " + orig.Description,
                DescriptionFirstDisplay = orig.Description + " " + orig.Code
            };
        }

        /// <summary>
        /// Computed on first read and never again, so later changes to Data.Code are not seen. A
        /// null code caches as an empty string.
        /// </summary>
        string _CodeUpper;
        public string Code
        {
            get
            {
                if(_CodeUpper == null)
                {
                    _CodeUpper = (Data.Code != null ? Data.Code.ToUpper() : "");
                }
                return _CodeUpper;
            }
        }

        public string CodeFirstDefault
        {
            get
            {
                return Data.CodeFirstDisplay;
            }
        }

        public string DescriptionFirstDefault
        {
            get
            {
                return Data.DescriptionFirstDisplay;
            }
        }

        public DateTime BeginDate
        {
            get
            {
                return Data.BeginDate;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return Data.EndDate;
            }
        }
        /// <summary>
        /// ToUpper uses the current culture. Neither constructor leaves the display string null,
        /// because concatenating with null still yields a string.
        /// </summary>
        string _CodeFirstUpper;
        public string CodeFirstUpper
        {
            get
            {
                if (_CodeFirstUpper == null)
                {
                    _CodeFirstUpper = CodeFirstDefault.ToUpper();
                }
                return _CodeFirstUpper;
            }
        }

        string _DescFirstUpper;
        public string DescriptionFirstUpper
        {
            get
            {
                if (_DescFirstUpper == null)
                {
                    _DescFirstUpper = DescriptionFirstDefault.ToUpper();
                }
                return _DescFirstUpper;
            }
        }
    }
}
