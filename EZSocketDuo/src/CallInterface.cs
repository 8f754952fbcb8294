/*
 * Declares the COM calls, and the structs they exchange, for opening, saving, converting and
 * editing projects, workspaces and system labels. Most IEZDuoProject calls, and every IEZDuoObject
 * call, name a running instance by a 32-byte process ID buffer. In the workspace service,
 * OpenWorkspaceEX3 yields a 48-byte STOBJID that the later workspace calls take by value. In the
 * system-label store, OpenMMS yields an int instance ID that most later calls take until CloseMMS.
 * None of the interfaces uses PreserveSig, so a failing HRESULT surfaces as a COMException and
 * each int result travels as a hidden trailing out pointer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace EZSocketDuo
{
    /// <summary>
    /// Label data-type codes numbered 0x00 to 0x13 with no gaps. The explicit values fix each
    /// name's number, so inserting or reordering members does not renumber the rest. Unknown is 0,
    /// the value a default LabelTypes holds.
    /// </summary>
    public enum LabelTypes
    {
        Unknown = 0x00,

        Bit = 0x01,

        Int2 = 0x02,

        Int4 = 0x03,

        UInt2 = 0x04,

        UInt4 = 0x05,

        Real4 = 0x06,

        Real8 = 0x07,

        String = 0x08,

        StringUnicode = 0x09,

        Time = 0x0A,

        Timer = 0x0B,

        Counter = 0x0C,

        LongCounter = 0x0D,

        RetentiveTimer = 0x0E,

        LongRetentiveTimer = 0x0F,

        LongTimer = 0x10,

        Pointer = 0x11,

        Array = 0x12,

        Structure = 0x13,
    }

    /// <summary>
    /// Calls go through the IUnknown vtable in declaration order, so adding, removing or reordering
    /// methods shifts every later slot and misroutes calls.
    /// </summary>
    [ComImport, Guid("05414E14-957A-47fa-A3C5-4349E27C47B8"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEZDuoProject
    {
        int GetGXW2CallInterfaceVersion(
            [MarshalAs(UnmanagedType.I4)] out int openIFVersion,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        /// <summary>
        /// processID goes to the server as a pointer to its first byte, and SizeConst = 32 fixes
        /// the length, so pass a 32-byte array. A byte[] is blittable, so the marshaler pins it
        /// rather than copying it.
        /// </summary>
        int ProjectShow(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)]byte[] processID,
            [MarshalAs(UnmanagedType.I4)] int show,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        /// <summary>
        /// timeOut is marshaled as an unsigned 16-bit value, so it ranges from 0 to 65535.
        /// isReadOnly comes back as a 4-byte Win32 BOOL, where zero is false and any other value is
        /// true. Because processID is pinned, anything the server writes into it shows up in the
        /// caller's array.
        /// </summary>
        int ProjectOpen(
            [MarshalAs(UnmanagedType.LPWStr)] string projectPath,
            [MarshalAs(UnmanagedType.U2)] UInt16 timeOut,
            [MarshalAs(UnmanagedType.I4)] int userInterfaceMode,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.Bool)] out bool isReadOnly,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        /// <summary>
        /// Addresses the project by path and takes no process ID.
        /// </summary>
        int ProjectIsOpen(
            [MarshalAs(UnmanagedType.LPWStr)] string projectPath,
            [MarshalAs(UnmanagedType.I4)] out int instanceCount,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectAttach(
            [MarshalAs(UnmanagedType.LPWStr)] string projectPath,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.Bool)] out bool isReadOnly,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectClose(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.I4)] int closeOptions,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectSave(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectSaveAs(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string newProjectPath,
            [MarshalAs(UnmanagedType.LPWStr)] string newTitle,
            [MarshalAs(UnmanagedType.I4)] int saveType,
            [MarshalAs(UnmanagedType.I4)] int inheritanceRights,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        /// <summary>
        /// plcType is an out LPWStr. The marshaler builds the managed string from the returned
        /// wide-character pointer and releases that buffer with CoTaskMemFree, so the native side
        /// must allocate it with the COM task allocator.
        /// </summary>
        int ProjectGetPlcType(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] out string plcType,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectChangePlcType(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string newPlcType,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectXmlImport(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string xmlPath,
            [MarshalAs(UnmanagedType.I4)] out int errors,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectXmlExport(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string xmlPath,
            [MarshalAs(UnmanagedType.I4)] out int ret);
    }

    /// <summary>
    /// Vtable order is call order here too. Every method takes the 32-byte process ID as its first
    /// argument.
    /// </summary>
    [ComImport, Guid("E3A72AD5-213F-435a-B2DC-93E9E9715EE7"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEZDuoObject
    {
        int ObjDeleteResource(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string resourceName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjDeleteTask(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.I4)] int target,
            [MarshalAs(UnmanagedType.LPWStr)] string resourceName,
            [MarshalAs(UnmanagedType.LPWStr)] string taskName,
            [MarshalAs(UnmanagedType.LPWStr)] string pOUName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjDeletePOU(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string pOUName,
            [MarshalAs(UnmanagedType.LPWStr)] string userLibraryName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjDeleteGV(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.I4)] int target,
            [MarshalAs(UnmanagedType.LPWStr)] string gVLName,
            [MarshalAs(UnmanagedType.LPWStr)] string globalVariableName,
            [MarshalAs(UnmanagedType.LPWStr)] string userLibraryName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjDeleteSDT(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.I4)] int target,
            [MarshalAs(UnmanagedType.LPWStr)] string sDTName,
            [MarshalAs(UnmanagedType.LPWStr)] string elementName,
            [MarshalAs(UnmanagedType.LPWStr)] string userLibraryName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjShowTask(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string resourceName,
            [MarshalAs(UnmanagedType.LPWStr)] string taskName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjShowPOU(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string pouName,
            [MarshalAs(UnmanagedType.LPWStr)] string fbInstance,
            [MarshalAs(UnmanagedType.I4)] int targetLocation,
            [MarshalAs(UnmanagedType.LPWStr)] string userLibraryName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjShowPOUHeader(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string pouName,
            [MarshalAs(UnmanagedType.LPWStr)] string variableName,
            [MarshalAs(UnmanagedType.LPWStr)] string userLibraryName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjShowGVL(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string gvlName,
            [MarshalAs(UnmanagedType.LPWStr)] string variableName,
            [MarshalAs(UnmanagedType.LPWStr)] string userLibraryName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ObjShowSDT(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string sdtName,
            [MarshalAs(UnmanagedType.LPWStr)] string memberName,
            [MarshalAs(UnmanagedType.LPWStr)] string userLibraryName,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int LibUserUninstall(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.LPWStr)] string libraryName,
            [MarshalAs(UnmanagedType.I4)] out int ret);
    }

    /// <summary>
    /// With Pack = 1 the layout is one 8-byte MainID followed by ten 4-byte sub-IDs, 8 + 10 × 4 =
    /// 48 bytes with no padding. Calls take it by value and copy exactly these bytes, so changing
    /// the fields changes what the server receives.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct STOBJID
    {
        public UInt64 MainID;
        public UInt32 SubID0;
        public UInt32 SubID1;
        public UInt32 SubID2;
        public UInt32 SubID3;
        public UInt32 SubID4;
        public UInt32 SubID5;
        public UInt32 SubID6;
        public UInt32 SubID7;
        public UInt32 SubID8;
        public UInt32 SubID9;
    }

    /// <summary>
    /// Pack = 1 puts ProjectID right after the 2-byte PackageType, at offset 2. ProjectName, a BSTR
    /// pointer, then sits at offset 2 + 48 = 50, with no alignment padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SERVICEMGR_PROJECT_STATUS
    {
        public ushort PackageType;
        public STOBJID ProjectID;
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectName;
    }

    /// <summary>
    /// The string fields cross as BSTR pointers, so offsets depend on pointer size. In a 64-bit
    /// process, ProjectName, ObjectName and CPUTypeName sit at 48, 56 and 64, PackageType at 72 and
    /// CreateFileTime at 74. In a 32-bit process the same fields sit at 48, 52, 56, 60 and 62.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SERVICEMGR_PROJECTINFO
    {
        public STOBJID ProjectID;
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ObjectName;
        [MarshalAs(UnmanagedType.BStr)]
        public string CPUTypeName;
        [MarshalAs(UnmanagedType.U2)]
        public ushort PackageType;
        /// <summary>
        /// Each FILETIME is a 64-bit count of 100-nanosecond intervals since 1601 UTC, split into
        /// two int halves. Combine them as ((ulong)(uint)high &lt;&lt; 32) | (uint)low before
        /// calling DateTime.FromFileTimeUtc, so that a set top bit in the low half is not
        /// sign-extended.
        /// </summary>
        public System.Runtime.InteropServices.ComTypes.FILETIME CreateFileTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME UpdateFileTime;
        /// <summary>
        /// Marshaled as a 4-byte Win32 BOOL, not a 1-byte bool, so it takes four bytes in the
        /// packed layout.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool SecurityFlg;
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectTitle;
        [MarshalAs(UnmanagedType.BStr)]
        public string OtherInfo1;
        [MarshalAs(UnmanagedType.BStr)]
        public string OtherInfo2;
        [MarshalAs(UnmanagedType.BStr)]
        public string OtherInfo3;
    }

    /// <summary>
    /// A single BSTR pointer, used as the element type of SaveAsWorkspaceEX3's failProjectAry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SERVICEMGR_PROJECTNAME
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectName;
    }

    /// <summary>
    /// Index is a ByValArray, so its three ints sit inline as 12 bytes rather than behind a
    /// pointer. The packed record is a BSTR pointer, a 4-byte DeviceType, the 12 Index bytes and a
    /// 4-byte Position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SYSTEMLBL_SL_DEVICE
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Device;
        [MarshalAs(UnmanagedType.I4)]
        public int DeviceType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.I4)]
        public int[] Index;
        [MarshalAs(UnmanagedType.I4)]
        public int Position;
    }

    /// <summary>
    /// ProjectID here is the store's 4-byte int, the same type OpenMMS returns as projID. It is not
    /// the 48-byte STOBJID used by the workspace service.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SYSTEMLBL_PR_INFO
    {
        [MarshalAs(UnmanagedType.I4)]
        public int ProjectID;
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectName;
        [MarshalAs(UnmanagedType.I4)]
        public int AppType;
    }

    /// <summary>
    /// Two 4-byte unsigned values, 8 bytes in all. OpenMMS takes it by reference, so the server
    /// reads it through a pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SYSTEMLBL_SP_VER
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint MajorVer;
        [MarshalAs(UnmanagedType.U4)]
        public uint dwMinorVer;
    }

    // The two interfaces of the workspace service and the system-label store that the coclass
    // implements; the methods are those of EZDuoApplication, in its order. The server's type
    // library, which gives the real IIDs, is not at hand: the two below are new ones.
    [ComImport, Guid("E1CCEE73-6114-46C3-9B17-A09070C1F8D1"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEZDuoMSF_ServiceManager
    {
        int InitializeEX2([In, MarshalAs(UnmanagedType.U4)] uint codePage, [In, MarshalAs(UnmanagedType.U4)] uint appType, [In, MarshalAs(UnmanagedType.BStr)] string processName, [In, MarshalAs(UnmanagedType.U4)] uint loadNavi, [In, MarshalAs(UnmanagedType.U4)] uint appVersion, [In, MarshalAs(UnmanagedType.BStr)] string minorVersion, [In, MarshalAs(UnmanagedType.U4)] uint mSFFunctionVersion, [MarshalAs(UnmanagedType.U4)] out int returnCode);

        /// <summary>
        /// It is the only call on this interface without a returnCode out parameter, so its failure
        /// shows only through the HRESULT and the resulting exception.
        /// </summary>
        int TerminateEX();

        /// <summary>
        /// workspaceID is the STOBJID that the project and workspace calls below take by value.
        /// This is the only call here that produces one, so keep it for as long as those calls are
        /// made. resultFlg is a 4-byte BOOL.
        /// </summary>
        int OpenWorkspaceEX3([In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [In, MarshalAs(UnmanagedType.U2)] ushort openType, [In, MarshalAs(UnmanagedType.I4)] int workspaceLabelID, out STOBJID workspaceID, [MarshalAs(UnmanagedType.U4)] out uint securityMode, [MarshalAs(UnmanagedType.Bool)] out bool resultFlg, [MarshalAs(UnmanagedType.U4)] out int returnCode);

        /// <summary>
        /// Turns a project name inside the given workspace into the STOBJID that DeleteProjectEX2,
        /// RenameProjectEX2, ExportProjectEX2 and GetOperationMode take as their project ID.
        /// </summary>
        int GetProjectIDByName([In] STOBJID workspaceID, [In, MarshalAs(UnmanagedType.BStr)] string projectName, out STOBJID projectID, [MarshalAs(UnmanagedType.U4)] out int returnCode);

        /// <summary>
        /// SizeParamIndex counts parameters from zero. Index 4 is copyAryCount, the length the
        /// native side sees for copytProjectAry, so keep it equal to the array's length. Index 6 is
        /// failAryCount, which tells the marshaler how many failProjectAry entries to copy back.
        /// </summary>
        int SaveAsWorkspaceEX3([In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [In, MarshalAs(UnmanagedType.BStr)] string workspaceTitle, [In] STOBJID workspaceID, [In, MarshalAs(UnmanagedType.I4)] int copyAryCount, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)] ST_MSF_SERVICEMGR_PROJECT_STATUS[] copytProjectAry, [MarshalAs(UnmanagedType.I4)] out int failAryCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=6)] out ST_MSF_SERVICEMGR_PROJECTNAME[] failProjectAry, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int DeleteProjectEX2([In] STOBJID stWorkspaceID, [In] STOBJID stProjectID, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        /// <summary>
        /// Names the workspace by home and name rather than by STOBJID. projectName comes back as a
        /// BSTR, which the marshaler turns into a string and frees.
        /// </summary>
        int DeleteWorkspaceEX2([In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [MarshalAs(UnmanagedType.BStr)] out string projectName, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int RenameProjectEX2([In] STOBJID workspaceID, [In] STOBJID projectID, [In, MarshalAs(UnmanagedType.BStr)] string projectName, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int CloseWorkspaceEX2([In] STOBJID workspaceID, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        /// <summary>
        /// SizeParamIndex = 3 is arrayCount, so the marshaler copies that many project records out
        /// and converts each record's BSTR fields to strings. projectListFlag travels as a 4-byte
        /// BOOL.
        /// </summary>
        int GetProjectListByIDEX2([In] STOBJID workspaceID, [In, MarshalAs(UnmanagedType.U2)] ushort packageType, [In, MarshalAs(UnmanagedType.Bool)] bool projectListFlag, [MarshalAs(UnmanagedType.I4)] out int arrayCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3)] out ST_MSF_SERVICEMGR_PROJECTINFO[] ppstProjectArray, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int SaveWorkspaceEX2([In] STOBJID workspaceID, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int ExportProjectEX2([In] STOBJID workspaceID, [In] STOBJID projectID, [In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [In, MarshalAs(UnmanagedType.BStr)] string projectName, [In, MarshalAs(UnmanagedType.BStr)] string title, [In, MarshalAs(UnmanagedType.I4)] int succession, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int InitializeXNavi([In, MarshalAs(UnmanagedType.U4)] uint loadNavi, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int DecompressZIP([In, MarshalAs(UnmanagedType.BStr)] string filePath, [In, MarshalAs(UnmanagedType.BStr)] string fileName, [In, MarshalAs(UnmanagedType.BStr)] string workspaceHome, [In, MarshalAs(UnmanagedType.BStr)] string workspaceName, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int GetOperationMode([In] STOBJID stWorkspaceID, [In] STOBJID stProjectID, [MarshalAs(UnmanagedType.U4)] out uint operationMode, [MarshalAs(UnmanagedType.I4)] out int returnCode);
    }

    /// <summary>
    /// The int instanceID from OpenMMS links these calls. AddProject, DeleteProject, CloseMMS and
    /// every Get or Delete call except GetStructureArrayDeviceList take it, while InitializeEX and
    /// Terminate do not. Vtable order is declaration order, as for the other interfaces.
    /// </summary>
    [ComImport, Guid("24C1CBDF-C6EB-4BB4-B61E-80090FED4D14"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEZDuoMSF_SystemLabel
    {
        int InitializeEX([In, MarshalAs(UnmanagedType.U4)] uint mSFFunctionVersion, [MarshalAs(UnmanagedType.U4)] out int returnCode);

        int Terminate([MarshalAs(UnmanagedType.U4)] out int returnCode);

        /// <summary>
        /// version is passed by reference as a pointer to the 8-byte version struct. instanceID
        /// comes back as the handle for the later calls, and projID as an int project ID.
        /// </summary>
        int OpenMMS([In, MarshalAs(UnmanagedType.BStr)] string workSpacePath, [In, MarshalAs(UnmanagedType.BStr)] string projName, [In, MarshalAs(UnmanagedType.I4)] int appType, [In] ref ST_MSF_SYSTEMLBL_SP_VER version, [MarshalAs(UnmanagedType.I4)] out int instanceID, [MarshalAs(UnmanagedType.I4)] out int projID, [MarshalAs(UnmanagedType.U4)] out int returnCode);

        int CloseMMS([In, MarshalAs(UnmanagedType.I4)] int instanceID, [MarshalAs(UnmanagedType.U4)] out int returnCode);

        /// <summary>
        /// [In, Out] with ref marshals project in both directions, so any field the store changes,
        /// including its BSTR strings, is copied back into the caller's struct.
        /// </summary>
        int AddProject([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, Out] ref ST_MSF_SYSTEMLBL_PR_INFO project, [MarshalAs(UnmanagedType.U4)] out int returnCode);

        int DeleteProject([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int projID, [MarshalAs(UnmanagedType.U4)] out int returnCode);

        /// <summary>
        /// systemLabelIDCount, parameter 1, is the length the native side sees for systemLabelID,
        /// so keep it equal to the array's length.
        /// </summary>
        int DeleteSystemLabels([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int systemLabelIDCount, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.I4, SizeParamIndex=1)] int[] systemLabelID, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        /// <summary>
        /// The marshaler copies systemLabelCount records back, because that is parameter 2.
        /// systemLabelStartNo comes back separately and does not size the array.
        /// </summary>
        int GetAllSystemLabels([In, MarshalAs(UnmanagedType.I4)] int instanceID, [MarshalAs(UnmanagedType.I4)] out int systemLabelStartNo, [MarshalAs(UnmanagedType.I4)] out int systemLabelCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_SL_INFO[] systemLabel, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int GetProjects([In, MarshalAs(UnmanagedType.I4)] int instanceID, [MarshalAs(UnmanagedType.I4)] out int projectStartNo, [MarshalAs(UnmanagedType.I4)] out int projectCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_PR_INFO[] project, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        /// <summary>
        /// refProjID is sized by refProjIDCount, which is parameter 4. defProjID is returned on its
        /// own, outside that array.
        /// </summary>
        int GetReferenceProjects([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int systemLabelID, [MarshalAs(UnmanagedType.I4)] out int defProjID, [MarshalAs(UnmanagedType.I4)] out int refProjIDStartNo, [MarshalAs(UnmanagedType.I4)] out int refProjIDCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)] out int[] refProjID, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        /// <summary>
        /// Takes no instanceID and works from the two records passed by reference. Both are [In],
        /// so their marshaled copies, SafeArrays included, are not copied back. deviceCount,
        /// parameter 2, sizes the returned device array.
        /// </summary>
        int GetStructureArrayDeviceList([In] ref ST_MSF_SYSTEMLBL_SL_INFO systemLabel, [In] ref ST_MSF_SYSTEMLBL_ST_INFO systemLabelID, [MarshalAs(UnmanagedType.I4)] out int deviceCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_SL_DEVICE[] device, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int GetAllSystemStructures([In, MarshalAs(UnmanagedType.I4)] int instanceID, [MarshalAs(UnmanagedType.I4)] out int systemStructStartNo, [MarshalAs(UnmanagedType.I4)] out int systemStructCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_ST_INFO[] systemStruct, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        int GetDirectSystemLabels([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int projID, [MarshalAs(UnmanagedType.I4)] out int systemLabelStartNo, [MarshalAs(UnmanagedType.I4)] out int systemLabelCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] out ST_MSF_SYSTEMLBL_SL_INFO[] systemLabel, [MarshalAs(UnmanagedType.I4)] out int returnCode);

        /// <summary>
        /// systemStructIDCount, parameter 1, is the length the native side sees for systemStructID,
        /// so keep the two equal.
        /// </summary>
        int DeleteSystemStructures([In, MarshalAs(UnmanagedType.I4)] int instanceID, [In, MarshalAs(UnmanagedType.I4)] int systemStructIDCount, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.I4, SizeParamIndex=1)] int[] systemStructID, [MarshalAs(UnmanagedType.I4)] out int returnCode);
    }

    // A system label as the store hands it out, with its devices.
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SYSTEMLBL_SL_INFO
    {
        [MarshalAs(UnmanagedType.I4)]
        public int SystemLabelID;
        [MarshalAs(UnmanagedType.BStr)]
        public string LabelName;
        [MarshalAs(UnmanagedType.I4)]
        public int DataType;
        [MarshalAs(UnmanagedType.I4)]
        public int ProjectID;
        [MarshalAs(UnmanagedType.BStr)]
        public string Remark;
        /// <summary>
        /// Crosses as a SAFEARRAY of records rather than inline, so a label can carry any number of
        /// devices. It is null in a default instance.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)]
        public ST_MSF_SYSTEMLBL_SL_DEVICE[] Devices;

        /// <summary>
        /// Copies Devices into a new list on each call, so adding or removing list entries leaves
        /// Devices unchanged. The device structs are copied too, but each copy's Index array is
        /// still shared with the original. A null Devices gives an empty list, never null.
        /// </summary>
        public List<ST_MSF_SYSTEMLBL_SL_DEVICE> GetDeviceList()
        {
            return new List<ST_MSF_SYSTEMLBL_SL_DEVICE>(Devices ?? new ST_MSF_SYSTEMLBL_SL_DEVICE[0]);
        }

        /// <summary>
        /// Because this is a value type, only the instance the call is made on is cleared. Calling
        /// it on arr[i] clears that array slot, but calling it on list[i] of a List&lt;&gt; clears
        /// a temporary copy. Afterwards GetDeviceList returns an empty list.
        /// </summary>
        public void ClearDeviceList()
        {
            Devices = null;
        }
    }

    // A system structure with its elements.
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SYSTEMLBL_ST_INFO
    {
        [MarshalAs(UnmanagedType.I4)]
        public int SystemStructID;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)]
        public ST_MSF_SYSTEMLBL_ST_ELEM[] Elems;

        /// <summary>
        /// Copies in the same way as GetDeviceList. Each call makes a new list, a null Elems gives
        /// an empty list, and later edits to the list leave Elems unchanged.
        /// </summary>
        public List<ST_MSF_SYSTEMLBL_ST_ELEM> GetSystemStructElems()
        {
            return new List<ST_MSF_SYSTEMLBL_ST_ELEM>(Elems ?? new ST_MSF_SYSTEMLBL_ST_ELEM[0]);
        }

        /// <summary>
        /// Nulls Elems on this instance only. As with ClearDeviceList, calling it on a List&lt;&gt;
        /// element clears a temporary copy.
        /// </summary>
        public void ClearSystemStructElems()
        {
            Elems = null;
        }
    }
}
