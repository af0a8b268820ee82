/*
 * Declares two delegate types and a struct holding three integer IDs and one string.
 */
using System.Windows.Forms;

namespace Mibemex
{
    public delegate void CloseSplash();

    public struct interfaceArg
    { 

        public int ElementID;

        public int CatagoryID;

        public int TypeID;
       
        public string  otherGuid;


    }

    /// <summary>
    /// Callback taking a value of any type plus two strings.
    /// </summary>
    public delegate void Run<T>(T _Data, string _KeyField, string _ValueField);

}
