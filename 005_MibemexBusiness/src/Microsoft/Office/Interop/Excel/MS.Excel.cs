/*
 * Local COM declarations for the few parts of Excel needed to open a workbook file and save it
 * under another name and format. "new Application()" starts Excel. Its Workbooks.Open returns a
 * Workbook, whose SaveAs writes the file, and Quit ends Excel. Each interface lists only the
 * members that are called. DispId gives each member's dispatch number inside Excel, and the
 * parameters marshalled as Struct travel as VARIANTs.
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

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// ComImport with TypeIdentifier marks a local copy of an Office type, which the runtime treats
    /// as the same type as any other declaration with this GUID.
    /// </summary>
    [ComImport]
    [Guid("000208D5-0000-0000-C000-000000000046")]
    [DefaultMember("_Default")]
    [TypeIdentifier]
    public interface _Application
    {
        [DispId(572)]
        Workbooks Workbooks { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(572)] get; }

        /// <summary>
        /// DispId 0 is the COM value member, so DefaultMember makes _Default the property read when
        /// the object itself is used as a value.
        /// </summary>
        [DispId(0)]
        string _Default { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(302)]
        void Quit();
    }

    [ComImport]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface _Workbook
    {
        /// <summary>
        /// LCIDConversion(12) makes the runtime add the calling thread's locale ID as a thirteenth
        /// unmanaged argument, after the twelve shown. Arguments left out reach Excel as missing,
        /// so Excel uses its own defaults.
        /// </summary>
        [LCIDConversion(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1925)]
        void SaveAs([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Filename, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object FileFormat, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Password, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object ReadOnlyRecommended, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object CreateBackup, [In] [Optional] [DefaultParameterValue(XlSaveAsAccessMode.xlNoChange)] XlSaveAsAccessMode AccessMode, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object ConflictResolution, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AddToMru, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object TextCodepage, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object TextVisualLayout, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Local);
    }

    [ComImport]
    [Guid("000208DB-0000-0000-C000-000000000046")]
    [DefaultMember("_Default")]
    [TypeIdentifier]
    public interface Workbooks : IEnumerable
    {
        /// <summary>
        /// As with SaveAs, the locale ID goes in after the fifteen managed parameters. Filename is
        /// the only required one and is passed as a BSTR; the rest are optional VARIANTs.
        /// </summary>
        [LCIDConversion(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1923)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Microsoft.Office.Interop.Excel.Workbook Open([In] [MarshalAs(UnmanagedType.BStr)] string Filename, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object UpdateLinks, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Format, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Password, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Origin, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Delimiter, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Editable, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Notify, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Converter, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AddToMru, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Local, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
    }

    /// <summary>
    /// The creatable Excel application: "new Application()" creates the coclass below, which COM
    /// starts through Excel's class ID.
    /// </summary>
    [ComImport]
    [Guid("000208D5-0000-0000-C000-000000000046")]
    [CoClass(typeof(ApplicationClass))]
    [TypeIdentifier]
    public interface Application : _Application
    {
    }

    /// <summary>
    /// Excel's class ID. Creating it fails where Excel is not installed.
    /// </summary>
    [ComImport]
    [Guid("00024500-0000-0000-C000-000000000046")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass
    {
    }

    /// <summary>
    /// What Workbooks.Open returns; SaveAs comes from _Workbook.
    /// </summary>
    [ComImport]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Workbook : _Workbook
    {
    }

    /// <summary>
    /// Excel's own file format codes; only the one the callers pass.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlFileFormat")]
    public enum XlFileFormat
    {
        /// <summary>
        /// 51 is passed to Excel unchanged as the FileFormat of SaveAs, so it has to equal Excel's
        /// own number for the .xlsx format.
        /// </summary>
        xlOpenXMLWorkbook = 51,
    }

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlSaveAsAccessMode")]
    public enum XlSaveAsAccessMode
    {
        /// <summary>
        /// xlNoChange is also the AccessMode SaveAs uses when none is given, so the saved workbook
        /// keeps its current access mode.
        /// </summary>
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3,
    }
}
