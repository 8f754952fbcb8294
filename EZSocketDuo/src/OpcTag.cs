namespace EZSocketDuo
{
    /// <summary>
    /// OPCタグの情報とやり取りするためのビューモデルに類似したデータ構造クラス
    /// </summary>
    public class OpcTag
    {
        /// <summary>
        /// データ型未定義
        /// </summary>
        public const int TagDataTypeUnknown = 0;

        /// <summary>
        /// ブール値
        /// </summary>
        public const int TagDataTypeVT_BOOL       = 1;
        
        /// <summary>
        /// 1バイトの符号付き整数
        /// </summary>
        public const int TagDataTypeVT_I1       = 2;
        
        /// <summary>
        /// 1バイトの符号なし整数
        /// </summary>
        public const int TagDataTypeVT_UI1      = 3;
        
        /// <summary>
        /// 2バイトの符号付き整数
        /// </summary>
        public const int TagDataTypeVT_I2       = 4;
        
        /// <summary>
        /// 2バイトの符号なし整数
        /// </summary>
        public const int TagDataTypeVT_UI2      = 5;

        /// <summary>
        /// 4バイトの符号付き整数
        /// </summary>
        public const int TagDataTypeVT_I4       = 6;

        /// <summary>
        /// 4バイトの符号なし整数
        /// </summary>
        public const int TagDataTypeVT_UI4      = 7;
        
        /// <summary>
        /// 8バイトの符号付き整数
        /// </summary>
        public const int TagDataTypeVT_I8       = 8;

        /// <summary>
        /// 8バイトの符号なし整数
        /// </summary>
        public const int TagDataTypeVT_UI8      = 9;

        /// <summary>
        /// 32ビットの浮動小数点数
        /// </summary>
        public const int TagDataTypeVT_R4       = 16;

        /// <summary>
        /// 64ビットの浮動小数点数
        /// </summary>
        public const int TagDataTypeVT_R8       = 17;

        /// <summary>
        /// 文字列
        /// </summary>
        public const int TagDataTypeVT_BSTR     = 18;

        /// <summary>
        /// 日付時刻
        /// </summary>
        public const int TagDataTypeVT_DATE     = 19;

        /// <summary>
        /// 配列
        /// </summary>
        public const int TagDataTypeVT_ARRAY    = unchecked((int)0x80000000);

        /// <summary>
        /// タグ名
        /// </summary>
        public string TagName { get; set; }

        /// <summary>
        /// データ型
        /// </summary>
        public int DataType { get; set; }

        /// <summary>
        /// データ長
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// デバイスアドレス
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// タグの属性
        /// </summary>
        public TagAccessRights Attribute { get; set; }

        /// <summary>
        /// 個別取得時間
        /// </summary>
        public int DataPoling { get; set; }

        /// <summary>
        /// タグの説明
        /// </summary>
        public string Description { get; set; }
    }
}
