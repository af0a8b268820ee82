using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading {

  public class AttachedDocumentLoadUtilities {

    /// <summary>
    /// One encoded page, with its height and width in the units computed by AddPagesAndNotes.
    /// </summary>
    public struct PageStruct {

      // Holds data for single page of document
      public string         base64Page;
      public long           pageHeight;
      public long           pageWidth;

    }

    /// <summary>
    /// Collected output for one document. Pages are rebuilt on each AddPagesAndNotes call, while
    /// Notes accumulates across calls.
    /// </summary>
    public struct AttachedDocumentStruct {

      // Holds data for document regardless of number of pages
      public bool                   attachedDocExists;
      public string                 DocumentName;
      public List<PageStruct>       base64Pages;
      public List<DocumentNotesStruct>  Notes;

    }

    /// <summary>
    /// One legend entry. The subscript is the number drawn on the page next to each region carrying
    /// this description.
    /// </summary>
    public struct DocumentNotesStruct {

      // Holds data for note about document regardless of number of pages
      public string       description;
      public int          subscript;
      public int          typeID;

    }

    public AttachedDocumentStruct 	                                    attachedDocumentStruct;

    /// <summary>
    /// Modeled after DataCleanupUtilities.AddAttachementsAndNotes
    /// </summary>
    public void AddPagesAndNotes(List<Mibemex.DataAccess.Office.Pages.clsPagesData> Pages, bool reportIsPortraitDocument) {

      attachedDocumentStruct.base64Pages = new List<PageStruct>();

      // Pages are encoded in PageNumber order, so base64Pages comes out in reading order whatever
      // order the caller passes.
      foreach (Mibemex.DataAccess.Office.Pages.clsPagesData page in Pages.OrderBy(p => { return p.PageNumber; }))
      {

        // Pages of the document may be oriented differently than the report document, particularly where the report document
        // may be Portrait but scans of the page document are in Landscape (Archives)
        // The Page photos must be rotated.
        PageStruct pageStruct = new PageStruct();
        string base64Page = "";

        Bitmap bmpPage = page.Image.PhysicalImage;

        long orientationRatio = 5300000;

        // Ordinary Legal size pages have common sizes
        long Width = 6805082;

        // fRes is the horizontal DPI divided by 96. A 300 DPI scan gives 3.125, which shrinks the
        // marker font to 8.5 / 3.125 ≈ 2.72. A missing or non-positive resolution falls back to 1,
        // which keeps the font unscaled and avoids dividing by zero.
        float fRes;
        if (bmpPage.HorizontalResolution <= 0) {
          fRes = 1;
        }
        else {
          fRes = ((float)bmpPage.HorizontalResolution)/96f;
        }

        // 914400 is the number of EMUs per inch used by Office XML. Pixels divided by DPI give
        // inches, which are then converted to EMUs. A missing resolution counts as 96 DPI, as
        // for fRes.
        long lPageHeight = (long)Math.Round((double)((float)bmpPage.Height / (bmpPage.VerticalResolution > 0 ? bmpPage.VerticalResolution : 96f) * 914400), digits: 0);
        long lPageWidth = (long)Math.Round((double)((float)bmpPage.Width / (bmpPage.HorizontalResolution > 0 ? bmpPage.HorizontalResolution : 96f) * 914400), digits: 0);


        if (page.Points != null && page.Points.Any())
        {
          // Notes is created lazily and shared across all pages of the document. This lets marker
          // numbers and duplicate detection carry over from one page to the next.
          if (attachedDocumentStruct.Notes == null)
          {
            attachedDocumentStruct.Notes = new List<DocumentNotesStruct>();
          }

          // Straight from Office XML for ConvertandPrint which uses the
          // rectangles drawn by Scan View
          // Rewrote for points list from DB as old signature was asking
          // for deprecated
          page.Points = page.Points
            .OrderBy(o => o.StartY)
            .ThenBy(o => o.StartX)
            .ThenBy(o => o.ElementTypeID)
            .ThenBy(o => o.ElementCategoryID)
            .ThenBy(o => o.ElementID)
            .ThenBy(o => o.Ordinal)
            .ToList();
          // Marks are drawn on a clone, so the bitmap held by page.Image is left unchanged. If
          // nothing is drawn, null comes back and the unmarked original is encoded instead.
          Bitmap nuBmpPage = PageImageWithRectanglesAndSubscripts((Bitmap)bmpPage.Clone(), page.Points, fRes);
          if (nuBmpPage != null)
          {
            bmpPage = nuBmpPage;
          }
        }


        // A page is turned only when its orientation differs from the report's and its long side
        // exceeds the threshold. Every other page is encoded as is.
        if (reportIsPortraitDocument)
        {
          // handle attached image file Landscape scanned document photo for Portrait report
            if (lPageWidth > lPageHeight && lPageWidth > Width)
            {
              // A Rotate270 turn swaps width and height, so the sizes are swapped after the
              // turn and the stored sizes match the encoded image.
              bmpPage.RotateFlip(RotateFlipType.Rotate270FlipNone);

              EncoderParameters myEncoderParameters = new EncoderParameters(1);
              ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
              // Every branch encodes as JPEG at quality 90, so all pages come out in one
              // consistent format.
              myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
              MemoryStream ms = new MemoryStream();
              bmpPage.Save(ms, myImageCodecInfo, myEncoderParameters);
              base64Page = System.Convert.ToBase64String(ms.ToArray());
              // The sides swap with the turn, so the sizes measured before it are swapped too.
              long lTurned = lPageHeight;
              lPageHeight = lPageWidth;
              lPageWidth = lTurned;
            }
          else {
            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
            myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
            MemoryStream ms = new MemoryStream();
            bmpPage.Save(ms, myImageCodecInfo, myEncoderParameters);
            base64Page = System.Convert.ToBase64String(ms.ToArray());
          }
        }
        else
        {
          // handle attached image file Portrait scanned document photo for Landscape report
          if (lPageHeight > lPageWidth && lPageHeight > orientationRatio)
            {
              bmpPage.RotateFlip(RotateFlipType.Rotate270FlipNone);

              EncoderParameters myEncoderParameters = new EncoderParameters(1);
              ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
              myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
              MemoryStream ms = new MemoryStream();
              bmpPage.Save(ms, myImageCodecInfo, myEncoderParameters);
              base64Page = System.Convert.ToBase64String(ms.ToArray());
              long lTurned = lPageHeight;
              lPageHeight = lPageWidth;
              lPageWidth = lTurned;
            }
          else
            {
            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
            myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
            MemoryStream ms = new MemoryStream();

            bmpPage.Save(ms, myImageCodecInfo, myEncoderParameters);
            base64Page = System.Convert.ToBase64String(ms.ToArray());
          }
        }

        // Pages that are not rotated keep the sizes computed before any marks were drawn. Drawing
        // does not change bitmap dimensions, so those sizes still hold.
        pageStruct.base64Page = base64Page;
        pageStruct.pageHeight = lPageHeight;
        pageStruct.pageWidth = lPageWidth;

        attachedDocumentStruct.base64Pages.Add(pageStruct);

      }
    }

    [Obsolete("Deprecated in favor of method using List<clsPagesData> for pages")]
    public void AddPagesAndNotes(XElement Pages, bool reportIsPortraitDocument)
    {

      attachedDocumentStruct.base64Pages = new List<PageStruct>();

      foreach (XElement page in Pages.Elements("Page").Select(o => o).ToList())
      {

        // Pages of the document may be oriented differently than the report document, particularly where the report document
        // may be Portrait but scans of the page document are in Landscape (Archives)
        // The Page photos must be rotated.
        PageStruct pageStruct = new PageStruct();
        string base64Page = "";

        // Each Page element carries its image as base64 text in an Img child.
        Bitmap bmpPage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(page.Element("Img").Value)));

        long orientationRatio = 5300000;

        // Ordinary Legal size pages have common sizes
        long Width = 6805082;

        // Pixels divided by DPI give inches, then times 914400 gives EMUs. For example, 2550 px at
        // 300 DPI is 8.5 in, or 7,772,400.
        long lPageHeight = (long)Math.Round((double)((float)bmpPage.Height/bmpPage.VerticalResolution * 914400), digits: 0);
        long lPageWidth = (long)Math.Round((double)((float)bmpPage.Width / bmpPage.HorizontalResolution * 914400), digits: 0);


        if (ProcessXMLUtilities.NodeChecker(page, "Points"))
        {

          // Straight from Office XML for ConvertandPrint which uses the
          // rectangles drawn by Scan View
          if (attachedDocumentStruct.Notes == null)
          {
            attachedDocumentStruct.Notes = new List<DocumentNotesStruct>();
          }

          // Points may dispaly rectangles on the photos of pages in ConvertAndPrint
          // Also, in its subscripting, it may display numbers making legends of the markings
          // Here we change the bitmap of the page image according to what is in the points
          // These changes may be displayed back in Landscape or Portrait as the load from this
          // module allows for pagge by page rotation to Landscape for ConvertAndPrint
          Bitmap nuBmpPage = PageImageWithRectanglesAndSubscripts(bmpPage, page.Element("Points"));
          if (nuBmpPage != null)
          {
            bmpPage = nuBmpPage;
          }
        }


        if (reportIsPortraitDocument)
        {
          // handle attached image file Landscape scanned document photo for Portrait report
          if (lPageWidth > lPageHeight && lPageWidth > Width)
            {
              bmpPage.RotateFlip(RotateFlipType.Rotate270FlipNone);

              EncoderParameters myEncoderParameters = new EncoderParameters(1);
              ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
              myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
              MemoryStream ms = new MemoryStream();
              bmpPage.Save(ms, myImageCodecInfo, myEncoderParameters);
              base64Page = System.Convert.ToBase64String(ms.ToArray());
              lPageHeight = (long)Math.Round((double)((float)bmpPage.Height/bmpPage.VerticalResolution * 914400), digits: 0);
              lPageWidth = (long)Math.Round((double)((float)bmpPage.Width / bmpPage.HorizontalResolution * 914400), digits: 0);
            }
          else
            {
              EncoderParameters myEncoderParameters = new EncoderParameters(1);
              ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
              myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
              MemoryStream ms = new MemoryStream();
              bmpPage.Save(ms, myImageCodecInfo, myEncoderParameters);
              base64Page = System.Convert.ToBase64String(ms.ToArray());
          }
        }
        else
        {
          // handle attached image file Portrait scanned document photo for Landscape report
            if (lPageHeight > lPageWidth && lPageHeight > orientationRatio)
            {
              bmpPage.RotateFlip(RotateFlipType.Rotate270FlipNone);

              EncoderParameters myEncoderParameters = new EncoderParameters(1);
              ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
              myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
              MemoryStream ms = new MemoryStream();
              bmpPage.Save(ms, myImageCodecInfo, myEncoderParameters);
              base64Page = System.Convert.ToBase64String(ms.ToArray());
              lPageHeight = (long)Math.Round((double)((float)bmpPage.Height / bmpPage.VerticalResolution * 914400), digits: 0);
              lPageWidth = (long)Math.Round((double)((float)bmpPage.Width / bmpPage.HorizontalResolution * 914400), digits: 0);
            }
          else
            {
            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
            myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
            MemoryStream ms = new MemoryStream();

            bmpPage.Save(ms, myImageCodecInfo, myEncoderParameters);
            base64Page = System.Convert.ToBase64String(ms.ToArray());
            }
        }

        pageStruct.base64Page = base64Page;
        pageStruct.pageHeight = lPageHeight;
        pageStruct.pageWidth = lPageWidth;

        attachedDocumentStruct.base64Pages.Add(pageStruct);

      }
      }

    [Obsolete("Deprecated in favor of method using points list for points")]
    private Bitmap PageImageWithRectanglesAndSubscripts(Bitmap bmpPage, XElement points) {

      // With no Point children, null is returned and the caller keeps the unmarked page.
      if (ProcessXMLUtilities.NodeChecker(points, "Point"))
      {
        // This draws directly on the bitmap passed in. The caller then keeps the same instance.
        using (Graphics g = Graphics.FromImage(bmpPage))
        {
          // Start the subscripticn number on a new page of notes.  Next identified note element 
          // is ripe for a subscripted value number. 
          // Also, maybe there is a note bubble for all elements that do not have text, i.e., are 
          // only marks on the page.
          int subscript = attachedDocumentStruct.Notes.Count() + 1;

          using (Font myFont = new Font("Arial", 8.5f)) {
            foreach (XElement point in points.Elements("Point")) {
              // The coordinates are pixel positions in the page image. The end point sets the
              // rectangle's width and height.
              int sx = int.Parse(ProcessXMLUtilities.Unescape(point.Element("StartX").Value));
              int sy = int.Parse(ProcessXMLUtilities.Unescape(point.Element("StartY").Value));
              int ex = int.Parse(ProcessXMLUtilities.Unescape(point.Element("EndX").Value));
              int ey = int.Parse(ProcessXMLUtilities.Unescape(point.Element("EndY").Value));
              int ElementTypeId = int.Parse(ProcessXMLUtilities.Unescape(point.Element("ElementTypeID").Value));

              // The rectangle is filled first and outlined second, so the border stays visible on
              // top of the fill.
              var recPoint = new Rectangle(sx, sy, ex - sx, ey - sy);
              var typeColors = Mibemex.DataAccess.Office.Points.Points.GetPointColor(ElementTypeId);
              using (Pen p = new Pen(typeColors.Item1, 1))
              {
                using (SolidBrush br = new SolidBrush(typeColors.Item2)) {
                  g.FillRectangle(br, recPoint);
                }
                g.DrawRectangle(p, recPoint);
              }

              bool noteExists = false;
              int subscriptToUse = subscript;
              string currentDescription = ProcessXMLUtilities.Unescape(point.Element("Note").Value);
              if (attachedDocumentStruct.Notes != null)
              {
                // Notes are keyed by their exact, case-sensitive description. A repeated text
                // reuses the first subscript given to it, so one legend entry covers every region
                // with that note.
                noteExists = attachedDocumentStruct.Notes.AsEnumerable().Where(c => c.description.Equals(currentDescription)).Count() > 0;

                if (noteExists)
                {
                  subscriptToUse = attachedDocumentStruct.Notes.AsEnumerable().Where(o => o.description == currentDescription).Select(o => o.subscript).FirstOrDefault();
                }
              }
              DocumentNotesStruct note = new DocumentNotesStruct();
              note.description = currentDescription;
              note.subscript = subscriptToUse;
              note.typeID = ElementTypeId;

              // Ex minus Sx is a pixel width for these rectangles and once found to not be zero allows
              // for a the sub script
              if (ex - sx > 0) {
                // calculations here endeavor to place the mark inside right inside the rectangle
                // The letter marking is placed at the end of rectangle. There is a fudge factor for
                // number of text characters.  . 
                int sl = subscriptToUse.ToString().Length;
                // The inset grows with the digit count. One digit sits 11 px left of the right
                // edge, two digits 15 px, and three digits 21 px. If the inset would go left of x
                // = 0, the number is drawn at the right edge instead.
                int xAdjust = ex - (9 + sl*sl + sl);
                int xVal = xAdjust >= 0 ? xAdjust : ex;
                SizeF textSize = new SizeF(g.MeasureString(subscriptToUse.ToString(), myFont));
                // On a black fill the number is drawn in white. Any other fill gets a faint white
                // backdrop (alpha 65 of 255) under black text so the number stays readable.
                if (typeColors.Item2 == Color.Black) {
                  g.DrawString(subscriptToUse.ToString(), myFont, Brushes.White, new Point(xVal, sy));
                }
                else {
                  using (SolidBrush br = new SolidBrush(Color.FromArgb(65, Color.White)))
                  {
                    g.FillRectangle(br, xVal-1, sy-1, textSize.Width, textSize.Height);
                    g.DrawString(subscriptToUse.ToString(), myFont, Brushes.Black, new Point(xVal, sy));
                  }
                }

                // The counter advances only when a new description has actually been numbered on
                // the image. A reused number does not consume a new value.
                if (!noteExists)
                {
                  subscript++;
                }
              }
              if (!noteExists)
              {
                // Note exists means the note - the text - already exists so do not add the text to the
                // list.  The result of a set union of the two for the pages elements - the "Notes"
                attachedDocumentStruct.Notes.Add(note);
              }
            }// Next point element on this page
          } // For fonts in photos
        } // For Graphics
      } else {
        return null;
      }

      return bmpPage;

    }

    private Bitmap PageImageWithRectanglesAndSubscripts(Bitmap bmpPage, List<Mibemex.DataAccess.Office.Points.clsPointsData> points, float ResolutionRatio)
    {

      // With an empty list, null is returned and the caller keeps the unmarked page.
      if (points.Any())
      {
        using (Graphics g = Graphics.FromImage(bmpPage))
        {
          // Start the subscripticn number on a new page of notes.  Next identified note element 
          // is ripe for a subscripted value number. 
          // Also, maybe there is a note bubble for all elements that do not have text, i.e., are 
          // only marks on the page.
          int subscript = attachedDocumentStruct.Notes.Count() + 1;
          // larger resolution image would shrink subscript numbers, so the font is scaled down
          float fontsze = 8.5f / ResolutionRatio;

          using (Font myFont = new Font("Arial", fontsze))
          {
            foreach (var point in points) {
              int sx = point.StartX;
              int sy = point.StartY;
              int ex = point.EndX;
              int ey = point.EndY;
              int ElementTypeId = point.ElementTypeID;

              // The rectangle is filled first and outlined second, so the border stays visible on
              // top of the fill.
              var recPoint = new System.Drawing.Rectangle(sx, sy, ex - sx, ey - sy);
              var typeColors = Mibemex.DataAccess.Office.Points.Points.GetPointColor(ElementTypeId);
              using (Pen p = new Pen(typeColors.Item1, 1))
              {
                using (SolidBrush br = new SolidBrush(typeColors.Item2))
                {
                  g.FillRectangle(br, recPoint);
                }
                g.DrawRectangle(p, recPoint);
              }

              bool noteExists = false;
              int subscriptToUse = subscript;
              string currentDescription = point.Note;
              if (attachedDocumentStruct.Notes != null)
              {
                // Notes are keyed by their exact, case-sensitive description. A repeated text
                // reuses the first subscript given to it, so one legend entry covers every region
                // with that note.
                noteExists = attachedDocumentStruct.Notes.AsEnumerable().Where(c => c.description.Equals(currentDescription)).Count() > 0;

                if (noteExists)
                {
                  subscriptToUse = attachedDocumentStruct.Notes.AsEnumerable().Where(o => o.description == currentDescription).Select(o => o.subscript).FirstOrDefault();
                }
              }
              DocumentNotesStruct note = new DocumentNotesStruct();
              note.description = currentDescription;
              note.subscript = subscriptToUse;
              note.typeID = ElementTypeId;

              // Ex minus Sx is a pixel width for these rectangles and once found to not be zero allows
              // for a the sub script
              if (ex - sx > 0)
              {
                // calculations here endeavor to place the mark inside right inside the rectangle
                // The letter marking is placed at the end of rectangle. There is a fudge factor for
                // number of text characters.  . 
                int sl = subscriptToUse.ToString().Length;
                // The inset grows with the digit count. One digit sits 11 px left of the right
                // edge, two digits 15 px, and three digits 21 px. If the inset would go left of x
                // = 0, the number is drawn at the right edge instead.
                int xAdjust = ex - (9 + sl * sl + sl);
                int xVal = xAdjust >= 0 ? xAdjust : ex;
                SizeF textSize = new SizeF(g.MeasureString(subscriptToUse.ToString(), myFont));
                // On a black fill the number is drawn in white. Any other fill gets a faint white
                // backdrop (alpha 65 of 255) under black text so the number stays readable.
                if (typeColors.Item2 == Color.Black)
                {
                  g.DrawString(subscriptToUse.ToString(), myFont, Brushes.White, new System.Drawing.Point(xVal, sy));
                }
                else
                {
                  using (SolidBrush br = new SolidBrush(Color.FromArgb(65, Color.White)))
                  {
                    g.FillRectangle(br, xVal - 1, sy - 1, textSize.Width, textSize.Height);
                    g.DrawString(subscriptToUse.ToString(), myFont, Brushes.Black, new System.Drawing.Point(xVal, sy));
                  }
                }

                // The counter advances only when a new description has actually been numbered on
                // the image. A reused number does not consume a new value.
                if (!noteExists)
                {
                  subscript++;
                }
              }
              if (!noteExists)
              {
                // Note exists means the note - the text - already exists so do not add the text to the
                // list.  The result of a set union of the two for the pages elements - the "Notes"
                attachedDocumentStruct.Notes.Add(note);
              }
            }// Next point element on this page
          } // For fonts in photos
        } // For Graohics
      } else
      {
        return null;
      }

      return bmpPage;

    }

    /// <summary>
    /// The first installed GDI+ encoder whose MIME type matches exactly is returned. Null is
    /// returned when none matches.
    /// </summary>
    private static ImageCodecInfo GetEncoderInfo(String mimeType) {

      int j;
      ImageCodecInfo[] encoders;
      encoders = ImageCodecInfo.GetImageEncoders();
      for (j = 0; j < encoders.Length; ++j) {
        if (encoders[j].MimeType == mimeType) {
          return encoders[j];
        }
      }

      return null;

    }

  }
}
