using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Linq;
using Mibemex.UIControls;
using System.Data.Entity;

namespace Mibemex.DataAccess.Office.Audit_Trail
{
    /// <summary>
    /// Object to hold the Audited XML Data
    /// </summary>
    public class AuditedXMLData : iHasChecksum
    {
        private string strauditedXMLID;
        private byte[] btDocument ;
        private int intXMLVersion;
        private byte[] btDiff;
        private byte[] btCheckSum;
        private XDocument xColumns;

        /// <summary>
        /// Initializes a new instance of <see cref="AuditedXMLData"/>
        /// </summary>
        public AuditedXMLData()
        {
            this.auditedXMLID = System.Guid.NewGuid().ToString("N");
            this.Document = null;
            // -1 marks that no version has been set.
            this.XMLVersion = -1;
            this.Diff = null;
            this.CheckSum = null;
            // Each row names one property of this class, including Columns itself.
            this.Columns = XDocument.Parse(@"<table>
            <row>auditedXMLID</row>
            <row>Document</row>
            <row>XMLVersion</row>
            <row>Diff</row>
            <row>CheckSum</row>
            <row>Columns</row>            
            </table>");
        }

        #region Property Change Processing
        /// <summary>
        /// <inheritdoc cref="PropertyChangedEventHandler"/>
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion




        #region Properties
        /// <summary>
        /// <inheritdoc cref="OfficeServer.AuditedXML.AuditedXMLID"/>
        /// </summary>
        public string auditedXMLID
        {
            get { return strauditedXMLID; }
            set
            {
                if (strauditedXMLID != value)
                {
                    strauditedXMLID = value;
                    OnPropertyChanged("auditedXMLID");
                }
            }
        }


        /// <summary>
        /// <inheritdoc cref="OfficeServer.AuditedXML.Document"/>
        /// </summary>
        public byte[] Document
        {
            get { return btDocument; }
            set
            {
                // Reference comparison: a new array with equal bytes still raises a notice, and
                // editing bytes in place raises none.
                if (btDocument != value)
                {
                    btDocument = value;
                    OnPropertyChanged("Document");
                }
            }
        }


        /// <summary>
        /// <inheritdoc cref="OfficeServer.AuditedXML.XMLVersion"/>
        /// </summary>
        public int XMLVersion
        {
            get { return intXMLVersion; }
            set
            {
                if (intXMLVersion != value)
                {
                    intXMLVersion = value;
                    OnPropertyChanged("XMLVersion");
                }
            }
        }


        /// <summary>
        /// <inheritdoc cref="OfficeServer.AuditedXML.diff"/>
        /// </summary>
        public byte[] Diff
        {
            get { return btDiff; }
            set
            {
                if (btDiff != value)
                {
                    btDiff = value;
                    OnPropertyChanged("Diff");
                }
            }
        }


        /// <summary>
        /// <inheritdoc cref="OfficeServer.AuditedXML.checksum"/>
        /// </summary>
        public byte[] CheckSum
        {
            get { return btCheckSum; }
            set
            {
                if (btCheckSum != value)
                {
                    btCheckSum = value;
                    OnPropertyChanged("CheckSum");
                }
            }
        }


        /// <summary>
        /// <inheritdoc cref="OfficeServer.AuditedXML.Columns"/>
        /// </summary>
        public XDocument Columns
        {
            get { return xColumns; }
            set
            {
                // Reference comparison: editing the current document's elements raises no notice.
                if (xColumns != value)
                {
                    xColumns = value;
                    OnPropertyChanged("Columns");
                }
            }
        }

        #endregion






        #region Operators

        /// <summary>
        /// Casting a <see cref="OfficeServer.AuditedXML"/> to a <see cref="AuditedXMLData"/>
        /// </summary>
        /// <param name="orig"><see cref="OfficeServer.AuditedXML"/> to cast as a <see cref="AuditedXMLData"/></param>
        /// <returns><paramref name="orig"/> cast as a <see cref="AuditedXMLData"/></returns>
        public static explicit operator AuditedXMLData(OfficeServer.AuditedXML orig)
        {
            if (orig == null) { return null; }
            // A null record XMLVersion becomes -1. XDocument.Parse throws if the record's Columns
            // is null or is not well-formed XML.
            return new AuditedXMLData 
            { auditedXMLID = orig.AuditedXMLID, 
                Document = orig.Document, 
                XMLVersion = orig.XMLVersion ?? -1,
                Diff = orig.diff, 
                CheckSum = orig.checksum,
                Columns = XDocument.Parse(orig.Columns)};
        }


        #endregion






        #region Methods


        /// <summary>
        /// Copies the properties of <paramref name="orig"/> to <paramref name="dest"/>
        /// <para>
        /// If <paramref name="dest"/> is null, a new <see cref="OfficeServer.AuditedXML"/> or <see cref="OfficeServerSqlite.AuditedXML"/> is created depending on <paramref name="isOfficeServer"/>
        /// </para>
        /// </summary>
        /// <param name="orig"><see cref="AuditedXMLData"/> to retrieve properties from</param>
        /// <param name="dest"><see cref="OfficeServer.AuditedXML"/> to add the properties of <paramref name="orig"/> to</param>
        /// <param name="isOfficeServer">Determines if we are accessing Office Server Data or Sqlite Data</param>
        /// <returns><paramref name="dest"/></returns>
        public static iAuditedXMLData CopyProperties(AuditedXMLData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            // Unlike the billed-frequency copy, a new record is always created when dest is null.
            // No existing record is looked up by ID.
            if (dest == null)
            {
                if (isOfficeServer)
                {
                    dest = new OfficeServer.AuditedXML();
                }
                else
                {
                    dest = new OfficeServerSqlite.AuditedXML();
                }
            }

            // A null orig returns null even though a new dest may have just been created.
            if (orig == null) { return null; }

            if (isOfficeServer)
            {
                return CopyProperties(orig, (OfficeServer.AuditedXML)dest, isOfficeServer);
            }
            else
            {
                return CopyProperties(orig, (OfficeServerSqlite.AuditedXML)dest, isOfficeServer);
            }

        }


        /// <summary>
        /// Copies the properties of <paramref name="orig"/> to <paramref name="dest"/>
        /// </summary>
        /// <param name="orig"><see cref="AuditedXMLData"/> to retrieve properties from</param>
        /// <param name="dest"><see cref="OfficeServer.AuditedXML"/> to add the properties of <paramref name="orig"/> to</param>
        /// <param name="isOfficeServer">Determines if we are accessing Office Server Data or Sqlite Data</param>
        /// <returns><paramref name="dest"/></returns>
        private static iAuditedXMLData CopyProperties(AuditedXMLData orig, iAuditedXMLData dest, bool isOfficeServer)
        {
            dest.AuditedXMLID = orig.auditedXMLID;
            dest.Document = orig.Document;

            // -1 is written as a value, so a record loaded with no version is saved back as -1
            // rather than null.
            dest.XMLVersion = orig.XMLVersion;

            dest.diff = orig.Diff;
            dest.checksum = orig.CheckSum;

            // ToString writes indented XML without a declaration. A null Columns throws
            // NullReferenceException here.
            dest.Columns = orig.Columns.ToString();

            return dest;
        }


        /// <summary>
        /// <inheritdoc cref="PropertyChanged"/>
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                // Listeners receive names such as "AuditedXML.Document", not the bare property
                // name.
                PropertyChanged(this, new PropertyChangedEventArgs("AuditedXML." + propertyName));
            }
        }


        /// <summary>
        /// Performs a shallow copy of this <see cref="AuditedXMLData"/> object into a new <see cref="AuditedXMLData"/> object
        /// </summary>
        /// <returns>A <see cref="AuditedXMLData"/> loaded with a shallow copy of this <see cref="AuditedXMLData"/></returns>
        public AuditedXMLData Clone()
        {
            // The copy shares the same arrays and the same XDocument, so edits to the Columns tree
            // show in both objects.
            return new AuditedXMLData
            {
                auditedXMLID = this.auditedXMLID,
                Document = this.Document,
                XMLVersion = this.XMLVersion, 
                Diff = this.Diff, 
                CheckSum = this.CheckSum, 
                Columns = this.Columns
            };
        }
        #endregion

    }
}
