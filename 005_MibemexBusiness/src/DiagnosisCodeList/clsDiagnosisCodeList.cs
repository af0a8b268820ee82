/*
 * Holds one diagnosis code entry with its validity dates, version, code, description and display
 * text, and has no logic of its own.
 */
using System;

namespace Mibemex.Business.DiagnosisCodeList
{
    public class clsDiagnosisCodeList
    {
        public DateTime beginDate;
        public DateTime endDate;
        public int Version;
        public string Code { get; set; }
        public string Description { get; set; }
        public string Display { get; set; }

        public clsDiagnosisCodeList() 
        {

        }
    }
}
