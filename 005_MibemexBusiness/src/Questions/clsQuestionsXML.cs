/*
 * Builds question tabs for a visit and keeps the answers in an XDocument shaped
 * Questions/QuestionN/RowM, with NumYes and NumNo counts on each QuestionN. getPages creates one
 * TabPage per question type, and fillTab fills it with question controls whose Yes and No buttons
 * call YesClick and NoClick. Those handlers write the answer into its row, enable or disable later
 * questions according to ContinueOnYes, and call ValidateQuestions. ValidateQuestions recounts the
 * answers and asks a registered Calculator to run CalculateCPTCode. loadXML puts saved answers
 * back onto existing controls and then adopts the given document as QuestionXML.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Provided.Questions;
using Mibemex.Business.Calculator;

using Mibemex.DataAccess.Provided.ServiceTypes;
namespace Mibemex.Business.Questions
{
    public class clsQuestionsXML
    {
        /// <summary>
        /// Incremented by the constructor and decremented by the finalizer, so it counts instances
        /// not yet finalized.
        /// </summary>
        private static Int32 numInstances = 0;
        Int32 instanceNum;

        public XDocument QuestionXML;

        public clsQuestionsXML()
        {
            this.QuestionXML = new XDocument();

            // getPages adds its QuestionN elements under this root, so it must exist before tabs
            // are built.
            this.QuestionXML.Add(new XElement("Questions"));
            numInstances++;
            this.instanceNum = numInstances;
        }

        ~clsQuestionsXML()
        {
            --numInstances;
        }

        public List<clsQuestionTypesData> getQuestionTypes(clsServiceTypesData service, DateTime VisitDate)
        {
            return clsQuestionTypes.GetQuestionTypes(service, VisitDate);
        }

        public void ValidateQuestions(XDocument doc, Int32 questionTypeID)
        {
            // Only rows whose value is exactly "Yes" or "No" are counted; empty rows count as
            // neither. Rows Yes, No, empty and Yes give NumYes 2 and NumNo 1. The QuestionN
            // element and both attributes must already exist, as getPages creates them.
            Dictionary<Boolean, Int32> result = new Dictionary<Boolean, Int32>();
            result[true] = 0; result[false] = 0;
            foreach (XElement x in doc.Element("Questions").Element("Question" + questionTypeID).Elements())
            {
                if (x.Value == "Yes") result[true]++;
                else if (x.Value == "No") result[false]++;
            }
            doc.Element("Questions").Element("Question" + questionTypeID).Attribute("NumYes").Value = result[true].ToString();
            doc.Element("Questions").Element("Question" + questionTypeID).Attribute("NumNo").Value = result[false].ToString();
            if (MibemexVariables.DataExists("Calculator"))
            {
                clsMibemexCalculator calculator = MibemexVariables.GetData<clsMibemexCalculator>("Calculator");
                calculator.CalculateCPTCode();
            }
        }

        public List<TabPage> getPages(DateTime VisitDate, clsServiceTypesData service)
        {
            List<TabPage> tabs = new List<TabPage>();
            List<clsQuestionTypesData> QuestionTypes = getQuestionTypes(service, VisitDate);

            if (QuestionTypes != null)
            {
                foreach (clsQuestionTypesData questionType in QuestionTypes)
                {

                    // Each type gets its QuestionN element with both counts at 0 before fillTab
                    // adds RowM children and may raise NumNo.
                    this.QuestionXML.Element("Questions").Add(new XElement("Question" + questionType.QuestionTypeID));
                    this.QuestionXML.Element("Questions").Element("Question" + questionType.QuestionTypeID).Add(new XAttribute("NumNo", 0));
                    this.QuestionXML.Element("Questions").Element("Question" + questionType.QuestionTypeID).Add(new XAttribute("NumYes", 0));

                    TabPage page;
                    // The tab text becomes part of every question control name in fillTab, and the
                    // click handlers and loadXML rebuild those names from tab.Text to find
                    // controls.
                    page = new TabPage(questionType.QuestionType);

                    Panel questions = new Panel();
                    page.BackColor = Color.Gainsboro;
                    page.BorderStyle = BorderStyle.Fixed3D;
                    // The panel is the tab's first control; fillTab, the click handlers and
                    // loadXML all reach it as Controls[0].
                    page.Controls.Add(questions);
                    page.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    page.ForeColor = Color.Black;
                    page.Location = new Point(4, 22);
                    page.Name = "questionTab" + questionType.QuestionTypeID;
                    page.Padding = new Padding(3);
                    page.Size = new Size(1024, 127);
                    page.TabIndex = 1;
                    // The Tag holds the question type ID. fillTab filters questions by it, and the
                    // click handlers cast it back to Int32 to find the QuestionN element.
                    page.Tag = questionType.QuestionTypeID;

                    questions.AutoScroll = true;
                    questions.BackColor = Color.Gainsboro;
                    questions.Dock = DockStyle.Fill;
                    questions.ForeColor = Color.Black;
                    questions.Location = new Point(3, 3);
                    questions.Name = "questionPanel" + questionType.MasterID;
                    questions.Size = new Size(1014, 117);
                    questions.TabIndex = 0;

                    fillTab(VisitDate, page, service, this.YesClick, this.NoClick);
                    tabs.Add(page);
                }
            }
            return tabs;
        }

        private void YesClick(object sender, EventArgs e)
        {
            Button btnYes = ((Button)sender);
            // The button sits in its panel, in the question table, in the question control, in the
            // tab's question panel, in the tab page; changing the control nesting breaks this cast.
            ctrlPatientQuestion ctrlQuestion = (ctrlPatientQuestion)(btnYes.Parent.Parent.Parent);
            Control tabControl = (Control)btnYes.Parent.Parent.Parent.Parent.Parent;

            Int32 QuestionNumber = ctrlQuestion.QuestionNumber;
            Int32 QuestionTypeID = (Int32)tabControl.Tag;
            Button btnNo = ctrlQuestion.bttnNo;

            QuestionXML.Element("Questions").Element("Question" + QuestionTypeID).Element("Row" + QuestionNumber).Value = "Yes";
            // With ContinueOnYes null, the answer is stored without touching other questions. When
            // it is true, Yes enables only the next-numbered question, if a control with that
            // number exists.
            if (ctrlQuestion.ContinueOnYes != null)
            {
                if ((Boolean)ctrlQuestion.ContinueOnYes)
                {
                    if (tabControl.Controls[0].Controls["ctrlPatientQuestion" + tabControl.Text + (QuestionNumber + 1)] != null)
                    {
                        ((ctrlPatientQuestion)tabControl.Controls[0].Controls["ctrlPatientQuestion" + tabControl.Text + (QuestionNumber + 1)]).QuestionEnabled = true;
                    }
                }
                else
                {
                    // When it is false, Yes disables each following question and clears its row,
                    // walking numbers upward until one has no control. Yes on question 2 with
                    // controls 3 and 4 present clears both, and the walk stops at the first gap.
                    for (Int32 i = QuestionNumber + 1; tabControl.Controls[0].Controls["ctrlPatientQuestion" + tabControl.Text + i] != null; i++)
                    {
                        ((ctrlPatientQuestion)tabControl.Controls[0].Controls["ctrlPatientQuestion" + tabControl.Text + i]).QuestionEnabled = false;
                        QuestionXML.Element("Questions").Element("Question" + QuestionTypeID).Element("Row" + i).Value = "";
                    }
                }
            }
            ctrlQuestion.IsYes = true;
            // Counts are recomputed after every answer, so NumYes and NumNo stay in step with the
            // rows.
            ValidateQuestions(QuestionXML, QuestionTypeID);
        }

        private void NoClick(object sender, EventArgs e)
        {
            Button btnNo = ((Button)sender);
            ctrlPatientQuestion ctrlQuestion = (ctrlPatientQuestion)(btnNo.Parent.Parent.Parent);
            Control tabControl = (Control)btnNo.Parent.Parent.Parent.Parent.Parent;

            Int32 QuestionNumber = ctrlQuestion.QuestionNumber;
            Int32 QuestionTypeID = (Int32)tabControl.Tag;
            Button btnYes = ctrlQuestion.bttnNo;

            QuestionXML.Element("Questions").Element("Question" + QuestionTypeID).Element("Row" + QuestionNumber).Value = "No";
            // Mirrors YesClick: for a question with ContinueOnYes false, No enables the
            // next-numbered question; for one with ContinueOnYes true, No disables and clears the
            // following questions.
            if (ctrlQuestion.ContinueOnYes != null)
            {
                if (!(Boolean)ctrlQuestion.ContinueOnYes)
                {
                    if (tabControl.Controls[0].Controls["ctrlPatientQuestion" + tabControl.Text + (QuestionNumber + 1)] != null)
                    {
                        ((ctrlPatientQuestion)tabControl.Controls[0].Controls["ctrlPatientQuestion" + tabControl.Text + (QuestionNumber + 1)]).QuestionEnabled = true;
                    }
                    ctrlQuestion.IsNo = true;
                }
                else
                {
                    // A second No on a continue-on-Yes question clears the answer back to empty
                    // instead of recording No again; the control has already cleared itself then.
                    if (ctrlQuestion.isNull)
                    {
                        QuestionXML.Element("Questions").Element("Question" + QuestionTypeID).Element("Row" + QuestionNumber).Value = "";
                        ctrlQuestion.isNull = true;
                    }
                    else
                    {
                        for (Int32 i = QuestionNumber + 1; tabControl.Controls[0].Controls["ctrlPatientQuestion" + tabControl.Text + i] != null; i++)
                        {
                            ((ctrlPatientQuestion)tabControl.Controls[0].Controls["ctrlPatientQuestion" + tabControl.Text + i]).QuestionEnabled = false;
                            QuestionXML.Element("Questions").Element("Question" + QuestionTypeID).Element("Row" + i).Value = "";
                        }
                        ctrlQuestion.IsNo = true;
                    }
                }
            }
            else
            {
                // A question without a continue rule is just marked No.
                ctrlQuestion.IsNo = true;
            }
            ValidateQuestions(QuestionXML, QuestionTypeID);
        }

        private void fillTab(DateTime VisitDate, TabPage tab, clsServiceTypesData serviceTypeId, ButtonYesClick yes, ButtonNoClick no)
        {
            // Selects questions of this tab's type that are active on the visit date, with both
            // date bounds inclusive, ordered by Number from highest to lowest.
            IOrderedEnumerable<clsOtherQuestionsData> questions = clsOtherQuestions.Questions.Where(o => o.BeginDate <= VisitDate
                && o.EndDate >= VisitDate
                && o.QuestionTypeId == (Int32)tab.Tag).OrderByDescending(o => o.Number);
            Panel questionPanel = (Panel)tab.Controls[0];
            Int32 totalCount = questions.Count();
            Int32 numNos = 0;
            foreach (clsOtherQuestionsData o in questions)
            {
                this.QuestionXML.Element("Questions").Element("Question" + o.QuestionTypeId).Add(new XElement("Row" + o.Number));
                String questionString = o.Question.Trim();
                String masterID = o.Number.ToString().Trim();
                ctrlPatientQuestion ctrlQuestion = new ctrlPatientQuestion();
                // Names combine tab text and question number; tab text T and number 3 give
                // "ctrlPatientQuestionT3", the form the click handlers and loadXML look up.
                ctrlQuestion.Name = "ctrlPatientQuestion" + tab.Text + o.Number.ToString();
                // The shown prefix comes from totalCount, which starts at the number of matching
                // questions and drops by one per control. Questions numbered 5, 7 and 9 are
                // labelled "3." for 9, "2." for 7 and "1." for 5, while o.Number is used for names
                // and rows.
                ctrlQuestion.Question = totalCount.ToString() + ". " + questionString;
                ctrlQuestion.QuestionNumber = o.Number;
                // totalCount equals 1 only on the last pass, which is the lowest-numbered
                // question.
                ctrlQuestion.QuestionEnabled = (totalCount == 1 || o.Continue == null); // first question (always starts underway)
                ctrlQuestion.Yes_Click += yes;
                ctrlQuestion.No_Click += no;
                ctrlQuestion.ContinueOnYes = o.Continue;
                // A question with no continue rule starts answered No, and NumNo is set to the
                // running count of such questions; NumYes stays 0.
                if (o.Continue == null)
                {
                    ctrlQuestion.IsNo = true;
                    numNos++;
                    this.QuestionXML.Element("Questions").Element("Question" + o.QuestionTypeId).Element("Row" + o.Number).Value = "No";
                    this.QuestionXML.Element("Questions").Element("Question" + o.QuestionTypeId).Attribute("NumNo").Value = numNos.ToString();
                }
                questionPanel.Controls.Add(ctrlQuestion);
                ctrlQuestion.Dock = DockStyle.Top;
                totalCount--;
            }
        }

        public void loadXML(XDocument questionsXML, TabControl tabs)
        {
            foreach (XElement qt in questionsXML.Element("Questions").Elements())
            {
                // The type ID comes from the element name, so "Question12" yields 12. Types with
                // no matching tab are skipped.
                Int32 qtID = qt.Name.ToString().Replace("Question", "").ToInteger();
                TabPage tab = (TabPage)tabs.Controls["questionTab" + qtID];
                if (tab != null)
                {
                    Panel panel = (Panel)tab.Controls[0];
                    foreach (XElement q in qt.Elements())
                    {
                        // Each row name minus "Row" gives the question number; rows whose control
                        // is missing are skipped.
                        String questionID = q.Name.ToString().Replace("Row", "");
                        ctrlPatientQuestion ctrlQuestion = ((ctrlPatientQuestion)panel.Controls["ctrlPatientQuestion" + tab.Text + questionID]);
                        if (ctrlQuestion != null)
                        {
                            // A non-empty answer enables the question and sets IsYes and IsNo from
                            // it, so a value other than "Yes" or "No" leaves both false. An empty
                            // answer marks the control isNull.
                            if (q.Value != "")
                            {
                                ctrlQuestion.QuestionEnabled = true;
                                ctrlQuestion.IsYes = (q.Value == "Yes");
                                ctrlQuestion.IsNo = (q.Value == "No");
                                ctrlQuestion.isNull = false;
                            }
                            else
                            {
                                ctrlQuestion.isNull = true;
                            }
                        }

                    }
                }

            }
            // The passed document itself becomes QuestionXML, so later clicks and
            // ValidateQuestions write into that same object.
            this.QuestionXML = questionsXML;
        }




    }
}
