/*
 * Declares a COM interface, matched by its GUID, for per-file properties: indexed keyword usage,
 * keyword content and user strings, an EOL flag and a read-only encryption flag, each reached
 * through the dispatch id given, with strings marshaled as BSTR.
 */
using PIA.DpmCtrlLib;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
    [ComImport]
    [Guid("DBD8DB2F-9701-458E-832D-0050F1CC5903")]
    [TypeIdentifier]
    public interface IDPMFileInfo
    {
        /// <summary>
        /// Shown to C# as an indexer named KeywordUsageString; reading and writing both use
        /// dispatch id 21.
        /// </summary>
        [DispId(21)]
        [IndexerName("KeywordUsageString")]
        string this[[In] int index] { [DispId(21), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(21), MethodImpl(MethodImplOptions.InternalCall)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Keyword content is exposed as a separate get and set method pair sharing dispatch id 23,
        /// so callers pass the index as a method argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(23)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_KeywordContentString(int index);
        [DispId(23)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_KeywordContentString(int index, [MarshalAs(UnmanagedType.BStr), In] string pVal);
        [DispId(26)]
        bool EOL { [DispId(26), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(26), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(27)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_UserString([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(27)]
        void set_UserString([In] int index, [MarshalAs(UnmanagedType.BStr), In] string pVal);
        [DispId(31)]
        bool IsEncrypted { [DispId(31), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

}
