/*
 * Exposes note-macro operations (add, update, delete, lookup by office, name or ID, XML export,
 * save) as a thin facade: every public method forwards its arguments unchanged to one
 * clsNoteMacros instance and returns its result as is. That instance is built once in the
 * constructor and shared by all later calls, so all calls on one NoteMacros object go through the
 * same clsOffice and the same (possibly null) OfficeServer.efOffice context. Any validation,
 * querying or persistence happens inside clsNoteMacros, not here.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Mibemex.DataAccess.Office;

namespace Mibemex.DataAccess.Office.NoteMacros
{
    public class NoteMacros
    {
        clsOffice cls_Office;
        clsNoteMacros cls_NoteMacros;

        /// <summary>
        /// Passes null as the context, so clsNoteMacros receives no OfficeServer.efOffice from this
        /// object and whatever it does without one applies to every call.
        /// </summary>
        public NoteMacros()
        {
            cls_Office = new clsOffice();
            cls_NoteMacros = new clsNoteMacros(cls_Office, null);
        }

        /// <summary>
        /// Hands the caller's context to clsNoteMacros, so operations through this object work
        /// against that same context instance rather than one of their own.
        /// </summary>
        public NoteMacros(OfficeServer.efOffice ef_Office)
        {
            cls_Office = new clsOffice();
            cls_NoteMacros = new clsNoteMacros(cls_Office, ef_Office);
        }

        public void AddNoteMacro(clsNoteMacrosData MData)
        {
            cls_NoteMacros.AddNoteMacros(MData);
        }

        /// <summary>
        /// Routes to the same clsNoteMacros.AddNoteMacros name as AddNoteMacro; the overload is
        /// chosen by the argument type.
        /// </summary>
        public void AddNoteMacros(IEnumerable<clsNoteMacrosData> MData)
        {
            cls_NoteMacros.AddNoteMacros(MData);
        }

        public void UpdateNoteMacro(clsNoteMacrosData MData)
        {
            cls_NoteMacros.UpdateNoteMacro(MData);
        }

        public void DeleteNoteMacro(string _OfficeID, string _NoteMacroID)
        {
            cls_NoteMacros.DeleteNoteMacro(_OfficeID, _NoteMacroID);
        }

        public void DeleteNoteMacros(string _OfficeID)
        {
            cls_NoteMacros.DeleteNoteMacros(_OfficeID);
        }

        public clsNoteMacrosData GetNoteMacro(string _OfficeID, string _NoteMacroName)
        {
            return cls_NoteMacros.GetNoteMacro(_OfficeID, _NoteMacroName);
        }

        public clsNoteMacrosData GetNoteMacroByID(string _NoteMacroID)
        {
            return cls_NoteMacros.GetNoteMacroByID(_NoteMacroID);
        }

        public IEnumerable<clsNoteMacrosData> GetNoteMacros(string _OfficeID)
        {
            return cls_NoteMacros.GetNoteMacros(_OfficeID);
        }

        public IEnumerable<clsNoteMacrosData> GetComparableNoteMacros(string _NoteMacroName,
                                                                            string Office1ID,
                                                                            string Office2ID)
        {
            return cls_NoteMacros.GetComparableNoteMacros(_NoteMacroName,
                                                          Office1ID,
                                                          Office2ID);
        }
        /// <summary>
        /// Overloads are chosen at compile time by argument type: a List&lt;string&gt; binds to the
        /// macro-ID overload below, any other IEnumerable&lt;string&gt; to this office-ID overload.
        /// </summary>
        public clsNoteMacrosData[] GetNoteMacros(IEnumerable<string> _OfficeID)
        {
            return cls_NoteMacros.GetNoteMacros(_OfficeID);
        }

        public List<clsNoteMacrosData> GetNoteMacros(List<string> macroIDs)
        {
            return cls_NoteMacros.GetNoteMacros(macroIDs);
        }

        public XDocument GetNoteMacrosXML(List<string> macIDs)
        {
            return cls_NoteMacros.GetNoteMacrosXML(macIDs);
        }

        public void SaveNoteMacro(clsNoteMacrosData SelectedNoteMacro)
        {
            cls_NoteMacros.SaveNoteMacro(SelectedNoteMacro);
        }

    }
}
