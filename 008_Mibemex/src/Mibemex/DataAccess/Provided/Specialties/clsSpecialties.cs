/*
 * Creates, updates, deletes and reads Specialties rows, opening and disposing one efProvided
 * context per call. Writes copy values onto the entity by reflection, matching properties by name.
 * Reads map entities back through DataConversion.CopyProperties. Update and delete look rows up
 * with First(), so they throw InvalidOperationException when the SpecialtyID is not found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.Specialties
{
    class clsSpecialties
    {
        clsProvided cls_Provided;
        public clsSpecialties(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        /// <summary>
        /// Each entity property takes the value of the clsSpecialtiesData property with the same
        /// name. If no such property exists, GetProperty returns null and the resulting exception
        /// is swallowed, so the entity property keeps its default. A type mismatch is swallowed the
        /// same way.
        /// </summary>
        public void AddSpecialties(clsSpecialtiesData SData)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                ProvidedServer.Specialties S = new ProvidedServer.Specialties();
                Type TEntity = S.GetType();
                Type TEntityData = SData.GetType();
                foreach (System.Reflection.PropertyInfo pi in TEntity.GetProperties())
                {
                    // The new row's SpecialtyID is always a new GUID in "N" form, 32 hex digits
                    // with no dashes; any ID the caller supplies is ignored.
                    if (pi.Name == "SpecialtyID")
                    {
                        try { pi.SetValue(S, Guid.NewGuid().ToString("N"), null); }
                        catch { }
                        continue;
                    }
                    try { pi.SetValue(S, TEntityData.GetProperty(pi.Name).GetValue(SData, null), null); }
                    catch { }
                }
                ent.Specialties.Add(S);
                ent.SaveChanges();
            }
        }

        public void UpdateSpecialties(clsSpecialtiesData SData)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                ProvidedServer.Specialties S = ent.Specialties.Where(p => p.SpecialtyID == SData.SpecialtyID).First();

                Type TEntity = S.GetType();
                Type TEntityData = SData.GetType();
                // Every entity property with a same-named data property is overwritten, including
                // SpecialtyID and both dates.
                foreach (System.Reflection.PropertyInfo pi in TEntity.GetProperties())
                {
                    try { pi.SetValue(S, TEntityData.GetProperty(pi.Name).GetValue(SData, null), null); }
                    catch { }
                }
                ent.SaveChanges();
            }
        }

        public void DeleteSpecialties(string _SpecialtyID)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                // Throws InvalidOperationException when no row has this ID.
                ProvidedServer.Specialties S = ent.Specialties.Where(p => p.SpecialtyID == _SpecialtyID).First();
                ent.Specialties.Remove(S);
                ent.SaveChanges();
            }
        }
        public clsSpecialtiesData GetSpecialty(string SpecialtyID)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                clsSpecialtiesData dataOut = new clsSpecialtiesData();
                var specialty = ent.Specialties.Where(p => p.SpecialtyID == SpecialtyID);
                // Count() and First() each run a query. When nothing matches, the default object
                // with a null ID and default dates is returned.
                if (specialty.Count() > 0)
                {
                    dataOut = DataConversion.CopyProperties<clsSpecialtiesData, ProvidedServer.Specialties>(specialty.First(), true);
                }
                return dataOut;
            }
        }
        public IEnumerable<clsSpecialtiesData> GetSpecialties()
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                var entity = ent.Specialties.Select(p => p);

                int refe = 0;
                // The array is sized from a count query that runs before enumeration; refe tracks
                // the next slot to fill.
                clsSpecialtiesData[] Out = new clsSpecialtiesData[entity.Count()];
                foreach (ProvidedServer.Specialties S in entity)
                {
                    Out[refe] = DataConversion.CopyProperties<clsSpecialtiesData, ProvidedServer.Specialties>(S, true);
                    refe += 1;
                }
                return Out.AsEnumerable();
            }
        }

        public DataTable GetSpecialties(DateTime _Date)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                // Both ends of the range are inclusive.
                var entity = ent.Specialties.Where(p => p.BeginDate <= _Date && p.EndDate >= _Date);
                return DataConversion.LINQToDataTable<ProvidedServer.Specialties>(entity);
            }
        }
    }
}
