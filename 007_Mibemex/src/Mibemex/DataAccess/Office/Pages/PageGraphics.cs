/*
 * Keeps one page image with its notes and draws the note rectangles onto a working bitmap. It also
 * produces a separate copy of the page with numbered markers for the notes. PageImage and
 * PageNotes must be set before drawing. CreateGraphics builds the working bitmap that
 * DrawSubscripts, DrawSection and DrawToGraphics need, and refreshGraphics paints the image plus
 * every note, outlining the one chosen through SetFocusedPoint. DrawSubscripts records each marker
 * number in a table read back through GetSuperscriptTable, and it continues the numbering from a
 * list shared across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.Documents;

namespace Mibemex.DataAccess.Office.Pages
{
    public class PageGraphics : IDisposable
    {
        /// <summary>
        /// Null until DrawSubscripts runs, and replaced by a new table on every call.
        /// </summary>
        DataTable dt_Superscripts;
        string str_ID;
        Image img_Page;
        /// <summary>
        /// Working copy of the page that notes are drawn on; it is created once by CreateGraphics
        /// and reused afterwards.
        /// </summary>
        Bitmap bmp_Page;
        /// <summary>
        /// Holds whichever Graphics was assigned last, by refreshGraphics, CreateGraphics or
        /// DrawToGraphics. When refreshGraphics is given a caller's Graphics, Dispose disposes that
        /// one too.
        /// </summary>
        System.Drawing.Graphics gfx_Page;
        private Notes notes;
        /// <summary>
        /// Compared by start and end coordinates rather than by reference when notes are drawn.
        /// </summary>
        private clsPointsData focusedPoint = null;

        public PageGraphics() { }

        /// <summary>
        /// Also disposes the image assigned through PageImage, so that image belongs to this object
        /// once set.
        /// </summary>
        public void Dispose()
        {
            if (bmp_Page != null)
                bmp_Page.Dispose();
            if (img_Page != null)
                img_Page.Dispose();
            if (gfx_Page != null)
                gfx_Page.Dispose();
        }
        public string ID
        {
            get { return str_ID; }
            set { str_ID = value; }
        }
        public string ImageID { get; set; }
        public Image PageImage
        {
            get { return img_Page; }
            set { img_Page = value; }
        }
        public Notes PageNotes
        {
            get { return notes; }
            set { notes = value; }
        }
        public DataTable GetSuperscriptTable()
        {
            return dt_Superscripts;
        }
        /// <summary>
        /// Throws NullReferenceException when PageNotes has not been set.
        /// </summary>
        public int GetNoteCount()
        {
            return notes.GetPoints().Count;
        }
        /// <summary>
        /// Draws on a copy of bmp_Page, leaving the working bitmap unchanged. existingNotes is
        /// changed in place: each description numbered for the first time is appended, so numbering
        /// carries on across calls. A description already in this page's table reuses its number,
        /// one already in existingNotes gets its index + 1, and anything else gets Count + 1. For
        /// example, with ["A","B"], note "C" gets 3 and is appended, a later "A" gets 1, and a
        /// second "C" reuses 3.
        /// </summary>
        public Image DrawSubscripts(List<string> existingNotes)
        {
            Image gfx_Page_ReturnImage = new Bitmap(bmp_Page);

            using (Graphics gfx_Page_ReturnGraphics = Graphics.FromImage(gfx_Page_ReturnImage))
            {

                // Sorting top to bottom, then left to right, hands out new numbers in reading
                // order; the type, category, ID and ordinal keys break ties between notes at the
                // same position.
                var points = notes.GetPoints().OrderBy(o => o.rectangle.Top)
                                              .ThenBy(o => o.rectangle.Left)
                                              .ThenBy(o => o.point.ElementTypeID)
                                              .ThenBy(o => o.point.ElementCategoryID)
                                              .ThenBy(o => o.point.ElementID)
                                              .ThenBy(o => o.point.Ordinal);

                dt_Superscripts = new DataTable();
                dt_Superscripts.Columns.Add(new DataColumn("Page_ID", typeof(string)));
                dt_Superscripts.Columns.Add(new DataColumn("Superscript_Number", typeof(int)));
                dt_Superscripts.Columns.Add(new DataColumn("Description", typeof(string)));
                dt_Superscripts.Columns.Add(new DataColumn("TypeID", typeof(string)));

                using (Font f = new Font("Arial", 8.5F))
                {
                    // White at alpha 65 gives a translucent backing behind the black digits.
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(65, Color.White)))
                    {
                        foreach (clsNotesData cls_Notes_Data in points)
                        {
                            var rect = cls_Notes_Data.rectangle;
                            int x1 = rect.Left;
                            int y1 = rect.Top;
                            int x2 = rect.Right;
                            int y2 = rect.Bottom;
                            int TypeID = cls_Notes_Data.point.ElementTypeID;

                            //GET NOTE DESCRIPTION HERE.....
                            string str_ElementDescription = cls_Notes_Data.point.Note;

                            bool value = false;

                            int number = 1;
                            int TotalElements = existingNotes.Count();

                            if (TotalElements > 0)
                            {
                                number = TotalElements + 1;
                            }

                            if (dt_Superscripts.Rows != null)
                            {
                                // A description found in this table or in existingNotes sets value
                                // to true, so no row is added. A note already numbered on an
                                // earlier page is drawn here but not recorded in this page's
                                // table.
                                value = dt_Superscripts.AsEnumerable().Where(c => c.Field<string>("Description").Equals(str_ElementDescription)).Any();

                                if (value == true)
                                {
                                    number = dt_Superscripts.AsEnumerable().Where(o => o.Field<string>("Description") == str_ElementDescription).
                                                                            Select(o => o.Field<int>("Superscript_Number")).
                                                                            FirstOrDefault();
                                }
                                else
                                {
                                    value = existingNotes.Contains(str_ElementDescription);
                                    if (value == true)
                                    {
                                        number = existingNotes.IndexOf(str_ElementDescription) + 1;
                                    }
                                }
                            }

                            // Notes with zero or negative width get no marker, no table row and no
                            // entry in existingNotes.
                            if (x2 - x1 > 0)
                            {
                                int number_l = number.ToString().Length;

                                // Moves left from the right edge by 9 + L² + L pixels, where L is
                                // the digit count. Number 7 moves 11 pixels, 12 moves 15, and 100
                                // moves 21. If the result is negative, x1_adj falls back to x2;
                                // for example, x2 = 10 with number 12 gives -5, so the number is
                                // drawn at 10.
                                int x1_mod = (x2 - ((9 + (number_l * number_l) + number_l)));

                                SizeF str_size = new SizeF(gfx_Page_ReturnGraphics.MeasureString(number.ToString(), f));

                                int x1_adj = x1_mod >= 0 ? x1_mod : x2;

                                // StoreDiagnosis notes get white digits with no backing. All other
                                // types get a translucent box sized by MeasureString with black
                                // digits over it.
                                if (TypeID == (int)FormEnum.ElementTypes.StoreDiagnosis)
                                {
                                    gfx_Page_ReturnGraphics.DrawString(number.ToString(), f, Brushes.White, (PointF)new Point(x1_adj, y1));

                                }
                                else
                                {
                                    gfx_Page_ReturnGraphics.FillRectangle(b, x1_adj, y1, str_size.Width, str_size.Height);
                                    gfx_Page_ReturnGraphics.DrawString(number.ToString(), f, Brushes.Black, (PointF)new Point(x1_adj, y1));
                                }

                                if (value == false)
                                {
                                    DataRow dr = dt_Superscripts.NewRow();
                                    dr["Page_ID"] = ID;
                                    dr["Superscript_Number"] = number;
                                    dr["Description"] = str_ElementDescription;
                                    dr["TypeID"] = cls_Notes_Data.point.ElementTypeID;

                                    dt_Superscripts.Rows.Add(dr);
                                    existingNotes.Add(str_ElementDescription);
                                }
                            }
                        }
                    }
                }
            }

            return gfx_Page_ReturnImage;
        }

        /// <summary>
        /// Draws PageImage at full size from the origin, then fills and outlines each note with the
        /// pen colour (Item1) and fill colour (Item2) from GetPointColor. A bitmap copied from
        /// PageImage has the same size, so this first step covers every earlier drawing.
        /// </summary>
        public void refreshGraphics(Graphics gfx)
        {
            gfx.DrawImage(PageImage, 0, 0, PageImage.Width, PageImage.Height);
            gfx_Page = gfx;
            foreach (clsNotesData cls_Notes_Data in notes.GetPoints())
            {
                clsPointsData cls_Point_Data = cls_Notes_Data.point;

                // Set when this note has the same start and end coordinates as focusedPoint.
                bool focus_has_chnaged = false;
                if (focusedPoint != null)
                {
                    if (focusedPoint.StartX == cls_Point_Data.StartX && focusedPoint.StartY == cls_Point_Data.StartY && focusedPoint.EndX == cls_Point_Data.EndX && focusedPoint.EndY == cls_Point_Data.EndY)
                        focus_has_chnaged = true;
                }

                int int_ElementTypeID = cls_Notes_Data.point.ElementTypeID;
                Pen pen = null;

                Rectangle rect = cls_Notes_Data.rectangle;

                Tuple<Color, Color> point_color = Points.Points.GetPointColor(int_ElementTypeID);
                pen = new Pen(point_color.Item1, 1);

                using (SolidBrush b = new SolidBrush(point_color.Item2))
                {
                    gfx_Page.FillRectangle(b, rect);
                    gfx_Page.DrawRectangle(pen, rect);
                }
                //draw the outline of the note if it has the focus
                if (focus_has_chnaged)
                {
                    // The per-note pen is reused for the focus outline: 3 pixels, maroon, drawn
                    // over the normal outline of the same rectangle.
                    pen.Color = Color.Maroon;
                    pen.Width = 3;
                    pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
                    pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                    pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;

                    gfx_Page.DrawRectangle(pen, rect);

                }

            }
        }

        /// <summary>
        /// The bitmap is created only on the first call. Later calls reuse it and rely on
        /// refreshGraphics repainting the whole page first.
        /// </summary>
        public void CreateGraphics()
        {

            if (bmp_Page == null)
            {
                bmp_Page = new Bitmap(PageImage);
            }

            gfx_Page = Graphics.FromImage(bmp_Page);

            refreshGraphics(gfx_Page);
        }

        /// <summary>
        /// Draws on the caller's Graphics without touching this object's state. The size is end
        /// minus start, so start (10,20) and end (50,35) give a 40×15 rectangle.
        /// </summary>
        public void AddToGraphics(Graphics _g, Point _start, Point _end, int type)
        {
            Tuple<Color, Color> point_color = Points.Points.GetPointColor(type);
            using (Pen pen = new Pen(point_color.Item1))
            {
                using (SolidBrush b = new SolidBrush(point_color.Item2))
                {
                    Rectangle rect = new Rectangle(_start, new Size(_end.X - _start.X, _end.Y - _start.Y));
                    _g.FillRectangle(b, rect);
                    _g.DrawRectangle(pen, rect);
                }
            }
        }

        /// <summary>
        /// Passing false clears the focus whichever point is given.
        /// </summary>
        public void SetFocusedPoint(clsPointsData point, bool focus)
        {
            if (focus)
            {
                focusedPoint = point;
            }
            else
            {
                focusedPoint = null;
            }
        }

        /// <summary>
        /// Copies the same region of the original image back onto the working bitmap, so any note
        /// drawings inside that section are removed.
        /// </summary>
        public void DrawSection(Rectangle section)
        {
            using (Image pageCopy = new Bitmap(img_Page))
            using (Graphics gfx = Graphics.FromImage(bmp_Page))
            {
                gfx.DrawImage(pageCopy, section, section, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Creates a new Graphics on the working bitmap and keeps it in gfx_Page, so CreateGraphics
        /// must have run first.
        /// </summary>
        public void DrawToGraphics(Point _start, Point _end, int _ElementType)
        {
            gfx_Page = Graphics.FromImage(bmp_Page);
            Rectangle rect = new Rectangle(_start, new Size(_end.X - _start.X, _end.Y - _start.Y));

            Tuple<Color, Color> point_color = Points.Points.GetPointColor(_ElementType);
            using (Pen pen = new Pen(point_color.Item1, 1))
            {
                using (SolidBrush b = new SolidBrush(point_color.Item2))
                {
                    gfx_Page.FillRectangle(b, rect);
                    gfx_Page.DrawRectangle(pen, rect);
                }
            }
        }

        /// <summary>
        /// Returns the working bitmap itself, not a copy, so it is disposed along with this object.
        /// </summary>
        public Image GetGraphics()
        {
            return bmp_Page;
        }

    }
}
