/*
 * Has no access modifier, so it is internal; both int fields start at 0.
 */
namespace Mibemex.DataAccess.Office.PointPreferences
{
    struct PointXMLValues
    {
        public int PossiblePoints;
        public int NoCode;
    }
}
