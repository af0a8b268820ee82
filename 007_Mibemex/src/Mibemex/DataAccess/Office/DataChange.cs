/*
 * Declares a data-change event delegate whose argument struct carries the changed area and action
 * as text.
 */
namespace Mibemex.DataAccess.Office
{
    // delegate declaration 
    public delegate void DataChangeEvent(object sender, DataChangeEventArg e); 

    // Data Change 
    public struct DataChangeEventArg
    {
        public string Area; 
        public string Action;
    }

}
