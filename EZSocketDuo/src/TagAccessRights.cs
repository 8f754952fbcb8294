namespace EZSocketDuo
{
    /// <summary>
    /// 變數讀寫權限
    /// </summary>
    public enum TagAccessRights
    {
        /// <summary>
        /// 沒有任何權限
        /// </summary>
        None = 0x00,
        /// <summary>
        /// 僅可讀取變數
        /// </summary>
        Read = 0x01,
        /// <summary>
        /// 僅可寫入變數
        /// </summary>
        Write = 0x02,
        /// <summary>
        /// 可讀取及寫入變數
        /// </summary>
        ReadWrite = 0x03,
    }

}
