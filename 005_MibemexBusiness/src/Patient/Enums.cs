/*
 * Patient-screen types. fieldType numbers fourteen patient and visit fields from 0, ButtonState
 * chooses a two- or three-state button, and five delegates type the button clicks, the field
 * change, disabling and validating events.
 */
namespace Mibemex.Business.Patient
{
    public enum fieldType
    {
        PatientID = 0,
        PatientFirstName = 1,
        PatientLastName = 2,
        AttendingProvider = 3,
        RequestingProvider = 4,
        PatientGender = 5,
        PatientDOB = 6,
        PatientStatus = 7,
        VisitDate = 8,
        ServiceType = 9,
        SubserviceType = 10,
        Resident = 11,
        Reviewer = 12,
        Payor = 13,
        Feeschedule = 14,
    }
    public enum ButtonState
    {
        TwoState = 0,
        ThreeState = 1
    }

    public delegate void ButtonYesClick(object sender, System.EventArgs eventargs);
    public delegate void ButtonNoClick(object sender, System.EventArgs eventargs);
    /// <summary>
    /// Change passes the fieldType of the field that changed, rather than EventArgs.
    /// </summary>
    public delegate void Change(object sender, fieldType e);
    public delegate void Disabling(object sender);
    public delegate void Validating(object sender, bool PreviousState);
}
