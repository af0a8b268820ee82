/*
 * Adds, updates, deletes and lists exam system area records, and each call opens its own
 * efProvided context from the shared clsProvided and disposes it before returning. Add and Update
 * copy values by reflection: each public property of the entity takes the value of the same-named
 * property on clsExamSystemAreasData. Any property that is absent there or cannot be set is
 * silently left alone. Update and Delete look the record up by SystemAreaID first.
 */
using ProvidedServer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Provided.ExamSystemAreas {
    internal class clsExamSystemAreas {
        private clsProvided cls_Provided;

        public clsExamSystemAreas(clsProvided _Provided) {
            cls_Provided = _Provided;
        }

        #region "Add/Update/Delete"
        public void AddExamSystemAreas(clsExamSystemAreasData ESAData) {
            using (efProvided MTS = cls_Provided.GetEntity()) {
                ProvidedServer.ExamSystemAreas newrecord = new ProvidedServer.ExamSystemAreas();
                System.Type typ = newrecord.GetType();
                System.Type typ2 = ESAData.GetType();
                // GetProperty returns null for an entity property the data class lacks, such as
                // the ExamElements collection, so GetValue throws and the empty catch skips it; a
                // type mismatch is skipped the same way.
                foreach (System.Reflection.PropertyInfo pInfo in typ.GetProperties()) {
                    // SystemAreaID is never taken from the input here; it is set to a new GUID
                    // string in "N" form (32 hex digits), and if that set fails the property keeps
                    // its default.
                    if (pInfo.Name == "SystemAreaID") {
                        try {
                            pInfo.SetValue(newrecord, Guid.NewGuid().ToString("N"));
                        }
                        catch { }
                        continue;
                    }
                    try {
                        pInfo.SetValue(newrecord, typ2.GetProperty(pInfo.Name).GetValue(ESAData));
                    }
                    catch { }
                }
                MTS.ExamSystemAreas.Add(newrecord);
                MTS.SaveChanges();
            }
        }

        public void UpdateExamSystemAreas(clsExamSystemAreasData ESAData) {
            using (efProvided MTS = cls_Provided.GetEntity()) {
                // First throws InvalidOperationException when no row has the given SystemAreaID,
                // so Update and Delete fail on an unknown key rather than doing nothing.
                ProvidedServer.ExamSystemAreas tmpESA = MTS.ExamSystemAreas.Where(p => p.SystemAreaID == ESAData.SystemAreaID).First();
                System.Type typ = tmpESA.GetType();
                System.Type typ2 = ESAData.GetType();
                // Unlike Add, the key is copied back too, along with every other matching
                // property.
                foreach (System.Reflection.PropertyInfo pInfo in typ.GetProperties()) {
                    try {
                        pInfo.SetValue(tmpESA, typ2.GetProperty(pInfo.Name).GetValue(ESAData));
                    }
                    catch { }
                }
                MTS.SaveChanges();
            }
        }

        public void DeleteExamSystemAreas(int _SystemAreaID) {
            using (efProvided MTS = cls_Provided.GetEntity()) {
                ProvidedServer.ExamSystemAreas _ESA = MTS.ExamSystemAreas.Where(p => p.SystemAreaID == _SystemAreaID).First();
                MTS.ExamSystemAreas.Remove(_ESA);
                MTS.SaveChanges();
            }
        }
        #endregion "Add/Update/Delete"

        #region "Get"
        public IEnumerable<clsExamSystemAreasData> GetExamSystemAreas() {
            clsExamSystemAreasData[] _ESAData;

            using (efProvided MTS = cls_Provided.GetEntity()) {
                // The includes load each area's exam elements with their types and guidelines
                // eagerly, and the conversion runs inside the using block while the context is
                // open; rows come back in no set order.
                var _ESA = (from p in MTS.ExamSystemAreas
                            .Include("ExamElements")
                            .Include("ExamElements.ExamTypes")
                            .Include("ExamElements.ExamTypes.ExamGuideline")
                            select p).ToList();

                int i = 0;
                _ESAData = new clsExamSystemAreasData[_ESA.Count()];
                foreach (ProvidedServer.ExamSystemAreas x in _ESA) {
                    _ESAData[i] = DataConversion.CopyProperties<clsExamSystemAreasData, ProvidedServer.ExamSystemAreas>(x, true);
                    i++;
                }
            }

            return _ESAData.AsEnumerable();
        }
        #endregion "Get"
    }
}
