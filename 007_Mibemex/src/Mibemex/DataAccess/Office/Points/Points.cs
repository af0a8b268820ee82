/*
 * Gives callers note and point operations on images, and a static mapping from point type to
 * colors. Adding, changing and deleting notes, and looking up note IDs, start and end points,
 * element category, type, element, text and the full point list, are all forwarded unchanged to a
 * clsPoints instance. That instance is built in the constructor over its own clsOffice.
 * GetPointColor is independent of that state and can be called without an instance.
 */
using System;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Images;
using Mibemex.DataAccess.Office.PointPreferences;
using OfficeServer;

using System.Xml.Schema;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data.Linq.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Entity;




namespace Mibemex.DataAccess.Office.Points
{
    public class Points
    {
        clsOffice cls_Office;

        private clsPoints cls_Points;

        public Points() 
        {
            cls_Office = new clsOffice();
            // clsOffice is created first because clsPoints takes it as a constructor argument.
            cls_Points = new clsPoints(cls_Office);
        }

        public void AddNote(clsPointsData PData)
        {
            cls_Points.AddNote(PData);
        }
        /// <summary>
        /// _Current is a System.Drawing.Point and is passed straight to clsPoints to resolve a note
        /// ID.
        /// </summary>
        public string GetNoteIDFromCurrent(Point _Current)
        {
            return cls_Points.GetNoteIDFromCurrent(_Current);
        }

        public void ChangeNote(string _ID, int _TypeID, int _ElementID) 
        {
            cls_Points.ChangeNote(_ID, _TypeID, _ElementID);          
        }

        public void DeleteNote(string _ID)
        {
            cls_Points.DeleteNote(_ID);
        }

        public string[] GetNoteIDs(string _ImageID) 
        {
            return cls_Points.GetNoteIDs(_ImageID);
        }

        public Point GetStartPoint(string _ID)
        {
            return cls_Points.GetStartPoint(_ID);
        }

        public Point GetEndPoint(string _ID) 
        {
            return cls_Points.GetEndPoint(_ID);
        }

        public int GetElementCategory(string _ID) 
        {
            return cls_Points.GetElementCategory(_ID);
        }

        public int GetElementType(string _ID)
        {
            return cls_Points.GetElementType(_ID);
        }

        public int GetElement(string _ID)
        {
            return cls_Points.GetElement(_ID);
        }

        public string GetNote(string _ID)
        {
            return cls_Points.GetNote(_ID);
        }

        public IEnumerable<clsPointsData> GetPoints()
        {
            return cls_Points.GetPoints();
        }

        /// <summary>
        /// Returns a pair in which Item1 is an opaque named color and Item2 is, for every type
        /// except 6, a translucent color with alpha 50 or 60 out of 255.
        /// </summary>
        public static Tuple<Color, Color> GetPointColor(int type)
        {
            Tuple<Color, Color> colors;
            switch (type)
            {
                // Type -1 produces exactly the same pair as the default branch.
                case -1:
                    colors = new Tuple<Color, Color>(Color.Black, Color.FromArgb(50, 0, 0, 0));
                    break;
                case 0:
                    colors = new Tuple<Color, Color>(Color.Purple, Color.FromArgb(50, Color.Purple.R, Color.Purple.G, Color.Purple.B));
                    break;
                case 1:
                    colors = new Tuple<Color, Color>(Color.Green, Color.FromArgb(50, 0, 225, 0));
                    break;
                case 2:
                    colors = new Tuple<Color, Color>(Color.Blue, Color.FromArgb(50, 0, 0, 225));
                    break;
                // Types 3 and 4 fall through to share red, so type 4 gives (Red, ARGB 50,225,0,0).
                case 3:
                case 4:
                    colors = new Tuple<Color, Color>(Color.Red, Color.FromArgb(50, 225, 0, 0));
                    break;
                case 5:
                    // Orange alone uses alpha 60 and copies Orange's own RGB channels into the
                    // translucent color.
                    colors = new Tuple<Color, Color>(Color.Orange, Color.FromArgb(60, Color.Orange.R, Color.Orange.G, Color.Orange.B));
                    break;
                case 6:
                    // Type 6 is the only case where Item2 is fully opaque.
                    colors = new Tuple<Color, Color>(Color.Black, Color.Black);
                    break;
                // Any type not listed above, such as 7 or -2, gets black with a translucent black.
                default:
                    colors = new Tuple<Color, Color>(Color.Black, Color.FromArgb(50, 0, 0, 0));
                    break;
            }
            return colors;
        }
    }
}
