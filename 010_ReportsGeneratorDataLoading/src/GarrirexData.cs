/*
 * Loads report data from XML strings into plain fields and lists. GarrirexData reads header text,
 * then groups data rows by service type, sub-service type and status code. Each group becomes a
 * sub-service holding its service codes, and each code holds frequency and percent pairs for every
 * dataset. braleNiaData reads patient and visit fields, note lines and base64 page images, turning
 * each page portrait and recording its size in English Metric Units. In both, missing elements,
 * unparsable numbers or bad base64 are rethrown as originalStackTraceException with a readable
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ReportsGenerator.DataLoading;
using System.Drawing;
using System.Drawing.Imaging;

namespace ReportsGenerator.DataLoading
{
    public class GarrirexData
    {
        private XDocument xmlReportData;

        public string reportTitle;
        public string officeName;
        public string officeStreetAddress;
        public string officeLocation;
        public string officePhone;
        public string officeFax;
        public string dataYear;
        public string dataSampling;
        public bool displayPageNumbers;
        /// <summary>
        /// One group of data rows sharing service type, sub-service type and status code; names and
        /// IDs come from the group's first row, so groups differing only in status code produce
        /// entries with the same names and IDs.
        /// </summary>
        public struct SubServiceStruct
        {
            public string serviceTypeID;
            public string subServiceTypeID;
            public string serviceTypeName;
            public string subServiceTypeName;
            public List<ServiceCodeStruct> serviceCodes;
        };
        public struct ServiceCodeStruct
        {
            public string code;
            public List<DataSetStruct> dataSets;
        };
        

        /// <summary>
        /// One dataset value for a code: its frequency and its percent on a 0-100 scale rounded to
        /// two places.
        /// </summary>
        public struct DataSetStruct
        {
            public string name;
            public int frequency;
            public float percent;
        };

        public List<SubServiceStruct> services = new List<SubServiceStruct>();
        /// <summary>
        /// Counted from the Frequency elements of the first data row processed only.
        /// </summary>
        public int totalNumberOfDataSets;

        public GarrirexData()
        {

        }

        /// <summary>
        /// Input must be a string of XML; any other type throws NotSupportedException, which none
        /// of the catch blocks handles, so it reaches the caller unwrapped, as do XML parse errors.
        /// Each call appends to services and adds to totalNumberOfDataSets.
        /// </summary>
        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                if (xmlData is string)
                {
                    xmlReportData = XDocument.Parse((string)xmlData);
                }
                else
                {
                    throw new NotSupportedException();
                }

                // A missing header element makes .Value throw NullReferenceException, which is
                // reported below as a retrieval problem.
                reportTitle = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("Title").Value);
                officeName = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("OfficeName").Value);
                officeStreetAddress = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("OfficeAddress").Value);
                officeLocation = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("OfficeCityStateZip").Value);
                officePhone = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("OfficePhone").Value);
                officeFax = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("OfficeFax").Value);
                dataYear = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("DataYear").Value);
                dataSampling = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("DataSampling").Value);
                displayPageNumbers = ProcessXMLUtilities.GetTrueFalse(xmlReportData.Element("table").Element("Header").Element("displayPageNumbers").Value, true);
                // Builds a temporary document whose Root holds one Service element per distinct
                // ServiceTypeID, SubServiceTypeID and StatusCode triple, containing that group's
                // data rows. The keys are compared as strings, so an ID of "10" sorts before "9".
                XDocument newXMLreportData = new XDocument(
                    new XElement("Root",
                        from t in xmlReportData.Element("table").Element("ReportInformation").Elements("data")

                        group t by new
                        {
                            serviceType = t.Element("ServiceTypeID").Element("Column").Element("Value").Value,
                            subServiceType = t.Element("SubServiceTypeID").Element("Column").Element("Value").Value,
                            StatusCode = t.Element("StatusCode").Element("Column").Element("Value").Value
                        } into serviceGroups
                        orderby serviceGroups.Key.serviceType, serviceGroups.Key.subServiceType, serviceGroups.Key.StatusCode
                        select new XElement("Service",
                            (from p in serviceGroups
                             select p)
                     )
                ));

                var serviceList =
                    from o in newXMLreportData.Element("Root").Elements("Service")
                    select o;

                // True only while the first data row of the first group is processed, which limits
                // the dataset count to that one row.
                bool first = true;
                
                foreach (var service in serviceList)
                {
                    SubServiceStruct currentSubservice = new SubServiceStruct();

                    currentSubservice.serviceCodes = new List<ServiceCodeStruct>();

                    currentSubservice.serviceTypeName = ProcessXMLUtilities.Unescape(service.Element("data").Element("ServiceType").Element("Column").Element("Value").Value);
                    currentSubservice.serviceTypeID = ProcessXMLUtilities.Unescape(service.Element("data").Element("ServiceTypeID").Element("Column").Element("Value").Value);
                    string _subServiceTypeName = ProcessXMLUtilities.Unescape(service.Element("data").Element("SubServiceType").Element("Column").Element("Value").Value);
                    // Names shorter than two characters, such as "" or a single character, are
                    // stored as empty.
                    if (_subServiceTypeName.Length < 2)
                    {
                        _subServiceTypeName = "";
                    }
                    currentSubservice.subServiceTypeName = _subServiceTypeName;
                    currentSubservice.subServiceTypeID = ProcessXMLUtilities.Unescape(service.Element("data").Element("SubServiceTypeID").Element("Column").Element("Value").Value);

                    // Each data row in the group becomes one service code.
                    foreach (var serviceCode in from p in service.Elements("data") select p)
                    {
                        ServiceCodeStruct currentServiceCode = new ServiceCodeStruct();

                        currentServiceCode.dataSets = new List<DataSetStruct>();
                        currentServiceCode.code = ProcessXMLUtilities.Unescape(serviceCode.Element("Code").Element("Column").Element("Value").Value);

                        // Keeps the row's children whose names contain "Dataset". The orderby key
                        // is the row's own name, identical for every child, and LINQ ordering is
                        // stable, so children keep document order; the loop below needs each
                        // Frequency element to come before its Percent element.
                        var dataSetItemsData =
                            from q in serviceCode.Elements()
                            where q.Name.ToString().Contains("Dataset")
                            orderby serviceCode.Name
                            select q;

                        // Frequency starts a new dataset and Percent completes and stores it; a
                        // Percent with no Frequency before it stores whatever values were last
                        // set, which are defaults at the start of a row.
                        DataSetStruct currentDataSet = new DataSetStruct();
                        foreach (var dataSetItem in dataSetItemsData)
                        {
                            if (dataSetItem.Name.ToString().Contains("Frequency"))
                            {
                                if (first) totalNumberOfDataSets++;
                                currentDataSet = new DataSetStruct();
                                // The display name is the table/DataSetNames child with the same
                                // element name as this Frequency element, with " Utilization"
                                // removed.
                                currentDataSet.name = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("DataSetNames").Element(dataSetItem.Name.ToString()).Value).Replace(" Utilization", "");
                                // Commas and surrounding spaces are removed before parsing, so
                                // "1,234 " gives 1234; other text throws FormatException.
                                currentDataSet.frequency = Int32.Parse(dataSetItem.Element("Column").Element("Value").Value.ToString().Replace(",", "").Trim());
                            }
                            else if (dataSetItem.Name.ToString().Contains("Percent"))
                            {
                                // The fraction is scaled to 0-100 and rounded to two places, so
                                // "0.12345" becomes 12.35; double.Parse follows the current
                                // culture.
                                currentDataSet.percent = (float)Math.Round(double.Parse(dataSetItem.Element("Column").Element("Value").Value) * 100, 2);

                                currentServiceCode.dataSets.Add(currentDataSet);
                            }
                        }
                        first = false;
                        currentSubservice.serviceCodes.Add(currentServiceCode);
                    }
                    services.Add(currentSubservice);
                }

            }
            catch (NullReferenceException e)
            {
                // Only these four exception types are wrapped; missing elements arrive here
                // because .Value is read on a null element.
                throw new originalStackTraceException(e, "There was a problem retrieving the visit information.");
            }
            catch (MissingFieldException e)
            {
                throw new originalStackTraceException(e, "There was a problem loading data for a visit.");
            }
            catch (OutOfMemoryException e)
            {
                throw new originalStackTraceException(e, "Out of memory");
            }
            catch (FormatException e)
            {
                throw new originalStackTraceException(e, "There was a problem with the format of the visit information.");
            }

        }
    }



    /// <summary>
    /// Loads one attached document for a visit: patient and visit fields, note lines, and pages
    /// kept as base64 images with their printed size.
    /// </summary>
    public class braleNiaData
    {
        private XDocument xmlReportData;

        public AttachedDocumentLoadUtilities.AttachedDocumentStruct attachedDocumentStruct;
        public bool displayPageNumbers;
        public int numPages;
        public string patName;
        public string patID;
        public string gender;
        public string DOB;
        public string attendingProv;
        public string visitDate;
        public OfficeInformation officeData;

        public braleNiaData()
        {

        }

        /// <summary>
        /// Same string-only input rule as GarrirexData.LoadData. The Notes and base64Pages lists
        /// are replaced with new lists on each call, so a reload keeps no earlier entries.
        /// </summary>
        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                if (xmlData is string)
                {
                    xmlReportData = XDocument.Parse((string)xmlData);
                }
                else
                {
                    throw new NotSupportedException();
                }

                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData, true);

                patName = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("patName").Value);
                patID = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("patID").Value);
                gender = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("gender").Value);
                DOB = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("DOB").Value);
                attendingProv = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("provName").Value);
                visitDate = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("visitDate").Value);
                // numPages is read from the XML, not counted from the pages element.
                numPages = Int32.Parse(ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("numPages").Value));
                displayPageNumbers = ProcessXMLUtilities.GetTrueFalse(ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("displayPageNumbers").Value), true);

                this.attachedDocumentStruct.Notes = new List<AttachedDocumentLoadUtilities.DocumentNotesStruct>();

                var notes =
                    from o in xmlReportData.Element("table").Element("notes").Elements()
                    select o;

                // Each child of table/notes supplies num, descript and typeID; num and typeID must
                // parse as integers, or a FormatException is reported below.
                List<XElement> notesInformation = notes.ToList();

                foreach (var item in notesInformation)
                {
                    AttachedDocumentLoadUtilities.DocumentNotesStruct currentNoteLine = new AttachedDocumentLoadUtilities.DocumentNotesStruct();
                    currentNoteLine.subscript = Int32.Parse(ProcessXMLUtilities.Unescape(item.Element("num").Value));
                    currentNoteLine.description = ProcessXMLUtilities.Unescape(item.Element("descript").Value);
                    currentNoteLine.typeID = Int32.Parse(ProcessXMLUtilities.Unescape(item.Element("typeID").Value));
                    this.attachedDocumentStruct.Notes.Add(currentNoteLine);
                }

                // Each child of table/pages must contain a Page element holding one base64-encoded
                // image.
                var pages =
                    from o in xmlReportData.Element("table").Element("pages").Elements()
                    select o.Element("Page").Value;
                List<string> pagesInformation = pages.ToList();

                this.attachedDocumentStruct.DocumentName = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("DocumentName").Value);
                this.attachedDocumentStruct.base64Pages = new List<AttachedDocumentLoadUtilities.PageStruct>();
                foreach (var page in pagesInformation)
                {
                    this.AddPageAndResolution(page);
                }
            }
            catch (NullReferenceException e)
            {
                throw new originalStackTraceException(e, "There was a problem retrieving visit information.");
            }
            catch (MissingFieldException e)
            {
                throw new originalStackTraceException(e, "There was a problem loading data for the visit.");
            }
            catch (OutOfMemoryException e)
            {
                throw new originalStackTraceException(e, "Out of memory");
            }
            catch (FormatException e)
            {
                throw new originalStackTraceException(e, "There was a problem with the format of the visit information.");
            }
        }
        /// <summary>
        /// Converts pixel size to EMUs at 914400 per inch, where pixels divided by dpi gives
        /// inches; a 2550 x 3300 image at 300 dpi gives 7,772,400 x 10,058,400. A wider-than-tall
        /// page is rotated 270 degrees clockwise, re-encoded as JPEG at quality 90 and measured
        /// again, so width and height swap; a portrait page keeps its original base64 string and
        /// format.
        /// </summary>
        private void AddPageAndResolution(string base64string)
        {
            Bitmap bmpImage = Base64ToImage(base64string);
            long height = (long)Math.Round(((bmpImage.Height / bmpImage.VerticalResolution) * 914400), 0);
            long width = (long)Math.Round(((bmpImage.Width / bmpImage.HorizontalResolution) * 914400), 0);

            if (width > height)
            {
                bmpImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                ImageCodecInfo codec = GetEncoderInfo("image/jpeg");
                myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
                System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                bmpImage.Save(mStream, codec, myEncoderParameters);
                base64string = Convert.ToBase64String(mStream.ToArray());
                height = (long)Math.Round(((bmpImage.Height / bmpImage.VerticalResolution) * 914400), 0);
                width = (long)Math.Round(((bmpImage.Width / bmpImage.HorizontalResolution) * 914400), 0);
            }
            AttachedDocumentLoadUtilities.PageStruct currentPage = new AttachedDocumentLoadUtilities.PageStruct();
            currentPage.base64Page = base64string;
            currentPage.pageWidth = width;
            currentPage.pageHeight = height;
            this.attachedDocumentStruct.base64Pages.Add(currentPage);
        }

        /// <summary>
        /// Invalid base64 makes Convert.FromBase64String throw FormatException, which LoadData
        /// reports as a format problem.
        /// </summary>
        private Bitmap Base64ToImage(string base64String)
        {
            // Convert Base64 String to byte[]
            byte[] imageBytes = Convert.FromBase64String(base64String);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(imageBytes, 0,
              imageBytes.Length);

            // Convert byte[] to Image
            memoryStream.Write(imageBytes, 0, imageBytes.Length);

            return (Bitmap)System.Drawing.Bitmap.FromStream(memoryStream, true);

        }
        /// <summary>
        /// Searches the installed GDI+ encoders for the given MIME type and returns null when none
        /// matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
    }

}
