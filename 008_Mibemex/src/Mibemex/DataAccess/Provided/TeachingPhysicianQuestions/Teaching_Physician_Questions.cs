/*
 * Defines the data shape for teaching physician question rows and a facade whose methods hand each
 * call straight to clsTeachingPhysicianQuestions. The constructor creates one clsProvided and
 * passes it to the worker, which opens a separate context per call, so the facade keeps no row
 * state. Two reads are offered: every row as clsTeachPhysicianQuestionsData, or the rows whose
 * date range covers a given day as a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mibemex.DataAccess.Provided.TeachingPhysicianQuestions
{
    public class clsTeachPhysicianQuestionsData
    {
        /// <summary>
        /// Update and delete use this to find the row, comparing it with the entity's nullable
        /// Number.
        /// </summary>
        public int Number { get; set; }
        public string Question { get; set; }
        public int Continue { get; set; }
        /// <summary>
        /// Left at DateTime.MinValue unless set, and add copies that value into the entity as it
        /// is.
        /// </summary>
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
    public class Teaching_Physician_Questions
    {
        private clsProvided cls_Provided;
        private clsTeachingPhysicianQuestions cls_TeachingPhysicianQuestions;

        public Teaching_Physician_Questions()
        {
            this.cls_Provided = new clsProvided();
            this.cls_TeachingPhysicianQuestions = new clsTeachingPhysicianQuestions(this.cls_Provided);
        }

        // AddTeachingPhysicianQuestions New 05/23/2007
        public void AddTeachingPhysicianQuestions(clsTeachPhysicianQuestionsData TPQData)
        {
            this.cls_TeachingPhysicianQuestions.AddTeachingPhysicianQuestions(TPQData);
        }

        // UpdateTeachingPhysicianQuestions New 05/23/2007
        public void UpdateTeachingPhysicianQuestions(clsTeachPhysicianQuestionsData TPQData)
        {
            this.cls_TeachingPhysicianQuestions.UpdateTeachingPhysicianQuestions(TPQData);
        }

        // DeleteTeachingPhysicianQuestions New 05/23/2007
        public void DeleteTeachingPhysicianQuestions(int _Number)
        {
            this.cls_TeachingPhysicianQuestions.DeleteTeachingPhysicianQuestions(_Number);
        }

        // GetTeachingPhysicianQuestions New 05/23/2007
        public IEnumerable<clsTeachPhysicianQuestionsData> GetTeachingPhysicianQuestions()
        {
            return this.cls_TeachingPhysicianQuestions.GetTeachingPhysicianQuestions();
        }

        // GetTeachingPhysicianQuestions New 05/23/2007
        public DataTable GetTeachingPhysicianQuestions(DateTime _Date)
        {
            return this.cls_TeachingPhysicianQuestions.GetTeachingPhysicianQuestions(_Date);
        }
    }
}
