/*
 * Moves a visit's medical necessity answers between a plain data object and two entity kinds,
 * OfficeServer and OfficeServerSqlite, which are both reached through iVisitMedicalNecessity.
 * clsMedicalNecessity opens a fresh efOffice context from its clsOffice for each call, and uses it
 * to save, add, delete or read the rows of one visit. clsVisitMedicalNecessityData holds one
 * answer: visit, question number and selection. It raises PropertyChanged on real changes and
 * offers casts from either entity or an XML row, plus list conversions. Its CopyProperties
 * overloads write its values into entities, and the list overload merges answers into an entity
 * collection keyed by question number.
 */
using System;
using System.Linq;
using System.Data.Entity;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.MedicalNecessity
{
  /// <summary>
  /// Each method opens and disposes its own context, so entities loaded in one call are not tracked
  /// by the next.
  /// </summary>
  class clsMedicalNecessity
  {
    private clsOffice cls_Office;

    public clsMedicalNecessity(clsOffice _Office)
    {
      this.cls_Office = _Office;
    }

    /// <summary>
    /// Save MedicalNecessity for patient
    /// </summary>
    /// <param name="VMNData"></param>
    /// <param name="visitID"></param>
    public void SaveMedicalNecessity(clsVisitMedicalNecessityData VMNData, string visitID)
    {
      // Only the first row of the visit is updated. When the visit has no row, the work passes to
      // AddMedicalNecessity, which opens a second context while this one is still open.
      using (OfficeServer.efOffice dbOffice = cls_Office.GetEntity(false))
      {
        OfficeServer.VisitMedicalNecessity dbVisitMedicalNecessity = null;
        var QVMedicalNecessity = dbOffice.VisitMedicalNecessity.Where(p => p.VisitID == visitID);
        if (QVMedicalNecessity.Any() == true)
        {
          dbVisitMedicalNecessity = QVMedicalNecessity.First();

          // The tracked entity is filled in place, so the SaveChanges that follows persists the
          // changed columns through this context. The VisitID written is the visitID argument, not
          // VMNData.VisitID.
          clsVisitMedicalNecessityData.CopyProperties(VMNData, dbVisitMedicalNecessity, visitID);
          dbOffice.SaveChanges();
        }
        else
        {
          AddMedicalNecessity(VMNData, visitID);
        }
      }
    }

   

    /// <summary>
    /// Write MedicalNecessity data to database 
    /// </summary>
    /// <param name="VMNData"></param>
    /// <param name="visitID"></param>
    public void AddMedicalNecessity(clsVisitMedicalNecessityData VMNData, string visitID)
    {
      using (OfficeServer.efOffice dbOffice = this.cls_Office.GetEntity(false))
      {
        OfficeServer.VisitMedicalNecessity dbVisitMedicalNecessity = new OfficeServer.VisitMedicalNecessity();

        // The new, untracked entity is filled first, then attached with Add, so SaveChanges
        // inserts it with its values.
        clsVisitMedicalNecessityData.CopyProperties(VMNData, dbVisitMedicalNecessity, visitID);

        // Add this record to the VisitMedicalNecessity table and save changes...
        dbOffice.VisitMedicalNecessity.Add(dbVisitMedicalNecessity);
        dbOffice.SaveChanges();
      }
    }
    /// <summary>
    /// Delete VisitMedicalNecessity of a visit, if there is one
    /// </summary>
    /// <param name="_VisitID">ID of the visit whose record is deleted</param>
    public void DeleteMedicalNecessity(string _VisitID)
    {
      using (OfficeServer.efOffice dbOffice = this.cls_Office.GetEntity(false))
      {
        var QVMedNecessity = dbOffice.VisitMedicalNecessity.Where(p => p.VisitID == _VisitID);

        // Count runs one query, and RemoveRange enumerates the query again to load the entities it
        // marks. A single SaveChanges then removes every row of the visit.
        if (QVMedNecessity.Count() > 0)
        {
          dbOffice.VisitMedicalNecessity.RemoveRange(QVMedNecessity);
          dbOffice.SaveChanges();
        }
      }
    }

    /// <summary>
    /// Returns a data copy of the first row of the visit, or null when there is none. No ordering
    /// is applied, so with several rows the one returned is whichever the database yields first.
    /// </summary>
    public clsVisitMedicalNecessityData GetVisitMedicalNecessity(string _VisitID)
    {
      using (OfficeServer.efOffice dbOffice = this.cls_Office.GetEntity(false))
      {
        var QVMedNecessity = dbOffice.VisitMedicalNecessity.Where(p => p.VisitID == _VisitID);

        if (QVMedNecessity.Count() > 0)
        {
          return (clsVisitMedicalNecessityData)QVMedNecessity.First();
        }
      }

      return null;
    }
  }
  /// <summary>
  /// data class for visit medical necessity data 
  /// </summary>
  public class clsVisitMedicalNecessityData
  {
    private string strVisitID;
    private int intQuestionNumber;
    private Boolean blnSelection;

    public clsVisitMedicalNecessityData()
    {
      // No handler can be attached yet, so the setter events here reach nobody. A new instance has
      // no visit, question number -1 and no selection.
      this.VisitID = null;
      this.QuestionNumber = -1;
      this.Selection = false;


    }

    #region "standard property definitions..."
    /// <summary>
    /// Raised only through OnPropertyChanged, with the property name prefixed as described there.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;


    public string VisitID 
    {
      get
      {
        return this.strVisitID;
      }
      set
      {
        // Each setter raises the event only when the value actually changes, so assigning the same
        // value is silent.
        if (this.strVisitID != value)
        {
          this.strVisitID = value;
          this.OnPropertyChanged("VisitID");
        }
      }
    }

    public int QuestionNumber
    {
      get
      {
        return this.intQuestionNumber;
      }
      set
      {
        if (this.intQuestionNumber != value)
        {
          this.intQuestionNumber = value;
          this.OnPropertyChanged("QuestionNumber");
        }
      }
    }

    public Boolean Selection
    {
      get
      {
        return this.blnSelection;
      }
      set
      {
        if (this.blnSelection != value)
        {
          this.blnSelection = value;
          this.OnPropertyChanged("Selection");
        }
      }
    }

    #region "operator functions =="

    /// <summary>
    /// Compares against any iVisitMedicalNecessity implementation field by field. The same
    /// reference gives true, and exactly one null operand gives false. C# requires the matching !=
    /// below.
    /// </summary>
    public static bool operator ==(clsVisitMedicalNecessityData first, iVisitMedicalNecessity second)
    {
      bool blnReturn = true;

      if (ReferenceEquals(first, second))
        return true;
      if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
        return false;

      blnReturn = (blnReturn && (first.VisitID == second.VisitID)
        && (first.QuestionNumber == second.QuestionNumber) && (first.Selection == second.Selection));

      return blnReturn;
    }

    public static bool operator !=(clsVisitMedicalNecessityData first, iVisitMedicalNecessity second)
    {
      return !(first == second);
    }
    #endregion

    #endregion

    #region "cast functions"
    /// <summary>
    /// A null entity casts to null. Otherwise the three fields go into a new, independent data
    /// object.
    /// </summary>
    public static explicit operator clsVisitMedicalNecessityData(OfficeServer.VisitMedicalNecessity orig)
    {
      if (orig == null)
      {
        return null;
      }

      return new clsVisitMedicalNecessityData
      {
        VisitID = orig.VisitID,
        QuestionNumber = orig.QuestionNumber,
        Selection = orig.Selection

      };
    }

    public static explicit operator clsVisitMedicalNecessityData(OfficeServerSqlite.VisitMedicalNecessity orig)
    {
      if (orig == null)
      {
        return null;
      }

      return new clsVisitMedicalNecessityData
      {
        VisitID = orig.VisitID,
        QuestionNumber = orig.QuestionNumber,
        Selection = orig.Selection

      };
    }

    /// <summary>
    /// Expects child elements VisitID, QuestionNumber and Selection, and an element with no
    /// children casts to null. A missing child throws NullReferenceException, and non-integer
    /// QuestionNumber text throws FormatException. Example: a row with VisitID V1, QuestionNumber 4
    /// and Selection 1 gives V1, 4, true, while Selection "true" would give false, since only the
    /// exact text "1" counts.
    /// </summary>
    public static explicit operator clsVisitMedicalNecessityData(XElement orig)
    {
      if (orig == null || orig.HasElements == false)
      {
        return null;
      }

      clsVisitMedicalNecessityData result = new clsVisitMedicalNecessityData
      {
        VisitID = orig.Element("VisitID").Value,
        QuestionNumber = Int32.Parse(orig.Element("QuestionNumber").Value),
        Selection = orig.Element("Selection").Value == "1"
      };

      return result;
    }
    #endregion

    #region CopyProperties

    /// <summary>
    /// used to determine which of the known types we are actually copying to.
    /// 
    /// Copy properties of MedicalNecessity 
    /// </summary>
    /// <param name="orig">original object - reset to null if associated destination object is being destroyed</param>
    /// <param name="dest">destination - generate if null and original is not null - result is null if original is null</param>
    public static iVisitMedicalNecessity CopyProperties(clsVisitMedicalNecessityData orig, object dest, string visitID, bool isOfficeServer = true)
    {

      // check if need to create new object - and if possible to do so
      if (dest == null)
      {
        // Outcomes: if dest is null and orig is set, a new entity of the kind chosen by
        // isOfficeServer is created and filled. If dest is set and orig is null, null is returned
        // and the caller's object is left untouched. If both are null, null is returned.
        if (orig != null)
        {
          if (isOfficeServer)
	        {
            dest = new OfficeServer.VisitMedicalNecessity();
	        }
	        else
	        {
            dest = new OfficeServerSqlite.VisitMedicalNecessity();
	        }
        }
      }
      else if (orig == null)
      {
        dest = null;
      }

      // if there is nothing remaining to deal with...
      if (dest == null || orig == null)
      {
        return null;
      }

      // force proper types
      if (isOfficeServer)
      {
        // The inner cast checks that dest is the entity kind isOfficeServer names; a Sqlite entity
        // with isOfficeServer true throws InvalidCastException. Passing the interface type selects
        // the private overload, not this one again.
        return CopyProperties(orig, (iVisitMedicalNecessity)(OfficeServer.VisitMedicalNecessity)dest, visitID, isOfficeServer);
      }
      else
      {
        return CopyProperties(orig, (iVisitMedicalNecessity)(OfficeServerSqlite.VisitMedicalNecessity)dest, visitID, isOfficeServer);
      }

    }

    /// <summary>
    /// Copy properties of MedicalNecessity 
    /// </summary>
    /// <param name="orig">original object</param>
    /// <param name="dest">destination object</param>
    private static iVisitMedicalNecessity CopyProperties(clsVisitMedicalNecessityData orig, iVisitMedicalNecessity dest, string visitID, bool isOfficeServer)
    {

      // VisitID comes from the visitID argument rather than from orig, so the same data can be
      // written under any visit. QuestionNumber and Selection come from orig.
      dest.VisitID = visitID;
      dest.QuestionNumber = orig.QuestionNumber;
      dest.Selection = orig.Selection;

      return dest;
    }
    #endregion

    #region CompareList
    /// <summary>
    /// The comparison is positional, so the same rows in a different order return false. ElementAt
    /// walks the collection from the start when it is not indexable.
    /// </summary>
    public static bool CompareList(System.Collections.Generic.List<clsVisitMedicalNecessityData> first, ICollection<OfficeServer.VisitMedicalNecessity> second)
    {
      if (ReferenceEquals(first, second))
        return true;
      if (first == null || second == null)
        return false;

      if (first.Count != second.Count)
      {
        return false;
      }

      for (int i = 0; i < first.Count; i++)
      {
        if (first[i] != second.ElementAt(i))
        {
          return false;
        }
      }

      return true;
    }
    #endregion

    #region ConvertList
    /// <summary>
    /// A null input gives an empty list, never null, and the source order is kept.
    /// </summary>
    public static System.Collections.Generic.List<clsVisitMedicalNecessityData> ConvertList(ICollection<OfficeServer.VisitMedicalNecessity> orig)
    {
      List<clsVisitMedicalNecessityData> Results = new List<clsVisitMedicalNecessityData>();

      if (orig == null)
      {
        return Results;
      }

      foreach (OfficeServer.VisitMedicalNecessity vMedicalNecessity in orig)
      {
        Results.Add((clsVisitMedicalNecessityData)vMedicalNecessity);
      }

      return Results;

    }

    public static System.Collections.Generic.List<clsVisitMedicalNecessityData> ConvertList(ICollection<OfficeServerSqlite.VisitMedicalNecessity> orig)
    {
      List<clsVisitMedicalNecessityData> Results = new List<clsVisitMedicalNecessityData>();

      if (orig == null)
      {
        return Results;
      }

      foreach (OfficeServerSqlite.VisitMedicalNecessity vMedicalNecessity in orig)
      {
        Results.Add((clsVisitMedicalNecessityData)vMedicalNecessity);
      }

      return Results;

    }

    /// <summary>
    /// Expects a root named table with row children, and null or "" gives an empty list. A document
    /// without a table root throws NullReferenceException. A row with no child elements adds a null
    /// entry, because its cast returns null.
    /// </summary>
    public static System.Collections.Generic.List<clsVisitMedicalNecessityData> ConvertList(string orig)
    {
      if (string.IsNullOrEmpty(orig) == true)
      {
        return new List<clsVisitMedicalNecessityData>();
      }

      XDocument xmlDoc = XDocument.Parse(orig);
      List<clsVisitMedicalNecessityData> results = new List<clsVisitMedicalNecessityData>();

      foreach (XElement item in xmlDoc.Element("table").Elements("row"))
      {
        results.Add((clsVisitMedicalNecessityData)item);
      }

      return results;
    }
    #endregion
    /// <summary>
    /// used to determine which of the known types we are actually copying to.
    /// 
    /// 
    /// Copy List Items...
    /// </summary>
    /// <param name="orig">original list</param>
    /// <param name="dest">destination collection - cleared if original is empty</param>

    public static ICollection<T> CopyProperties<T>(List<clsVisitMedicalNecessityData> orig, ICollection<T> dest,
      System.Data.Entity.DbContext ef_Office, string visitID, bool isOfficeServer = true) where T: iVisitMedicalNecessity
    {
      
      

      // orig must not be null, and dest must not be null when orig has items, since Any is called
      // on both. An empty orig just clears a non-null dest.
      if (orig.Any())
      {

        // Both lookups are keyed by QuestionNumber, so a number appearing twice in dest or in orig
        // makes Dictionary.Add throw ArgumentException.
        Dictionary<int, iVisitMedicalNecessity> DestLookup = new Dictionary<int, iVisitMedicalNecessity>();
        Dictionary<int, clsVisitMedicalNecessityData> OrigLookup = new Dictionary<int, clsVisitMedicalNecessityData>();

        if (dest.Any())
        {
          foreach (iVisitMedicalNecessity vMNecessity in dest)
          {
            DestLookup.Add(vMNecessity.QuestionNumber, vMNecessity);
          }
        }
        // Loaded once per call for the visitID argument when the first item has no match in dest,
        // then searched in memory by QuestionNumber. It starts as null so the first unmatched item
        // triggers the load.
        List<OfficeServer.VisitMedicalNecessity> VisitMedicalNecessityDbList = null;

        foreach (clsVisitMedicalNecessityData dat in orig)
        {
          iVisitMedicalNecessity vMedicalNecessity = null;

          // A matched entry is updated in place and is not added to dest again.
          if (DestLookup.ContainsKey(dat.QuestionNumber))
          {
            vMedicalNecessity = DestLookup[dat.QuestionNumber];
            CopyProperties(dat, vMedicalNecessity, visitID, isOfficeServer);
          }
          else
          {
            if (isOfficeServer)
            {

              if(VisitMedicalNecessityDbList == null)
              {
                VisitMedicalNecessityDbList = ((OfficeServer.efOffice)ef_Office).VisitMedicalNecessity.Where(
                  o => o.VisitID == visitID).ToList();
              }

              // A stored row of this visit with the same question number is reused, so no
              // duplicate row is inserted; otherwise a new entity is made. Either way it is filled
              // and added to dest.
              var ObjMedicalNecessity = VisitMedicalNecessityDbList.Where(
                                      o => o.QuestionNumber == dat.QuestionNumber).FirstOrDefault();

              if (ObjMedicalNecessity != null)
              {
                OfficeServer.VisitMedicalNecessity objVisitMedicalNecessity = ObjMedicalNecessity;
                vMedicalNecessity = objVisitMedicalNecessity;
              }
              else
              {
                OfficeServer.VisitMedicalNecessity objVisitMedicalNecessity = new OfficeServer.VisitMedicalNecessity();
                vMedicalNecessity = objVisitMedicalNecessity;
              }
            }
            else
            {

              // Unlike the OfficeServer branch, this one runs a database query for each unmatched
              // item instead of loading the visit's rows once.
              var ObjMedicalNecessity = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).VisitMedicalNecessity.Where(
                                      o => o.VisitID == visitID
                                        && o.QuestionNumber == dat.QuestionNumber);

              if (ObjMedicalNecessity.Any())
              {
                OfficeServerSqlite.VisitMedicalNecessity objVisitMedicalNecessity = ObjMedicalNecessity.First();
                vMedicalNecessity = objVisitMedicalNecessity;
              }
              else
              {
                OfficeServerSqlite.VisitMedicalNecessity objVisitMedicalNecessity = new OfficeServerSqlite.VisitMedicalNecessity();
                vMedicalNecessity = objVisitMedicalNecessity;
              }
            }
            // The cast to T throws InvalidCastException when the entity kind chosen by
            // isOfficeServer is not T.
            dest.Add((T)CopyProperties(dat, vMedicalNecessity, visitID, isOfficeServer));
          }
          OrigLookup.Add(dat.QuestionNumber, dat);
        }

        // Only entries present before the call can be removed, because DestLookup was built before
        // any additions. Example: dest holds questions 1, 2, 3 and orig holds 2 and 4, so 2 is
        // updated, 4 is added, and 1 and 3 are removed.
        foreach (KeyValuePair<int, iVisitMedicalNecessity> MVNecessity in DestLookup)
        {
          if (OrigLookup.ContainsKey(MVNecessity.Key) == false)
          {
            dest.Remove((T)MVNecessity.Value);
          }
        }

      }
      else if (dest != null)
      {
        dest.Clear();
      }

      return dest;
    }
    /// <summary>
    /// Performs the actions required to mark this item as being dirty
    /// </summary>
    /// <param name="propertyName"></param>
    private void OnPropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
      {
        // Listeners receive the prefixed name, for example "VisitMedicalNecessity.Selection", not
        // the bare property name.
        this.PropertyChanged(this, new PropertyChangedEventArgs("VisitMedicalNecessity." + propertyName));
      }
    }

    /// <summary>
    /// Uses the same three fields as ==, but only matches another clsVisitMedicalNecessityData, not
    /// other interface implementations.
    /// </summary>
    public override bool Equals(object obj)
    {
      var data = obj as clsVisitMedicalNecessityData;
      if (data == null)
        return false;
      else
      if (VisitID == data.VisitID && QuestionNumber == data.QuestionNumber && Selection == data.Selection)
        return true;
      else
        return false;
    }
    /// <summary>
    /// Combines the same three fields as Equals, so equal objects hash alike. The fields are
    /// mutable, so changing an instance held in a hashed set or used as a key breaks its lookup.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = -272241724;
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
      hashCode = hashCode * -1521134295 + intQuestionNumber.GetHashCode();
      hashCode = hashCode * -1521134295 + blnSelection.GetHashCode();
      return hashCode;
    }
  }
}
