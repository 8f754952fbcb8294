/*
 * Declares a COM class that gives managed code typed access to an external automation server for
 * PLC projects, workspaces and system labels. No method here has a managed body: each is an extern
 * stub that the runtime forwards to the COM object created from the class's GUID. Each method
 * returns the COM HRESULT as a plain int. All but TerminateEX also report a second status through
 * a final out ret or returnCode. Project-level calls pass a 32-byte processID array to address an
 * open project. Workspace calls pass STOBJID structs instead, and system-label calls pass an int
 * instanceID taken from OpenMMS's output.
 */
namespace EZSocketDuo
{
    using EZSocketLog;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid means that constructing the class asks COM for the object
    /// registered under that CLSID, rather than building a managed object. Each extern method below
    /// is bound by name and signature to a member of one of the five listed interfaces, and calls
    /// are forwarded to the native object. The class is internal, so only this assembly can create
    /// it or call through it. The EZSocketLog using directive is not referenced anywhere in the
    /// class body.
    /// </summary>
    [Guid("8F06D984-4909-44C2-B607-7706104A09A4"), ComImport]
    internal class EZDuoApplication : IEZDuoProject, IEZDuoObject, IEZDuoMSF_ServiceManager, IEZDuoMSF_SystemLabel, IEZDuoGXW3Application
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT instead of turning a failure HRESULT into an
        /// exception, so the caller must check the int result and also the out ret. Both outputs
        /// are four-byte integers.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetGXW2CallInterfaceVersion([MarshalAs(UnmanagedType.I4)] out int openIFVersion, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// processID is declared as a C-style array of 0x20 (32) bytes, the same shape used by the
        /// processID parameter of the other project calls in this class. show is passed through
        /// unchanged as a four-byte int, and its values are defined by the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectShow([MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [MarshalAs(UnmanagedType.I4)] int show, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Has the same parameter list as OpenProject further down, and the two are separate
        /// members. The path goes out as a null-terminated UTF-16 pointer and timeOut as a 16-bit
        /// unsigned value. isReadOnly comes back as a four-byte Win32 BOOL that the marshaller
        /// converts to bool. Here processID has no In or Out attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectOpen([In, MarshalAs(UnmanagedType.LPWStr)] string projectPath, [In, MarshalAs(UnmanagedType.U2)] ushort timeOut, [In, MarshalAs(UnmanagedType.I4)] int userInterfaceMode, [MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [MarshalAs(UnmanagedType.Bool)] out bool isReadOnly, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Reports through instanceCount how many times the project at projectPath is open. The
        /// count is only meaningful when both the HRESULT and ret indicate success.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectIsOpen([MarshalAs(UnmanagedType.LPWStr)] string projectPath, [MarshalAs(UnmanagedType.I4)] out int instanceCount, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Unlike AttachProject, the projectPath, isReadOnly and ret parameters carry no MarshalAs
        /// attributes, so they use the runtime's default COM marshalling for string, bool and int.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectAttach(string projectPath, [MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, out bool isReadOnly, out int ret);
        /// <summary>
        /// processID is marked In with element type U1, so the 32 bytes are sent to the server and
        /// not expected back. closeOptions is an int passed straight through.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectClose([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [MarshalAs(UnmanagedType.I4)] int closeOptions, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Takes only the 32-byte processID. A zero HRESULT alone does not show success, because
        /// ret carries its own status.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectSave([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Saves under newProjectPath with newTitle. saveType and inheritanceRights are opaque ints
        /// passed to the server unchanged. It has the same parameter list as SaveAsProject.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectSaveAs([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string newProjectPath, [In, MarshalAs(UnmanagedType.LPWStr)] string newTitle, [In, MarshalAs(UnmanagedType.I4)] int saveType, [In, MarshalAs(UnmanagedType.I4)] int inheritanceRights, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// plcType comes back as a UTF-16 string through an Out LPWStr. The marshaller builds the
        /// managed string from the native pointer after the call returns. GetPlcType returns the
        /// type as two uint codes instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectGetPlcType([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [Out, MarshalAs(UnmanagedType.LPWStr)] out string plcType, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// newPlcType goes out as an LPWStr, in the same string form that ProjectGetPlcType
        /// returns. ChangePlcType and ChangePlcTypeExt take numeric series and type codes instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectChangePlcType([MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [MarshalAs(UnmanagedType.LPWStr)] string newPlcType, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// errors returns an int count reported by the import, separate from the ret status. A call
        /// can complete with ret set while errors is nonzero, so both should be inspected.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectXmlImport([MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string xmlPath, [MarshalAs(UnmanagedType.I4)] out int errors, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// The older export counterpart of ExportProjectXml. It has no format flag and no errors
        /// output.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ProjectXmlExport([MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string xmlPath, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// This and the following Obj methods target items inside the open project selected by
        /// processID. Names are passed as UTF-16 strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjDeleteResource([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string resourceName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// target is an int selector passed before the resource, task and POU names. Its meaning is
        /// defined by the server, so callers must use the server's documented values.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjDeleteTask([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.I4)] int target, [In, MarshalAs(UnmanagedType.LPWStr)] string resourceName, [In, MarshalAs(UnmanagedType.LPWStr)] string taskName, [In, MarshalAs(UnmanagedType.LPWStr)] string pOUName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// userLibraryName accompanies pOUName. It appears on this and the other ObjDelete and
        /// ObjShow calls that take a POU, GVL or SDT name.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjDeletePOU([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string pOUName, [In, MarshalAs(UnmanagedType.LPWStr)] string userLibraryName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Follows the same target-plus-names pattern as ObjDeleteTask: a container name (gVLName),
        /// an item name, and a user library name.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjDeleteGV([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.I4)] int target, [In, MarshalAs(UnmanagedType.LPWStr)] string gVLName, [In, MarshalAs(UnmanagedType.LPWStr)] string globalVariableName, [In, MarshalAs(UnmanagedType.LPWStr)] string userLibraryName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// elementName selects an element within the structured type named by sDTName, in the same
        /// arrangement as ObjDeleteGV.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjDeleteSDT([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.I4)] int target, [In, MarshalAs(UnmanagedType.LPWStr)] string sDTName, [In, MarshalAs(UnmanagedType.LPWStr)] string elementName, [In, MarshalAs(UnmanagedType.LPWStr)] string userLibraryName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// The ObjShow methods mirror the ObjDelete ones. They take a processID and names, and
        /// report only through the HRESULT and ret.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjShowTask([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string resourceName, [In, MarshalAs(UnmanagedType.LPWStr)] string taskName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// fbInstance and targetLocation are extra selectors for the POU view. targetLocation is an
        /// int passed unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjShowPOU([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string pouName, [In, MarshalAs(UnmanagedType.LPWStr)] string fbInstance, [In, MarshalAs(UnmanagedType.I4)] int targetLocation, [In, MarshalAs(UnmanagedType.LPWStr)] string userLibraryName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// variableName selects a variable within the POU header of pouName.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjShowPOUHeader([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string pouName, [In, MarshalAs(UnmanagedType.LPWStr)] string variableName, [In, MarshalAs(UnmanagedType.LPWStr)] string userLibraryName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Same shape as ObjShowPOUHeader, but the container is a GVL instead of a POU.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjShowGVL([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string gvlName, [In, MarshalAs(UnmanagedType.LPWStr)] string variableName, [In, MarshalAs(UnmanagedType.LPWStr)] string userLibraryName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// memberName selects a member of the structured type named by sdtName.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ObjShowSDT([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string sdtName, [In, MarshalAs(UnmanagedType.LPWStr)] string memberName, [In, MarshalAs(UnmanagedType.LPWStr)] string userLibraryName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Takes the library by name within the project addressed by processID.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int LibUserUninstall([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string libraryName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Unlike the project calls, strings here go out as BSTRs, meaning COM length-prefixed
        /// strings. The version and mode fields are unsigned 32-bit values, and the status is
        /// returned in returnCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int InitializeEX2([In, MarshalAs(UnmanagedType.U4)] uint codePage, [In, MarshalAs(UnmanagedType.U4)] uint appType, [In, MarshalAs(UnmanagedType.BStr)] string processName, [In, MarshalAs(UnmanagedType.U4)] uint loadNavi, [In, MarshalAs(UnmanagedType.U4)] uint appVersion, [In, MarshalAs(UnmanagedType.BStr)] string minorVersion, [In, MarshalAs(UnmanagedType.U4)] uint mSFFunctionVersion, [MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// The only method without an out status, so its HRESULT is the single result. It is the
        /// counterpart to InitializeEX2 in the same group of calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int TerminateEX();
        /// <summary>
        /// Opens a workspace identified by home directory and name, and returns workspaceID as a
        /// STOBJID struct. The later workspace calls take that struct back by value. resultFlg and
        /// securityMode are extra outputs alongside returnCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int OpenWorkspaceEX3([In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [In, MarshalAs(UnmanagedType.U2)] ushort openType, [In, MarshalAs(UnmanagedType.I4)] int workspaceLabelID, out STOBJID workspaceID, [MarshalAs(UnmanagedType.U4)] out uint securityMode, [MarshalAs(UnmanagedType.Bool)] out bool resultFlg, [MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// Resolves a project name inside the workspace given by workspaceID into a projectID
        /// STOBJID. DeleteProjectEX2, RenameProjectEX2, ExportProjectEX2 and GetOperationMode
        /// consume that ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetProjectIDByName([In] STOBJID workspaceID, [In, MarshalAs(UnmanagedType.BStr)] string projectName, out STOBJID projectID, [MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// copytProjectAry is sized by copyAryCount (SizeParamIndex=4, the zero-based fifth
        /// parameter), so the count must match the array length. failProjectAry is marshalled back
        /// as a new managed array whose length is read from failAryCount (SizeParamIndex=6) after
        /// the call. For example, if failAryCount returns 2, the array has 2 entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int SaveAsWorkspaceEX3([In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [In, MarshalAs(UnmanagedType.BStr)] string workspaceTitle, [In] STOBJID workspaceID, [In, MarshalAs(UnmanagedType.I4)] int copyAryCount, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)] ST_MSF_SERVICEMGR_PROJECT_STATUS[] copytProjectAry, [MarshalAs(UnmanagedType.I4)] out int failAryCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=6)] out ST_MSF_SERVICEMGR_PROJECTNAME[] failProjectAry, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Both IDs are STOBJID structs passed by value, meaning a copy of each struct is handed to
        /// the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int DeleteProjectEX2([In] STOBJID stWorkspaceID, [In] STOBJID stProjectID, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Addresses the workspace by home and name rather than by STOBJID, so it does not need an
        /// open workspace ID. It also returns a BSTR projectName.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int DeleteWorkspaceEX2([In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [MarshalAs(UnmanagedType.BStr)] out string projectName, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// projectName is the new name, sent as a BSTR, for the project selected by the two IDs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int RenameProjectEX2([In] STOBJID workspaceID, [In] STOBJID projectID, [In, MarshalAs(UnmanagedType.BStr)] string projectName, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Takes only the workspaceID returned by OpenWorkspaceEX3.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int CloseWorkspaceEX2([In] STOBJID workspaceID, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// ppstProjectArray is allocated by the marshaller with the length returned in arrayCount
        /// (SizeParamIndex=3). If the count comes back as 0, the result is an empty array.
        /// packageType and projectListFlag filter the listing on the server side.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetProjectListByIDEX2([In] STOBJID workspaceID, [In, MarshalAs(UnmanagedType.U2)] ushort packageType, [In, MarshalAs(UnmanagedType.Bool)] bool projectListFlag, [MarshalAs(UnmanagedType.I4)] out int arrayCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3)] out ST_MSF_SERVICEMGR_PROJECTINFO[] ppstProjectArray, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Saves the workspace identified by workspaceID and reports through returnCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int SaveWorkspaceEX2([In] STOBJID workspaceID, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Exports the project selected by workspaceID and projectID into the target workspace
        /// named by workspaceHome and workspaceName. succession is an int passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ExportProjectEX2([In] STOBJID workspaceID, [In] STOBJID projectID, [In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [In, MarshalAs(UnmanagedType.BStr)] string projectName, [In, MarshalAs(UnmanagedType.BStr)] string title, [In, MarshalAs(UnmanagedType.I4)] int succession, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// loadNavi has the same uint form as the loadNavi parameter of InitializeEX2.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int InitializeXNavi([In, MarshalAs(UnmanagedType.U4)] uint loadNavi, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// The zip is located by filePath and fileName, and its contents go into the workspace
        /// named by workspaceHome and workspaceName. All four strings are BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int DecompressZIP([In, MarshalAs(UnmanagedType.BStr)] string filePath, [In, MarshalAs(UnmanagedType.BStr)] string fileName, [In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// operationMode returns as a uint. The same uint form is passed as the operationMode
        /// argument of ChangePlcTypeExt.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetOperationMode([In] STOBJID stWorkspaceID, [In] STOBJID stProjectID, [MarshalAs(UnmanagedType.U4)] out uint operationMode, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// One of two InitializeEX overloads in this class. This one takes a uint function version
        /// and reports through returnCode. The other takes a culture name string, and the compiler
        /// picks between them by argument type.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int InitializeEX([In, MarshalAs(UnmanagedType.U4)] uint mSFFunctionVersion, [MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// Unlike TerminateEX, this returns a status through returnCode as well as the HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int Terminate([MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// Opens a system-label session and returns instanceID, which the label and structure calls
        /// that follow take as their first argument. version is passed by reference with In only,
        /// so a pointer to the struct is sent and changes on the native side are not copied back.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int OpenMMS([In, MarshalAs(UnmanagedType.BStr)] string workSpacePath, [In, MarshalAs(UnmanagedType.BStr)] string projName, [In, MarshalAs(UnmanagedType.I4)] int appType, [In] ref ST_MSF_SYSTEMLBL_SP_VER version, [MarshalAs(UnmanagedType.I4)] out int instanceID, [MarshalAs(UnmanagedType.I4)] out int projID, [MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// Ends the session identified by the instanceID from OpenMMS.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int CloseMMS([In, MarshalAs(UnmanagedType.I4)] int instanceID, [MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// project is In, Out by reference, so fields the server fills in are copied back into the
        /// caller's struct after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int AddProject([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, Out] ref ST_MSF_SYSTEMLBL_PR_INFO project, [MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// Removes the project with this projID from the OpenMMS session given by instanceID.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int DeleteProject([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int projID, [MarshalAs(UnmanagedType.U4)] out int returnCode);
        /// <summary>
        /// systemLabelID is sized by systemLabelIDCount (SizeParamIndex=1) and marshalled as an
        /// array of four-byte ints. For example, a count of 3 sends the first 3 IDs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int DeleteSystemLabels([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int systemLabelIDCount, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.I4, SizeParamIndex=1)] int[] systemLabelID, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Returns a start number and a count, and the marshaller builds the systemLabel array with
        /// systemLabelCount elements (SizeParamIndex=2). A zero count yields an empty array.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetAllSystemLabels([In, MarshalAs(UnmanagedType.I4)] int instanceID, [MarshalAs(UnmanagedType.I4)] out int systemLabelStartNo, [MarshalAs(UnmanagedType.I4)] out int systemLabelCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_SL_INFO[] systemLabel, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Follows the same start-number plus count plus array pattern as GetAllSystemLabels. The
        /// project array is sized from projectCount.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetProjects([In, MarshalAs(UnmanagedType.I4)] int instanceID, [MarshalAs(UnmanagedType.I4)] out int projectStartNo, [MarshalAs(UnmanagedType.I4)] out int projectCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_PR_INFO[] project, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Besides defProjID, this returns refProjIDStartNo and refProjIDCount. The refProjID int
        /// array is built with refProjIDCount elements (SizeParamIndex=4).
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetReferenceProjects([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int systemLabelID, [MarshalAs(UnmanagedType.I4)] out int defProjID, [MarshalAs(UnmanagedType.I4)] out int refProjIDStartNo, [MarshalAs(UnmanagedType.I4)] out int refProjIDCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)] out int[] refProjID, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Both structs are passed by reference as input only. The device array is sized from
        /// deviceCount (SizeParamIndex=2). Unlike most system-label calls, it takes no instanceID.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetStructureArrayDeviceList([In] ref ST_MSF_SYSTEMLBL_SL_INFO systemLabel, [In] ref ST_MSF_SYSTEMLBL_ST_INFO systemLabelID, [MarshalAs(UnmanagedType.I4)] out int deviceCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_SL_DEVICE[] device, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Follows the GetAllSystemLabels pattern, but lists system structures. The systemStruct
        /// array length comes from systemStructCount.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetAllSystemStructures([In, MarshalAs(UnmanagedType.I4)] int instanceID, [MarshalAs(UnmanagedType.I4)] out int systemStructStartNo, [MarshalAs(UnmanagedType.I4)] out int systemStructCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_ST_INFO[] systemStruct, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Like GetAllSystemLabels, but filtered by projID within the session.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetDirectSystemLabels([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int projID, [MarshalAs(UnmanagedType.I4)] out int systemLabelStartNo, [MarshalAs(UnmanagedType.I4)] out int systemLabelCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_SL_INFO[] systemLabel, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Same shape as DeleteSystemLabels. systemStructID is sized by systemStructIDCount
        /// (SizeParamIndex=1).
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int DeleteSystemStructures([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int systemStructIDCount, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.I4, SizeParamIndex=1)] int[] systemStructID, [MarshalAs(UnmanagedType.I4)] out int returnCode);
        /// <summary>
        /// Has the same shape as GetGXW2CallInterfaceVersion: an int version plus ret.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetOpenIFVersion([MarshalAs(UnmanagedType.I4)] out int openIFVersion, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// The string overload of InitializeEX. cultureName is sent as a UTF-16 pointer, and the
        /// status comes back in ret rather than returnCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int InitializeEX([MarshalAs(UnmanagedType.LPWStr)] string cultureName, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// This and the calls below form a second project-level group with processID arrays and
        /// ret. Several of them match earlier Project-prefixed methods parameter for parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int OpenProject([In, MarshalAs(UnmanagedType.LPWStr)] string projectPath, [In, MarshalAs(UnmanagedType.U2)] ushort timeOut, [In, MarshalAs(UnmanagedType.I4)] int userInterfaceMode, [MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [MarshalAs(UnmanagedType.Bool)] out bool isReadOnly, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Same as OpenProject, with userName and password inserted before processID. Both
        /// credentials are sent as UTF-16 strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int OpenProjectWithPassword([In, MarshalAs(UnmanagedType.LPWStr)] string projectPath, [In, MarshalAs(UnmanagedType.U2)] ushort timeOut, [In, MarshalAs(UnmanagedType.I4)] int userInterfaceMode, [In, MarshalAs(UnmanagedType.LPWStr)] string userName, [In, MarshalAs(UnmanagedType.LPWStr)] string password, [MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [MarshalAs(UnmanagedType.Bool)] out bool isReadOnly, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Same parameters as ProjectIsOpen. openCount receives the number of open instances.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int IsProjectOpened([In, MarshalAs(UnmanagedType.LPWStr)] string projectPath, [MarshalAs(UnmanagedType.I4)] out int openCount, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Same parameter list as ProjectClose.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int CloseProject([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [MarshalAs(UnmanagedType.I4)] int closeOptions, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Same parameter list as ProjectSave.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int SaveProject([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Same parameter list as ProjectSaveAs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int SaveAsProject([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string newProjectPath, [In, MarshalAs(UnmanagedType.LPWStr)] string newTitle, [In, MarshalAs(UnmanagedType.I4)] int saveType, [In, MarshalAs(UnmanagedType.I4)] int inheritanceRights, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Returns the PLC type as two uint codes, plcType and plcSeries, instead of the string
        /// returned by ProjectGetPlcType.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int GetPlcType([MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [Out, MarshalAs(UnmanagedType.U4)] out uint plcType, [MarshalAs(UnmanagedType.U4)] out uint plcSeries, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Adds importFlags, importMode and a reserve string to the older ProjectXmlImport. errors
        /// is reported separately from ret.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ImportProjectXml([MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string xmlPath, [In, MarshalAs(UnmanagedType.I4)] int importFlags, [In, MarshalAs(UnmanagedType.I4)] int importMode, [In, MarshalAs(UnmanagedType.LPWStr)] string reserve, [MarshalAs(UnmanagedType.I4)] out int errors, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// blFormat is sent as a four-byte BOOL. Unlike ProjectXmlExport, this also reports an
        /// errors count.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ExportProjectXml([MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string xmlPath, [In, MarshalAs(UnmanagedType.Bool)] bool blFormat, [MarshalAs(UnmanagedType.I4)] out int errors, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Same operation as ProjectAttach, but with explicit LPWStr and Bool marshalling on its
        /// parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int AttachProject([In, MarshalAs(UnmanagedType.LPWStr)] string projectPath, [MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [MarshalAs(UnmanagedType.Bool)] out bool isReadOnly, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Creates a project at projectPath with a title and numeric saveType, series, type and
        /// language codes. These are passed unchanged. It takes the same timeOut, userInterfaceMode
        /// and processID parameters as OpenProject.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int CreateNewProject([In, MarshalAs(UnmanagedType.LPWStr)] string projectPath, [In, MarshalAs(UnmanagedType.LPWStr)] string title, [In, MarshalAs(UnmanagedType.I4)] int saveType, [In, MarshalAs(UnmanagedType.U4)] int plcSeries, [In, MarshalAs(UnmanagedType.U4)] int plcType, [In, MarshalAs(UnmanagedType.U4)] int languageType, [In, MarshalAs(UnmanagedType.U2)] ushort timeOut, [In, MarshalAs(UnmanagedType.I4)] int userInterfaceMode, [MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// objectType is an int code that selects what kind of object objectName refers to.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int DeleteProjectViewObject([MarshalAs(UnmanagedType.LPArray, SizeConst=0x20)] byte[] processID, [In, MarshalAs(UnmanagedType.LPWStr)] string objectName, [In, MarshalAs(UnmanagedType.I4)] int objectType, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Changes the project's series and type codes, with credentials. newProjectPath and
        /// bOverwrite control where the result is written and whether an existing file there may be
        /// replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ChangePlcType([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.U4)] uint plcSeries, [In, MarshalAs(UnmanagedType.U4)] uint plcType, [In, MarshalAs(UnmanagedType.LPWStr)] string userName, [In, MarshalAs(UnmanagedType.LPWStr)] string password, [In, MarshalAs(UnmanagedType.LPWStr)] string newProjectPath, [In, MarshalAs(UnmanagedType.Bool)] bool bOverwrite, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
        /// <summary>
        /// Same as ChangePlcType, with an extra uint operationMode inserted after plcType. That
        /// value has the same form as the one GetOperationMode returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern int ChangePlcTypeExt([In, MarshalAs(UnmanagedType.LPArray, SizeConst=0x20, ArraySubType=UnmanagedType.U1)] byte[] processID, [In, MarshalAs(UnmanagedType.U4)] uint plcSeries, [In, MarshalAs(UnmanagedType.U4)] uint plcType, [In, MarshalAs(UnmanagedType.U4)] uint operationMode, [In, MarshalAs(UnmanagedType.LPWStr)] string userName, [In, MarshalAs(UnmanagedType.LPWStr)] string password, [In, MarshalAs(UnmanagedType.LPWStr)] string newProjectPath, [In, MarshalAs(UnmanagedType.Bool)] bool bOverwrite, [Out, MarshalAs(UnmanagedType.I4)] out int ret);
    }
}
