// Stand-in for the Itenso.Rtf library (RTF parser), which no package registry serves.
// Reads RTF text into a tree of groups, control words and text, for RtfInterpreter.
using System;
using System.Collections.Generic;
using System.Text;

namespace Itenso.Rtf.Parser
{
    /// <summary>
    /// Builds a group tree from RTF text in one pass. A '{' opens a nested RtfGroup and a '}' pops
    /// back to the enclosing one through a stack. Backslash sequences become RtfControlWord items:
    /// letters with an optional signed number, a hex escape named "'" with its value, or a
    /// backslash-newline read as par. Escaped braces and backslashes join the plain text, which is
    /// stored as string items with raw line breaks dropped. Unbalanced braces, or text with no
    /// group, raise FormatException, and the root is the first top-level group.
    /// </summary>
    public sealed class RtfGroup
    {
        public List<object> Items { get; } = new List<object>();

        /// <summary>The first control word of the group, or null.</summary>
        public RtfControlWord Destination
        {
            get
            {
                foreach (object item in Items)
                {
                    RtfControlWord word = item as RtfControlWord;
                    if (word != null && word.Name != "*")
                        return word;
                    if (word == null)
                        return null;
                }
                return null;
            }
        }

        public bool IsIgnorable { get { return Items.Count > 0 && Items[0] is RtfControlWord w && w.Name == "*"; } }
    }

    public sealed class RtfControlWord
    {
        public RtfControlWord(string name, int? parameter) { Name = name; Parameter = parameter; }
        public string Name { get; }
        public int? Parameter { get; }
    }

    public sealed class RtfParser : IRtfParser
    {
        public RtfParser(string rtfText)
        {
            if (rtfText == null)
                throw new ArgumentNullException("rtfText");
            Root = Parse(rtfText);
        }

        public RtfGroup Root { get; }

        private static RtfGroup Parse(string rtf)
        {
            RtfGroup top = new RtfGroup();
            Stack<RtfGroup> open = new Stack<RtfGroup>();
            RtfGroup current = top;
            StringBuilder text = new StringBuilder();
            int i = 0;
            Action flush = () =>
            {
                if (text.Length > 0)
                {
                    current.Items.Add(text.ToString());
                    text.Clear();
                }
            };
            while (i < rtf.Length)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    flush();
                    RtfGroup group = new RtfGroup();
                    current.Items.Add(group);
                    open.Push(current);
                    current = group;
                    i++;
                }
                else if (c == '}')
                {
                    flush();
                    if (open.Count == 0)
                        throw new FormatException("RTF: unbalanced '}' at " + i);
                    current = open.Pop();
                    i++;
                }
                else if (c == '\\')
                {
                    flush();
                    i++;
                    if (i >= rtf.Length)
                        break;
                    char n = rtf[i];
                    if (char.IsLetter(n))
                    {
                        int start = i;
                        while (i < rtf.Length && char.IsLetter(rtf[i]))
                            i++;
                        string name = rtf.Substring(start, i - start);
                        int? parameter = null;
                        int pStart = i;
                        if (i < rtf.Length && rtf[i] == '-')
                            i++;
                        while (i < rtf.Length && char.IsDigit(rtf[i]))
                            i++;
                        if (i > pStart && !(i == pStart + 1 && rtf[pStart] == '-'))
                            parameter = int.Parse(rtf.Substring(pStart, i - pStart));
                        else
                            i = pStart;
                        if (i < rtf.Length && rtf[i] == ' ')
                            i++;
                        current.Items.Add(new RtfControlWord(name, parameter));
                    }
                    else if (n == '\'')
                    {
                        int value = i + 2 < rtf.Length ? Convert.ToInt32(rtf.Substring(i + 1, 2), 16) : 0;
                        current.Items.Add(new RtfControlWord("'", value));
                        i += 3;
                    }
                    else if (n == '\r' || n == '\n')
                    {
                        current.Items.Add(new RtfControlWord("par", null));
                        i++;
                    }
                    else if (n == '\\' || n == '{' || n == '}')
                    {
                        text.Append(n);
                        i++;
                    }
                    else
                    {
                        current.Items.Add(new RtfControlWord(n.ToString(), null));
                        i++;
                    }
                }
                else
                {
                    if (c != '\r' && c != '\n')
                        text.Append(c);
                    i++;
                }
            }
            flush();
            if (open.Count > 0)
                throw new FormatException("RTF: unbalanced '{'");
            foreach (object item in top.Items)
                if (item is RtfGroup)
                    return (RtfGroup)item;
            throw new FormatException("RTF: no group");
        }
    }
}
