namespace Mibemex.DataAccess.Provided.ElementTypes
{
	using System;
	/// <summary>
	/// To get the Element types 
	/// </summary>
    public class clsElementTypesData
    {
        public int ElementTypesID { get; set; }
        public string Type { get; set; }
    }
}
