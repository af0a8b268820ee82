/*
 * Maps one audit-trail entry between the stored OfficeServer.AuditTrail row, whose XML columns are
 * strings, and an in-memory form that holds them as parsed XDocuments. The explicit cast reads a
 * row and parses each XML column, turning null or empty text into an empty table document.
 * ToEntity writes the documents back as unformatted strings, and Clone makes an independent copy
 * for editing. A new instance starts with a fresh GUID and empty documents, so every XML property
 * is set until a caller assigns null.
 */
using System;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Audit_Trail
{
    /// <summary>
    /// One audit-trail entry as the screens read and build it: the XML columns of the
    /// OfficeServer.AuditTrail row parsed into documents. Deleted marks an entry read from the
    /// deleted trails.
    /// </summary>
    public class AuditTrailData
    {
        public string LogMasterID { get; set; }
        public int AreaID { get; set; }
        public int ActionID { get; set; }
        public int ActionType { get; set; }
        public string ElementName { get; set; }
        public DateTime TimeStamp { get; set; }
        public XDocument AffectedIDs { get; set; }
        public XDocument UserXML { get; set; }
        public XDocument OfficeXML { get; set; }
        public XDocument PrimaryIds { get; set; }
        public XDocument Columns { get; set; }
        public string AuditedXMLID { get; set; }
        public string ReasonID { get; set; }
        /// <summary>
        /// Filled by the cast from the row's AuditTrailReason; ToEntity does not write it back, so
        /// only ReasonID reaches the stored row.
        /// </summary>
        public OfficeServer.AuditTrailReason Reason { get; set; }
        public byte[] CheckSum { get; set; }
        /// <summary>
        /// Neither the cast nor ToEntity touches this flag, so a read entry keeps false until the
        /// caller sets it.
        /// </summary>
        public bool Deleted { get; set; }

        public AuditTrailData()
        {
            // Each construction draws a new GUID. The cast and Clone also run this constructor,
            // but their object initializers replace the value afterwards with the stored one.
            LogMasterID = Guid.NewGuid().ToString();
            ElementName = "";
            AffectedIDs = XDocument.Parse("<table />");
            UserXML = XDocument.Parse("<table />");
            OfficeXML = XDocument.Parse("<table />");
            PrimaryIds = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            Columns = XDocument.Parse("<table />");
        }

        public static explicit operator AuditTrailData(OfficeServer.AuditTrail orig)
        {
            // A null row yields a null entry instead of throwing, so a missing lookup result can
            // be cast directly.
            if (orig == null)
            {
                return null;
            }
            // All columns but Deleted are copied here; Deleted keeps its default of false.
            return new AuditTrailData
            {
                LogMasterID = orig.LogMasterID,
                AreaID = orig.AreaID,
                ActionID = orig.ActionID,
                ActionType = orig.ActionType,
                ElementName = orig.ElementName,
                TimeStamp = orig.timestamp,
                AffectedIDs = ParseXml(orig.AffectedIds),
                UserXML = ParseXml(orig.UserXML),
                OfficeXML = ParseXml(orig.OfficeXML),
                PrimaryIds = ParseXml(orig.PrimaryIds),
                Columns = ParseXml(orig.Columns),
                AuditedXMLID = orig.AuditedXMLID,
                ReasonID = orig.ReasonID,
                Reason = orig.AuditTrailReason,
                CheckSum = orig.CheckSum,
            };
        }

        /// <summary>
        /// The row to store; the checksum is taken as it stands, so sign the data first.
        /// </summary>
        public OfficeServer.AuditTrail ToEntity()
        {
            // Each null document is replaced by its empty default before serializing, and
            // DisableFormatting writes the XML without indentation or line breaks, so the stored
            // strings are compact.
            return new OfficeServer.AuditTrail
            {
                LogMasterID = LogMasterID,
                AreaID = AreaID,
                ActionID = ActionID,
                ActionType = ActionType,
                ElementName = ElementName ?? "",
                timestamp = TimeStamp,
                AffectedIds = (AffectedIDs ?? XDocument.Parse("<table />")).ToString(SaveOptions.DisableFormatting),
                UserXML = (UserXML ?? XDocument.Parse("<table />")).ToString(SaveOptions.DisableFormatting),
                OfficeXML = (OfficeXML ?? XDocument.Parse("<table />")).ToString(SaveOptions.DisableFormatting),
                PrimaryIds = (PrimaryIds ?? XDocument.Parse("<PrimaryIds><table /></PrimaryIds>")).ToString(SaveOptions.DisableFormatting),
                Columns = (Columns ?? XDocument.Parse("<table />")).ToString(SaveOptions.DisableFormatting),
                AuditedXMLID = AuditedXMLID,
                ReasonID = ReasonID,
                CheckSum = CheckSum,
            };
        }

        private static XDocument ParseXml(string xml)
        {
            // Null or empty text becomes an empty "<table />" document; any other text must be
            // well-formed XML, or XDocument.Parse throws an XmlException.
            return string.IsNullOrEmpty(xml) ? XDocument.Parse("<table />") : XDocument.Parse(xml);
        }

        public AuditTrailData Clone()
        {
            // The XDocument copy constructor deep-copies each tree, so editing the clone's XML
            // leaves this entry unchanged. CheckSum and Reason are assigned by reference and are
            // shared with the original.
            return new AuditTrailData
            {
                LogMasterID = LogMasterID,
                AreaID = AreaID,
                ActionID = ActionID,
                ActionType = ActionType,
                ElementName = ElementName,
                TimeStamp = TimeStamp,
                AffectedIDs = AffectedIDs == null ? null : new XDocument(AffectedIDs),
                UserXML = UserXML == null ? null : new XDocument(UserXML),
                OfficeXML = OfficeXML == null ? null : new XDocument(OfficeXML),
                PrimaryIds = PrimaryIds == null ? null : new XDocument(PrimaryIds),
                Columns = Columns == null ? null : new XDocument(Columns),
                AuditedXMLID = AuditedXMLID,
                ReasonID = ReasonID,
                Reason = Reason,
                CheckSum = CheckSum,
                Deleted = Deleted,
            };
        }
    }

    /// <summary>
    /// The keys of a visit named in an audit entry.
    /// </summary>
    public class AffectedVisit
    {
        public string VisitID { get; set; }
        public int VisitSecondaryID { get; set; }
        public int Revision { get; set; }
    }
}
