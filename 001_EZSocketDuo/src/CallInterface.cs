using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace EZSocketDuo
{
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

    [ComImport, Guid("05414E14-957A-47fa-A3C5-4349E27C47B8"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEZDuoProject
    {
        int GetGXW2CallInterfaceVersion(
            [MarshalAs(UnmanagedType.I4)] out int openIFVersion,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectShow(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)]byte[] processID,
            [MarshalAs(UnmanagedType.I4)] int show,
            [MarshalAs(UnmanagedType.I4)] out int ret);

        int ProjectOpen(
            [MarshalAs(UnmanagedType.LPWStr)] string projectPath,
            [MarshalAs(UnmanagedType.U2)] UInt16 timeOut,
            [MarshalAs(UnmanagedType.I4)] int userInterfaceMode,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] processID,
            [MarshalAs(UnmanagedType.Bool)] out bool isReadOnly,
            [MarshalAs(UnmanagedType.I4)] out int ret);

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

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SERVICEMGR_PROJECT_STATUS
    {
        public ushort PackageType;
        public STOBJID ProjectID;
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectName;
    }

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
        public System.Runtime.InteropServices.ComTypes.FILETIME CreateFileTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME UpdateFileTime;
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

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SERVICEMGR_PROJECTNAME
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectName;
    }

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

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SYSTEMLBL_SP_VER
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint MajorVer;
        [MarshalAs(UnmanagedType.U4)]
        public uint dwMinorVer;
    }
}
