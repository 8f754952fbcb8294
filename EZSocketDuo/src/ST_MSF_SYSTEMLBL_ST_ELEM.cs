using System;
using System.Runtime.InteropServices;

namespace EZSocketDuo
{
    #region C# Struct

    /// <summary>
    /// PLC 結構緩存。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ST_MSF_SYSTEMLBL_ST_ELEM
    {
        /// <summary>
        /// System結構中每一個元素的名稱。
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string SystemStructElemName;
        /// <summary>
        /// System結構中每一個元素的數據類型。
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public System.Int32 DataType;
        /// <summary>
        /// System結構中數據的大小（長度）。
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public System.UInt16 DataSize;
        /// <summary>
        /// System結構中數據的起始位置。
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public System.Int32 Position;
        /// <summary>
        /// System結構的數組的維數。
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public System.UInt16 Dims;
        /// <summary>
        /// System結構中數組維數1的下界。
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public System.Int32 Lbound1;
        /// <summary>
        /// System結構中數組維數1的上界。
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public System.Int32 Ubound1;
        /// <summary>
        /// System結構中數組維數2的下界。
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public System.Int32 Lbound2;
        /// <summary>
        /// System結構中數組維數2的上界。
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public System.Int32 Ubound2;
        /// <summary>
        /// System結構中數組維數3的下界。
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public System.Int32 Lbound3;
        /// <summary>
        /// System結構中數組維數3的上界。
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public System.Int32 Ubound3;
        /// <summary>
        /// 當結構為常值結構體的定義時，其常值。
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Const;
        /// <summary>
        /// 得到及標誌區域內變數的註釋。 
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Comment;
    }

    #endregion


}
