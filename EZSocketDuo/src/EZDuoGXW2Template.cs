/*
 * Plain value structs that pair a name with content, as raw bytes in Gxw2Sul or as a text body in
 * Gxw2Xml.
 */
using Gxw2XmlParser;

/* *****************************
 * 概 要 : GXW2にて使用する定型文の変換用の構造体です。
 * ***************************** */
namespace EZSocketDuo
{
    /// <summary>
    /// Gxw2Sul構造体
    /// </summary>
    public struct Gxw2Sul
    {
        public string SulName;
        
        public byte[] Sul;
    }
    public struct Gxw2Xml
    {
        public string TemplateName;

        public string Body;
    }
}
