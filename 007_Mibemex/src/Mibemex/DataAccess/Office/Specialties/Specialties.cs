/*
 * Public entry point for specialty operations that passes every call, with its arguments
 * unchanged, to a clsSpecialties instance and returns that instance's result as it is. The
 * constructor builds a new clsOffice and hands it to clsSpecialties, so each Specialties object
 * has its own office data object. The class adds no checks, caching or state beyond these two
 * fields, so any behaviour on null, empty or unknown IDs is whatever clsSpecialties does.
 */
using OfficeServer;
using System.Collections;
using System.Collections.Generic;
using System.Transactions;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using Mibemex.DataAccess.Office.RiskElements;


namespace Mibemex.DataAccess.Office.Specialties
{
#region " Specialties "

	public class Specialties
	{
		/// <summary>
		/// Created in the constructor and passed to cls_Specialties; this class itself never calls
		/// it.
		/// </summary>
		clsOffice cls_Office;
		clsSpecialties cls_Specialties;

		/// <summary>
		/// clsOffice must be built first because clsSpecialties takes it as its constructor
		/// argument.
		/// </summary>
		public Specialties()
		{
			cls_Office = new clsOffice();
			cls_Specialties = new clsSpecialties(cls_Office);
		}

		/// <summary>
		/// Both AddSpecialties overloads, like both UpdateSpecialties overloads below, map onto the
		/// same-named overloads of clsSpecialties, picked by the argument type at compile time.
		/// </summary>
		public void AddSpecialties(IEnumerable<clsSpecialtiesData> SData)
		{
			cls_Specialties.AddSpecialties(SData);
		}
		
		public void AddSpecialties(clsSpecialtiesData SData)
		{
			cls_Specialties.AddSpecialties(SData);
		}
		
		public clsSpecialtiesData GetSpecialty(string _OfficeID, string _SpecialtyNumber)
		{
			return cls_Specialties.GetSpecialty(_OfficeID, _SpecialtyNumber);
		}
		
		public clsSpecialtiesData GetSpecialty(string specialtyID)
		{
			return cls_Specialties.GetSpecialty(specialtyID);
		}

		public void UpdateSpecialties(clsSpecialtiesData SData)
		{
			cls_Specialties.UpdateSpecialties(SData);
		}

        public void UpdateSpecialties(IEnumerable<clsSpecialtiesData> SData, string OfficeID)
		{
			cls_Specialties.UpdateSpecialties(SData, OfficeID);
		}

		public void DeleteSpecialties(string _OfficeID, string _SpecialtyNumber)
		{
			cls_Specialties.DeleteSpecialties(_OfficeID, _SpecialtyNumber);
		}

		public IEnumerable<clsSpecialtiesData> GetSpecialties(string _OfficeID)
		{
			return cls_Specialties.GetSpecialties(_OfficeID);
		}

		/// <summary>
		/// Returns a List, unlike the single-office overload's IEnumerable, because it passes
		/// through the type that clsSpecialties returns.
		/// </summary>
		public List<clsSpecialtiesData> GetSpecialties(IEnumerable<string> _OfficeIDs)
		{
			return cls_Specialties.GetSpecialties(_OfficeIDs);
		}

        public IEnumerable<clsSpecialtiesData> GetComparableSpecialties(string sourceSpecialtyID, string receivingSpecialtyID)
        {
            return cls_Specialties.GetComparableSpecialties(sourceSpecialtyID, receivingSpecialtyID);
        }

		public void SaveSpecialty(clsSpecialtiesData SelectedSpecialty)
		{
			cls_Specialties.SaveSpecialty(SelectedSpecialty);
        }

        public Dictionary<string, string> GetMatchingSpecialties(string receivingOffice, string sendingOffice, string providerTableName, IEnumerable<string> qrySelectedProviders)
        {
            return cls_Specialties.GetMatchingSpecialties(receivingOffice, sendingOffice, providerTableName, qrySelectedProviders);

        }

        public string AddGetSpecialty(string receivingOfficeID, string sendingOfficeSpecialtyID)
        {
            return cls_Specialties.AddGetSpecialty(receivingOfficeID, sendingOfficeSpecialtyID);
        }

        public Dictionary<string, string> CompareOfficeSpecialties(string sendingOffice, string receivingOffice)
        {
            return cls_Specialties.CompareOfficeSpecialties(sendingOffice, receivingOffice);
        }
    }
    #endregion
}
