/*
 * Reads and writes office specialties through the server Entity Framework context and lines up the
 * specialties of two offices when records move between them. Every method opens its own context
 * from the clsOffice given to the constructor and disposes it before returning, so results are
 * turned into clsSpecialtiesData objects while the context is still open. Writes go through
 * clsSpecialtiesData.CopyProperties, which also moves each record's revision, and then through one
 * SaveChanges per call. Within one office a specialty is found by SpecialtyID or SpecialtyNumber.
 * Across offices only SpecialtyNumber links them, and GetMatchingSpecialties, AddGetSpecialty and
 * CompareOfficeSpecialties build on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.Specialties
{
    /// <summary>
    /// Office specialty reads and writes against the server context. Specialties of two offices
    /// are matched by SpecialtyNumber.
    /// </summary>
    class clsSpecialties
    {
        /// <summary>
        /// Supplies the contexts and is held for the life of this object.
        /// </summary>
        clsOffice cls_Office;

        public clsSpecialties(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void AddSpecialties(IEnumerable<clsSpecialtiesData> SData)
        {
            // The using block disposes the context when the method ends, on failure as well.
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                foreach (clsSpecialtiesData spec in SData)
                {
                    OfficeServer.Specialties tmp = new OfficeServer.Specialties();
                    // dest is given, so CopyProperties does no lookup; a record still at revision
                    // 0 is saved as revision 1.
                    clsSpecialtiesData.CopyProperties(spec, tmp, efOffice);
                    efOffice.Specialties.Add(tmp);
                }
                // All the new rows are written by this single SaveChanges, which Entity Framework
                // runs in one transaction.
                efOffice.SaveChanges();
            }
        }

        public void AddSpecialties(clsSpecialtiesData SData)
        {
            // Wraps the one record in an array and reuses the batch path.
            AddSpecialties(new[] { SData });
        }

        public clsSpecialtiesData GetSpecialty(string _OfficeID, string _SpecialtyNumber)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // The implicit conversion turns a missing row into null.
                return efOffice.Specialties.Where(p => p.OfficeID == _OfficeID && p.SpecialtyNumber == _SpecialtyNumber).FirstOrDefault();
            }
        }

        public clsSpecialtiesData GetSpecialty(string specialtyID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // Looked up by ID alone, whatever the office.
                return efOffice.Specialties.Where(p => p.SpecialtyID == specialtyID).FirstOrDefault();
            }
        }

        public void UpdateSpecialties(clsSpecialtiesData SData)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when the office holds no row with that
                // ID.
                OfficeServer.Specialties tmp = efOffice.Specialties.Where(p => p.SpecialtyID == SData.SpecialtyID && p.OfficeID == SData.OfficeID).First();
                clsSpecialtiesData.CopyProperties(SData, tmp, efOffice);
                efOffice.SaveChanges();
            }
        }

        /// <summary>
        /// Writes each specialty into the given office, adding those it lacks.
        /// </summary>
        public void UpdateSpecialties(IEnumerable<clsSpecialtiesData> SData, string OfficeID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                foreach (clsSpecialtiesData spec in SData)
                {
                    // The caller's objects are changed: each gets the target office's ID before it
                    // is copied.
                    spec.OfficeID = OfficeID;
                    // Matched by SpecialtyID, not by number, so a record of another office with
                    // its own ID is added as a new row.
                    OfficeServer.Specialties tmp = efOffice.Specialties.Where(p => p.SpecialtyID == spec.SpecialtyID && p.OfficeID == OfficeID).FirstOrDefault();
                    if (tmp == null)
                    {
                        tmp = new OfficeServer.Specialties();
                        clsSpecialtiesData.CopyProperties(spec, tmp, efOffice);
                        efOffice.Specialties.Add(tmp);
                    }
                    else
                    {
                        clsSpecialtiesData.CopyProperties(spec, tmp, efOffice);
                    }
                }
                // Adds and updates are written together once the loop ends.
                efOffice.SaveChanges();
            }
        }

        public void DeleteSpecialties(string _OfficeID, string _SpecialtyNumber)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // First throws when the office has no specialty with that number.
                OfficeServer.Specialties remove = efOffice.Specialties.Where(p => p.OfficeID == _OfficeID && p.SpecialtyNumber == _SpecialtyNumber).First();
                // Called before Remove, while the row still exists; single quotes in the ID are
                // doubled for this call.
                efOffice.SetRefsNull(remove.SpecialtyID.Replace("'", "''"), _OfficeID, "Specialties", "SpecialtyID");
                efOffice.Specialties.Remove(remove);
                efOffice.SaveChanges();
            }
        }

        public IEnumerable<clsSpecialtiesData> GetSpecialties(string _OfficeID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // ToList ends the database query, so the conversion to clsSpecialtiesData runs in
                // memory after the rows are sorted by name.
                return efOffice.Specialties.Where(p => p.OfficeID == _OfficeID).OrderBy(p => p.Specialty).ToList().Select(p => (clsSpecialtiesData)p).ToArray();
            }
        }

        public List<clsSpecialtiesData> GetSpecialties(IEnumerable<string> _OfficeIDs)
        {
            // The IDs are enumerated once into a list, which the query can use as an IN test.
            List<string> ids = _OfficeIDs.ToList();
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // The rows of all the offices come back in one list sorted by name alone, so the
                // offices are mixed together.
                return efOffice.Specialties.Where(p => ids.Contains(p.OfficeID)).OrderBy(p => p.Specialty).ToList().Select(p => (clsSpecialtiesData)p).ToList();
            }
        }

        public IEnumerable<clsSpecialtiesData> GetComparableSpecialties(string sourceSpecialtyID, string receivingSpecialtyID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // Gives one or two records in no set order; the same ID passed twice gives one
                // record.
                return efOffice.Specialties.Where(p => p.SpecialtyID == sourceSpecialtyID || p.SpecialtyID == receivingSpecialtyID).ToList().Select(p => (clsSpecialtiesData)p).ToArray();
            }
        }

        public void SaveSpecialty(clsSpecialtiesData SelectedSpecialty)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                OfficeServer.Specialties tmp = efOffice.Specialties.Where(p => p.SpecialtyID == SelectedSpecialty.SpecialtyID && p.OfficeID == SelectedSpecialty.OfficeID).FirstOrDefault();
                // A new row is added to the set before its fields are filled; SaveChanges sees it
                // filled.
                if (tmp == null)
                {
                    tmp = new OfficeServer.Specialties();
                    efOffice.Specialties.Add(tmp);
                }
                clsSpecialtiesData.CopyProperties(SelectedSpecialty, tmp, efOffice);
                efOffice.SaveChanges();
            }
        }

        /// <summary>
        /// For the specialties of the sending office's providers (all, or those in
        /// qrySelectedProviders) in the given provider table: sending specialty ID to the receiving
        /// office's specialty ID with the same number, or null when it has none.
        /// </summary>
        public Dictionary<string, string> GetMatchingSpecialties(string receivingOffice, string sendingOffice, string providerTableName, IEnumerable<string> qrySelectedProviders)
        {
            // A null selection means every provider of the sending office.
            List<string> selected = qrySelectedProviders?.ToList();
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                List<string> specialtyIDs;
                // Any other table name reads ProvidersAttending.
                if (providerTableName == "ProvidersRequesting")
                {
                    specialtyIDs = efOffice.ProvidersRequesting.Where(p => p.OfficeID == sendingOffice && (selected == null || selected.Contains(p.ProviderID)) && p.SpecialtyID != null).Select(p => p.SpecialtyID).Distinct().ToList();
                }
                else
                {
                    specialtyIDs = efOffice.ProvidersAttending.Where(p => p.OfficeID == sendingOffice && (selected == null || selected.Contains(p.ProviderID)) && p.SpecialtyID != null).Select(p => p.SpecialtyID).Distinct().ToList();
                }
                var sending = efOffice.Specialties.Where(p => p.OfficeID == sendingOffice && specialtyIDs.Contains(p.SpecialtyID)).ToList();
                var receiving = efOffice.Specialties.Where(p => p.OfficeID == receivingOffice).ToList();
                // Example: sending specialty s1 with number "12" and a receiving office holding r7
                // with number "12" gives s1 → r7; with no "12" there it gives s1 → null.
                return sending.ToDictionary(s => s.SpecialtyID, s => receiving.Where(r => r.SpecialtyNumber == s.SpecialtyNumber).Select(r => r.SpecialtyID).FirstOrDefault());
            }
        }

        /// <summary>
        /// The receiving office's specialty with the number of the sending one, copied into the
        /// receiving office first when it has none.
        /// </summary>
        public string AddGetSpecialty(string receivingOfficeID, string sendingOfficeSpecialtyID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // First throws when the sending specialty ID is unknown.
                OfficeServer.Specialties sending = efOffice.Specialties.Where(p => p.SpecialtyID == sendingOfficeSpecialtyID).First();
                OfficeServer.Specialties mine = efOffice.Specialties.Where(p => p.OfficeID == receivingOfficeID && p.SpecialtyNumber == sending.SpecialtyNumber).FirstOrDefault();
                if (mine != null)
                {
                    return mine.SpecialtyID;
                }
                // The new record takes a fresh ID from the clsSpecialtiesData constructor, so the
                // copy gets its own SpecialtyID rather than the sending one.
                clsSpecialtiesData copy = new clsSpecialtiesData
                {
                    OfficeID = receivingOfficeID,
                    Specialty = sending.Specialty,
                    SpecialtyNumber = sending.SpecialtyNumber,
                };
                OfficeServer.Specialties tmp = new OfficeServer.Specialties();
                clsSpecialtiesData.CopyProperties(copy, tmp, efOffice);
                efOffice.Specialties.Add(tmp);
                efOffice.SaveChanges();
                // After SaveChanges the entity holds the new record's ID, and that ID is returned.
                return tmp.SpecialtyID;
            }
        }

        /// <summary>
        /// Sending specialty ID to "receivingID+status": status 1 when the receiving office holds
        /// the same specialty, 2 when it holds the number under another name (a conflict), and an
        /// empty ID with status 3 when it has none.
        /// </summary>
        public Dictionary<string, string> CompareOfficeSpecialties(string sendingOffice, string receivingOffice)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                var sending = efOffice.Specialties.Where(p => p.OfficeID == sendingOffice).ToList();
                var receiving = efOffice.Specialties.Where(p => p.OfficeID == receivingOffice).ToList();
                Dictionary<string, string> result = new Dictionary<string, string>();
                foreach (var s in sending)
                {
                    // When several receiving specialties share the number, the first one wins.
                    var r = receiving.FirstOrDefault(o => o.SpecialtyNumber == s.SpecialtyNumber);
                    if (r == null)
                    {
                        // Nothing stands before the plus sign, so splitting on "+" gives an empty
                        // ID and status 3.
                        result[s.SpecialtyID] = "+3";
                    }
                    else
                    {
                        // Names are compared in memory with ordinal, case-sensitive string
                        // equality, so "Cardiology" against "cardiology" gives status 2. Example:
                        // a receiving r7 with the same name gives "r7+1".
                        result[s.SpecialtyID] = r.SpecialtyID + "+" + (r.Specialty == s.Specialty ? "1" : "2");
                    }
                }
                return result;
            }
        }
    }
}
