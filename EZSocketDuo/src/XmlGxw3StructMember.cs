/*
 * Builds labels for structure members from a parsed plain variable, through a factory that returns
 * null instead of throwing when loading fails.
 */
using System;
using System.Xml.Serialization;

using Gxw3XmlParser;

 
namespace EZSocketDuo
{
    class XmlGxw3StructMember : XmlGxw3Label
    {
        public override LabelClassType ClassType
        {
            get
            {
                // Structure members always report no label class.
                return LabelClassType.None;               
            }
        }
        /// <summary>
        /// Private, so instances come only from CreateInstance.
        /// </summary>
        private XmlGxw3StructMember()
            :base()
        {
            
        }
        public static XmlGxw3StructMember CreateInstance(bool isConstant, bool isRetain, varListPlainVariable variable)
        {
            XmlGxw3StructMember iLabel;

            try
            {                
                iLabel = new XmlGxw3StructMember();
                iLabel.classType = LabelClassType.None;
                // A failed load throws so the catch below turns it into a null result.
                if (false == iLabel.TryLoadItems(variable))
                {
                    throw new Exception();
                }
                // The source variable is stored and items are loaded before UpdateXmlText runs.
                iLabel.xmlInstance = variable;
                iLabel.UpdateXmlText();
            }
            catch (Exception)
            {
                iLabel = null;
            }
            return iLabel;
        }
    }
}
