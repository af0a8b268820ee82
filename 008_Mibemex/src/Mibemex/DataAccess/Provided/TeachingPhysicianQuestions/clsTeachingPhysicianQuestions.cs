/*
 * Persists TeachingPhysicianQuestions rows, opening and disposing a context from clsProvided in
 * each method. Add and update copy values by reflection from same-named properties on
 * clsTeachPhysicianQuestionsData into the entity and ignore each property that fails. Update and
 * delete use the first row whose Number matches. One read builds an array through
 * DataConversion.CopyProperties before the context closes, and the other returns the rows active
 * on a date as a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Mibemex.DataAccess.Provided.TeachingPhysicianQuestions
{
    internal class clsTeachingPhysicianQuestions
    {
        private clsProvided cls_Provided;

        public clsTeachingPhysicianQuestions(clsProvided _Provided)
        {
            this.cls_Provided = _Provided;
        }

        // AddTeachingPhysicianQuestions New 05/23/2007
        public void AddTeachingPhysicianQuestions(clsTeachPhysicianQuestionsData TPQData)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                ProvidedServer.TeachingPhysicianQuestions _NewTeachingPhysQuest = new ProvidedServer.TeachingPhysicianQuestions();

                // Properties are iterated from the entity side. MasterID has no counterpart on
                // clsTeachPhysicianQuestionsData, so it is given a new GUID string.
                PropertyInfo[] TeachPhysPropertyInfo = _NewTeachingPhysQuest.GetType().GetProperties();
                Type TPQDataType = TPQData.GetType();

                foreach (PropertyInfo item in TeachPhysPropertyInfo)
                {
                    // MasterID is never copied from TPQData. This branch only makes its own attempt,
                    // swallows any failure, and skips the normal copy.
                    if (item.Name == "MasterID")
                    {
                        try
                        {
                            item.SetValue(_NewTeachingPhysQuest, Guid.NewGuid().ToString("N"), null);
                        }
                        catch
                        {

                        }

                        continue;
                    }

                    try
                    {
                        // Source ints and DateTimes are boxed into the nullable entity properties
                        // unchanged, so 0 or DateTime.MinValue is stored rather than null.
                        item.SetValue(_NewTeachingPhysQuest, TPQDataType.GetProperty(item.Name).GetValue(TPQData, null), null);
                    }
                    catch
                    {

                    }
                }

                _Context.TeachingPhysicianQuestions.Add(_NewTeachingPhysQuest);
                // A failing save throws from here, unlike the per-property errors swallowed above.
                _Context.SaveChanges();
            }
        }

        // UpdateTeachingPhysicianQuestions New 05/23/2007
        public void UpdateTeachingPhysicianQuestions(clsTeachPhysicianQuestionsData TPQData)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // First throws InvalidOperationException when no row has this Number, and
                // duplicates leave every row but the first unchanged.
                ProvidedServer.TeachingPhysicianQuestions _NewTeachPhysQuest =
                    _Context.TeachingPhysicianQuestions.Where(p => p.Number == TPQData.Number).First();

                PropertyInfo[] ItemProperty = _NewTeachPhysQuest.GetType().GetProperties();
                Type TPQDataType = TPQData.GetType();

                foreach (PropertyInfo item in ItemProperty)
                {
                    try
                    {
                        // MasterID has no source property, so its lookup throws, the catch
                        // swallows it, and the stored value is kept.
                        item.SetValue(_NewTeachPhysQuest, TPQDataType.GetProperty(item.Name).GetValue(TPQData, null), null);
                    }
                    catch
                    {
                    }
                }

                _Context.SaveChanges();
            }
        }

        // DeleteTeachingPhysicianQuestions New 05/23/2007
        public void DeleteTeachingPhysicianQuestions(int _Number)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // No match throws from First, and with duplicate Numbers only one row is removed.
                ProvidedServer.TeachingPhysicianQuestions _Delete =
                    _Context.TeachingPhysicianQuestions.Where(p => p.Number == _Number).First();

                _Context.TeachingPhysicianQuestions.Remove(_Delete);
                _Context.SaveChanges();
            }
        }

        // GetTeachingPhysicianQuestions New 05/23/2007
        public IEnumerable<clsTeachPhysicianQuestionsData> GetTeachingPhysicianQuestions()
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                var QuestionList = (from _TPQ in _Context.TeachingPhysicianQuestions
                                    select _TPQ);

                int Counter = 0;
                // Count and the foreach each query the set, and the array is filled inside the
                // using block so the rows are read before the context is disposed.
                clsTeachPhysicianQuestionsData[] array = new clsTeachPhysicianQuestionsData[QuestionList.Count()];

                foreach (ProvidedServer.TeachingPhysicianQuestions _TPQ in QuestionList)
                {
                    array[Counter] = DataConversion.CopyProperties<clsTeachPhysicianQuestionsData, ProvidedServer.TeachingPhysicianQuestions>(_TPQ,
                        true);
                    Counter++;
                }

                return array.AsEnumerable();
            }
        }

        // GetTeachingPhysicianQuestions New 05/23/2007
        public DataTable GetTeachingPhysicianQuestions(DateTime _Date)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // Both bounds are inclusive, so a row whose BeginDate equals _Date is returned.
                // Rows with a null BeginDate or EndDate fail the comparison and are left out.
                return DataConversion.LINQToDataTable(from _TPQ in _Context.TeachingPhysicianQuestions
                                                      where _TPQ.BeginDate <= _Date && _TPQ.EndDate >= _Date
                                                      select _TPQ);
            }
        }
    }
}
