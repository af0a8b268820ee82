/*
 * Public facade for medical necessity questions. It forwards add, update, delete and two kinds of
 * read to the internal clsMedicalNecessityQuestions. One read returns every question as data
 * objects. The other returns a DataTable of the questions in force on a given date.
 * clsMedicalNecessityQuestionsData carries values both ways.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ProvidedServer;
using Mibemex.DataAccess.Provided.MedicalNecessityQuestions;

namespace Mibemex.DataAccess.Provided.MedicalNecessityQuestions
{
    public class clsMedicalNecessityQuestionsData
    {
        /// <summary>
        /// Number is the field the worker matches to find a row for update and delete.
        /// </summary>
        public int Number { get; set; }
        public string Question { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class MedicalNecessityQuestions
    {
        private clsProvided cls_Provided;
        private clsMedicalNecessityQuestions cls_MedicalNecessityQuestions;

        public MedicalNecessityQuestions()
        {
            cls_Provided = new clsProvided();
            cls_MedicalNecessityQuestions = new clsMedicalNecessityQuestions(cls_Provided);
        }

        public void AddMedicalNecessityQuestions(clsMedicalNecessityQuestionsData MNQData)
        {
            cls_MedicalNecessityQuestions.AddMedicalNecessityQuestions(MNQData);
        }

        public void UpdateMedicalNecessityQuestions(clsMedicalNecessityQuestionsData MNQData)
        {
            cls_MedicalNecessityQuestions.UpdateMedicalNecessityQuestions(MNQData);
        }

        public void DeleteMedicalNecessityQuestions(int _Number)
        {
            cls_MedicalNecessityQuestions.DeleteMedicalNecessityQuestions(_Number);
        }

        public IEnumerable<clsMedicalNecessityQuestionsData> GetMedicalNecessityQuestions()
        {
            return cls_MedicalNecessityQuestions.GetMedicalNecessityQuestions();
        }
        /// <summary>
        /// Unlike the list overload, this returns a DataTable holding only the questions whose date
        /// range covers _Date.
        /// </summary>
        public DataTable GetMedicalNecessityQuestions(DateTime _Date)
        {
            return cls_MedicalNecessityQuestions.GetMedicalNecessityQuestions( _Date);
        }
    }
}
