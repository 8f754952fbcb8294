/*
 * Codes and ids the managers and controllers name through Interface. Each result code is the one
 * the GXW2 twin code in Gxw2Manager returns at the same place, so both managers return the same
 * result codes.
 */
namespace EZSocketDuoLogIF
{
    internal static class Interface
    {
        public const int DUO_ERR_NONE = 0;
        public const int DUO_ERR_FAIL = -1;
        public const int DUO_ERR_FILE_IS_ANOTHER_OPEN = 1;
        public const int DUO_ERR_INVALID_PROJECTINFO = 4;
        public const int DUO_ERR_PARAM2 = 5;
        public const int DUO_ERR_PARAM3 = 6;
        public const int DUO_ERR_PARAM4 = 7;
        public const int DUO_ERR_PARAM5 = 8;
        public const int DUO_ERR_PARAM7 = 10;
        public const int DUO_ERR_PARAM8 = 11;
        public const int DUO_ERR_GET_PROJECTLIST_FAILED = 24;
        public const int DUO_ERR_ALREADY_REGISTERED_PRJ = 26;
        public const int DUO_ERR_INVALID_PLCTYPE = 28;
        public const int DUO_ERR_PROJECT_ALREADY_CONNETED = 44;
        public const int DUO_ERR_NOT_REGISTERED_MODULE = 47;
        public const int DUO_ERR_OVER_LABEL_NAME_LIMIT = 48;
        public const int DUO_ERR_OVER_OBJECTNAME_LIMIT = 49;
        public const int DUO_ERR_TEMPLATE_CHECK = 50;
        public const int DUO_ERR_OBJECTS_SKIPPED = 54;
        public const int DUO_ERR_MSF_NO_MEMBER = 1013;
        public const int DUO_ERR_IS_NOT_MEMBER = 1018;
        public const int DUO_ERR_DELETE_PROJECT_FILE_NOT_FOUND = 1028;
        public const int DUO_ERR_ALREADY_EXIST_WORKSPACE = 1041;

        // Function version handed to the workspace and system-label services.
        public const uint DUO_SMART_PRJ_ID = 5888u;
        public const uint DUO_SMART_PRJGRP_ID = 5888u;

        // Package types of the workspace project lists.
        public const ushort DUO_SERVICE_GXW200CLASS = 0xA000;
        public const ushort DUO_SERVICE_CPU_PROJECT_CLASS = 0xA001;
        public const ushort DUO_SERVICE_GXWW_PROJECT_CLASS = 0xA005;

        // Operation modes GetOperationMode reports.
        public const uint DUO_MMS_NONREDUNDANT = 0;
        public const uint DUO_MMS_REDUNDANT = 2;
    }
}
