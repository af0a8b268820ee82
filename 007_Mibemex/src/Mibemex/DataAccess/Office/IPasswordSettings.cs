/*
 * Contract for a named password setting with a string value and a nullable selection flag.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iPasswordSettings
    {
        string PasswordSettingID { get; set; }
        string PasswordSettingName { get; set; }
        string PasswordSettingValue { get; set; }
        bool? Selected { get; set; }
    }
}
