/*
 * Wraps one plain variable entry of a Gxw2 file as a structure member label with no label class.
 * Instances come only from the static factory, which loads the variable's items, attaches the
 * entry and refreshes the stored XML text, returning null if any of these steps fails.
 */
using System;

using Gxw2XmlParser;

namespace EZSocketDuo
{
    /// <summary>
    /// Gxw 2中の構造体中の変数要素を操作するために使用するデータ構造を表現したクラス
    /// </summary>
    class XmlGxw2StructMember : XmlGxw2Label
    {
        /// <summary>
        /// 要素のラベル開始種別
        /// </summary>
        public override LabelClassType ClassType
        {
            // Always reports no label class, the same value the factory stores in classType.
            get { return LabelClassType.None; }
        }

        private XmlGxw2StructMember()
        {
        }

        /// <summary>
        /// XmlGxw2StructMemberのインスタンスを生成します
        /// </summary>
        /// <param name="isConstant">定数フラグ</param>
        /// <param name="isRetain">RETAIN変数フラグ</param>
        /// <param name="variable">Gxw 2ファイル内の定義</param>
        /// <returns>正常に生成できなかった場合null</returns>
        public static XmlGxw2StructMember CreateInstance(bool isConstant, bool isRetain
                                           , varListPlainVariable variable)
        {
            XmlGxw2StructMember instance;
            try
            {
                instance = new XmlGxw2StructMember();
                instance.classType = LabelClassType.None;
                // A failed load is turned into an exception so that the catch below makes the
                // factory return null.
                if (!instance.TryLoadItems(variable))
                {
                    throw new Exception();
                }
                instance.xmlInstance = variable;
                instance.UpdateXmlText();
            }
            catch (Exception)
            {
                instance = null;
            }
            return instance;
        }
    }
}
