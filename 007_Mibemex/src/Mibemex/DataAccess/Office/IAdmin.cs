/*
 * Contract for an administrator identifier paired with a password, both settable strings.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iAdmin
    {
        string AdministratorID { get; set; }
        string Password { get; set; }
    }
}
