/*
 * Stores and converts a visit's answers to other questions, each identified by question type and
 * question number and carrying a nullable Continue flag. clsVisitOtherQuestions builds its own
 * clsOffice and, for each call, opens an efOffice context to delete or read one visit's rows.
 * clsVisitOtherQuestionsData is the change-notifying data form, with casts from the OfficeServer
 * and OfficeServerSqlite entities and from XML rows, and with list conversions into
 * ObservableCollection. Its collection merge keys entries as "type:number", and in export mode it
 * consults a static set of seen keys that persists until ClearExportHashSet is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;

using Mibemex.DataAccess.Provided.Questions;
using Mibemex.DataAccess.Office;
using System.Collections.ObjectModel;

namespace Mibemex.DataAccess.Office.VisitOtherQuestions
{
  public class clsVisitOtherQuestions
  {
    private clsOffice cls_Office;

    public clsVisitOtherQuestions()
    {
      // Unlike clsMedicalNecessity, which is handed its clsOffice, this class creates its own.
      cls_Office = new clsOffice();
    }

    /// <summary>
    /// Delete the VisitOtherQuestions record of a visit
    /// </summary>
    /// <param name="_VisitID">ID of the visit whose record is deleted</param>
    public void DeleteVisitOtherQuestions(string _VisitID)
    {
      using (OfficeServer.efOffice dbOffice = cls_Office.GetEntity(false))
      {
        // Every record of the visit is removed. A visit with no record removes nothing.
        dbOffice.VisitOtherQuestions.RemoveRange(dbOffice.VisitOtherQuestions.Where(p => p.VisitID == _VisitID));
        // SaveChanges runs even when nothing matched, in which case it has nothing to write.
        dbOffice.SaveChanges();
      }
    }

    /// <summary>
    /// Get VisitOtherQuestions info of a visit
    /// </summary>
    /// <param name="_VisitID">ID of the visit to retrieve</param>
    /// <returns></returns>
    public clsVisitOtherQuestionsData GetVisitOtherQuestions(string _VisitID)
    {
      // The context is disposed before the caller uses the result, so the returned object is a
      // copy that is not tied to it.
      using (OfficeServer.efOffice dbOffice = cls_Office.GetEntity(false))
      {
        // Only the first matching row is converted; null comes back when the visit has none.
        var QVOtherQuestions = dbOffice.VisitOtherQuestions.Where(p => p.VisitID == _VisitID);

        if (QVOtherQuestions.Count() > 0)
        {
          return (clsVisitOtherQuestionsData)QVOtherQuestions.First();
        }
        else
        {
          return null;
        }
      }
    }
  }

  /// <summary>
  /// Implements iPatientQuestionData, and exposes LookupKey in the same "type:number" form used by
  /// the collection merge below.
  /// </summary>
  public class clsVisitOtherQuestionsData : iPatientQuestionData
  {
    public event PropertyChangedEventHandler PropertyChanged;

    private string strVisitID;
    private int _QuestionNumber;
    private bool? _Continue;
    private int _QuestionTypeID;
    private string _LookupKey;

    public clsVisitOtherQuestionsData()
    {
      // QuestionNumber and QuestionTypeID stay 0 and Continue stays null unless set later.
      this.VisitID = null;
    }

    public clsVisitOtherQuestionsData(clsOtherQuestionsData question)
    {
      this.VisitID = null;
      // Number and QuestionTypeId are copied from the provided question, and VisitID is left unset
      // for the caller to assign.
      this.QuestionNumber = question.Number;
      this.Continue = question.Continue == null ? false : (bool?)null;
      this.QuestionTypeID = question.QuestionTypeId;
    }

    public string VisitID
    {
      get
      {
        return this.strVisitID;
      }
      set
      {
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
        return this._QuestionNumber;
      }
      set
      {
        if (this._QuestionNumber != value)
        {
          this._QuestionNumber = value;
          this.OnPropertyChanged("QuestionNumber");
        }
      }
    }

    public int QuestionTypeID
    {
      get
      {
        return this._QuestionTypeID;
      }
      set
      {
        if (this._QuestionTypeID != value)
        {
          this._QuestionTypeID = value;
          this.OnPropertyChanged("QuestionTypeID");
        }
      }
    }

    public bool? Continue
    {
      get
      {
        return this._Continue;
      }
      set
      {
        // Nullable comparison treats null and false as different, so changing Continue from null
        // to false raises the event.
        if (this._Continue !=value)
        {
          this._Continue = value;
          this.OnPropertyChanged("Continue");
        }
      }
    }

    public string LookupKey
    {
      get 
      {
        // Built once on first read and then cached: type 3 with number 12 gives "3:12". Later
        // changes to QuestionTypeID or QuestionNumber do not update the cached key.
        if (_LookupKey == null)
        {
          _LookupKey = QuestionTypeID.ToString() + ":" + QuestionNumber.ToString();
        }
        return _LookupKey;
      }
    }




    #region Operator Functions ==
    /// <summary>
    /// Compares four fields against any iVisitOtherQuestions implementation. A null Continue equals
    /// only another null Continue, and a null operand on one side gives false.
    /// </summary>
    public static bool operator ==(clsVisitOtherQuestionsData first, iVisitOtherQuestions second)
    {
      bool blnReturn = true;

      if (ReferenceEquals(first, second))
        return true;
      if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
        return false;

      blnReturn = (blnReturn && (first.VisitID == second.VisitID) && (first.QuestionTypeID == second.QuestionTypeID)
        && (first.QuestionNumber == second.QuestionNumber) && first.Continue == second.Continue);

      return blnReturn;
    }

    public static bool operator !=(clsVisitOtherQuestionsData first, iVisitOtherQuestions second)
    {
      return !(first == second);
    }
    #endregion

    #region "explicit casts"
    /// <summary>
    /// A null entity casts to null, and the four fields are copied into a new data object.
    /// </summary>
    public static explicit operator clsVisitOtherQuestionsData(OfficeServer.VisitOtherQuestions orig)
    {
      if (orig == null)
      {
        return null;
      }

      return new clsVisitOtherQuestionsData
      {
        VisitID = orig.VisitID,
        QuestionTypeID = orig.QuestionTypeID,
        QuestionNumber = orig.QuestionNumber,
        Continue = orig.Continue,
      };
    }

    public static explicit operator clsVisitOtherQuestionsData(OfficeServerSqlite.VisitOtherQuestions orig)
    {
      if (orig == null)
      {
        return null;
      }

      return new clsVisitOtherQuestionsData
      {
        VisitID = orig.VisitID,
        QuestionTypeID = orig.QuestionTypeID,
        QuestionNumber = orig.QuestionNumber,
        Continue = orig.Continue,
      };
    }

    /// <summary>
    /// QuestionTypeID is parsed first, so its FormatException or NullReferenceException comes
    /// before the other fields are read. Continue text "" gives null, "1" gives true, and any other
    /// text, such as "0", gives false.
    /// </summary>
    public static explicit operator clsVisitOtherQuestionsData(XElement orig)
    {
      if (orig == null || orig.HasElements == false)
      {
        return null;
      }

      clsVisitOtherQuestionsData result = new clsVisitOtherQuestionsData
      {
        QuestionTypeID = Int32.Parse(orig.Element("QuestionTypeID").Value),
        VisitID = orig.Element("VisitID").Value,
        QuestionNumber = Int32.Parse(orig.Element("QuestionNumber").Value),
        Continue = orig.Element("Continue").Value == "" ? (bool?)null : orig.Element("Continue").Value == "1",
      };

      return result;
    }
    #endregion

    #region CopyProperties
    public static iVisitOtherQuestions CopyProperties(clsVisitOtherQuestionsData orig, object dest, string visitID, bool isOfficeServer = true)
    {

      // check if need to create new object - and if possible to do so
      if (dest == null)
      {
        // Same outcomes as the medical necessity version: a new entity is created only when dest
        // is null and orig is set, and a null orig always returns null.
        if (orig != null)
        {
          if (isOfficeServer)
	        {
            dest = new OfficeServer.VisitOtherQuestions();
	        }
	        else
	        {
            dest = new OfficeServerSqlite.VisitOtherQuestions();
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
        // The private overload takes isOfficeServer before visitID, the reverse of this public
        // one, so the argument order must be kept when editing either.
        return CopyProperties(orig, (iVisitOtherQuestions)(OfficeServer.VisitOtherQuestions)dest, isOfficeServer, visitID);
      }
      else
      {
        return CopyProperties(orig, (iVisitOtherQuestions)(OfficeServerSqlite.VisitOtherQuestions)dest, isOfficeServer, visitID);
      }

    }

    private static iVisitOtherQuestions CopyProperties(clsVisitOtherQuestionsData orig, iVisitOtherQuestions dest, bool isOfficeServer, string visitID)
    {

      // VisitID is taken from the visitID argument, not from orig.
      dest.VisitID = visitID;
      dest.QuestionTypeID = orig.QuestionTypeID;
      dest.QuestionNumber = orig.QuestionNumber;
      dest.Continue = orig.Continue;

      return dest;
    }

    #endregion

    #region CompareList
    /// <summary>
    /// Compares position by position, so equal rows in a different order return false.
    /// </summary>
    public static bool CompareList(System.Collections.Generic.List<clsVisitOtherQuestionsData> first, ICollection<OfficeServer.VisitOtherQuestions> second)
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
    /// Returns an ObservableCollection so a bound view sees later additions. A null input gives an
    /// empty collection.
    /// </summary>
    public static System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData> ConvertList(ICollection<OfficeServer.VisitOtherQuestions> orig)
    {
      System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData> Results = new System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData>();

      if (orig == null)
      {
        return Results;
      }

      foreach (OfficeServer.VisitOtherQuestions vOtherQuestion in orig)
      {
        Results.Add((clsVisitOtherQuestionsData)vOtherQuestion);
      }

      return Results;

    }

    public static System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData> ConvertList(ICollection<OfficeServerSqlite.VisitOtherQuestions> orig)
    {
      System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData> Results = new System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData>();

      if (orig == null)
      {
        return Results;
      }

      foreach (OfficeServerSqlite.VisitOtherQuestions vOtherQuestion in orig)
      {
        Results.Add((clsVisitOtherQuestionsData)vOtherQuestion);
      }

      return Results;

    }

    /// <summary>
    /// Expects a table root with row children. Null or "" gives an empty collection, and a row
    /// without child elements adds a null entry.
    /// </summary>
    public static System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData> ConvertList(string orig)
    {
      if (string.IsNullOrEmpty(orig) == true)
      {
        return new System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData>();
      }

      XDocument xmlDoc = XDocument.Parse(orig);
      System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData> results = new System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData>();

      foreach (XElement item in xmlDoc.Element("table").Elements("row"))
      {
        results.Add((clsVisitOtherQuestionsData)item);
      }

      return results;
    }
    #endregion

    public static ICollection<T> CopyProperties<T>(System.Collections.ObjectModel.ObservableCollection<clsVisitOtherQuestionsData> orig, ICollection<T> dest, DbContext ef_Office, string visitID,
      bool isOfficeServer = true, bool isVisitExport = false) where T: iVisitOtherQuestions
    {
      
      // orig must not be null, and dest must not be null when orig has items. An empty orig clears
      // a non-null dest.
      if (orig.Any())
      {

        // Keys join type and number with a colon, for example "3:12". A duplicate pair in dest or
        // orig makes Dictionary.Add throw ArgumentException.
        Dictionary<string, iVisitOtherQuestions> DestLookup = new Dictionary<string, iVisitOtherQuestions>();
        Dictionary<string, clsVisitOtherQuestionsData> OrigLookup = new Dictionary<string, clsVisitOtherQuestionsData>();

        if (dest.Any())
        {
          foreach (iVisitOtherQuestions vOtherQuestion in dest)
          {
            DestLookup.Add(vOtherQuestion.QuestionTypeID.ToString() + ":" + vOtherQuestion.QuestionNumber.ToString(), vOtherQuestion);
          }

        }

        foreach (clsVisitOtherQuestionsData dat in orig)
        {
          iVisitOtherQuestions vOtherQuestion = null;

          if (DestLookup.ContainsKey(dat.QuestionTypeID.ToString() + ":" + dat.QuestionNumber.ToString()))
          {
            vOtherQuestion = DestLookup[dat.QuestionTypeID.ToString() + ":" + dat.QuestionNumber.ToString()];
            CopyProperties(dat, vOtherQuestion, isOfficeServer, visitID);
          }
          else
          {

            if (isOfficeServer)
            {
              // The lookup uses the visitID argument, which CopyProperties also writes.
              var ObjVisitOtherQuestion = ((OfficeServer.efOffice)ef_Office).VisitOtherQuestions.Where(
                                          o => o.VisitID == visitID
                                          && o.QuestionNumber == dat.QuestionNumber
                                          && o.QuestionTypeID == dat.QuestionTypeID);

              // Reusing a stored row of the same visit, number and type avoids inserting a
              // duplicate. Each unmatched item runs its own query here.
              if (ObjVisitOtherQuestion.Any())
              {
                vOtherQuestion = ObjVisitOtherQuestion.First();
              }
              else
              {
                vOtherQuestion = new OfficeServer.VisitOtherQuestions();
              }
            }
            else
            {
              iVisitOtherQuestions ObjVisitOtherQuestions = null;
              //added for duplication-fix on visit-data exportation
              if (isVisitExport)
              {
                // The export key is built from dat.VisitID, the number and the type, joined with
                // no separator. The first sighting of a key skips the database lookup, so a new
                // Sqlite entity is created; a repeated key looks up the stored row by the visitID
                // argument.
                string key = dat.VisitID + dat.QuestionNumber.ToString() + dat.QuestionTypeID.ToString();
                if (!hashVisitQuestions.Contains(key))
                {
                  hashVisitQuestions.Add(key);
                }
                else
                {
                  ObjVisitOtherQuestions = ((OfficeServerSqlite.efOfficeSqlite)ef_Office)
                                                  .VisitOtherQuestions
                                                  .Where(
                                                    o => o.VisitID == visitID
                                                      && o.QuestionNumber == dat.QuestionNumber
                                                      && o.QuestionTypeID == dat.QuestionTypeID)
                                                  .FirstOrDefault();
                }
              }
              else
              {
                // Outside export mode the stored row is always looked up before a new entity is
                // made.
                ObjVisitOtherQuestions = ((OfficeServerSqlite.efOfficeSqlite)ef_Office)
                  .VisitOtherQuestions
                  .Where(
                    o => o.VisitID == visitID
                      && o.QuestionNumber == dat.QuestionNumber
                      && o.QuestionTypeID == dat.QuestionTypeID)
                  .FirstOrDefault();
              }
              if (ObjVisitOtherQuestions != null)
              {
                vOtherQuestion = ObjVisitOtherQuestions;
              }
              else
              {
                vOtherQuestion = new OfficeServerSqlite.VisitOtherQuestions();
              }
            }

            // The cast to T throws InvalidCastException when the chosen entity kind is not T.
            dest.Add((T)CopyProperties(dat, vOtherQuestion, isOfficeServer, visitID));
          }
          OrigLookup.Add(dat.QuestionTypeID.ToString() + ":" + dat.QuestionNumber.ToString(), dat);
        }

        // Only pre-existing entries are removal candidates. Example: dest holds "1:1" and "1:2",
        // and orig holds "1:2" and "2:5", so "1:2" is updated, "2:5" is added and "1:1" is
        // removed.
        foreach (KeyValuePair<string, iVisitOtherQuestions> vOtherQ in DestLookup)
        {
          if (OrigLookup.ContainsKey(vOtherQ.Key) == false)
          {
            dest.Remove((T)vOtherQ.Value);
          }
        }

      }
      else if (dest != null)
      {
        dest.Clear();
      }

      return dest;
    }


    private void OnPropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
      {
        // Listeners receive names such as "VisitOtherQuestions.Continue", not the bare property
        // name.
        this.PropertyChanged(this, new PropertyChangedEventArgs("VisitOtherQuestions." + propertyName));
      }
    } 

    //added for redundent visit-data exportation
    private static HashSet<string> hashVisitQuestions = new HashSet<string>();
    //added for redundent visit-data exportation
    public static void ClearExportHashSet()
    {
      // The set is static and shared by every call in the process, so its keys persist across
      // exports until this runs. A key left from an earlier export still sends that item to the
      // lookup path in a later export.
      hashVisitQuestions.Clear();
    }
    /// <summary>
    /// Uses the same four fields as ==, but matches only another clsVisitOtherQuestionsData.
    /// </summary>
    public override bool Equals(object obj)
    {
      var data = obj as clsVisitOtherQuestionsData;
      if (data == null)
        return false;
      else
      if (VisitID == data.VisitID && QuestionTypeID == data.QuestionTypeID && QuestionNumber == data.QuestionNumber && Continue == data.Continue)
        return true;
      else
        return false;
    }
    /// <summary>
    /// Hashes the same four fields as Equals. Mutating an instance stored in a hashed set or used
    /// as a key breaks its lookup.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = -1773292317;
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
      hashCode = hashCode * -1521134295 + _QuestionNumber.GetHashCode();
      hashCode = hashCode * -1521134295 + _Continue.GetHashCode();
      hashCode = hashCode * -1521134295 + _QuestionTypeID.GetHashCode();
      return hashCode;
    }
  }
}
