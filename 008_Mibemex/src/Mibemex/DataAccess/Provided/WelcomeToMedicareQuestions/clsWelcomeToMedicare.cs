/*
 * Saves and loads WelcomeToMedicareQuestions rows, opening and disposing a context from
 * clsProvided in each method. Add and update copy values by reflection from
 * clsWelcomeToMedicareData into the entity, including serviceTypeID and subserviceTypeID. Update
 * and delete find the first row whose Number matches. The full read converts rows with
 * DataConversion.CopyProperties into an array before the context closes, and the dated read
 * returns the rows active on that day as a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Mibemex.DataAccess.Provided.WelcomeToMedicareQuestions
{
    internal class clsWelcomeToMedicare
    {
        private clsProvided cls_Provided;

        public clsWelcomeToMedicare(clsProvided _Provided)
        {
            this.cls_Provided = _Provided;
        }

        // AddWelcomeToMedicare New 05/22/2007
        public void AddWelcomeToMedicare(clsWelcomeToMedicareData WTMData)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                ProvidedServer.WelcomeToMedicareQuestions _NewWelcome = new ProvidedServer.WelcomeToMedicareQuestions();

                // The copy is driven by the entity's properties, not the data class's. Entity
                // properties with no counterpart on clsWelcomeToMedicareData make GetProperty
                // return null; the empty catch swallows the error and leaves the property at its
                // default.
                PropertyInfo[] ProvidedServerPropertyInfo = _NewWelcome.GetType().GetProperties();
                Type clsWelcomeType = WTMData.GetType();

                foreach (PropertyInfo item in ProvidedServerPropertyInfo)
                {
                    // MasterID is never taken from the caller. This branch sets it from a fresh Guid
                    // string, any failure is swallowed, and the loop moves on.
                    if (item.Name == "MasterID")
                    {
                        try
                        {
                            item.SetValue(_NewWelcome, Guid.NewGuid().ToString("N"), null);
                        }
                        catch
                        {

                        }

                        continue;
                    }

                    try
                    {
                        // Each int or DateTime source value is boxed into the matching nullable
                        // entity property as it is, so a default 0 serviceTypeID or a
                        // DateTime.MinValue date is stored rather than null.
                        item.SetValue(_NewWelcome, clsWelcomeType.GetProperty(item.Name).GetValue(WTMData, null), null);
                    }
                    catch
                    {

                    }
                }

                _Context.WelcomeToMedicareQuestions.Add(_NewWelcome);
                _Context.SaveChanges();
            }
        }

        // UpdateWelcomeToMedicare New 05/22/2007
        public void UpdateWelcomeToMedicare(clsWelcomeToMedicareData WTMData)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // First throws InvalidOperationException when no row has this Number, and with
                // duplicates only the first row returned is updated.
                ProvidedServer.WelcomeToMedicareQuestions _NewWelcome =
                    _Context.WelcomeToMedicareQuestions.Where(p => p.Number == WTMData.Number).First();

                PropertyInfo[] ItemProperty = _NewWelcome.GetType().GetProperties();
                Type WTMDataType = WTMData.GetType();

                foreach (PropertyInfo item in ItemProperty)
                {
                    try
                    {
                        // MasterID has no source property, so its lookup throws, the catch
                        // swallows it, and the row keeps its MasterID.
                        item.SetValue(_NewWelcome, WTMDataType.GetProperty(item.Name).GetValue(WTMData, null), null);
                    }
                    catch
                    {
                    }
                }

                _Context.SaveChanges();
            }
        }

        // DeleteWelcomeToMedicare New 05/22/2007
        public void DeleteWelcomeToMedicare(int _Number)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // No match throws from First, and with duplicate Numbers only one row is removed.
                ProvidedServer.WelcomeToMedicareQuestions _Delete =
                    _Context.WelcomeToMedicareQuestions.Where(p => p.Number == _Number).First();

                _Context.WelcomeToMedicareQuestions.Remove(_Delete);
                _Context.SaveChanges();
            }
        }

        // GetWelcomeToMedicare New 05/22/2007
        public IEnumerable<clsWelcomeToMedicareData> GetWelcomeToMedicare()
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                var QuestionList = (from _WTM in _Context.WelcomeToMedicareQuestions
                                    select _WTM);

                int Counter = 0;
                // Count and the foreach each query the set, and the array is filled inside the
                // using block so the rows are read before disposal.
                clsWelcomeToMedicareData[] array = new clsWelcomeToMedicareData[QuestionList.Count()];

                foreach (ProvidedServer.WelcomeToMedicareQuestions _WTM in QuestionList)
                {
                    array[Counter] = DataConversion.CopyProperties<clsWelcomeToMedicareData, ProvidedServer.WelcomeToMedicareQuestions>(_WTM,
                        true);
                    Counter++;
                }

                return array.AsEnumerable();
            }
        }

        // GetWelcomeToMedicare New 05/22/2007
        public DataTable GetWelcomeToMedicare(DateTime _Date)
        {
            using (ProvidedServer.efProvided _Context = this.cls_Provided.GetEntity(false, false, false))
            {
                // Both bounds are inclusive. Rows with a null BeginDate or EndDate fail the
                // comparison and are not returned.
                return DataConversion.LINQToDataTable(from _WTM in _Context.WelcomeToMedicareQuestions
                                                      where _WTM.BeginDate <= _Date && _WTM.EndDate >= _Date
                                                      select _WTM);
            }
        }
    }
}
