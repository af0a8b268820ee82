// Stand-in for the Itenso.Rtf library (RTF parser and interpreter), which no package registry serves.
// Only the members that 011 RichText2WordML.RtfOpenXMLConverter and WordReportParts.AddVisitNotes call:
// the visual model of an interpreted RTF document (text runs with their format, special characters,
// breaks, images) and a visitor base. Written from those callers.
using System.Collections.Generic;

namespace Itenso.Rtf
{
    /// <summary>
    /// Models an interpreted RTF document as a list of visuals: text runs with their format,
    /// special characters, breaks and images. Each visual passes itself to a visitor, and
    /// RtfVisualVisitorBase sends each kind to an overridable DoVisit method that does nothing by
    /// default. RtfParserTool.Parse turns text into a parser, and RtfInterpreterTool.BuildDoc hands
    /// that parser's Root group tree to the interpreter to get the document.
    /// </summary>
    public enum RtfVisualKind { Text, Break, Special, Image }

    public enum RtfTextAlignment { Left, Center, Right }

    public enum RtfVisualBreakKind { Line, Paragraph }

    public enum RtfVisualSpecialCharKind
    {
        Tabulator, NonBreakingSpace, EnSpace, EmSpace, QmSpace, EnDash, EmDash, OptionalHyphen, NonBreakingHyphen,
        Bullet, LeftSingleQuote, RightSingleQuote, LeftDoubleQuote, RightDoubleQuote
    }

    public interface IRtfFont { string Name { get; } }

    public interface IRtfColor { System.Drawing.Color AsDrawingColor { get; } }

    public interface IRtfTextFormat
    {
        IRtfFont Font { get; }
        int FontSize { get; }
        bool IsBold { get; }
        bool IsItalic { get; }
        bool IsUnderline { get; }
        bool IsStrikeThrough { get; }
        bool IsHidden { get; }
        IRtfColor ForegroundColor { get; }
        RtfTextAlignment Alignment { get; }
    }

    public interface IRtfVisualVisitor
    {
        void VisitText(IRtfVisualText visualText);
        void VisitSpecial(IRtfVisualSpecialChar visualSpecialChar);
        void VisitBreak(IRtfVisualBreak visualBreak);
        void VisitImage(IRtfVisualImage visualImage);
    }

    public interface IRtfVisual
    {
        RtfVisualKind Kind { get; }
        void Visit(IRtfVisualVisitor visitor);
    }

    public interface IRtfVisualText : IRtfVisual
    {
        string Text { get; }
        IRtfTextFormat Format { get; }
    }

    public interface IRtfVisualSpecialChar : IRtfVisual { RtfVisualSpecialCharKind CharKind { get; } }

    public interface IRtfVisualBreak : IRtfVisual { RtfVisualBreakKind BreakKind { get; } }

    /// <summary>
    /// This stub's image visual carries no picture data, unlike Itenso.Rtf, whose image visual
    /// exposes its format, size and hex image data.
    /// </summary>
    public interface IRtfVisualImage : IRtfVisual { }

    public interface IRtfDocument { IList<IRtfVisual> VisualContent { get; } }

    /// <summary>A parsed RTF text: its tree of groups, control words and text.</summary>
    public interface IRtfParser { Parser.RtfGroup Root { get; } }

    public interface IRtfParserListener { }

    public interface IRtfInterpreterListener { }

    internal sealed class RtfFont : IRtfFont
    {
        public RtfFont(string name) { Name = name; }
        public string Name { get; }
    }

    internal sealed class RtfColor : IRtfColor
    {
        public RtfColor(int red, int green, int blue) { AsDrawingColor = System.Drawing.Color.FromArgb(red, green, blue); }
        public System.Drawing.Color AsDrawingColor { get; }
    }

    internal sealed class RtfTextFormat : IRtfTextFormat
    {
        public IRtfFont Font { get; set; }
        public int FontSize { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public bool IsUnderline { get; set; }
        public bool IsStrikeThrough { get; set; }
        public bool IsHidden { get; set; }
        public IRtfColor ForegroundColor { get; set; }
        public RtfTextAlignment Alignment { get; set; }

        public RtfTextFormat Copy() { return (RtfTextFormat)MemberwiseClone(); }

        public bool SameAs(RtfTextFormat o)
        {
            return Font.Name == o.Font.Name && FontSize == o.FontSize && IsBold == o.IsBold && IsItalic == o.IsItalic
                && IsUnderline == o.IsUnderline && IsStrikeThrough == o.IsStrikeThrough && IsHidden == o.IsHidden
                && ForegroundColor.AsDrawingColor == o.ForegroundColor.AsDrawingColor && Alignment == o.Alignment;
        }
    }

    internal sealed class RtfVisualText : IRtfVisualText
    {
        public RtfVisualText(string text, IRtfTextFormat format) { Text = text; Format = format; }
        public RtfVisualKind Kind => RtfVisualKind.Text;
        public string Text { get; }
        public IRtfTextFormat Format { get; }
        public void Visit(IRtfVisualVisitor visitor) { visitor.VisitText(this); }
    }

    internal sealed class RtfVisualSpecialChar : IRtfVisualSpecialChar
    {
        public RtfVisualSpecialChar(RtfVisualSpecialCharKind kind) { CharKind = kind; }
        public RtfVisualKind Kind => RtfVisualKind.Special;
        public RtfVisualSpecialCharKind CharKind { get; }
        public void Visit(IRtfVisualVisitor visitor) { visitor.VisitSpecial(this); }
    }

    internal sealed class RtfVisualBreak : IRtfVisualBreak
    {
        public RtfVisualBreak(RtfVisualBreakKind kind) { BreakKind = kind; }
        public RtfVisualKind Kind => RtfVisualKind.Break;
        public RtfVisualBreakKind BreakKind { get; }
        public void Visit(IRtfVisualVisitor visitor) { visitor.VisitBreak(this); }
    }

    internal sealed class RtfVisualImage : IRtfVisualImage
    {
        public RtfVisualKind Kind => RtfVisualKind.Image;
        public void Visit(IRtfVisualVisitor visitor) { visitor.VisitImage(this); }
    }

    internal sealed class RtfDocument : IRtfDocument
    {
        public IList<IRtfVisual> VisualContent { get; } = new List<IRtfVisual>();
    }
}

namespace Itenso.Rtf.Support
{
    /// <summary>Visitor base: each visual kind goes to its protected DoVisit method.</summary>
    public abstract class RtfVisualVisitorBase : IRtfVisualVisitor
    {
        public void VisitText(IRtfVisualText visualText) { if (visualText != null) DoVisitText(visualText); }
        public void VisitSpecial(IRtfVisualSpecialChar visualSpecialChar) { if (visualSpecialChar != null) DoVisitSpecial(visualSpecialChar); }
        public void VisitBreak(IRtfVisualBreak visualBreak) { if (visualBreak != null) DoVisitBreak(visualBreak); }
        public void VisitImage(IRtfVisualImage visualImage) { if (visualImage != null) DoVisitImage(visualImage); }

        protected virtual void DoVisitText(IRtfVisualText visualText) { }
        protected virtual void DoVisitSpecial(IRtfVisualSpecialChar visualSpecialChar) { }
        protected virtual void DoVisitBreak(IRtfVisualBreak visualBreak) { }
        protected virtual void DoVisitImage(IRtfVisualImage visualImage) { }
    }

    public static class RtfParserTool
    {
        public static IRtfParser Parse(string rtfText, params IRtfParserListener[] listeners)
        {
            // The listeners are ignored in this stub, while Itenso.Rtf notifies them as it parses.
            return new Parser.RtfParser(rtfText);
        }
    }

    public static class RtfInterpreterTool
    {
        public static IRtfDocument BuildDoc(IRtfParser parser, params IRtfInterpreterListener[] listeners)
        {
            // Interpreter listeners are ignored here, whereas Itenso.Rtf reports interpretation
            // events to them.
            return new Interpreter.RtfInterpreter().Interpret(parser.Root);
        }
    }
}
