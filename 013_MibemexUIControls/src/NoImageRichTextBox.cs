using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using NHunspellComponent.Spelling;
using System.Text.RegularExpressions;

namespace Mibemex.UIControls
{
    /// <summary>
    /// Intercepts every paste path and rewrites the clipboard RTF before pasting. Picture groups
    /// are dropped and hyperlink fields are reduced to their display text.
    /// </summary>
    public class NoImageRichTextBox : CustomPaintRichText
    {
        /// <summary>
        /// Holds the enclosing groups still open while a group is being read. StripImages replaces
        /// it on each call.
        /// </summary>
        private Stack<StringBuilder> BlockStack = new Stack<StringBuilder>();

        //Here are the items that are just to improve performance through pre-compilation

        private static Regex regCloseBrackets =
            new Regex(@"\}{2,}$", RegexOptions.Compiled);

        /// <summary>
        /// Anchored at the start, so only a group's own opening control word counts. A picture
        /// nested deeper inside the group does not match here.
        /// </summary>
        private static Regex PicRegex =
            new Regex(@"^\{\\(((\*\\shppict))|(pict|emfblip|pngblip|jpegblip|shppict|nonshppict|macpict|pmmetafile|wmetafile|dibitmap|wbitmap))", RegexOptions.IgnoreCase |
                                                                                                            RegexOptions.Compiled);

        /// <summary>
        /// Not anchored, so it matches any group whose text contains a HYPERLINK field instruction.
        /// </summary>
        private static Regex LinkRegex =
            new Regex(@"\{\\field.*?\{\\\*\\fldinst[^\}]*?[\s\{]*HYPERLINK\s.*\}", RegexOptions.Compiled);

        /// <summary>
        /// Group 2 is the text inside the first group nested in fldrslt, up to the first "}}".
        /// </summary>
        private static Regex LinkDisplayRegex =
            new Regex(@"(\{\\fldrslt[^{]*\{)([^}]*?)(\}\})", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Removes control words: a backslash, word characters and one optional space. The
        /// lookbehind leaves a word after an escaped backslash in place.
        /// </summary>
        private static Regex LinkTextRegex =
            new Regex(@"(?<!\\)\\[\w]+\s?", RegexOptions.IgnoreCase | RegexOptions.Compiled);


        protected override void WndProc(ref Message m)
        {
            // 770 is the Win32 paste message, which context-menu pastes raise. The default paste
            // runs only when CleanPaste returns false.
            if (m.Msg == 770)
            {
                //Replace paste with new image cleaning paste                                                                                                             
                if (!CleanPaste()) base.WndProc(ref m);
            }
            else
            {
                //Let the base form handle all other messages
                base.WndProc(ref m);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returning true marks the key as handled, so the base class does not paste a second time.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case (Keys.Insert | Keys.Shift): //Shift-Insert
                case (Keys.V | Keys.Control): //Ctrl-V
                case (Keys.Insert | Keys.Shift | Keys.Control):
                    if (CleanPaste())
                    {
                        return true;
                    }
                    else
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }
                // Pastes plain text only. PasteText always returns true, so the key is always
                // consumed.
                case (Keys.V | Keys.Shift | Keys.Control): //Ctrl-Shift-V
                    return PasteText();
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        public void CustomPaste()
        {
            if (!CleanPaste())
            {
                base.Paste();
            }
        }

        /// <summary>
        /// Returns true even when the clipboard has no text or the paste throws.
        /// </summary>
        public bool PasteText()
        {
            //Trim unformatted text pasting...
            if (Clipboard.ContainsText())
            {
                try
                {
                    this.Paste(DataFormats.GetFormat(DataFormats.Text));
                }
                catch
                {
                    //Maybe not
                }
            }
            return true;
        }

        /// <summary>
        /// True means the paste was handled, false means the caller should paste normally. No RTF
        /// form or an exception gives false. A clipboard without text gives true, so callers skip
        /// their default paste then too.
        /// </summary>
        private bool CleanPaste()
        {
            //Assuming it's down to the proper control by here
            //If there's an image, strip it.
            if (Clipboard.ContainsText())
            {
                try
                {
                    string strClip = Clipboard.GetText(TextDataFormat.Rtf);
                    if (!string.IsNullOrEmpty(strClip))
                    {
                        string strAdjustedClip = StripImages(strClip);
                        // The original object is kept so it can be put back afterwards. SetText
                        // replaces everything on the clipboard, not just the RTF form.
                        IDataObject idoData = Clipboard.GetDataObject();
                        Clipboard.SetText(strAdjustedClip, TextDataFormat.Rtf);
                        // The clipboard now holds only the cleaned RTF.
                        Paste(DataFormats.GetFormat(DataFormats.Rtf));
                        Clipboard.SetDataObject(idoData);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
            else // Probably a file path or some such, default behavior is fine.
            {
                return true;
            }
        }

        /// <summary>
        /// Single pass over the RTF. Each group is built in its own builder and merged into its
        /// parent only when it closes, once it is known whether to keep, reduce or drop it.
        /// Example: "{\rtf1 a{\pict 01}b}" gives "{\rtf1 ab}".
        /// </summary>
        private string StripImages(string rtfSource)
        {
            using (RTFImageTracker rit = new RTFImageTracker())
            {
                string strCleanRTF = "";
                int intIndex = 0;
                BlockStack = new Stack<StringBuilder>();
                StringBuilder CurrentBlock = null;
                //Loop through the rtfSource
                while (intIndex < rtfSource.Length)
                {
                    switch (rtfSource[intIndex])
                    {
                        // "\{", "\}" and "\\" are literal characters. They are copied as a pair so
                        // the second character is not read as a group boundary.
                        case '\\':
                            //Escape char detected
                            if (intIndex + 1 < rtfSource.Length)
                            {
                                switch (rtfSource[intIndex + 1])
                                {
                                    case '{':
                                    case '}':
                                    case '\\':
                                        //Still an escape character
                                        if (CurrentBlock != null)
                                        {
                                            CurrentBlock.Append(rtfSource.Substring(intIndex, 2));
                                        }
                                        else
                                        {
                                            strCleanRTF += rtfSource.Substring(intIndex, 2);
                                        }
                                        // Together with the loop increment, this moves past both
                                        // characters.
                                        intIndex += 1;
                                        break;

                                    // Only the backslash of a control word is copied here; its
                                    // letters arrive through the default case.
                                    default:
                                        //Not an actually escape character... 
                                        if (CurrentBlock != null)
                                        {
                                            CurrentBlock.Append(rtfSource[intIndex]);
                                        }
                                        else
                                        {
                                            strCleanRTF += (rtfSource[intIndex]);
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                //This backslash is the last character, so it's not valid/complete.
                                if (CurrentBlock != null)
                                {
                                    CurrentBlock.Append(rtfSource[intIndex]);
                                }
                                else
                                {
                                    strCleanRTF += (rtfSource[intIndex]);
                                }
                            }
                            break;
                        // The enclosing group is pushed so it can resume when this one closes.
                        case '{':
                            //New RTF block
                            //Store any block that currently exists.
                            if (CurrentBlock != null)
                            {
                                BlockStack.Push(CurrentBlock);
                            }
                            //Start a new block
                            CurrentBlock = new StringBuilder();
                            CurrentBlock.Append(rtfSource[intIndex]);
                            // Every '{' calls StartNode and every '}' calls EndNode, including
                            // braces with no matching partner.
                            rit.StartNode(CurrentBlock);
                            break;
                        case '}':
                            //End of block
                            bool isImage = false;
                            // A null CurrentBlock means this '}' closes nothing, so it is copied
                            // to the output as is.
                            if (CurrentBlock != null)
                            {
                                CurrentBlock.Append(rtfSource[intIndex]);

                                //Can't distinguish whether a block contains an image during block creation,
                                //so have to wait until the block is finished completely.->

                                if (isHyperlink(CurrentBlock))
                                {
                                    //If it contains picture tags, strip them, otherwise recreate the hyperlink markup
                                    if (rit.CurrentBranchContainsImage)
                                    {
                                        // A hyperlinked picture is reduced to its kept closing
                                        // braces, which are then merged into the parent.
                                        ClearBlock(ref CurrentBlock);
                                        //This does not append a hyperlinked image either, this is only text
                                        AppendBlock(ref CurrentBlock, ref BlockStack, ref strCleanRTF);
                                    }
                                    else
                                    {
                                        // Only the display text survives; the field instruction
                                        // and its target are dropped.
                                        string LinkText = GetLinkDisplayText(CurrentBlock);
                                        if (!string.IsNullOrEmpty(LinkText))
                                        {
                                            AppendBlock(ref CurrentBlock, ref BlockStack, ref strCleanRTF, LinkText);
                                        }
                                        else
                                        {
                                            AppendBlock(ref CurrentBlock, ref BlockStack, ref strCleanRTF);
                                        }
                                    }

                                }
                                else if (!isPictureBlock(CurrentBlock))
                                {
                                    AppendBlock(ref CurrentBlock, ref BlockStack, ref strCleanRTF);
                                }
                                else
                                {
                                    //This block is an image block, so dump it
                                    isImage = true;
                                    // The cleared builder is merged into the parent, which
                                    // becomes current again for the text after the picture.
                                    ClearBlock(ref CurrentBlock);
                                    AppendBlock(ref CurrentBlock, ref BlockStack, ref strCleanRTF);
                                }
                            }
                            else
                            {
                                strCleanRTF += (rtfSource[intIndex]);
                            }
                            // Hyperlink groups report false here even when their picture was
                            // cleared.
                            rit.EndNode(isImage);
                            break;
                        default:
                            if (CurrentBlock != null)
                            {
                                CurrentBlock.Append(rtfSource[intIndex]);
                            }
                            else
                            {
                                strCleanRTF += rtfSource[intIndex];
                            }
                            break;
                    }
                    intIndex++;
                }
                // Unclosed groups are folded innermost first into their parents. The last one is
                // appended after the loop with no closing brace added.
                while (BlockStack.Count > 0)
                {
                    //I believe this implies a malformed block, so just add
                    //Whatever's left back into the main block.
                    if (CurrentBlock != null)
                    {
                        AppendBlock(ref CurrentBlock, ref BlockStack, ref strCleanRTF);
                    }
                    else
                    {
                        CurrentBlock = BlockStack.Pop();
                    }
                }

                if (CurrentBlock != null) strCleanRTF += CurrentBlock.ToString();
                return strCleanRTF;
            }
        }


        /// <summary>
        /// Keeps all but one brace of a trailing run of two or more. A block ending "}}}" leaves
        /// "}}"; a single trailing brace leaves the block empty.
        /// </summary>
        private void ClearBlock(ref StringBuilder Block)
        {
            //When a block containing an image is detected it is cleared of all data
            //Except any closing brackets.
            Match mcBrackets = regCloseBrackets.Match(Block.ToString());
            Block.Clear();
            if (mcBrackets.Success)
            {
                string strBrackets = mcBrackets.Groups[0].Value;
                if (strBrackets.Length > 1)
                {
                    //There's an extra { after the  \line that gave us trouble on the outermost level.
                    //This will then only append one at a time.
                    string strFixed = strBrackets.Substring(0, strBrackets.Length - 1);
                    Block.Append(strFixed);
                }
            }
        }

        /// <summary>
        /// Merges the finished block into its parent and makes the parent current. With no parent,
        /// the block goes to the root text and CurrentBlock becomes null.
        /// </summary>
        private void AppendBlock(ref StringBuilder CurrentBlock, ref Stack<StringBuilder> BlockStack, ref string root)
        {
            //This detects whether this is the root node,
            //Or whether it should be appended to the parent.
            //From its current perspective, stack will be empty if root,
            //But I prefer to make sure this is called again to empty the stack.
            string Block = CurrentBlock.ToString();
            if (BlockStack.Count > 0)
            {
                CurrentBlock = BlockStack.Pop();
                CurrentBlock.Append(Block);
            }
            else
            {
                CurrentBlock = null;
                root = root + Block;
            }
        }
        /// <summary>
        /// Same as above, but only InnerText is merged and the block's own text is discarded.
        /// </summary>
        private void AppendBlock(ref StringBuilder CurrentBlock, ref Stack<StringBuilder> BlockStack, ref string root, string InnerText)
        {
            //This detects whether this is the root node,
            //Or whether it should be appended to the parent.
            //From its current perspective, stack will be empty if root,
            //But I prefer to make sure this is called again to empty the stack.

            //This version will only append innertext, and will not append the entire Block.
            if (BlockStack.Count > 0)
            {
                CurrentBlock = BlockStack.Pop();
                CurrentBlock.Append(InnerText);
            }
            else
            {
                CurrentBlock = null;
                root = root + InnerText;
            }
        }

        private bool isPictureBlock(StringBuilder currentBlock)
        {
            bool isImage = false;
            string strCurrentBlock = currentBlock.ToString();

            if (PicRegex.IsMatch(strCurrentBlock))
            {
                //Tags indicating picture block.
                isImage = true;
            }
            return isImage;
        }

        private bool isHyperlink(StringBuilder currentBlock)
        {
            //This also handles Hyperlinked images, we should handle text and images separately
            bool isLink = false;
            string strCurrentBlock = currentBlock.ToString();
            if (LinkRegex.IsMatch(strCurrentBlock))
            {
                isLink = true;
            }
            return isLink;
        }
        private string GetLinkDisplayText(StringBuilder CurrentBlock)
        {
            string strDisplayText = string.Empty;
            string strBlock = CurrentBlock.ToString();
            Match mcLink = LinkDisplayRegex.Match(strBlock);
            if (mcLink.Success)
            {
                strDisplayText = mcLink.Groups[2].Value;
                strDisplayText = LinkTextRegex.Replace(strDisplayText, string.Empty);
                strDisplayText = "{" + strDisplayText + "}";
            }
            return strDisplayText;
        }
    }
}
