/*
 * Keeps the note rectangles drawn on a single page in memory and answers hit-tests, overlap checks
 * and counts over them. AddNote pairs each clsPointsData record with a Rectangle built from its
 * start and end points, and nearly every lookup then matches a click or drag position against
 * those rectangles with Rectangle.Contains or IntersectsWith. When several notes cover a position,
 * the lookups act on the first one in insertion order. The move, resize and change methods modify
 * the stored records in place, so callers holding those records see the updates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using Mibemex.DataAccess.Office.Points;

namespace Mibemex.DataAccess.Office.Documents
{
    public class Notes
    {

        /// <summary>
        /// Each entry pairs a note's data with its hit-test rectangle; the list order decides which
        /// note wins when rectangles overlap.
        /// </summary>
        private List<clsNotesData> notes;
        /// <summary>
        /// Set once by the constructor and stamped onto every point created by AddNote or getPoint.
        /// </summary>
        private String pageID;

        public Notes(String _PageID)
        {
            pageID = _PageID;
            notes = new List<clsNotesData>();
        }

        #region =================== Calculations ===================== O

        /// <summary>
        /// Returns the highest Ordinal among notes with a fixed type and category and the given
        /// elementID, or -1 when there are none; for example, ordinals 0, 2 and 1 give 2.
        /// </summary>
        public int getNumDecisionManagement(int elementID)
        {
            var decisions = notes.Where(
                o => o.point.ElementTypeID == 3 && 
                o.point.ElementCategoryID == 1 &&
                o.point.ElementID == elementID).Select(o => o.point.Ordinal);
            if (decisions != null && decisions.Any())
            {
                return decisions.Max();
            }
            return -1;

        }

        /// <summary>
        /// Same highest-Ordinal rule as above, but with the type, category and element IDs all
        /// fixed; returns -1 when nothing matches.
        /// </summary>
        public int getNumChronicDiseases()
        {
            var decisions = notes.Where(
                o => o.point.ElementTypeID == 1 &&
                o.point.ElementCategoryID == 1 &&
                o.point.ElementID == 42)
                .Select(o => o.point.Ordinal);

            if (decisions != null && decisions.Any())
            {
                return decisions.Max();
            }

            return -1;

        }
        #endregion =================== Calculations ===================== O 

        #region =================== Does Note Exist? ===================== 

        // true if note is located at the [Point _current] location
        public bool IsNote(Point _current, bool lenientPosition = false)
        { // Start -------- IsNote(Point _current)

            // GetStartPoint signals "no note here" with the (-1,-1) sentinel rather than null.
            Point _start = GetStartPoint(_current);

            if (_start.X == -1 && _start.Y == -1)
            {
                if (lenientPosition)
                {
                    // Point is a struct, so these shifts change only the local copy. A miss at
                    // (100,100) retries at (95,95) and then at (105,105).
                    _current.X -= 5;
                    _current.Y -= 5;
                    // The retry uses the default non-lenient mode, so the search goes only one
                    // level deep.
                    bool foundNote = IsNote(_current);
                    if (!foundNote)
                    {
                        // Adding 10 undoes the earlier -5 and moves 5 past the original position.
                        _current.X += 10;
                        _current.Y += 10;
                        foundNote = IsNote(_current);
                    }
                    return foundNote;
                }
                return false;
            }
            return true;

        }   // End -------- IsNote(Point _current)

        /// <summary>
        /// Returns whether or not this current spot is in the given note that we're looking for. This
        /// method ensures that we're not just accidental finding ANY note at the spot.
        /// </summary>
        /// <param name="_current"></param>
        /// <param name="specificNote"></param>
        /// <returns></returns>
        public bool IsSpecificNote(Point _current, clsPointsData specificNote, bool isRecursing = false) {
            // Uses the same ±5 retry as IsNote, but only a hit on the requested note counts.
            Point _start = GetStartPoint(_current);

            if (_start.X == -1 && _start.Y == -1)
            {
                // Stops the retry calls from shifting again, so the recursion goes only one level
                // deep.
                if (isRecursing)
                {
                    return false;
                }
                _current.X -= 5;
                _current.Y -= 5;
                bool foundNote = IsSpecificNote(_current, specificNote, true);
                if (!foundNote)
                {
                    _current.X += 10;
                    _current.Y += 10;
                    foundNote = IsSpecificNote(_current, specificNote, true);
                }
                return foundNote;
            }

            // Matches on the top-left corner only. Any other note whose rectangle starts at the
            // same corner also passes.
            if (_start.X == specificNote.StartX && _start.Y == specificNote.StartY)
            {
                return true;
            }

            return false;
        }

        // true if note is located at the [Point _current] location
        public Boolean IsUnassigned(Point _current)
        { // Start -------- IsUnassigned(Point _current)

            // Only notes whose ElementTypeID is -1 are considered here.
            Point _start = GetUnassignedStartPoint(_current);

            if (_start.X == -1 && _start.Y == -1)
            { return false; }
            return true;

        }   // End -------- IsUnassigned(Point _current)

        #endregion =================== Does Note Exist? =====================


        // Add a note at [Point _start] to [Point _end]
        public clsPointsData AddNote(String _ImageID, Point _start, Point _end, int _elementID, int _typeID, int _categoryID,
            String _Note, String DocumentID, string OtherGUID = "", String _pointID = "", Int32 Ordinal = -1)
        { // Start -------- AddNote(Point _start, Point _end)

            String UID;

            // Generates a dashless 32-character GUID when no ID is supplied; a caller-supplied ID
            // is used as given.
            if (_pointID == "") { UID = System.Guid.NewGuid().ToString("N"); }
            else { UID = _pointID; }

            clsPointsData _point = new clsPointsData()
            {
                DocumentID = DocumentID,
                PointID = UID,
                PageID = pageID,
                StartX = _start.X,
                StartY = _start.Y,
                EndX = _end.X,
                EndY = _end.Y,
                ElementTypeID = _typeID,
                ElementCategoryID = _categoryID,
                ElementID = _elementID,
                Note = _Note,
                OtherGUID = OtherGUID,
                Ordinal = Ordinal
            };

            clsNotesData _datapoint = new clsNotesData();
            _datapoint.point = _point;
            // The rectangle always starts at _start, and its size is the absolute difference of
            // the coordinates; for example, (10,20) to (40,50) gives 30 by 30.
            _datapoint.rectangle = new Rectangle(_start.X, _start.Y, Math.Abs(_start.X - _end.X), Math.Abs(_start.Y - _end.Y));
            // Notes are only appended and overlap is not checked here; callers use isEncroaching
            // beforehand if they need that check.
            notes.Add(_datapoint);

            return _point;

        }   // End -------- AddNote(Point _start, Point _end)


        #region =================== Get Start Points ===================== 

        private Point GetUnassignedStartPoint(Point _current)
        {
            try
            {
                // Picks the first note, in list order, that contains the point and has type -1,
                // and returns its top-left corner.
                var points = notes.Where(o => o.rectangle.Contains(_current) && o.point.ElementTypeID == -1);
                if (points.Any())
                {
                    Rectangle rectangle = points.First().rectangle;
                    return new Point(rectangle.Left, rectangle.Top);
                }
                else
                {
                    return new Point(-1, -1);
                }
            }
            catch
            {
                // Any exception during the search is reported as the same (-1,-1) "not found"
                // sentinel.
                return new Point(-1, -1);
            }

        }

        private Point GetStartPoint(Point _current)
        {

            try
            {
                // Contains includes the left and top edges but not the right and bottom edges.
                var points = notes.Where(o => o.rectangle.Contains(_current));
                if (points.Any())
                {
                    Rectangle rectangle = points.First().rectangle;
                    return new Point(rectangle.Left, rectangle.Top);
                } else
                {
                    return new Point(-1, -1);
                }
            }
            catch
            {
                return new Point(-1, -1);
            }
        }

        /// <summary>
        /// Checks if this given dataset of x,y points conflicts with existing notes
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public bool isEncroaching(Point start, Point end)
        {
            // A blank clsNotesData has no point, so pointID stays empty and only notes whose
            // PointID is empty are skipped.
            return isEncroaching(start, end, new clsNotesData());
        }
        public bool isEncroaching(Point start, Point end, clsNotesData exclude)
        {

            // Built the same way as in AddNote, with start as the corner and absolute differences
            // as the size.
            var newRect = new Rectangle(start.X, start.Y, Math.Abs(start.X - end.X), Math.Abs(start.Y - end.Y));

            var pointID = "";
            if (exclude.point != null)
            {
                pointID = exclude.point.PointID;
            }
            
            var points = notes.Where(s => { 
                // IntersectsWith needs real overlap, so rectangles that only share an edge do not
                // count. Excluding the note's own PointID lets a note be moved over its old
                // position.
                var expResult = newRect.IntersectsWith(s.rectangle) && s.point.PointID != pointID;
                return expResult;

            });
            bool intersectingNodes = points.Any();

            return intersectingNodes;
        }
        public bool isEncroaching(Point start, Point end, clsPointsData exclude)
        {

            var newRect = new Rectangle(start.X, start.Y, Math.Abs(start.X - end.X), Math.Abs(start.Y - end.Y));

            var pointID = "";
            // A null exclude leaves pointID empty, so every note with a non-empty PointID is
            // tested.
            if (exclude != null)
            {
                pointID = exclude.PointID;
            }

            var points = notes.Where(s => newRect.IntersectsWith(s.rectangle) && s.point.PointID != pointID);
            bool intersectingNodes = points.Any();

            return intersectingNodes;
        }

        #endregion =================== Get Start Points ===================== 


        // Remove note at the [Point _current] location
        public clsPointsData RemoveNote(Point _current)
        { // Start -------- RemoveNote(Point _current)

            // An empty list returns a blank clsPointsData, while a list with no usable match
            // returns null, so callers see two different "nothing removed" results.
            if (notes.Count > 0)
            {
                // Only the first note containing the point is removed; other notes overlapping it
                // stay in the list.
                clsNotesData point = notes.Where(o => o.rectangle.Contains(_current)).FirstOrDefault();
                if (point.point != null)
                {
                    clsPointsData _point = point.point;
                    notes.Remove(point);
                    return _point;
                }
                else
                { return null; }
            }
            else
            { return new clsPointsData(); }

        }   // End -------- RemoveNote(Point _current)


        // Update note at the [Point _current] location with the new type [_TypeID]
        public clsPointsData ChangeNote(Point _current, int _TypeID, int _ElementID, int _CatagoryID, String _Note, string OtherGUID = "", int newOrdinal = -1)
        { // Start -------- ChangeNote(Point _current)

            // First throws when no note contains _current, so callers must pass a position inside
            // a note. Every field is overwritten, and the optional arguments reset OtherGUID and
            // Ordinal when they are left out.
            clsPointsData _point = notes.Where(o => o.rectangle.Contains(_current)).First().point;
            _point.ElementTypeID = _TypeID;
            _point.ElementID = _ElementID;
            _point.Note = _Note;
            _point.OtherGUID = OtherGUID;
            _point.ElementCategoryID = _CatagoryID;
            _point.Ordinal = newOrdinal;
            
            return _point;

        }   // End -------- ChangeNote(Point _current)


        // Get note text at the [Point _current] location
        public String GetNote(Point _current)      // Start -------- GetNote(Point _current)
        { return notes.Where(o => o.rectangle.Contains(_current)).First().point.Note; }   // End -------- GetNote(Point _current)


        /// <summary>
        /// Rebuilds a point from an XML element whose child names match clsPointsData's fields. A
        /// missing child element makes the .Value access throw, while a null element returns null.
        /// </summary>
        private clsPointsData getPoint(System.Xml.Linq.XElement PointElem)
        {

            if (PointElem == null)
            {
                return null;
            }

            int start_X = DataConversion.ToInteger(PointElem.Element("Start_X").Value);
            int start_Y = DataConversion.ToInteger(PointElem.Element("Start_Y").Value);
            int end_X = DataConversion.ToInteger(PointElem.Element("End_X").Value);
            int end_Y = DataConversion.ToInteger(PointElem.Element("End_Y").Value);
            int type_ID = DataConversion.ToInteger(PointElem.Element("Type_ID").Value);
            int category_ID = DataConversion.ToInteger(PointElem.Element("Category_ID").Value);
            int element_ID = DataConversion.ToInteger(PointElem.Element("Element_ID").Value);
            String _Note = PointElem.Element("Note").Value;
            string other_GUID = PointElem.Element("OtherGUID").Value;
            int ordinal = DataConversion.ToInteger(PointElem.Element("Ordinal").Value);

            clsPointsData _point = new clsPointsData()
            {
                PointID = PointElem.Element("Point_ID").Value,
                PageID = pageID,
                StartX = start_X,
                StartY = start_Y,
                EndX = end_X,
                EndY = end_Y,
                ElementTypeID = type_ID,
                ElementCategoryID = category_ID,
                ElementID = element_ID,
                Note = _Note,
                OtherGUID = other_GUID,
                Ordinal = ordinal
            };

            return _point;

        }

        public clsPointsData GetPoint(Point _current)      // Start -------- GetPoint(Point _current)
        {
            // An empty list returns a blank clsPointsData instead of null.
            if (notes.Count > 0)
            {
                return notes.Where(o => o.rectangle.Contains(_current)).FirstOrDefault().point;
            }
            else            
            {
                return new clsPointsData();
            }
        }   // End -------- GetPoint(Point _current)

        /// <summary>
        /// Returns the number of group (category) of objects
        /// when sorted by using "GroupBy".
        /// </summary>
        /// <param name="_TypeID">Type of Object (like drawing or actual object)</param>
        /// <param name="_CategoryID">Type of Group wanted</param>
        /// <returns>integer number of groups.</returns>
        public int GetCategoryCount(int _TypeID, int _CategoryID)
        {
            // Counts the distinct ElementIDs among notes with the given type and category; for
            // example, ElementIDs 5, 5 and 7 give 2. The descending sort does not change the
            // count.
            var groupedPoints = notes
                .Where(o => o.point.ElementTypeID == _TypeID && o.point.ElementCategoryID == _CategoryID)
                .GroupBy(o => o.point.ElementID).OrderByDescending(g => g.Count());
            return groupedPoints.Count();
        }


        /// <summary>
        /// Returns the internal list itself, so adding or removing items through it changes this
        /// page's notes.
        /// </summary>
        public List<clsNotesData> GetPoints()      // Start -------- GetPoints()
        {
            return notes;
        }   // End -------- GetPoints()

        public clsNotesData getNotePoint(Point _current)
        {
            // Throws when no note contains _current.
            return notes.Where(o => o.rectangle.Contains(_current)).First();
        }

        public clsNotesData MoveResizeNote(clsNotesData passedNote, Point start, Point end)
        {
            // The note is found by PointID rather than by position, so a note can be resized even
            // after the pointer has left its rectangle.
            var note = notes.Where(o => o.point.PointID == passedNote.point.PointID).FirstOrDefault();
            int index = notes.IndexOf(note);
           
            if (note.point == null)
            {
                return new clsNotesData();
            }

            // Unlike AddNote, no absolute value is taken: (10,10) to (50,30) gives 40 by 20, but
            // an end point above or left of the start gives a negative size.
            note.rectangle = new Rectangle()
            {
                X = start.X,
                Y = start.Y,
                Width = end.X - start.X,
                Height = end.Y - start.Y
            };

            note.point.StartX = start.X;
            note.point.EndX = end.X;
            note.point.StartY = start.Y;
            note.point.EndY = end.Y;

            // Writes the updated entry back into the list at its original index.
            notes[index] = note;

            return note;
        }
        /// <summary>
        /// Same as the overload above, but takes the PointID directly instead of reading it from a
        /// note.
        /// </summary>
        public clsNotesData MoveResizeNote(string pointID, Point start, Point end)
        {
            var note = notes.Where(o => o.point.PointID == pointID).FirstOrDefault();
            int index = notes.IndexOf(note);

            if (note.point == null)
            {
                return new clsNotesData();
            }

            note.rectangle = new Rectangle()
            {
                X = start.X,
                Y = start.Y,
                Width = end.X - start.X,
                Height = end.Y - start.Y
            };

            note.point.StartX = start.X;
            note.point.EndX = end.X;
            note.point.StartY = start.Y;
            note.point.EndY = end.Y;

            notes[index] = note;

            return note;
        }
        /// <summary>
        /// Counts notes with the same category, element, type and OtherGUID. If the given point is
        /// itself stored in the list, it is included in the count.
        /// </summary>
        public int getDuplicateCount(clsPointsData point)
        {
            if (point != null)
            {
                var dupes = notes.Where(o => o.point.ElementCategoryID == point.ElementCategoryID &&
                                            o.point.ElementID == point.ElementID &&
                                            o.point.ElementTypeID == point.ElementTypeID &&
                                            o.point.OtherGUID == point.OtherGUID);


                if (dupes.Any())
                {
                    return dupes.Count();
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }

        }

        /// <summary>
        /// Returns a new list holding each note's point in list order; adding to or removing from
        /// it does not change the notes.
        /// </summary>
        public List<clsPointsData> getPointsData()
        {
            var result = new List<clsPointsData>();
            foreach (var item in notes)
            {
                clsPointsData point = item.point;
                result.Add(point);
            }
            return result;
        }

    }
}
