/*
 * Contract linking a user ID to an office ID, with nullable visibility.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iUserOffices
    {
        string UserID { get; set; }
        string OfficeID { get; set; }
        bool? Visible { get; set; }
        object Offices { get; set; }
        object Users { get; set; }
    }
}
