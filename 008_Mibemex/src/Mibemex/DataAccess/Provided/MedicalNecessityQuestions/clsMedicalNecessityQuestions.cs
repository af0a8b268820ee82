/*
 * Maps medical necessity question data objects to and from the stored entity set, opening and
 * disposing a context from clsProvided in every method. Add gives each new row a fresh MasterID
 * and copies the other same-named properties by reflection, skipping any that throw. Update and
 * delete find one row by Number. The reads either convert all rows with CopyProperties or filter
 * by date into a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ProvidedServer;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.MedicalNecessityQuestions;

namespace Mibemex.DataAccess.Provided.MedicalNecessityQuestions
{
    internal class clsMedicalNecessityQuestions
    {
        private clsProvided cls_Provided;

        public clsMedicalNecessityQuestions(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        public void AddMedicalNecessityQuestions(clsMedicalNecessityQuestionsData MNQData)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                ProvidedServer.MedicalNecessityQuestions x = new ProvidedServer.MedicalNecessityQuestions();

                Type tx = x.GetType();
                Type tMNQData = MNQData.GetType();

                foreach (PropertyInfo pi in tx.GetProperties())
                {
                    // MasterID has no source on the data object, so it is given a new hex key
                    // string.
                    if (pi.Name == "MasterID")
                    {
                        try
                        {
                            pi.SetValue(x, Guid.NewGuid().ToString("N"), null);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // Copies the same-named value from MNQData. A missing source property
                            // or an unsuitable type throws inside the try, and that property keeps
                            // its default.
                            pi.SetValue(x, tMNQData.GetProperty(pi.Name).GetValue(MNQData, null), null);
                        }
                        catch
                        {
                        }
                    }
                }
                _context.MedicalNecessityQuestions.Add(x);
                // A save failure reaches the caller.
                _context.SaveChanges();
            }
        }

        public void UpdateMedicalNecessityQuestions(clsMedicalNecessityQuestionsData MNQData)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // First throws when no question has this Number, so an update never inserts a row.
                ProvidedServer.MedicalNecessityQuestions i = _context.MedicalNecessityQuestions.Where(p => p.Number == MNQData.Number).First();

                Type ti = i.GetType();
                Type tMNQData = MNQData.GetType();

                // The data object has no MasterID property, so that lookup fails inside the try
                // and the stored MasterID stays unchanged.
                foreach (PropertyInfo pi in ti.GetProperties())
                {
                    try
                    {
                        pi.SetValue(i, tMNQData.GetProperty(pi.Name).GetValue(MNQData, null), null);
                    }
                    catch
                    {
                    }
                }
                _context.SaveChanges();
            }
        }

        public void DeleteMedicalNecessityQuestions(int _Number)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // A missing Number makes First throw before anything is removed.
                ProvidedServer.MedicalNecessityQuestions x = _context.MedicalNecessityQuestions.Where(p => p.Number == _Number).First();

                _context.MedicalNecessityQuestions.Remove(x);
                _context.SaveChanges();
            }
        }

        public IEnumerable<clsMedicalNecessityQuestionsData> GetMedicalNecessityQuestions()
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // The query is deferred, so Count() and the foreach below each query the database.
                IQueryable<ProvidedServer.MedicalNecessityQuestions> medicalnecessityquestionss = _context.MedicalNecessityQuestions.Select(p => p);

                int i = 0;
                // The array is sized from the row count, and an empty table gives a zero-length
                // array and an empty sequence.
                clsMedicalNecessityQuestionsData[] _out = new clsMedicalNecessityQuestionsData[medicalnecessityquestionss.Count()];
                foreach (ProvidedServer.MedicalNecessityQuestions _m in medicalnecessityquestionss)
                {
                    _out[i] = _m.CopyProperties<clsMedicalNecessityQuestionsData, ProvidedServer.MedicalNecessityQuestions>(true);
                    i += 1;
                }
                // The result is fully built before the context closes, so callers can enumerate it
                // later.
                return _out.AsEnumerable();
            }
        }
        public DataTable GetMedicalNecessityQuestions(DateTime _Date)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // Both ends of the range are inclusive. A question whose BeginDate or EndDate
                // equals _Date is returned. The DataTable is produced by the LINQToDataTable
                // extension inside the using block, while the context is still open.
                return _context.MedicalNecessityQuestions.Where(p => p.BeginDate <= _Date && p.EndDate >= _Date).LINQToDataTable();
            }
        }

    }
}
