/*
 * Defines the data shape for IncidentToQuestions rows and a facade that forwards add, update,
 * delete and read calls one-to-one to clsIncidentToQuestions. The constructor builds one
 * clsProvided and shares it with the worker, which opens its own context for each call. This data
 * class has no conversion operator, so values move between it and the entity by reflection.
 */
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.IncidentToQuestions
{
    public class clsIncidentToQuestionsData
    {
        /// <summary>
        /// Matched by name to the entity's nullable Number; update and delete find rows by it.
        /// </summary>
        public int Number { get; set; }
        public string Question { get; set; }
        public int Continue { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
    public class IncidentToQuestions
    {
        private clsProvided cls_Provided;
        private clsIncidentToQuestions cls_IncidentToQuestions;

        public IncidentToQuestions()
        {
            this.cls_Provided = new clsProvided();
            this.cls_IncidentToQuestions = new clsIncidentToQuestions(this.cls_Provided);
        }

        // AddIncidentToQuestions New 05/24/2007
        public void AddIncidentToQuestions(clsIncidentToQuestionsData ITQData)
        {
            this.cls_IncidentToQuestions.AddIncidentToQuestions(ITQData);
        }

        // UpdateIncidentToQuestions New 05/24/2007
        public void UpdateIncidentToQuestions(clsIncidentToQuestionsData ITQData)
        {
            this.cls_IncidentToQuestions.UpdateIncidentToQuestions(ITQData);
        }

        // DeleteIncidentToQuestions New 05/24/2007
        public void DeleteIncidentToQuestions(int _Number)
        {
            this.cls_IncidentToQuestions.DeleteIncidentToQuestions(_Number);
        }

        // GetIncidentToQuestions New 05/24/2007
        public IEnumerable<clsIncidentToQuestionsData> GetIncidentToQuestions()
        {
            return this.cls_IncidentToQuestions.GetIncidentToQuestions();
        }
    }
}
