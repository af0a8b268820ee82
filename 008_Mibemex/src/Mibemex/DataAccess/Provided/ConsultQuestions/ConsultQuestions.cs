/*
 * Maps ConsultQuestions rows between the nullable entity and a data class with plain value types,
 * and exposes add, update, delete and read calls that pass straight through to
 * clsConsultQuestions. When an entity is converted to the data class, a null int becomes -1 and a
 * null date becomes DateTime.MinValue. CopyProperties turns those sentinels back into null when it
 * writes into an entity. The facade builds one clsProvided in its constructor and hands it to the
 * worker, which opens a new context on every call, so no row state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mibemex.DataAccess.Provided.ConsultQuestions
{
    public class clsConsultQuestionsData
    {
        /// <summary>
        /// Holds -1 when the entity's Number was null, while 0 is treated as a real value and
        /// passed back unchanged.
        /// </summary>
        public int Number { get; set; }
        public string Question { get; set; }
        public int Continue { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }

        // ConsultQuestions Link 05/24/07
        public static explicit operator clsConsultQuestionsData(ProvidedServer.ConsultQuestions orig)
        {
            if (orig == null)
                return null;

            clsConsultQuestionsData dest = new clsConsultQuestionsData();

            // Example: an entity with Number null and Continue 3 becomes Number -1 and Continue 3,
            // and its MasterID is not carried over.
            dest.Number = orig.Number ?? -1;
            dest.Question = orig.Question;
            dest.Continue = orig.Continue ?? -1;
            dest.BeginDate = orig.BeginDate ?? DateTime.MinValue;
            dest.EndDate = orig.EndDate ?? DateTime.MinValue;

            return dest;
        }

        // ConsultQuestions Link 05/24/07
        public static void CopyProperties(clsConsultQuestionsData orig, ProvidedServer.ConsultQuestions dest)
        {
            if (dest != null && orig == null)
            {
                dest = null;
            }
            else if (dest == null && orig != null)
            {
                dest = new ProvidedServer.ConsultQuestions();
            }

            if (orig == null || dest == null)
                return;

            // This reverses the explicit operator: -1 becomes null again and any other number is
            // copied as it is, so a null that came in as -1 goes back out as null.
            dest.Number = (orig.Number != -1) ? orig.Number : (int?)null;
            dest.Question = orig.Question;
            dest.Continue = (orig.Continue != -1) ? orig.Continue : (int?)null;
            dest.BeginDate = (orig.BeginDate != DateTime.MinValue) ? orig.BeginDate : (DateTime?)null;
            // The DateTime.MinValue check mirrors the operator's date default, so both dates
            // round-trip to null the same way.
            dest.EndDate = (orig.EndDate != DateTime.MinValue) ? orig.EndDate : (DateTime?)null;
        }
    }
    public class ConsultQuestions
    {
        private clsProvided cls_Provided;
        private clsConsultQuestions cls_ConsultQuestions;

        public ConsultQuestions()
        {
            this.cls_Provided = new clsProvided();
            this.cls_ConsultQuestions = new clsConsultQuestions(this.cls_Provided);
        }

        // AddConsultQuestions New 05/18/2007
        public void AddConsultQuestions(clsConsultQuestionsData Data)
        {
            this.cls_ConsultQuestions.AddConsultQuestions(Data);
        }

        // Update_ConsultQuestions New 05/22/2007
        public void UpdateConsultQuestions(clsConsultQuestionsData Data)
        {
            this.cls_ConsultQuestions.UpdateConsultQuestions(Data);
        }

        public void DeleteConsultQuestions(int _QuestID)
        {
            this.cls_ConsultQuestions.DeleteConsultQuestions(_QuestID);
        }

        // GetConsultQuestions New 05/24/2007
        public IEnumerable<clsConsultQuestionsData> GetConsultQuestions()
        {
            return this.cls_ConsultQuestions.GetConsultQuestions();
        }

        // GetConsultQuestions New 05/23/2007
        public DataTable GetConsultQuestions(DateTime _Date)
        {
            return this.cls_ConsultQuestions.GetConsultQuestions(_Date);
        }
    }
}
