/*
 * A ComboBox that searches as the user types. On key-up of a letter, digit or punctuation key, it
 * passes the current text and isCodeFirst to DataSourceSearchFunction, then refills its bound list
 * with the results. When there are results, it replaces the text with the first result's display
 * string, highlights it from after the typed characters, and opens the dropdown. When the text is
 * empty, it clears the list. DisplayMember is chosen once in the constructor from isCodeFirst's
 * initial value.
 */
using Mibemex.DataAccess;
using Mibemex.DataAccess.Provided;
using MultiDropDown;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    public class ctrlAutoCompleteTextbox : System.Windows.Forms.ComboBox
    {
        private System.ComponentModel.IContainer components = null;

        public delegate List<iDiagnosisAndProcedures> getCodes(string SearchTerm,bool isCodeFirst);
        public getCodes DataSourceSearchFunction;
        /// <summary>
        /// Bound as DataSource and refilled in place, so the binding sees changes only after its
        /// CurrencyManager is refreshed.
        /// </summary>
        public List<iDiagnosisAndProcedures> src;
        public bool isCodeFirst = true;
        public ctrlAutoCompleteTextbox()
        {
            this.InitializeComponent();
            src = new List<iDiagnosisAndProcedures>();
            this.DisplayMember = isCodeFirst ? "CodeFirstDisplay" : "DescriptionFirstDisplay";
            this.DataSource = src;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // KeyCode is cast to a char, so other keys pass the character test: PageUp (33)
            // becomes '!' and F1 (112) becomes 'p', which is why those two ranges are excluded.
            if ((char.IsLetterOrDigit((char)e.KeyCode) || char.IsPunctuation((char)e.KeyCode))
                && !(e.KeyCode >= Keys.PageUp && e.KeyCode <= Keys.Down)
                && !(e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F24))
            {

                if (DataSourceSearchFunction != null)
                {
                    if (this.Text.Length > 0)
                    {
                        src.Clear();
                        // A null result from the search function makes AddRange throw.
                        src.AddRange(DataSourceSearchFunction.Invoke(this.Text, isCodeFirst));
                        ((CurrencyManager)this.BindingContext[src]).Refresh();
                    
                        if (src.Count > 0)
                        {
                            // The selection starts right after the typed characters; for example,
                            // typing "A1" selects from position 2 of the completed text.
                            int index = this.Text.Length - 1;
                            string res = "";
                            if (isCodeFirst)
                            {
                                res = src[0].CodeFirstDisplay;
                            }
                            else
                            {
                                res = src[0].DescriptionFirstDisplay;
                            }
                            // Replaces what was typed with the first result, using the same
                            // display property that isCodeFirst selects for the search.
                            this.Text = res;
                            this.Select(index + 1, res.Length - index);
                            this.DroppedDown = true;
                            this.Invalidate();
                        }
                    }
                    else if(this.Text.Length == 0)
                    {
                        src.Clear();
                        ((CurrencyManager)this.BindingContext[src]).Refresh();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
