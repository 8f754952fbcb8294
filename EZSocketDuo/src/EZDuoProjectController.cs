/*
 * Forwards project requests to an IEZDuoProject instance and turns each answer into one of the
 * Result constants declared below. Every method follows the same path: it gathers arguments and
 * calls the interface. If the call's own status is SOk or SFalse, it passes the interface return
 * code through ConvertToReturnCode; any other status gives ResultErrorEZSocketDuoCOM. OpenProject
 * and AttachProject hand back a 32-byte call ID, and the save, show, PLC type, XML and close
 * methods all take such an ID. ContactProject chains IsProjectOpen and OpenProject so that it
 * opens a project hidden only when no instance holds it. The only state is the interface reference
 * and the static code table.
 */
using System;

namespace EZSocketDuo
{
    /// <summary>
    /// Holds nothing but the interface reference, so projects are told apart only by the call ID
    /// each method receives.
    /// </summary>
    internal class EZDuoProjectController : IDisposable
    {
        /// <summary>
        /// Codes returned by every method: 0 means success, and -1 covers any interface code
        /// missing from returnCodeTable; the numbers are not contiguous.
        /// </summary>
        public const int ResultSuccess = 0;
        public const int ResultErrorProjectNotOpen = 1;                 // E_PRJNOTOPEN
        public const int ResultErrorGXW2DoesNotAnswer = 2;              // E_GXW2NOANSWER
        public const int ResultErrorGXW2Busy = 3;                       // E_GXW2BUSY
        public const int ResultErrorParameter1Invalid = 4;              // E_INVALIDPARAMETER1
        public const int ResultErrorParameter2Invalid = 5;              // E_INVALIDPARAMETER2
        public const int ResultErrorParameter3Invalid = 6;              // E_INVALIDPARAMETER3
        public const int ResultErrorParameter4Invalid = 7;              // E_INVALIDPARAMETER4
        public const int ResultErrorParameter5Invalid = 8;              // E_INVALIDPARAMETER5
        public const int ResultErrorParameter6Invalid = 9;              // E_INVALIDPARAMETER6
        public const int ResultErrorParameter7Invalid = 10;             // E_INVALIDPARAMETER7
        public const int ResultErrorParameter8Invalid = 11;             // E_INVALIDPARAMETER8  
        public const int ResultErrorParameter9Invalid = 12;             // E_INVALIDPARAMETER9 
        public const int ResultErrorPathInvalid = 13;                   // E_PATH
        public const int ResultErrorCallIdInvalid = 14;                 // E_IDLENGTH
        public const int ResultErrorProjectMismatch = 15;               // E_PRJMISMATCH
        public const int ResultErrorAccessDenied = 16;                  // E_ACCESS
        public const int ResultErrorInternal = 17;                      // E_LIBIFOPEN
        public const int ResultErrorClient = 18;                        // E_CLIENT 
        /// <summary>
        /// Returned when the interface call's own status is neither SOk nor SFalse, and also mapped
        /// from one key in returnCodeTable, so callers cannot tell which of the two paths produced
        /// it.
        /// </summary>
        public const int ResultErrorEZSocketDuoCOM = 19;                // (COM失敗)
        public const int ResultErrorProjectOpenFailed = 20;             // E_PRJOPENFAIL
        public const int ResultErrorProjectOpenDoesNotExist = 21;       // E_PRJOPENNOTEXIST
        public const int ResultErrorProjectAttachFailedOpenedByNavigator = 22;     // E_SYSTEM_GIDIFIDE
        public const int ResultErrorUnexpected = -1;                    // 非預期錯誤
        public const int ResultErrorProjectSaveFailed = 25;         // E_PRJSAVE_FAIL
        public const int ResultErrorProjectSaveAsAlreadyExists = 26;    // E_PRJSAVEAS_FILE
        public const int ResultErrorProjectCloseFailedNotHidden = 27;    // E_PRCLOSE
        public const int ResultErrorPlcTypeInvalid = 28;                 // E_PLCTYPE_INVALID_TYPE
        public const int ResultErrorPlcTypeChangeNotPossible = 29;          // E_PRJ_PLC_TYPE_CHANGE_NEED_OPEN
        public const int ResultErrorPlcTypeChangeFailed = 30;           // E_PLCTYPE_CHANGE_FAILECode
        public const int ResultErrorPlcTypeChangeSamePlc = 31;          // E_PLCTYPE_SAME_TYPE
        public const int ResultErrorXmlImportFailed = 39;       // E_PRJXML_IMPORT_FAIL
        public const int ResultErrorXmlFileCorrupt = 40;        // E_PRJXML_FILE_CORRUPT
        public const int ResultErrorXmlObjectsIgnored = 41;     // E_PRJXML_OBJECT_IGNORED
        public const int ResultErrorXmlImportCancelled = 42;    // E_PRJXML_OTHER_IGNORED
        public const int ResultErrorXmlUnknownTags = 43;        // E_PRJXML_OTHER_IGNORED
        public const int ResultErrorXmlObjectsProtected = 45;   // E_PRJXML_OTHER_IGNORED
        public const int ResultErrorXmlExportFailed = 46;           // E_PRJXML_EXPORT_FAIL
        public const int ResultErrorGxw2NotInstalled = 47;          // (沒安裝產品)
        /// <summary>
        /// Not in returnCodeTable; only ContactProject returns it, when IsProjectOpen reports one
        /// or more instances.
        /// </summary>
        public const int ResultErrorProjectAlreadyOpened = 44;      // E_PRJOPENED  (盡量不採用此錯誤碼)


        /// <summary>
        /// Passed to ProjectOpen as wTimeOut; the constant 30 converts implicitly to ushort because
        /// it fits that range.
        /// </summary>
        const int TimeOut = 30;

        /// <summary>
        /// Cast to int and passed as the show mode of ProjectOpen and ProjectShow, so the numeric
        /// values must stay as they are.
        /// </summary>
        internal enum GXW2CallMode         // 執行模式
        {
            Silent = 0,           // GXW2CALLSHOW
            SilentMax = 1,        // GXW2CALLSHOWMAX
            Hide = 2,             // GXW2CALLHIDE
        };
        /// <summary>
        /// Each value is a single bit, so options can be OR-ed: Save | Quit gives 3, which
        /// CloseProject casts to int unchanged.
        /// </summary>
        internal enum GXW2CloseOption     // PJ 關閉模式
        {
            Save = 0x0001,      // 保存提示
            Quit = 0x0002,      // 退出提示
            OnlyHidden = 0x0004, // OnlyHidden
            HiddenOrSaveY = Save | OnlyHidden,
            DoNotSaveAndHidden = OnlyHidden
        };

        // 排除SmartProject參數設置繼承狀態枚舉
        internal enum GXW2InheritanceRights
        {
            None = (0x00000000),      // MEL_COMM_CALL_INHERIT_NONE -  0x00000000
            Security = (0x00001000),     // MEL_COMM_CALL_INHERIT_SECURITY - 0x00001000
            SecurityHistory = (0x00002000),      // MEL_COMM_CALL_INHERIT_SECURITY|MEL_COMM_CALL_INHERIT_SECURITY_HISTORY - 0x00002000
        };

        /// <summary>
        /// Byte-backed, so every member value must lie in 0 to 255.
        /// </summary>
        private enum Language : byte
        {
            Ladder = (1),       // MEL_EZ_PRG_LAD梯形图
            IL = (192),       // MEL_EZ_PRG_IL指示表
            ST = (193),       // MEL_EZ_PRG_ST结构化文本
            StructLadderFBD = (208),       // MEL_EZ_PRG_STRUCT_LAD_FBD结构化梯形图/FBD
            SFC = (240),       // MEL_EZ_PRG_SFC SFC
            NONE = (255),       // MEL_EZ_PRG_NON主程序不可改变的语言类型
        };

        // 排除GX Works3项目类型枚举
        private enum ProjectType
        {
            Simple = 1,         //MEL_COMM_CALL_PRJ_TYPE_SIMPLE
            Struct = 2,         //MEL_COMM_CALL_PRJ_TYPE_STRUCT
        };

        // 排除GX Works3保存类型枚举
        private enum SaveType
        {
            Workspace = (0),        // MEL_COMM_CALL_SAVE_TYPE_WORKSPACE
            File = (1),              // MEL_COMM_CALL_SAVE_TYPE_FILE
        }


        // 常數
        const int SOk = 0;
        /// <summary>
        /// Together with SOk, the two call statuses that mean the interface call itself completed;
        /// both are treated alike, and the converted return code alone decides success or failure.
        /// </summary>
        const int SFalse = 1;
        /// <summary>
        /// Same values as GXW2CallMode.Silent and GXW2CallMode.SilentMax.
        /// </summary>
        const int Gxw2CallShow = 0;
        const int Gxw2CallShowMax = 1;

        /// <summary>
        /// Set once in the constructor; every method calls through this reference.
        /// </summary>
        IEZDuoProject iEZDuoProject;

        internal EZDuoProjectController(EZDuoApplication ezDuoApplication)
        {
            // The EZDuoApplication is stored through its IEZDuoProject interface; the controller
            // does not create it.
            iEZDuoProject = ezDuoApplication;
        }

        ~EZDuoProjectController()
        {
        }

        // 必須實作Dispose
        // 實作Dispose
        public void Dispose()
        {
        }

        /// <summary>
        /// Reports through instanceCount how many instances hold the project at projectInfo's path,
        /// and returns a converted Result code rather than the raw call status.
        /// </summary>
        internal int IsProjectOpen(Gxw2Project projectInfo, out int instanceCount)
        {
            // Assigned first because C# requires every out parameter to be set; the interface call
            // then supplies the real count.
            instanceCount = 0;
            string path = projectInfo.GetPath();      // 方式適用於排除GX Works3項目類型
            int result, gxw2CallInterfaceReturnCode;
            result = iEZDuoProject.ProjectIsOpen(path, out instanceCount, out gxw2CallInterfaceReturnCode);

            // Example: status SOk with interface code unchecked((int)0xFFFFFF9B) returns
            // ResultErrorProjectNotOpen (1); status SFalse with the same code returns the same
            // value.
            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        /// <summary>
        /// Opens the project at projectInfo's path with the given show mode, returning its call ID
        /// and read-only flag; that ID is what the save, show, PLC type, XML and close methods
        /// take.
        /// </summary>
        internal int OpenProject(Gxw2Project projectInfo, GXW2CallMode callMode, out byte[] callID, out bool isReadOnly)
        {
            string path = projectInfo.GetPath();      // 方式適用於排除GX Works3項目類型

            ushort wTimeOut = TimeOut;
            // The enum is passed as a plain int, so Hide sends 2.
            int callShowMode = (int)callMode;
            // A fresh 32-byte buffer is handed to the interface and returned to the caller as
            // callID, so whatever the interface writes into it is what later calls pass back. It
            // is allocated even when the call fails, so a non-null callID does not mean the
            // project opened.
            callID = new byte[32];      
            int result, gxw2CallInterfaceReturnCode;
            result = iEZDuoProject.ProjectOpen(path, wTimeOut, callShowMode, callID, out isReadOnly, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        /// <summary>
        /// Same as the overload above, but takes the path string directly instead of reading it
        /// from a Gxw2Project.
        /// </summary>
        internal int OpenProject(string projectPath, GXW2CallMode callMode, out byte[] callID, out bool isReadOnly)
        {
            ushort wTimeOut = TimeOut;
            int callShowMode = (int)callMode;
            callID = new byte[32];      
            int result, gxw2CallInterfaceReturnCode;
            result = iEZDuoProject.ProjectOpen(projectPath, wTimeOut, callShowMode, callID, out isReadOnly, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        /// <summary>
        /// Passes only the path and a fresh 32-byte call ID buffer to ProjectAttach, with no
        /// timeout or show mode; the returned ID is used the same way as one from OpenProject.
        /// </summary>
        internal int AttachProject(Gxw2Project projectInfo, out byte[] callID, out bool isReadOnly)
        {
            string path = projectInfo.GetPath();      // 方式適用於排除GX Works3項目類型

            callID = new byte[32];      
            int result, gxw2CallInterfaceReturnCode;
            result = iEZDuoProject.ProjectAttach(path, callID, out isReadOnly, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        /// <summary>
        /// Closes the project behind callID; option goes to the interface as its int value, so
        /// combined flags arrive as one number.
        /// </summary>
        internal int CloseProject(byte[] callID, GXW2CloseOption option)
        {
            int gxw2CallInterfaceReturnCode;
            int result = iEZDuoProject.ProjectClose(callID, (int)option, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        // SmartProject需先利用CallID參數指定要儲存的項目
        internal int SaveProject(byte[] callID)
        {
            int gxw2CallInterfaceReturnCode;
            // Saves the project behind callID in place; unlike SaveAsProject, no path or name is
            // given.
            int result = iEZDuoProject.ProjectSave(callID, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        /// <summary>
        /// Saves the project behind callID with projectInfo's path as the target path and newTitle
        /// as the file name.
        /// </summary>
        internal int SaveAsProject(byte[] callID, Gxw2Project projectInfo, string newTitle)
        {
            string filePath = projectInfo.GetPath();      // 方式適用於排除GX Works3項目類型
            string fileName = newTitle;

            ushort fileType = 0;        // Only available when the saving type is "file".
            // A fixed value, so every call asks for the same detail type whatever newTitle
            // contains.
            ushort fileDetailType = 8192;
            // 指定要存檔的副檔名(.gpp, .xml, .css, ...bak).

            int result, gxw2CallInterfaceReturnCode;

            // 無法利用ProjectSaveAsEx (含saveType參數)來指定存檔類型, saveType會被見底為 MEL_COMM_CALL_SAVE_TYPE_WORKSPACE
            // 所以ProjectSaveAsEx只可以用在儲存Workspace, 而SaveAs則皆可用於儲存workspce與其他type
            result = iEZDuoProject.ProjectSaveAs(callID, filePath, fileName, fileType, fileDetailType, out gxw2CallInterfaceReturnCode);

            // On ResultErrorProjectSaveAsAlreadyExists nothing here retries or renames; the caller
            // must supply another newTitle.
            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        // Function Name: ProjectShow
        internal int ShowProject(byte[] callID)
        {
            int gxw2CallInterfaceReturnCode;
            // The show mode is fixed to SilentMax (1); the caller cannot choose another.
            int callMode = (int)EZDuoProjectController.GXW2CallMode.SilentMax;

            int result = iEZDuoProject.ProjectShow(callID, callMode, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }


        /// <summary>
        /// Opens the project hidden only if no instance holds it yet; isOpen becomes true only when
        /// this call opened it, so the caller can tell a project it opened from one it found open.
        /// </summary>
        internal int ContactProject(Gxw2Project projectInfo, out byte[] callID, out bool isReadOnly, out bool isOpen)
        {
            // Outputs are set first so that every return path leaves them defined: callID null,
            // not read-only, not open.
            callID = null;
            isReadOnly = false;
            isOpen = false;
            int result = ResultSuccess;

            int instanceCount = 0;

            result = IsProjectOpen(projectInfo, out instanceCount);

            // result is already a converted code, so 0 is ResultSuccess and 1 is
            // ResultErrorProjectNotOpen, and both lead to the instance count check. Any other
            // code, such as ResultErrorEZSocketDuoCOM (19), is returned as is, with callID still
            // null.
            if ((result == ResultSuccess) || (result == ResultErrorProjectNotOpen))      // IsProjectOpen()
            {
                // Example: instanceCount 0 opens the project with GXW2CallMode.Hide; instanceCount
                // 2 returns ResultErrorProjectAlreadyOpened (44) without opening anything.
                if (instanceCount <= 0)
                {
                    result = OpenProject(projectInfo, GXW2CallMode.Hide, out callID, out isReadOnly);

                    // Any open result other than ResultSuccess is returned with isOpen still false,
                    // though callID then holds the buffer from OpenProject.
                    if (result == ResultSuccess)
                    {
                        isOpen = true;
                    }
                }
                else
                {
                    result = ResultErrorProjectAlreadyOpened;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the PLC model of the project behind callID as a string; plcType is returned as the
        /// interface set it, whatever the converted code.
        /// </summary>
        internal int GetPlcType(byte[] callID, out string plcType)
        {
            int gxw2CallInterfaceReturnCode;
            int result = iEZDuoProject.ProjectGetPlcType(callID, out plcType, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        /// <summary>
        /// Asks the interface to switch the project behind callID to newPlcType. The table gives
        /// separate codes for an invalid type, a change that is not possible, a failed change and
        /// the same type.
        /// </summary>
        internal int ChangePlcType(byte[] callID, string newPlcType)
        {
            int gxw2CallInterfaceReturnCode;
            int result = iEZDuoProject.ProjectChangePlcType(callID, newPlcType, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        /// <summary>
        /// Imports the XML file at xmlPath into the project behind callID and returns only the
        /// converted code. The XML entries in the table cover a failed import, a corrupt file,
        /// ignored objects, a cancelled import, unknown tags and protected objects.
        /// </summary>
        internal int ImportXml(byte[] callID, string xmlPath)
        {
            int copyResult = 0;
            int result = iEZDuoProject.ProjectXmlImport(callID, xmlPath, out copyResult, out int gxw2CallInterfaceReturnCode);


            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }


        /// <summary>
        /// Writes the project behind callID to xmlPath; an export failure maps to
        /// ResultErrorXmlExportFailed (46) through the table.
        /// </summary>
        internal int ExportXml(byte[] callID, string xmlPath)
        {
            int result = iEZDuoProject.ProjectXmlExport(callID, xmlPath, out int gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }

        }

        /// <summary>
        /// Reports the interface version in openIFVersion; no call ID is needed, so it can run
        /// before any project is opened.
        /// </summary>
        internal int GetGXW2CallInterfaceVersion(out int openIFVersion)
        {
            int gxw2CallInterfaceReturnCode;
            int result = iEZDuoProject.GetGXW2CallInterfaceVersion(out openIFVersion, out gxw2CallInterfaceReturnCode);

            if ((result == SOk) || (result == SFalse))      // 有正確取得呼叫結果
            {
                // 返回碼轉換
                gxw2CallInterfaceReturnCode = ConvertToReturnCode(gxw2CallInterfaceReturnCode);

                return gxw2CallInterfaceReturnCode;
            }
            else        // COM失敗
            {
                return ResultErrorEZSocketDuoCOM;
            }
        }

        // COM Error Code 轉換成此方法預期的返回碼
        private int ConvertToReturnCode(int comResult)
        {
            // Looks comResult up in returnCodeTable. Example: unchecked((int)0xFFFFFC7A) returns
            // ResultErrorGXW2Busy (3). Any key not in the table, including 0, returns
            // ResultErrorUnexpected (-1), so a plain zero from the interface is not read as
            // success.
            int returnResult = ResultSuccess;

            // 根據返回碼表格轉換
            if (returnCodeTable.ContainsKey(comResult))
            {
                returnResult = returnCodeTable[comResult];
            }
            else
            {
                returnResult = ResultErrorUnexpected;
            }

            return returnResult;
        }

        /// <summary>
        /// Maps each interface return code to one Result constant. The hex literals exceed
        /// int.MaxValue as written, so the unchecked casts reinterpret their bits as negative ints
        /// that match the int codes the interface returns. Keys must stay unique, or the static
        /// initializer throws when the class is first used.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, int> returnCodeTable = new System.Collections.Generic.Dictionary<int, int>()
        {
            {unchecked((int)0x80000001), ResultErrorEZSocketDuoCOM},
            {unchecked((int)0x80000002), ResultErrorGxw2NotInstalled},
            {unchecked((int)0xFFFFFF9C), ResultSuccess},
            {unchecked((int)0xFFFFFF9B), ResultErrorProjectNotOpen},
            {unchecked((int)0xFFFFFF9A), ResultErrorGXW2DoesNotAnswer},
            {unchecked((int)0xFFFFFC7A), ResultErrorGXW2Busy},
            {unchecked((int)0xFFFFFF99), ResultErrorParameter1Invalid},
            {unchecked((int)0xFFFFFF98), ResultErrorParameter2Invalid},
            {unchecked((int)0xFFFFFF97), ResultErrorParameter3Invalid},
            {unchecked((int)0xFFFFFF96), ResultErrorParameter4Invalid},
            {unchecked((int)0xFFFFFF95), ResultErrorParameter5Invalid},
            {unchecked((int)0xFFFFFF94), ResultErrorParameter6Invalid},
            {unchecked((int)0xFFFFFF93), ResultErrorParameter7Invalid},
            {unchecked((int)0xFFFFFF92), ResultErrorParameter8Invalid},
            {unchecked((int)0xFFFFFF91), ResultErrorParameter9Invalid},
            {unchecked((int)0xFFFFFF8F), ResultErrorPathInvalid},
            {unchecked((int)0xFFFFFF8D), ResultErrorCallIdInvalid},
            {unchecked((int)0xFFFFFF8E), ResultErrorProjectMismatch},
            {unchecked((int)0xFFFFFF8C), ResultErrorAccessDenied},
            {unchecked((int)0xFFFFFC19), ResultErrorInternal},
            {unchecked((int)0xFFFFFC14), ResultErrorProjectOpenFailed},
            {unchecked((int)0xFFFFFC13), ResultErrorProjectOpenDoesNotExist},
            {unchecked((int)0xFFFFFC12), ResultErrorProjectAttachFailedOpenedByNavigator},

            {unchecked((int)0xFFFFFC11), ResultErrorProjectSaveFailed},
            {unchecked((int)0xFFFFFC0E), ResultErrorProjectSaveAsAlreadyExists},
            {unchecked((int)0xFFFFFC02), ResultErrorProjectCloseFailedNotHidden},
            {unchecked((int)0xFFFFFBFF), ResultErrorPlcTypeInvalid},
            {unchecked((int)0xFFFFFBFE), ResultErrorPlcTypeChangeNotPossible},
            {unchecked((int)0xFFFFFBFD), ResultErrorPlcTypeChangeFailed},
            {unchecked((int)0xFFFFFBFC), ResultErrorPlcTypeChangeSamePlc},

            {unchecked((int)0xFFFFEC75), ResultErrorXmlImportFailed},
            {unchecked((int)0xFFFFEC74), ResultErrorXmlFileCorrupt},
            {unchecked((int)0xFFFFEC73), ResultErrorXmlObjectsIgnored},
            {unchecked((int)0xFFFFEC72), ResultErrorXmlImportCancelled},
            {unchecked((int)0xFFFFEC71), ResultErrorXmlUnknownTags},
            {unchecked((int)0xFFFFEC78), ResultErrorXmlObjectsProtected},
            {unchecked((int)0xFFFFEC77), ResultErrorXmlExportFailed}

        };
    }
}
