/*
 * Stores and loads IncidentToQuestions rows, opening and disposing a context from clsProvided in
 * each method. Add and update copy values by reflection from same-named properties on
 * clsIncidentToQuestionsData into the entity and swallow every per-property failure. Add also
 * gives MasterID a fresh GUID string. Update and delete act on the first row whose Number matches.
 * The read converts each entity with DataConversion.CopyProperties into an array that is filled
 * before the context closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Mibemex.DataAccess.Provided.IncidentToQuestions
{
    internal class clsIncidentToQuestions
    {
        private clsProvided cls_Provided;

        public clsIncidentToQuestions(clsProvided _Provided)
        {
            this.cls_Provided = _Provided;
        }

        // AddIncidentToQuestions New 05/24/2007
        public void AddIncidentToQuestions(clsIncidentToQuestionsData ITQData)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                ProvidedServer.IncidentToQuestions _NewIncidentQuest = new ProvidedServer.IncidentToQuestions();
                // The copy runs over the entity's properties. MasterID finds no match on
                // clsIncidentToQuestionsData, so it is given a new GUID string.
                PropertyInfo[] IncidentPropertyInfo = _NewIncidentQuest.GetType().GetProperties();
                Type ITQDataType = ITQData.GetType();

                foreach (PropertyInfo item in IncidentPropertyInfo)
                {
                    // MasterID is skipped in the normal copy and is never read from ITQData.
                    if (item.Name == "MasterID")
                    {
                        try
                        {
                            item.SetValue(_NewIncidentQuest, Guid.NewGuid().ToString("N"), null);
                        }
                        catch
                        {

                        }

                        continue;
                    }

                    try
                    {
                        // Int and DateTime source values are boxed into the nullable entity
                        // properties as they are, so a default 0 Number or a DateTime.MinValue
                        // date is stored rather than null.
                        item.SetValue(_NewIncidentQuest, ITQDataType.GetProperty(item.Name).GetValue(ITQData, null), null);
                    }
                    catch
                    {

                    }
                }

                _Context.IncidentToQuestions.Add(_NewIncidentQuest);
                // The new row is saved at once, and a failing save throws from here rather than
                // being swallowed like the property errors above.
                _Context.SaveChanges();
            }
        }

        // UpdateIncidentToQuestions New 05/24/2007
        public void UpdateIncidentToQuestions(clsIncidentToQuestionsData ITQData)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // First throws InvalidOperationException when no row carries this Number.
                ProvidedServer.IncidentToQuestions _NewIncidentQuest =
                    _Context.IncidentToQuestions.Where(p => p.Number == ITQData.Number).First();

                PropertyInfo[] ItemProperty = _NewIncidentQuest.GetType().GetProperties();
                Type ITQDataType = ITQData.GetType();

                foreach (PropertyInfo item in ItemProperty)
                {
                    try
                    {
                        // MasterID has no source property, so its lookup throws, the catch
                        // swallows it, and the stored MasterID is kept.
                        item.SetValue(_NewIncidentQuest, ITQDataType.GetProperty(item.Name).GetValue(ITQData, null), null);
                    }
                    catch
                    {
                    }
                }
                _Context.SaveChanges();
            }
        }

        // DeleteIncidentToQuestions New 05/24/2007
        public void DeleteIncidentToQuestions(int _Number)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // No match throws from First, and with duplicate Numbers only the first row
                // returned is removed.
                ProvidedServer.IncidentToQuestions _DeleteQuest =
                    _Context.IncidentToQuestions.Where(p => p.Number == _Number).First();

                _Context.IncidentToQuestions.Remove(_DeleteQuest);
                _Context.SaveChanges();
            }
        }

        // GetIncidentToQuestions New 05/24/2007
        public IEnumerable<clsIncidentToQuestionsData> GetIncidentToQuestions()
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                var QuestionList = (from _ITQ in _Context.IncidentToQuestions
                                    select _ITQ);

                int Counter = 0;
                // Count and the foreach each query the set. The array is filled inside the using
                // block, so every row is read before the context is disposed.
                clsIncidentToQuestionsData[] array = new clsIncidentToQuestionsData[QuestionList.Count()];

                foreach (ProvidedServer.IncidentToQuestions _ITQ in QuestionList)
                {
                    array[Counter] = DataConversion.CopyProperties<clsIncidentToQuestionsData, ProvidedServer.IncidentToQuestions>(_ITQ,
                        true);
                    Counter++;
                }

                return array.AsEnumerable();
            }
        }
    }
}
