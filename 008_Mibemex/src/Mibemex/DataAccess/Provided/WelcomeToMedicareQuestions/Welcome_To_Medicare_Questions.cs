/*
 * Defines the data shape for welcome-to-Medicare question rows and a facade that sends each add,
 * update, delete and read call directly to clsWelcomeToMedicare. The constructor builds one
 * clsProvided and shares it with the worker, which opens a context per call. Reads return either
 * every row as clsWelcomeToMedicareData or, for a given date, the rows whose range covers it as a
 * DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mibemex.DataAccess.Provided.WelcomeToMedicareQuestions
{
    public class clsWelcomeToMedicareData
    {

        public int Number { get; set; }
        public string Question { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Copied by name into the entity's nullable serviceTypeID on add and update, and stored as
        /// 0 unless set.
        /// </summary>
        public int serviceTypeID { get; set; }
        public int subserviceTypeID { get; set; }
    }
    public class Welcome_To_Medicare_Questions
    {
        private clsProvided cls_Provided;
        private clsWelcomeToMedicare cls_WelcomeToMedicare;

        public Welcome_To_Medicare_Questions()
        {
            this.cls_Provided = new clsProvided();
            this.cls_WelcomeToMedicare = new clsWelcomeToMedicare(this.cls_Provided);
        }

        // AddWelcomeToMedicare New 05/22/2007
        public void AddWelcomeToMedicare(clsWelcomeToMedicareData WTMData)
        {
            this.cls_WelcomeToMedicare.AddWelcomeToMedicare(WTMData);
        }

        // UpdateWelcomeToMedicare New 05/22/2007
        public void UpdateWelcomeToMedicare(clsWelcomeToMedicareData WTMData)
        {
            this.cls_WelcomeToMedicare.UpdateWelcomeToMedicare(WTMData);
        }

        // DeleteWelcomeToMedicare New 05/22/2007
        public void DeleteWelcomeToMedicare(int _Number)
        {
            this.cls_WelcomeToMedicare.DeleteWelcomeToMedicare(_Number);
        }

        // GetWelcomeToMedicare New 05/22/2007
        public IEnumerable<clsWelcomeToMedicareData> GetWelcomeToMedicare()
        {
            return this.cls_WelcomeToMedicare.GetWelcomeToMedicare();
        }

        // GetWelcomeToMedicare New 05/22/2007
        public DataTable GetWelcomeToMedicare(DateTime _Date)
        {
            return this.cls_WelcomeToMedicare.GetWelcomeToMedicare(_Date);
        }
    }
}
