/*
 * Reads and writes ConsultQuestions rows through a context from clsProvided, opening and disposing
 * a fresh one in every method. Adds and updates copy values by reflection, matching each entity
 * property to a same-named property on clsConsultQuestionsData and silently skipping any that
 * fail. Update and delete find their row by Number with First. Reads pull every row into an array
 * before the context closes, or return the rows for one date as a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Mibemex.DataAccess.Provided.ConsultQuestions
{
    // Provided for ConsultQuestions DataAccess
    internal class clsConsultQuestions
    {
        /// <summary>
        /// Shared with the facade that built it and used by each method only to open a context.
        /// </summary>
        private clsProvided cls_Provided;

        public clsConsultQuestions(clsProvided _Provided)
        {
            this.cls_Provided = _Provided;
        }

        // AddConsultQuestions New 05/18/2007
        public void AddConsultQuestions(clsConsultQuestionsData CQData)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // Entity properties drive the copy. MasterID has no source in CQData, so it is
                // given a new GUID string.
                ProvidedServer.ConsultQuestions _NewConsultQuest = new ProvidedServer.ConsultQuestions();
                PropertyInfo[] ConsultPropertyInfo = _NewConsultQuest.GetType().GetProperties();
                Type CQDataType = CQData.GetType();

                foreach (PropertyInfo item in ConsultPropertyInfo)
                {
                    // MasterID is never taken from CQData in this overload.
                    if (item.Name == "MasterID")
                    {
                        try
                        {
                            item.SetValue(_NewConsultQuest, Guid.NewGuid().ToString("N"), null);
                        }
                        catch
                        {

                        }

                        continue;
                    }

                    try
                    {
                        // Values are copied without sentinel mapping: an int is boxed into the
                        // int? property and DateTime.MinValue is stored as MinValue, not null. An
                        // entity property with no counterpart makes GetProperty return null, the
                        // call throws, and the catch swallows it.
                        item.SetValue(_NewConsultQuest, CQDataType.GetProperty(item.Name).GetValue(CQData, null), null);
                    }
                    catch
                    {

                    }
                }

                _Context.ConsultQuestions.Add(_NewConsultQuest);
                _Context.SaveChanges();
            }
        }

        // Update_ConsultQuestions New 05/22/2007
        public void UpdateConsultQuestions(clsConsultQuestionsData CQData)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // First throws InvalidOperationException when no row has this Number, and when
                // several rows share it only the first one returned is changed.
                ProvidedServer.ConsultQuestions _NewConsultQuest =
                    _Context.ConsultQuestions.Where(p => p.Number == CQData.Number).First();

                PropertyInfo[] ItemProperty = _NewConsultQuest.GetType().GetProperties();
                Type CQDataType = CQData.GetType();

                foreach (PropertyInfo item in ItemProperty)
                {
                    try
                    {
                        // MasterID has no match on the data class, so its lookup throws inside the
                        // try and the stored MasterID is kept. Number is rewritten with the value
                        // the row was found by.
                        item.SetValue(_NewConsultQuest, CQDataType.GetProperty(item.Name).GetValue(CQData, null), null);
                    }
                    catch
                    {
                    }
                }
                _Context.SaveChanges();
            }
        }

        // DeleteConsultQuestions New 05/18/2007
        public void DeleteConsultQuestions(int _Number)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // Uses the same lookup as the update: no match throws, and with duplicate Numbers
                // only one row is removed.
                ProvidedServer.ConsultQuestions _DeleteConsultQuest =
                    _Context.ConsultQuestions.Where(p => p.Number == _Number).First();

                _Context.ConsultQuestions.Remove(_DeleteConsultQuest);
                _Context.SaveChanges();
            }
        }

        // AddConsultQuestions New 05/18/2007
        public void AddConsultQuestions(DataTable _Table)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // Every row is added to one context and saved by the single SaveChanges after the
                // loop.
                foreach (DataRow dr in _Table.Rows)
                {
                    // Declaration for adding .
                    ProvidedServer.ConsultQuestions _NewConsultQuest = new ProvidedServer.ConsultQuestions();

                    // Like the single-item overload, this one takes Number from the input.
                    _NewConsultQuest.Number = DataConversion.ToInteger(dr["Number"].ToString());
                    // A DBNull cell gives an empty string here, and a column absent from the table
                    // makes the indexer throw ArgumentException. Only Number, Question and
                    // Continue are set, so MasterID, BeginDate and EndDate stay null.
                    _NewConsultQuest.Question = dr["Question"].ToString();
                    _NewConsultQuest.Continue = DataConversion.ToInteger(dr["Continue"].ToString());

                    // Add Questions To Provided Database.
                    _Context.ConsultQuestions.Add(_NewConsultQuest);
                }
                _Context.SaveChanges();
            }
        }

        // GetConsultQuestions New 05/23/2007
        public IEnumerable<clsConsultQuestionsData> GetConsultQuestions()
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {

                var QuestionList = (from _CQ in _Context.ConsultQuestions
                                    select _CQ);

                int Counter = 0;
                // Count runs its own query and the foreach runs the select again to fill the
                // array. Filling it inside the using block reads the rows before the context is
                // disposed.
                clsConsultQuestionsData[] array = new clsConsultQuestionsData[QuestionList.Count()];

                foreach (ProvidedServer.ConsultQuestions _CQ in QuestionList)
                {
                    // The explicit operator turns a null Number or Continue into -1 and null dates
                    // into DateTime.MinValue.
                    array[Counter] = (clsConsultQuestionsData)_CQ;
                    Counter++;
                }

                return array.AsEnumerable();
            }
        }

        // GetConsultQuestions New 05/23/2007
        public DataTable GetConsultQuestions(DateTime _Date)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // Both bounds are inclusive, so a row whose EndDate equals _Date is returned. A
                // row with a null BeginDate or EndDate fails the comparison and is left out.
                return DataConversion.LINQToDataTable(from _CQ in _Context.ConsultQuestions
                                                      where _CQ.BeginDate <= _Date && _CQ.EndDate >= _Date
                                                      select _CQ);
            }
        }
    }
}
