/*
 * Local COM declarations for the parts of Outlook needed to build a mail and show it. The
 * Application creates an item of a given OlItemType, which is cast to MailItem. Its Body is set,
 * files are added through its Attachments collection, and Display opens it in an Outlook window.
 * Only the members used are declared, each tied to Outlook's dispatch number by DispId, with
 * TypeIdentifier making these interfaces match any other declaration with the same GUID.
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

namespace Microsoft.Office.Interop.Outlook
{
    [ComImport]
    [Guid("00063001-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface _Application
    {
        /// <summary>
        /// It returns a plain object marshalled as IDispatch, which the caller casts to the
        /// interface that matches ItemType: MailItem for olMailItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(266)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateItem([In] OlItemType ItemType);
    }

    [ComImport]
    [Guid("00063034-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface _MailItem
    {
        [DispId(63509)]
        Attachments Attachments { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(63509)] get; }

        /// <summary>
        /// Body is read and written as a BSTR; the getter and setter share DispId 37120, as the two
        /// halves of one COM property.
        /// </summary>
        [DispId(37120)]
        string Body { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(37120)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(37120)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Modal is optional; when it is left out, Outlook applies its own default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(61606)]
        void Display([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Modal);
    }

    [ComImport]
    [Guid("0006303C-0000-0000-C000-000000000046")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface Attachments : IEnumerable
    {
        /// <summary>
        /// Source is required, for example a file path. Type, Position and DisplayName may be
        /// omitted and then reach Outlook as missing VARIANTs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(101)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Attachment Add([In] [MarshalAs(UnmanagedType.Struct)] object Source, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Type, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Position, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object DisplayName);
    }

    /// <summary>
    /// The creatable Outlook application. Callers get it from the class ID 0006F03A and cast it here.
    /// </summary>
    [ComImport]
    [Guid("00063001-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Application : _Application
    {
    }

    /// <summary>
    /// What CreateItem(olMailItem) returns.
    /// </summary>
    [ComImport]
    [Guid("00063034-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface MailItem : _MailItem
    {
    }

    /// <summary>
    /// What Attachments.Add returns. The callers use none of its members.
    /// </summary>
    [ComImport]
    [Guid("00063007-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Attachment
    {
    }

    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
    public enum OlItemType
    {
        /// <summary>
        /// olMailItem is 0, so the default value of OlItemType asks for a mail item.
        /// </summary>
        olMailItem = 0,
    }
}
