/*
 * Sends delete and uninstall requests to the engineering tool through one automation interface and
 * reduces each answer to a single int result for the caller. Every operation follows the same
 * path: call the interface, check the COM-level return value, then either translate the tool's own
 * result code through a static lookup table or report a COM failure. The only shared state is the
 * interface reference set by the constructor and the read-only translation table, so the calls
 * need no particular order. Codes the table does not know all collapse to ResultErrorUnexpected.
 */
namespace EZSocketDuo
{
    using System;
    using System.Collections.Generic;

    internal class EZDuoObjectController : IDisposable
    {
        /// <summary>
        /// These Result values are the codes callers receive; they are neither contiguous nor in
        /// numeric order, so compare them by name rather than by range.
        /// </summary>
        public const int ResultSuccess                      =    0;   // success

        public const int ResultErrorProjectNotOpen          =    1;   // error occurred because curren project is not open
        public const int ResultErrorGXW2DoesNotAnswer       =    2;   // error occurred because there was no answer coming from GXW; either the connection was lost or the GXW is too occupied with another task!
        public const int ResultErrorGXW2Busy                =    3;   // there is already another task active in GXW; this call is refused and cancelled
        public const int ResultErrorParameter1Invalid       =    4;   // error occurred because parameter 1 was invalid
        public const int ResultErrorParameter2Invalid       =    5;   // error occurred because parameter 2 was invalid
        public const int ResultErrorParameter3Invalid       =    6;   // error occurred because parameter 3 was invalid
        public const int ResultErrorParameter4Invalid       =    7;   // error occurred because parameter 4 was invalid
        public const int ResultErrorParameter5Invalid       =    8;   // error occurred because parameter 5 was invalid
        public const int ResultErrorParameter6Invalid       =    9;   // error occurred because parameter 6 was invalid
        public const int ResultErrorParameter7Invalid       =   10;   // error occurred because parameter 7 was invalid
        public const int ResultErrorParameter8Invalid       =   11;   // error occurred because parameter 8 was invalid
        public const int ResultErrorParameter9Invalid       =   12;   // error occurred because parameter 9 was invalid
        public const int ResultErrorPathInvalid             =   13;   // error occurred because lastTransactionPath was invalid
        public const int ResultErrorCallIdInvalid           =   14;   // error occurred because callId was invalid
        public const int ResultErrorProjectMismatch         =   15;   // error occurred because current opened project doesn't match the given one
        public const int ResultErrorAccessDenied            =   16;   // error occurred because access is denied because current project is protected
        public const int ResultErrorInternal                =   17;   // error occurred because an internal error in EZSockeDuo occurred
        public const int ResultErrorClient                  =   18;   // error occurred because an internal error in EZSockeDuoClient occurred
        public const int ResultErrorEZSocketDuoCOM          =   19;   // error occurred because an internal error in EZSockeDuoCOM occurred
        public const int ResultErrorNoLabelUnsupported      =   33;   // error occurred because instance has no labels
        public const int ResultErrorSimpleProjectUnsupported=   34;   // error occurred because this is a simple project (with only one configuration)
        public const int ResultErrorPouLanguageUnsupported  =   35;   // error occurred because the POUs (currently) active programming language is not supported; the PLC Designer client cannot parse it!
        public const int ResultErrorSystemlabel             =   51;   // error occurred because a label is a system label. This labels can not be accessed.
        public const int ResultErrorObjectNotFound          =   36;   // error occurred because a necessary object could not be accessed
        public const int ResultErrorDeleteFailed            =   37;   // error occurred because deletion of an object failed; probably because the object to be deleted has no callers
        public const int ResultErrorDeletePartlyFailed      =   38;   // error occurred because deletion of an object failed partly
        public const int ResultErrorXmlImportFailed         =   39;   // error occurred because XML import failed
        public const int ResultErrorXmlFileCorrupt          =   40;   // error occurred because XML file was corrupt
        public const int ResultErrorXmlObjectsIgnored       =   41;   // error occurred because XML file contains objects that could not be processed
        public const int ResultErrorXmlImportCancelled      =   42;   // error occurred because XML import was cancelled by calling system
        public const int ResultErrorXmlUnknownTags          =   43;   // error occurred because XML file contains unknown tags
        public const int ResultErrorGxw2NotInstalled        =   47;   // error occurred because it has no installation of gx works2
        public const int ResultErrorUnexpected              =   -1;   // error occurred because of an unexpected problem

        /// <summary>
        /// Only after SOk or SFalse is the out result from the tool treated as meaningful; any
        /// other value counts as a failure of the call itself.
        /// </summary>
        private const int SOk = 0;      // com success
        private const int SFalse = 1;      // com success, but an error occurred

        /// <summary>
        /// Keys are raw result codes from the tool and values are the Result constants above; for
        /// example -3004 becomes ResultErrorDeletePartlyFailed (38). Each key may appear only once,
        /// because a duplicate key makes the collection initializer throw when the class is first
        /// used.
        /// </summary>
        private static readonly Dictionary<int, int> returnCodeTable = new Dictionary<int, int>
        {
            {-2147483647,   ResultErrorEZSocketDuoCOM},
            {-2147483646,   ResultErrorGxw2NotInstalled},

            {-100,          ResultSuccess},
            {-101,          ResultErrorProjectNotOpen},
            {-102,          ResultErrorGXW2DoesNotAnswer},
            {-902,          ResultErrorGXW2Busy},
            {-103,          ResultErrorParameter1Invalid},
            {-104,          ResultErrorParameter2Invalid},
            {-105,          ResultErrorParameter3Invalid},
            {-106,          ResultErrorParameter4Invalid},
            {-107,          ResultErrorParameter5Invalid},
            {-108,          ResultErrorParameter6Invalid},
            {-109,          ResultErrorParameter7Invalid},
            {-110,          ResultErrorParameter8Invalid},
            {-111,          ResultErrorParameter9Invalid},
            {-113,          ResultErrorPathInvalid},
            {-115,          ResultErrorCallIdInvalid},
            {-114,          ResultErrorProjectMismatch},
            {-116,          ResultErrorAccessDenied},
            {-117,          ResultErrorNoLabelUnsupported},
            {-118,          ResultErrorSimpleProjectUnsupported},
            {-119,          ResultErrorPouLanguageUnsupported},
            {-120,          ResultErrorSystemlabel},

            {-3000,         ResultErrorObjectNotFound},
            {-3001,         ResultErrorDeleteFailed},
            {-3004,         ResultErrorDeletePartlyFailed},

			{-5003,         ResultErrorXmlImportFailed},
			{-5004,         ResultErrorXmlFileCorrupt},
			{-5005,         ResultErrorXmlObjectsIgnored},
			{-5006,         ResultErrorXmlImportCancelled},
			{-5007,         ResultErrorXmlUnknownTags},

            {-999,          ResultErrorInternal},
        };

        /// <summary>
        /// Members are cast to short when passed to ObjDeleteTask, so their values must stay inside
        /// the short range.
        /// </summary>
        private enum DeleteTaskType
        {
            Task        = 101,
            PouOfTask   = 102,
        }

        /// <summary>
        /// Cast to short for ObjDeleteGV; only List is used here, so a whole global label list is
        /// deleted by name.
        /// </summary>
        private enum DeleteGlobalLabelType
        {
            List    = 201,
            Label   = 202,
        }

        /// <summary>
        /// Cast to short for ObjDeleteSDT; only Structrued is used here, so whole structured types
        /// are deleted rather than single elements.
        /// </summary>
        private enum DeleteStructuredType
        {
            Structrued  = 301,
            Element     = 302,
        }

        #region IEZDuoObject Members

        /// <summary>
        /// All calls in this class go through this one reference; it is assigned once in the
        /// constructor and never replaced.
        /// </summary>
        private IEZDuoObject iEZDuoObject;

        #endregion

        /// <summary>
        /// The application object is stored as its IEZDuoObject view; null is not checked here and
        /// would make every later call throw a NullReferenceException.
        /// </summary>
        internal EZDuoObjectController(EZDuoApplication ezDuoApplication)
        {
            iEZDuoObject    = ezDuoApplication;
        }

        #region destructor, dispose methods...
        ~EZDuoObjectController()
        {
        }

        public void Dispose()
        {
        }
        #endregion 

        #region delete method stubs
        internal int DeleteResource(byte[] callID, string resourceName)
        {
            int result;

            // retVal is the COM status of the call, while result receives the tool's own code;
            // both are needed because a successful COM call can still carry a tool error.
            int retVal   = iEZDuoObject.ObjDeleteResource(callID, resourceName, out result);

            // Both SOk and SFalse mean the tool answered, so its code is translated; for example
            // SFalse with result -3001 gives ResultErrorDeleteFailed (37).
            if ((SOk == retVal)||(SFalse == retVal))
            {
                result      = ConvertToReturnCode(result);
            }
            else
            {
                // Any other COM status overwrites whatever the tool wrote into result, so the
                // caller only learns that the COM layer failed.
                result      = ResultErrorEZSocketDuoCOM;
            }

            return result;
        }

        internal int DeleteTask(byte[] callID, string resourceName, string taskName)
		{
			int result;

			// The Task kind asks for the whole task to be removed; the last name argument is sent
			// as an empty string.
			int retVal  = iEZDuoObject.ObjDeleteTask(callID, (short)DeleteTaskType.Task, resourceName, taskName, string.Empty, out result);

            if ((SOk == retVal)||(SFalse == retVal))
            {
                result      = ConvertToReturnCode(result);
            }
            else
            {
                result      = ResultErrorEZSocketDuoCOM;
            }

            return result;
		}

        internal int DeletePOU(byte[] callID, string pouName)
		{
			int result;

            // The POU is named alone; the second string argument is sent empty.
            int retVal = iEZDuoObject.ObjDeletePOU(callID, pouName, string.Empty, out result);

            if ((SOk == retVal)||(SFalse == retVal))
            {
                result      = ConvertToReturnCode(result);
            }
            else
            {
                result      = ResultErrorEZSocketDuoCOM;
            }

            return result;
        }

        internal int DeleteGlobalLabelList(byte[] callID, string globalLabelListName)
		{
			int result;

			// The List kind selects deleting the list named by the third argument; the two
			// following strings are sent empty.
			int retVal  = iEZDuoObject.ObjDeleteGV(callID, (short)DeleteGlobalLabelType.List, globalLabelListName, string.Empty, string.Empty, out result);

            if ((SOk == retVal)||(SFalse == retVal))
            {
                result      = ConvertToReturnCode(result);
            }
            else
            {
                result      = ResultErrorEZSocketDuoCOM;
            }

            return result;
		}

        internal int DeleteSDT(byte[] callID, string sdtName)
		{
			int result;

			// The Structrued kind selects deleting the type named by the third argument; the two
			// following strings are sent empty.
			int retVal  = iEZDuoObject.ObjDeleteSDT(callID, (short)DeleteStructuredType.Structrued, sdtName, string.Empty, string.Empty, out result);

            if ((SOk == retVal)||(SFalse == retVal))
            {
                result      = ConvertToReturnCode(result);
            }
            else
            {
                result      = ResultErrorEZSocketDuoCOM;
            }

            return result;
		}

        #endregion

        #region User library stubs
        internal int UninstallUserLibrary(byte[] callID, string libraryName)
        {
            int result = 0;

            // Same status handling as the delete methods: the initial 0 in result is always
            // replaced, either by the translated tool code or by ResultErrorEZSocketDuoCOM.
            int retVal = iEZDuoObject.LibUserUninstall(callID, libraryName, out result);
            if(SOk == retVal || SFalse == retVal)
            {
                result = ConvertToReturnCode(result);
            }
            else
            {
                result = ResultErrorEZSocketDuoCOM;
            }

            return result;
        }
        #endregion

        #region helper functions...

        /// <summary>
        /// A hit in returnCodeTable returns the mapped value, for example -100 gives ResultSuccess
        /// (0) and -5004 gives ResultErrorXmlFileCorrupt (40). A miss, including a raw 0, returns
        /// ResultErrorUnexpected (-1), so a new tool code stays unexpected until it is added to the
        /// table.
        /// </summary>
        private int ConvertToReturnCode(int comResult)
        {
            int result = ResultSuccess;

            if (returnCodeTable.ContainsKey(comResult))
            {
                result = returnCodeTable[comResult];
            }
            else
            {
                result = ResultErrorUnexpected;
            }

            return result;
        }
		
        #endregion
    }
}
