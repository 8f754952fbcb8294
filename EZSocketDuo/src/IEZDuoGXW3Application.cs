/*
 * Declares the managed view of a native COM object, reached through IUnknown under a fixed IID,
 * that opens, creates, attaches, saves, closes and converts GXW3 projects and moves their content
 * to and from XML files. Most calls identify their project with a processID byte array declared as
 * 32 elements. Every method has both an int return and an out int ret, and every string crosses as
 * a null-terminated UTF-16 pointer.
 */
using System;
using System.Runtime.InteropServices;

using Gxw3XmlParser;
using EZSocketLog;

namespace EZSocketDuo
{
    /// <summary>
    /// IEZDuoGXW3Application インターフェース
    /// </summary>
    [Guid("AED2593A-3C76-48c9-B796-4834C0CAE433")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IEZDuoGXW3Application
    {
        /// <summary>
        /// The runtime maps these members to native vtable slots strictly in declaration order
        /// after the IUnknown ones, so adding, removing or reordering a member sends every later
        /// call to the wrong native function. Since no member has PreserveSig, each int return is
        /// read from a trailing retval slot and a failing HRESULT is raised as a COMException.
        /// </summary>
        int InitializeEX(
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string cultureName, 
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret
            );

        /// <summary>
        /// timeOut crosses as an unsigned 16-bit value, so it is limited to 0 to 65535. isReadOnly
        /// is a 4-byte Win32 BOOL converted back to a managed bool.
        /// </summary>
        int OpenProject(
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string projectPath, 
            [MarshalAs(UnmanagedType.U2)] 
                  ushort timeOut, 
            [MarshalAs(UnmanagedType.I4)] 
                  int userInterfaceMode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.Bool)] 
                  out bool isReadOnly,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// Works from the project path rather than a processID and reports a count of opens through
        /// openCount.
        /// </summary>
        int IsProjectOpened(
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string projectPath,
            [MarshalAs(UnmanagedType.I4)] 
                  out int openCount,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// ArraySubType U1 makes each processID element one unsigned byte, the same layout as the
        /// byte arrays in the members that leave the subtype unstated.
        /// </summary>
        int CloseProject(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.U1, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.I4)] 
                  int closeOptions,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        int SaveProject(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.U1, SizeConst = 32)] 
                  byte[] processID, 
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// Has the same path, processID and isReadOnly parameters as OpenProject, but no timeout or
        /// user interface mode.
        /// </summary>
        int AttachProject(
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string projectPath,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.Bool)] 
                  out bool isReadOnly,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// blFormat goes in as a 4-byte Win32 BOOL. The errors count is a separate output from ret.
        /// </summary>
        int ExportProjectXml(
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string xmlPath,
            [MarshalAs(UnmanagedType.Bool)] 
                  bool blFormat,
            [MarshalAs(UnmanagedType.I4)] 
                  out int errors,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// plcSeries, plcType and languageType are managed ints sent as unsigned 32-bit values, so
        /// the bit pattern is kept and -1 arrives as 4294967295. Here plcSeries comes before
        /// plcType, the reverse of GetPlcType.
        /// </summary>
        int CreateNewProject(
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string projectPath,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string title,
            [MarshalAs(UnmanagedType.I4)] 
                  int saveType,
            [MarshalAs(UnmanagedType.U4)] 
                  int plcSeries,
            [MarshalAs(UnmanagedType.U4)] 
                  int plcType,
            [MarshalAs(UnmanagedType.U4)] 
                  int languageType,
            [MarshalAs(UnmanagedType.U2)] 
                  ushort timeOut,
            [MarshalAs(UnmanagedType.I4)] 
                  int userInterfaceMode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// A null reserve string is marshaled as a null pointer. As with export, the errors count
        /// comes back separately from ret.
        /// </summary>
        int ImportProjectXml(
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string xmlPath,
            [MarshalAs(UnmanagedType.I4)] 
                  int importFlags,
            [MarshalAs(UnmanagedType.I4)] 
                  int importMode,
            [MarshalAs(UnmanagedType.LPWStr)]
                  string reserve,
            [MarshalAs(UnmanagedType.I4)] 
                  out int errors,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// The object to delete is named by the objectName string plus an objectType code, within
        /// the project given by processID.
        /// </summary>
        int DeleteProjectViewObject(
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string objectName,
            [MarshalAs(UnmanagedType.I4)] 
                  int objectType,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// Needs no processID, so it can be called without any project open.
        /// </summary>
        int GetOpenIFVersion(
            [MarshalAs(UnmanagedType.I4)] 
                  out int openIFVersion,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// Matches OpenProject's parameter order, with userName and password inserted just before
        /// processID.
        /// </summary>
        int OpenProjectWithPassword(
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string projectPath, 
            [MarshalAs(UnmanagedType.U2)] 
                  ushort timeOut, 
            [MarshalAs(UnmanagedType.I4)] 
                  int userInterfaceMode,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string userName,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string password,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.Bool)] 
                  out bool isReadOnly,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        int SaveAsProject(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.U1, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string newProjectPath,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string newTitle,
            [MarshalAs(UnmanagedType.I4)] 
                  int saveType, 
            [MarshalAs(UnmanagedType.I4)] 
                  int inheritanceRights, 
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// Outputs plcType before plcSeries, both as unsigned 32-bit values. Callers passing them
        /// on to ChangePlcType must swap the order.
        /// </summary>
        int GetPlcType(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] 
                  byte[] processID, 
            [MarshalAs(UnmanagedType.U4)] 
                  out UInt32 plcType,
            [MarshalAs(UnmanagedType.U4)] 
                  out UInt32 plcSeries, 
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);
        /// <summary>
        /// Takes plcSeries before plcType. bOverwrite is a 4-byte Win32 BOOL.
        /// </summary>
        int ChangePlcType(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.U4)] 
                  UInt32 plcSeries,
            [MarshalAs(UnmanagedType.U4)] 
                  UInt32 plcType, 
             [MarshalAs(UnmanagedType.LPWStr)] 
                  string userName,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string password,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string newProjectPath,
            [MarshalAs(UnmanagedType.Bool)] 
                  bool bOverwrite,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);

        /// <summary>
        /// A separate vtable slot rather than an overload: it repeats ChangePlcType's parameters
        /// and adds operationMode right after plcType.
        /// </summary>
        int ChangePlcTypeExt(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.U1, SizeConst = 32)] 
                  byte[] processID,
            [MarshalAs(UnmanagedType.U4)] 
                  UInt32 plcSeries,
            [MarshalAs(UnmanagedType.U4)] 
                   UInt32 plcType,
            [MarshalAs(UnmanagedType.U4)] 
                   UInt32 operationMode,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string userName,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string password,
            [MarshalAs(UnmanagedType.LPWStr)] 
                  string newProjectPath,
            [MarshalAs(UnmanagedType.Bool)] 
                  bool bOverwrite,
            [MarshalAs(UnmanagedType.I4)] 
                  out int ret);
    }

}
