/*
 * Creates local labels from an XML variable entry. The constant and retain flags are mapped to a
 * class type before loading, because loading depends on it. The XML entry is attached only after a
 * successful load. Any failure or exception yields null instead of a partly built label.
 */
using System;
using System.Collections.Generic;

namespace EZSocketDuo
{
    class XmlGxw2LocalLabel : XmlGxw2Label
    {
        /// <summary>
        /// The class types a local label can take; GetClassType returns only these three.
        /// </summary>
        static readonly List<LabelClassType> localLabelClassTypeTable = new List<LabelClassType>()
        {
            LabelClassType.Var,
            LabelClassType.VarConstant,
            LabelClassType.VarRetain,
        };

        public override LabelClassType ClassType
        {
            get { return base.ClassType; }
        }

        private XmlGxw2LocalLabel()
        {
            // コンストラクタコール禁止
        }
        /// <summary>
        /// xmlInstance is assigned after TryLoadItems so that loading does not write into the
        /// entry, and UpdateXmlText then fills the text that Equals compares. A failed load throws
        /// into the catch block, which also absorbs exceptions from a null variable, and the method
        /// returns null.
        /// </summary>
        public static XmlGxw2LocalLabel CreateInstance(Boolean isConstant, Boolean isRetain, Gxw2XmlParser.varListPlainVariable variable)
        {
            XmlGxw2LocalLabel obj;
            try
            {
                obj = new XmlGxw2LocalLabel();
                obj.classType = GetClassType(isConstant, isRetain);
                if (!obj.TryLoadItems(variable))
                    throw new Exception();

                obj.xmlInstance = variable;
                obj.UpdateXmlText();
            }
            catch (Exception)
            {
                obj = null;
            }
            return obj;
        }
        /// <summary>
        /// Constant takes precedence over retain, so passing both as true gives VarConstant.
        /// </summary>
        private static LabelClassType GetClassType(Boolean isConstant, Boolean isRetain)
        {
            LabelClassType classType = LabelClassType.None;
            if (isConstant == true)
            {
                classType = LabelClassType.VarConstant;
            }
            else if (isRetain == true)
            {
                classType = LabelClassType.VarRetain;
            }
            else
            {
                classType = LabelClassType.Var;
            }

            return classType;
        }
    }
}
