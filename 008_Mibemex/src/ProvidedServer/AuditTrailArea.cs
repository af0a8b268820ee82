/*
 * Entity for one audit trail area row; clsAuditTrailAreasData copies all four of its fields
 * through an explicit cast.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class AuditTrailArea
    {
        public int AreaID { get; set; }
        public string AreaName { get; set; }
        public System.DateTime BeginDate { get; set; }
        public System.DateTime endDate { get; set; }
    }
}
