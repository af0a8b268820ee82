/*
 * Shows one yes/no question row with Y and N buttons and tracks its answer as yes, no or
 * unanswered, copying that answer into the attached data object's Continue flag. Questions are
 * linked through NextQuestion. When a question has ContinueOnYes set, it enables or disables the
 * next question depending on whether the answer matches. Disabling a question passes down the
 * chain and resets each question to unanswered. Each answer also sets or clears one bit of
 * ValidationNum, chosen by QuestionNumber, and copies the result to the next question. The control
 * resizes itself to wrap the question text, and the guard flags stop the setters, which call each
 * other, from re-running a nested assignment of the same value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Mibemex.DataAccess.Office;

namespace Mibemex.Business.Patient
{
    public class ctrlPatientQuestion : UserControl
    {
        /// <summary>
        /// Backing store for Data; it is assigned before the state setters run so they write the
        /// answer back into it.
        /// </summary>
        private Mibemex.DataAccess.Office.iPatientQuestionData _Data;
        public Mibemex.DataAccess.Office.iPatientQuestionData Data
        {
            get { return _Data; }
            set
            {
                _Data = value;
                if (Data != null)
                {
                    // Continue is nullable: true selects Yes, false selects No, and null leaves
                    // the question unanswered.
                    switch (value.Continue)
                    {
                        case true: IsYes = true; break;
                        case false: IsNo = true; break;
                        default: isNull = true; break;
                    }
                }
                else
                {
                    // With no data, TwoState behaviour starts on No and every other behaviour
                    // starts unanswered.
                    switch (NoBehaviour)
                    {
                        case ButtonState.TwoState: IsNo = true; break;
                        default: isNull = true; break;
                    }
                }
            }
        }
        public event ButtonNoClick No_Click;
        public event ButtonYesClick Yes_Click;
        public event Validating OnValidationChange;
        public event Disabling OnDisableChange;
        /// <summary>
        /// The following question in the chain; validity, enabling and ValidationNum are pushed
        /// into it.
        /// </summary>
        public ctrlPatientQuestion NextQuestion;

        private bool _isValid;
        /// <summary>
        /// Reentry guard: while a change is in progress, a nested assignment of the same value is
        /// ignored.
        /// </summary>
        private bool isSettingValid;
        public bool IsValid
        {
            get { return _isValid; }
            private set
            {
                // The event still fires when the value is unchanged, as long as no assignment is
                // already in progress.
                if (!isSettingValid || _isValid != value)
                {
                    isSettingValid = true;
                    if (value != _isValid)
                    {
                        _isValid = value;
                    }
                    if (OnValidationChange != null)
                    {
                        // The event receives the inverse of validity, so handlers get true when
                        // the question is not valid.
                        OnValidationChange(this, !_isValid);
                    }
                    if (NextQuestion != null)
                    {
                        // Only conditional questions gate the next one; when ContinueOnYes is
                        // null, enabling passes down through QuestionEnabled instead.
                        if (ContinueOnYes != null)
                        {
                            if (value)
                            {
                                NextQuestion.QuestionEnabled = true;
                            }
                            else
                            {
                                NextQuestion.QuestionEnabled = false;
                            }
                        }
                    }
                    isSettingValid = false;
                }
            }
        }
        /// <summary>
        /// ThreeState lets a second click on No clear the answer, while TwoState keeps it on No and
        /// starts an unanswered question on No.
        /// </summary>
        public ButtonState NoBehaviour = ButtonState.ThreeState;
        /// <summary>
        /// Construct a Simple Patient Yes or No Question
        /// </summary>        
        public ctrlPatientQuestion()
        {
            InitializeComponent();
        }
        /// <param name="_IsYes">Set to true to force a YES selection, otherwise it is a NO selection</param>
        public void LoadQuestion(bool _IsYes)
        {
            if (_IsYes && bttnYes.Enabled) { bttnYes_Click(bttnYes, EventArgs.Empty); }
            else { if (bttnNo.Enabled) { bttnNo_Click(bttnNo, EventArgs.Empty); } }
        }
        #region Property
        private bool _isYes;
        private bool _isNo;
        private bool _isNull;
        /// <summary>
        /// A bit mask with one bit per question, where bit QuestionNumber-1 is set while that
        /// question is answered Yes.
        /// </summary>
        public int ValidationNum;

        public bool IsYes
        {
            get { return _isYes; }
            // Assigning false only flips the flags; the mask, highlight, data and validity are
            // left as they were.
            set
            {
                int qNum = ((value ? 1 : 0) << (this.QuestionNumber - 1));
                _isYes = value;
                _isNo = !value;
                _isNull = false;
                if (value)
                {
                    // OR with V^q always sets the bit. For QuestionNumber 3, q=4 and V=1 give
                    // 1^4=5, and 1|5=5. If the bit is already set, V^q clears it and the OR leaves
                    // V unchanged.
                    ValidationNum |= (ValidationNum ^ qNum);
                    if (NextQuestion != null) { NextQuestion.ValidationNum = ValidationNum; }
                    HighlightButton(bttnYes);
                    RemoveHighlightButton(bttnNo);
                    if (_Data != null) { _Data.Continue = true; }
                    // The answer is valid when the question is unconditional or when Yes is the
                    // answer that lets the questionnaire continue.
                    if (ContinueOnYes == null) { IsValid = true; }
                    else { if (ContinueOnYes == true) { IsValid = true; } else { IsValid = false; } }

                }
            }
        }
        public bool IsNo
        {
            get { return _isNo; }
            set
            {
                int qNum = ((value ? 1 : 0) << (this.QuestionNumber - 1));
                _isYes = !value;
                _isNo = value;
                _isNull = false;
                if (value)
                {
                    // AND with V^q always clears the bit. With V=5 and q=4, 5^4=1 and 5&1=1. If
                    // the bit is already clear, the AND leaves V unchanged.
                    ValidationNum &= ValidationNum ^ qNum;
                    if (NextQuestion != null) { NextQuestion.ValidationNum = ValidationNum; }
                    HighlightButton(bttnNo);
                    RemoveHighlightButton(bttnYes);
                    if (_Data != null) { _Data.Continue = false; }
                    if (ContinueOnYes == null) { IsValid = true; }
                    else { if (ContinueOnYes == false) { IsValid = true; } else { IsValid = false; } }
                }
            }
        }
        private bool isSettingNull;
        public bool isNull
        {
            get { return _isNull; }
            set
            {
                if (!isSettingNull || _isNull != value)
                {
                    isSettingNull = true;
                    int qNum = ((value ? 1 : 0) << (this.QuestionNumber - 1));
                    // Assigning false has no effect; only true resets the question.
                    if (value)
                    {
                        ValidationNum &= ValidationNum ^ qNum;
                        if (NextQuestion != null) { NextQuestion.ValidationNum = ValidationNum; }
                        _isYes = false;
                        _isNo = false;
                        _isNull = value;
                        RemoveHighlightButton(bttnNo);
                        RemoveHighlightButton(bttnYes);
                        if (_Data != null) { _Data.Continue = null; }
                        // An unanswered question is never valid, so a conditional question also
                        // disables the question that follows it.
                        IsValid = false;
                    }
                    isSettingNull = false;
                }
            }
        }
        public string Question
        {
            get { return lblQuestion.Text; }
            set { lblQuestion.Text = value; }
        }
        public int QuestionNumber { get; set; }

        private bool isEnabled;
        private bool isSettingEnabled;
        /// <summary>
        /// Enable or disable all Buttons for the Question
        /// </summary>
        public bool QuestionEnabled
        {
            set
            {
                // The same reentry guard pattern as IsValid stops cascades that lead back into
                // this setter.
                if (!isSettingEnabled || isEnabled != value)
                {
                    isSettingEnabled = true;
                    isEnabled = value;
                    if (value)
                    {
                        bttnYes.Enabled = value;
                        bttnNo.Enabled = value;
                        // An unconditional question passes enabling straight on, because nothing
                        // about its answer gates the next question.
                        if (ContinueOnYes == null && NextQuestion != null)
                        {
                            NextQuestion.QuestionEnabled = true;
                        }
                    }
                    else
                    {
                        bttnYes.Enabled = value;
                        bttnNo.Enabled = value;
                        // Disabling also discards the answer. Through IsValid this can disable the
                        // next question, and the explicit call below then carries the change down
                        // the rest of the chain.
                        isNull = true;
                        if (OnDisableChange != null) { OnDisableChange(this); }
                        if (NextQuestion != null) { NextQuestion.QuestionEnabled = false; }
                    }
                    isSettingEnabled = false;
                }
            }
        }
        /// <summary>
        /// Null makes the question unconditional; otherwise it holds the answer that makes the
        /// question valid and enables NextQuestion.
        /// </summary>
        public bool? ContinueOnYes { get; set; }
        #endregion
        #region Functions
        private void HighlightButton(QuestionButton _bttn)
        {
            _bttn.IsHighlight = true;
            // Gray marks a selected answer on a disabled button; QuestionButton paints it itself
            // in that case.
            if (!_bttn.Enabled) { _bttn.BackColor = Color.Gray; }
            else { _bttn.BackColor = Color.Maroon; }
            _bttn.ForeColor = Color.White;
            _bttn.FlatAppearance.BorderColor = Color.White;
            _bttn.FlatAppearance.BorderSize = 2;
            _bttn.FlatStyle = FlatStyle.Flat;
        }
        private void RemoveHighlightButton(QuestionButton _bttn)
        {
            _bttn.IsHighlight = false;
            _bttn.FlatStyle = FlatStyle.Standard;
            _bttn.UseVisualStyleBackColor = true;
            _bttn.ForeColor = Color.Black;
        }
        #endregion
        #region Events
        private void bttnYes_Click(object sender, EventArgs e)
        {
            IsYes = true;
            if (Yes_Click != null) { Yes_Click(sender, e); }
        }
        private void bttnNo_Click(object sender, EventArgs e)
        {
            // A repeated No click toggles back to unanswered only under ThreeState; No_Click fires
            // either way.
            if (IsNo)
            {
                if (NoBehaviour == ButtonState.ThreeState) { isNull = true; IsValid = false; }
            }
            else { IsNo = true; }
            if (No_Click != null) { No_Click(sender, e); }
        }
        private void lblQuestion_Resize(object sender, EventArgs e)
        {
        }
        private void lblQuestion_TextChanged(object sender, EventArgs e)
        {
            using (Graphics gfx = this.CreateGraphics())
            {
                // Measures the text wrapped at a fixed width of 495 and adds 10 pixels of padding,
                // with a floor of 30. ResizeWrap later recomputes this against the real width.
                SizeF region = gfx.MeasureString(lblQuestion.Text, lblQuestion.Font, 495);
                int height = (int)Math.Ceiling(region.Height) + 10;
                if (height > 30) { this.Height = height; }
                else { this.Height = 30; }
            }
        }
        /// <summary>
        /// Assumes Data has been set, since it writes to it before resetting; afterwards the state
        /// matches what a null Data would give.
        /// </summary>
        public void ClearQuestion(string visitID)
        {
            _Data.VisitID = visitID;
            _Data.Continue = null;
            if (NoBehaviour == ButtonState.TwoState) { IsNo = true; }
            else { isNull = true; }
        }
        private void ResizeWrap()
        {
            // Space left of the Yes panel minus a 40 pixel margin. With the designer layout (Yes
            // panel at 714, label at 5) this is 669. Layouts with no room are skipped.
            int lblWidth = pnlYes.Location.X - lblQuestion.Location.X - 40;
            if (lblWidth > 0)
            {
                this.SuspendLayout();
                using (Graphics gfx = this.CreateGraphics())
                {
                    SizeF region = gfx.MeasureString(lblQuestion.Text, lblQuestion.Font, lblWidth);
                    // A minimum height of 30 keeps a single short line from shrinking the row
                    // below the button size.
                    int height = (int)Math.Ceiling(region.Height) + 13;
                    if (height > 30) { this.Height = height; }
                    else { this.Height = 30; }                    
                    lblQuestion.Height = this.Height;
                    lblQuestion.Width = (int)Math.Ceiling(region.Width);
                }
                this.ResumeLayout();
            }
        }
        private void ctrlPatientQuestion_Resize(object sender, EventArgs e)
        {
            ResizeWrap();
        }
        private void ctrlPatientQuestion_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                ResizeWrap();
            }
        }
        #endregion
        #region Designer
        private IContainer components;
        private Panel pnlNo;
        private Panel pnlYes;
        private Label lblQuestion;
        public QuestionButton bttnNo;
        public QuestionButton bttnYes;
        private TableLayoutPanel tlpQuestion;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table has a stretching column for the label and two fixed 40 pixel columns holding
        /// the Yes and No panels, which are docked right.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlNo = new Panel();
            this.pnlYes = new Panel();
            this.lblQuestion = new Label();
            this.tlpQuestion = new TableLayoutPanel();
            this.bttnYes = new QuestionButton();
            this.bttnNo = new QuestionButton();
            this.pnlNo.SuspendLayout();
            this.pnlYes.SuspendLayout();
            this.tlpQuestion.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlNo
            // 
            this.pnlNo.Controls.Add(this.bttnNo);
            this.pnlNo.Dock = DockStyle.Right;
            this.pnlNo.Location = new Point(754, 2);
            this.pnlNo.Margin = new Padding(0, 2, 0, 0);
            this.pnlNo.MinimumSize = new Size(25, 25);
            this.pnlNo.Name = "pnlNo";
            this.pnlNo.Size = new Size(35, 35);
            this.pnlNo.TabIndex = 3;
            // 
            // pnlYes
            // 
            this.pnlYes.Controls.Add(this.bttnYes);
            this.pnlYes.Dock = DockStyle.Right;
            this.pnlYes.Location = new Point(714, 2);
            this.pnlYes.Margin = new Padding(0, 2, 0, 0);
            this.pnlYes.MinimumSize = new Size(25, 25);
            this.pnlYes.Name = "pnlYes";
            this.pnlYes.Size = new Size(35, 35);
            this.pnlYes.TabIndex = 2;
            // 
            // lblQuestion
            // 
            this.lblQuestion.AutoSize = true;
            this.lblQuestion.Dock = DockStyle.Fill;
            this.lblQuestion.Location = new Point(5, 0);
            this.lblQuestion.Margin = new Padding(5, 0, 5, 0);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Padding = new Padding(5, 0, 5, 0);
            this.lblQuestion.Size = new Size(699, 37);
            this.lblQuestion.TabIndex = 4;
            this.lblQuestion.TextChanged += new EventHandler(this.lblQuestion_TextChanged);
            this.lblQuestion.Resize += new EventHandler(this.lblQuestion_Resize);
            // 
            // tlpQuestion
            // 
            this.tlpQuestion.ColumnCount = 3;
            this.tlpQuestion.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpQuestion.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.tlpQuestion.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.tlpQuestion.Controls.Add(this.pnlYes, 1, 0);
            this.tlpQuestion.Controls.Add(this.lblQuestion, 0, 0);
            this.tlpQuestion.Controls.Add(this.pnlNo, 2, 0);
            this.tlpQuestion.Dock = DockStyle.Fill;
            this.tlpQuestion.Location = new Point(0, 0);
            this.tlpQuestion.MinimumSize = new Size(0, 30);
            this.tlpQuestion.Name = "tlpQuestion";
            this.tlpQuestion.RowCount = 1;
            this.tlpQuestion.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpQuestion.Size = new Size(789, 37);
            this.tlpQuestion.TabIndex = 5;
            // 
            // bttnYes
            // 
            this.bttnYes.Location = new Point(0, 0);
            this.bttnYes.Margin = new Padding(0);
            this.bttnYes.MaximumSize = new Size(25, 25);
            this.bttnYes.MinimumSize = new Size(25, 25);
            this.bttnYes.Name = "bttnYes";
            this.bttnYes.Size = new Size(25, 25);
            this.bttnYes.TabIndex = 0;
            this.bttnYes.Text = "Y";
            this.bttnYes.UseVisualStyleBackColor = true;
            this.bttnYes.Click += new EventHandler(this.bttnYes_Click);
            // 
            // bttnNo
            // 
            this.bttnNo.Location = new Point(0, 0);
            this.bttnNo.Margin = new Padding(0);
            this.bttnNo.MaximumSize = new Size(25, 25);
            this.bttnNo.MinimumSize = new Size(25, 25);
            this.bttnNo.Name = "bttnNo";
            this.bttnNo.Size = new Size(25, 25);
            this.bttnNo.TabIndex = 1;
            this.bttnNo.Text = "N";
            this.bttnNo.UseVisualStyleBackColor = true;
            this.bttnNo.Click += new EventHandler(this.bttnNo_Click);
            // 
            // ctrlPatientQuestion
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tlpQuestion);
            this.DoubleBuffered = true;
            this.Margin = new Padding(3, 5, 3, 3);
            this.MinimumSize = new Size(0, 35);
            this.Name = "ctrlPatientQuestion";
            this.Size = new Size(789, 37);
            this.VisibleChanged += new EventHandler(this.ctrlPatientQuestion_VisibleChanged);
            this.Resize += new EventHandler(this.ctrlPatientQuestion_Resize);
            this.pnlNo.ResumeLayout(false);
            this.pnlYes.ResumeLayout(false);
            this.tlpQuestion.ResumeLayout(false);
            this.tlpQuestion.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
    /// <summary>
    /// A button that can keep its highlighted look while disabled.
    /// </summary>
    public class QuestionButton : Button
    {
        public bool IsHighlight;
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only a highlighted disabled button is repainted: its back colour fills the face, a 3
            // pixel white border is drawn, and the text is centred in ForeColor so the chosen
            // answer stays visible.
            if (IsHighlight && !this.Enabled)
            {
                using (SolidBrush brush = new SolidBrush(this.BackColor))
                using (StringFormat sf = new StringFormat())
                using (Pen p = new Pen(Color.White, 3))
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    e.Graphics.FillRectangle(brush, this.ClientRectangle);
                    e.Graphics.DrawRectangle(p, this.ClientRectangle);
                    TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }        
    }
    /// <summary>
    /// Holds a service type together with one of its sub-service types as a single pair.
    /// </summary>
    public class serviceSubservicePoint
    {
        public Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData serviceType;
        public Mibemex.DataAccess.Provided.SubServiceTypes.clsSubServiceTypesData subserviceType;

        public serviceSubservicePoint(Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData ServiceType, Mibemex.DataAccess.Provided.SubServiceTypes.clsSubServiceTypesData SubServiceType)
        {
            serviceType = ServiceType;
            subserviceType = SubServiceType;
        }
    }
}
