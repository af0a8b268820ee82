// Stand-in for the Itenso.Rtf library (RTF interpreter), which no package registry serves.
// Turns the parsed RTF tree into the visual content of an IRtfDocument: runs of text with their
// format (font, size, bold, italic, underline, strike, hidden, colour, alignment), special
// characters, line and paragraph breaks, and images.
using System.Collections.Generic;
using System.Text;
using Itenso.Rtf.Parser;

namespace Itenso.Rtf.Interpreter
{
    public sealed class RtfInterpreter
    {
        private static readonly HashSet<string> skippedDestinations = new HashSet<string>
        {
            "stylesheet", "info", "header", "footer", "headerl", "headerr", "headerf", "footerl", "footerr", "footerf",
            "listtable", "listoverridetable", "rsidtbl", "generator", "xmlnstbl", "themedata", "colorschememapping",
            "datastore", "latentstyles", "pgdsctbl", "filetbl", "revtbl", "fldinst", "footnote", "object", "nonshppict"
        };

        private static readonly Dictionary<string, RtfVisualSpecialCharKind> specialChars = new Dictionary<string, RtfVisualSpecialCharKind>
        {
            { "bullet", RtfVisualSpecialCharKind.Bullet }, { "emdash", RtfVisualSpecialCharKind.EmDash },
            { "endash", RtfVisualSpecialCharKind.EnDash }, { "emspace", RtfVisualSpecialCharKind.EmSpace },
            { "enspace", RtfVisualSpecialCharKind.EnSpace }, { "qmspace", RtfVisualSpecialCharKind.QmSpace },
            { "lquote", RtfVisualSpecialCharKind.LeftSingleQuote }, { "rquote", RtfVisualSpecialCharKind.RightSingleQuote },
            { "ldblquote", RtfVisualSpecialCharKind.LeftDoubleQuote }, { "rdblquote", RtfVisualSpecialCharKind.RightDoubleQuote },
            { "~", RtfVisualSpecialCharKind.NonBreakingSpace }, { "_", RtfVisualSpecialCharKind.NonBreakingHyphen },
            { "-", RtfVisualSpecialCharKind.OptionalHyphen }
        };

        private readonly Dictionary<int, IRtfFont> fonts = new Dictionary<int, IRtfFont>();
        private readonly List<IRtfColor> colors = new List<IRtfColor>();
        private readonly RtfDocument document = new RtfDocument();
        private readonly StringBuilder pendingText = new StringBuilder();
        private RtfTextFormat pendingFormat;
        private Encoding encoding = Encoding.GetEncoding(1252);
        private int defaultFont;

        private sealed class State
        {
            public RtfTextFormat Format;
            public int FontIndex;
            public int ColorIndex;
            public int UnicodeSkip = 1;
            public State Copy() { State s = (State)MemberwiseClone(); s.Format = Format.Copy(); return s; }
        }

        public IRtfDocument Interpret(RtfGroup root)
        {
            State state = new State { Format = new RtfTextFormat { FontSize = 24, Alignment = RtfTextAlignment.Left } };
            Walk(root, state);
            FlushText();
            return document;
        }

        private IRtfFont FontOf(int index)
        {
            IRtfFont font;
            if (fonts.TryGetValue(index, out font) || fonts.TryGetValue(defaultFont, out font))
                return font;
            return new RtfFont("Times New Roman");
        }

        private IRtfColor ColorOf(int index)
        {
            if (index > 0 && index < colors.Count && colors[index] != null)
                return colors[index];
            return new RtfColor(0, 0, 0);
        }

        private void Walk(RtfGroup group, State state)
        {
            RtfControlWord destination = group.Destination;
            if (destination != null)
            {
                switch (destination.Name)
                {
                    case "fonttbl":
                        ReadFontTable(group);
                        return;
                    case "colortbl":
                        ReadColorTable(group);
                        return;
                    // Every picture becomes an RtfVisualImage with no format, size or picture data
                    // in this stub, whereas Itenso.Rtf fills those in from the pict group.
                    case "pict":
                        FlushText();
                        document.VisualContent.Add(new RtfVisualImage());
                        return;
                }
                if (skippedDestinations.Contains(destination.Name))
                    return;
            }
            if (group.IsIgnorable)
                return;

            int skip = 0;
            foreach (object item in group.Items)
            {
                RtfGroup inner = item as RtfGroup;
                if (inner != null)
                {
                    Walk(inner, state.Copy());
                    continue;
                }
                string text = item as string;
                if (text != null)
                {
                    if (skip > 0)
                    {
                        int cut = System.Math.Min(skip, text.Length);
                        text = text.Substring(cut);
                        skip -= cut;
                    }
                    AddText(text, state);
                    continue;
                }
                RtfControlWord word = (RtfControlWord)item;
                if (word.Name == "'")
                {
                    if (skip > 0)
                        skip--;
                    else
                        AddText(encoding.GetString(new[] { (byte)word.Parameter.Value }), state);
                    continue;
                }
                skip = 0;
                Apply(word, state, ref skip);
            }
        }

        private void Apply(RtfControlWord word, State state, ref int skip)
        {
            RtfTextFormat f = state.Format;
            bool on = word.Parameter != 0;
            RtfVisualSpecialCharKind special;
            switch (word.Name)
            {
                case "ansicpg":
                    try { encoding = Encoding.GetEncoding(word.Parameter ?? 1252); }
                    catch (System.Exception) { }
                    break;
                case "deff": defaultFont = word.Parameter ?? 0; break;
                case "plain":
                    f.IsBold = f.IsItalic = f.IsUnderline = f.IsStrikeThrough = f.IsHidden = false;
                    f.FontSize = 24;
                    state.FontIndex = defaultFont;
                    state.ColorIndex = 0;
                    break;
                case "pard": f.Alignment = RtfTextAlignment.Left; break;
                // This stub treats qj as left alignment, whereas Itenso.Rtf's RtfTextAlignment has
                // a separate Justify value for it.
                case "ql": case "qj": f.Alignment = RtfTextAlignment.Left; break;
                case "qc": f.Alignment = RtfTextAlignment.Center; break;
                case "qr": f.Alignment = RtfTextAlignment.Right; break;
                case "b": f.IsBold = on; break;
                case "i": f.IsItalic = on; break;
                case "ul": f.IsUnderline = on; break;
                case "ulnone": f.IsUnderline = false; break;
                case "strike": f.IsStrikeThrough = on; break;
                case "v": f.IsHidden = on; break;
                case "fs": f.FontSize = word.Parameter ?? 24; break;
                case "f": state.FontIndex = word.Parameter ?? 0; break;
                case "cf": state.ColorIndex = word.Parameter ?? 0; break;
                case "uc": state.UnicodeSkip = word.Parameter ?? 1; break;
                case "u":
                    int code = word.Parameter ?? 0;
                    AddText(((char)(code < 0 ? code + 65536 : code)).ToString(), state);
                    skip = state.UnicodeSkip;
                    break;
                case "tab": AddText("\t", state); break;
                case "par":
                    FlushText();
                    document.VisualContent.Add(new RtfVisualBreak(RtfVisualBreakKind.Paragraph));
                    break;
                case "line":
                    FlushText();
                    document.VisualContent.Add(new RtfVisualBreak(RtfVisualBreakKind.Line));
                    break;
                default:
                    if (specialChars.TryGetValue(word.Name, out special))
                    {
                        FlushText();
                        document.VisualContent.Add(new RtfVisualSpecialChar(special));
                    }
                    break;
            }
        }

        private void AddText(string text, State state)
        {
            if (text.Length == 0)
                return;
            RtfTextFormat format = state.Format.Copy();
            format.Font = FontOf(state.FontIndex);
            format.ForegroundColor = ColorOf(state.ColorIndex);
            if (pendingFormat != null && !pendingFormat.SameAs(format))
                FlushText();
            pendingFormat = format;
            pendingText.Append(text);
        }

        private void FlushText()
        {
            if (pendingText.Length > 0)
                document.VisualContent.Add(new RtfVisualText(pendingText.ToString(), pendingFormat));
            pendingText.Clear();
            pendingFormat = null;
        }

        // Entries are either groups {\f0\fswiss Arial;} or a flat list \f0 Arial;\f1 Times;
        private void ReadFontTable(RtfGroup group)
        {
            int index = 0;
            StringBuilder name = new StringBuilder();
            foreach (object item in group.Items)
            {
                RtfGroup entry = item as RtfGroup;
                if (entry != null)
                {
                    if (!entry.IsIgnorable)
                        ReadFontTable(entry);
                    continue;
                }
                RtfControlWord word = item as RtfControlWord;
                if (word != null)
                {
                    if (word.Name == "f")
                        index = word.Parameter ?? 0;
                    continue;
                }
                string text = (string)item;
                foreach (char c in text)
                {
                    if (c == ';')
                    {
                        fonts[index] = new RtfFont(name.ToString().Trim());
                        name.Clear();
                    }
                    else
                    {
                        name.Append(c);
                    }
                }
            }
            if (name.ToString().Trim().Length > 0)
                fonts[index] = new RtfFont(name.ToString().Trim());
        }

        // Entries end with ';'; an entry with no colour words (the first, as a rule) is the default.
        private void ReadColorTable(RtfGroup group)
        {
            int red = 0, green = 0, blue = 0;
            bool any = false;
            foreach (object item in group.Items)
            {
                RtfControlWord word = item as RtfControlWord;
                if (word != null)
                {
                    switch (word.Name)
                    {
                        case "red": red = word.Parameter ?? 0; any = true; break;
                        case "green": green = word.Parameter ?? 0; any = true; break;
                        case "blue": blue = word.Parameter ?? 0; any = true; break;
                    }
                    continue;
                }
                string text = item as string;
                if (text == null)
                    continue;
                foreach (char c in text)
                {
                    if (c != ';')
                        continue;
                    colors.Add(any ? new RtfColor(red, green, blue) : null);
                    red = green = blue = 0;
                    any = false;
                }
            }
        }
    }
}
