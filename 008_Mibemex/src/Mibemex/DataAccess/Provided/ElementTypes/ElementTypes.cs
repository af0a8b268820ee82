namespace Mibemex.DataAccess.Provided.ElementTypes
{
	using System.Collections.Generic;
	using System.Linq;
	/// <summary>
	/// For working with the ElementTypes table
	/// </summary>
	public class ElementTypes
    {
        clsProvided cls_Provided;
        clsElementTypes cls_ElementTypes;
        /// <summary>
        /// Owns a private clsProvided shared only with its worker.
        /// </summary>
        public ElementTypes()
        {
            cls_Provided = new clsProvided();
            cls_ElementTypes = new clsElementTypes(cls_Provided); 
        }

        /// <summary>
        /// To add an element
        /// </summary>
        /// <param name="ETData"></param>
        public void AddElementTypes (clsElementTypesData ETData)
        {
            cls_ElementTypes.AddElementTypes(ETData);
        }
        /// <summary>
		/// To update an Element based on its ID
		/// </summary>
		/// <param name="ETData"></param>
		public void UpdateElementTypes(clsElementTypesData ETData)
		{
			cls_ElementTypes.UpdateElementTypes(ETData);
		}
		/// <summary>
		/// To delete an Element based on its id
		/// </summary>
		/// <param name="_ElementTypesID"></param>
		public void DeleteElementTypes(int _ElementTypesID)
		{
			cls_ElementTypes.DeleteElementTypes(_ElementTypesID);
		}
		/// <summary>
		/// To get a list of elements from the database
		/// </summary>
		/// <returns></returns>
		public IEnumerable<clsElementTypesData> GetElementTypes()
		{
			return cls_ElementTypes.GetElementTypes();
		}
	}
}
