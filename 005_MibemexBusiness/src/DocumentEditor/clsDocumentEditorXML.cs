/*
 * Attaches one click handler to the exam, history and decision objects kept in MibemexVariables,
 * and turns each click into a removal on the audited document while one is loaded. setClicks runs
 * at construction and again in reset; setClick and the set...Handle methods attach the same
 * handler method to objects passed in directly. Save writes the audited document's doc, pages and
 * points through three data-access objects and returns it, or returns null when no document is
 * loaded.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.NoteMacros;

using Mibemex.Business.Exam;
using Mibemex.Business.History;
using Mibemex.Business.Decision;
using Mibemex.UIControls;

namespace Mibemex.Business.DocumentEditor
{
    public class clsDocumentEditorXML
    {
        /// <summary>
        /// Counts constructions across all instances, and instanceNum keeps this instance's
        /// ordinal; nothing in this class decrements the count.
        /// </summary>
        private static Int32 numInstances = 0;
        Int32 instanceNum;

        /// <summary>
        /// Assigned by callers. While it is null, handleElement ignores clicks and Save returns
        /// null.
        /// </summary>
        public clsAuditedDocumentData AuditedDocument;

        private Document AuditedDoc;
        private clsPages AuditedPage;
        private clsPoints AuditedPoints;

        public clsDocumentEditorXML()
        {
            numInstances++;
            this.instanceNum = numInstances;
            AuditedDoc = new Document();
            AuditedPage = new clsPages();
            AuditedPoints = new clsPoints();
            this.setClicks();
        }

        #region Event-Listening

        private void setClicks()
        {
            if (MibemexVariables.DataExists("ExamXML"))
            {
                // Removing before adding keeps this instance attached once per object even when
                // reset calls setClicks again.
                MibemexVariables.GetData<clsExamXML>("ExamXML").Click -= new clsDelegates.elemClicked(handleElement);
                MibemexVariables.GetData<clsExamXML>("ExamXML").Click += new clsDelegates.elemClicked(handleElement);
            }
            if (MibemexVariables.DataExists("HistoryXML"))
            {
                MibemexVariables.GetData<clsHistoryXML>("HistoryXML").Click -= new clsDelegates.elemClicked(handleElement);
                MibemexVariables.GetData<clsHistoryXML>("HistoryXML").Click += new clsDelegates.elemClicked(handleElement);
            }
            if (MibemexVariables.DataExists("DecisionXML"))
            {
                MibemexVariables.GetData<clsDecisionXML>("DecisionXML").Click -= new clsDelegates.elemClicked(handleElement);
                MibemexVariables.GetData<clsDecisionXML>("DecisionXML").Click += new clsDelegates.elemClicked(handleElement);
            }
        }

        public void setClick(iBraleNiaEventHook item)
        {
            // This adds a subscription without removing one first, so each call attaches the
            // handler once more.
            item.Click += new clsDelegates.elemClicked(handleElement);
        }

        public void setNoteMacros(List<clsNoteMacrosData> notes)
        {

        }

        public void setExamHandle(clsExamXML item)
        {
            // The delegate is created once and cached in clickHandler, so every set...Handle call
            // attaches the same delegate instance.
            if (clickHandler == null) clickHandler = new clsDelegates.elemClicked(handleElement);
            item.Click += clickHandler;
        }

        public void setHistoryHandle(clsHistoryXML item)
        {
            if (clickHandler == null) clickHandler = new clsDelegates.elemClicked(handleElement);
            item.Click += clickHandler;
        }

        public void setDecisionHandle(clsDecisionXML item)
        {
            if (clickHandler == null) clickHandler = new clsDelegates.elemClicked(handleElement);
            item.Click += clickHandler;
        }


        #endregion

        clsDelegates.elemClicked clickHandler;
        public void handleElement(object sender, interfaceArg e)
        {
            if (this.AuditedDocument != null)
            {
                // Type 3 category 1 removes decision management using the number in the sending
                // ComboBox's text, and skips removal when that text contains "+". Text "3" calls
                // removeDecisionManagement(e, 3), while "4+" removes nothing. The sender must be a
                // ComboBox in this branch and the next one; other clicks go to removeElement.
                if(e.TypeID == 3 && e.CatagoryID == 1)
                {
                    //If the element the user clicked is the Number OR rule, then DO NOT delete the element
                    if (!((ComboBox)sender).Text.Contains("+"))
                        AuditedDocument.removeDecisionManagement(e,((ComboBox)sender).Text.ToInteger());
                }
                //if the element the user unticked is cronic disease admin then cascade
                else if (e.TypeID == 1 && e.ElementID == 42)
                {
                   if (!((ComboBox)sender).Text.Contains("+"))
                    AuditedDocument.removeNumChronicDisease(e, ((ComboBox)sender).Text.ToInteger());
                }
                else
                    AuditedDocument.removeElement(e);
            }
        }

        public void reset()
        {
            this.AuditedDocument = null;
            // Hooks the registered panels again; setClicks removes its earlier hook on each panel
            // before adding it, so those hooks do not pile up.
            this.setClicks();
        }

        /// <summary>
        /// The document, its pages and its points are written in that order, and the points are
        /// saved together with the pages.
        /// </summary>
        public clsAuditedDocumentData Save()
        {
            if (this.AuditedDocument == null) return null;

            this.AuditedDoc.SaveDocument(this.AuditedDocument.doc);
            this.AuditedPage.SavePage(this.AuditedDocument.pages);
            this.AuditedPoints.SavePoints(this.AuditedDocument.points, this.AuditedDocument.pages);
            return this.AuditedDocument;
        }
    }
}
