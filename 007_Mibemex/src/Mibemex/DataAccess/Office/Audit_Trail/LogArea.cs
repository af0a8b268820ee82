/*
 * Numbers the areas of the program that an audit entry can refer to, used alongside LogAction.
 * Values run from 1 to 19, so a default-initialised LogArea of 0 matches no named area.
 */
namespace Mibemex.DataAccess.Office.Audit_Trail
{
	public enum LogArea
    {
        Visit = 1,
        Patient = 2,
        AttendingProvider = 3,
        RequestingProvider = 4,
        Resident = 5,
        RiskElement = 6,
        FeeSchedule = 7,
        NoteMacro = 8,
        Modifier = 9,
        Specialty = 10,
        Payor = 11,
        User = 12,
        Login = 13,
        Report = 14,
        VisitSummaries = 15,
        Office = 16,
        Admin = 17,
        Document = 18,
        Principal = 19,
    }
}
