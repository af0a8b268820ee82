/*
 * Local COM declarations for the parts of Word needed to turn a document file into PDF or XPS. The
 * Application's Documents.Open loads a file and returns a Document. The Document's
 * ExportAsFixedFormat writes the fixed-format copy, after which the document is closed and Word
 * quits. Nearly every optional argument is a ref VARIANT, so callers pass object variables. The
 * export enums carry Word's own numbers, because they go straight into ExportAsFixedFormat. Only
 * the members that are called are declared, and TypeIdentifier makes each type match any other
 * declaration with the same GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Name has DispId 0, the COM value member, which is why DefaultMember points at it.
    /// </summary>
    [ComImport]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [DefaultMember("Name")]
    [TypeIdentifier]
    public interface _Application
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; }

        [DispId(6)]
        Documents Documents { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(6)] get; }

        /// <summary>
        /// Quit ends the Word process behind the application object, and its SaveChanges argument
        /// decides what happens to documents still open. Its dispatch number matches Close's only
        /// because the two sit on different interfaces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1105)]
        void Quit([In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
    }

    [ComImport]
    [Guid("0002096C-0000-0000-C000-000000000046")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface Documents : IEnumerable
    {
        /// <summary>
        /// FileName is the only required argument. Every argument is a ref object, so a path must
        /// first go into an object variable, for example object f = path; Open(ref f, ...).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(19)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Microsoft.Office.Interop.Word.Document Open([In] [MarshalAs(UnmanagedType.Struct)] ref object FileName, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Revert, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Format, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Visible, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
    }

    /// <summary>
    /// Members without explicit values count up from 0: no bookmarks is 0, heading bookmarks 1 and
    /// Word bookmarks 2.
    /// </summary>
    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportCreateBookmarks")]
    public enum WdExportCreateBookmarks
    {
        wdExportCreateNoBookmarks,
        wdExportCreateHeadingBookmarks,
        wdExportCreateWordBookmarks,
    }

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportFormat")]
    public enum WdExportFormat
    {
        /// <summary>
        /// PDF is 17 and XPS 18. With no member for 0, default(WdExportFormat) names neither
        /// format.
        /// </summary>
        wdExportFormatPDF = 17,
        wdExportFormatXPS = 18,
    }

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportItem")]
    public enum WdExportItem
    {
        /// <summary>
        /// wdExportDocumentContent is 0 by its position; the markup variant is 7.
        /// </summary>
        wdExportDocumentContent,
        wdExportDocumentWithMarkup = 7,
    }

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportOptimizeFor")]
    public enum WdExportOptimizeFor
    {
        /// <summary>
        /// Print is 0 and on-screen is 1, so default(WdExportOptimizeFor) optimizes for print.
        /// </summary>
        wdExportOptimizeForPrint,
        wdExportOptimizeForOnScreen = 1,
    }

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportRange")]
    public enum WdExportRange
    {
        /// <summary>
        /// Only wdExportFromTo (3) uses the From and To page numbers of ExportAsFixedFormat. The
        /// other values export the whole document, the selection or the current page.
        /// </summary>
        wdExportAllDocument,
        wdExportSelection = 1,
        wdExportCurrentPage = 2,
        wdExportFromTo = 3,
    }

    /// <summary>
    /// The creatable Word application. Callers get it from the class ID 000209FF and cast it here.
    /// </summary>
    [ComImport]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Application : _Application
    {
    }

    /// <summary>
    /// _Document and Document share one GUID, as _Application and Application do, so both refer to
    /// the same Word document object.
    /// </summary>
    [ComImport]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface _Document
    {
        /// <summary>
        /// The three arguments are ref object; Type.Missing keeps Word's defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1105)]
        void Close([In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);

        /// <summary>
        /// Writes the document as PDF or XPS to OutputFileName. Only the last argument is ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(568)]
        void ExportAsFixedFormat([In] [MarshalAs(UnmanagedType.BStr)] string OutputFileName, [In] WdExportFormat ExportFormat, [In] bool OpenAfterExport, [In] WdExportOptimizeFor OptimizeFor, [In] WdExportRange Range, [In] int From, [In] int To, [In] WdExportItem Item, [In] bool IncludeDocProps, [In] bool KeepIRM, [In] WdExportCreateBookmarks CreateBookmarks, [In] bool DocStructureTags, [In] bool BitmapMissingFonts, [In] bool UseISO19005_1, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object FixedFormatExtClassPtr);
    }

    /// <summary>
    /// What Documents.Open returns. Callers cast it to _Document.
    /// </summary>
    [ComImport]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Document : _Document
    {
    }
}
