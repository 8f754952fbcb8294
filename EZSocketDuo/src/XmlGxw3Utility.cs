/*
 * Gives helpers for the Gxw3XmlParser model, the twin of XmlGxw2Utility. ConvertToText and
 * ConvertToObject turn any model class to and from XML text with XmlSerializer; the text is a .NET
 * string, so it declares utf-16 (and reading ignores any declared encoding), which is what
 * XmlGxw3Project.IsCorrectXmlFormat accepts. XmlComment makes empty XHTML "html" elements that
 * serve as documentation nodes, and NewVarList builds variable list elements that can carry a
 * title.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Gxw3XmlParser;

namespace EZSocketDuo
{
  internal static class XmlGxw3Utility
  {
    internal class XmlComment : XmlElement
    {
      public static XmlComment CreateInstance()
      {
        return new XmlComment();
      }

      /// <summary>
      /// No prefix, local name "html", XHTML namespace, as the GXW3 label comments and remarks;
      /// each instance gets its own new XmlDocument as owner.
      /// </summary>
      protected XmlComment()
        : base("", "html", "http://www.w3.org/1999/xhtml", new XmlDocument())
      {
      }
    }

    public static void ConvertToText<T>(T obj, out string text)
      where T : class
    {
      XmlSerializer serializer = new XmlSerializer(typeof(T));
      using (StringWriter sw = new StringWriter())
      {
        serializer.Serialize(sw, obj);
        text = sw.ToString();
      }
    }

    public static void ConvertToObject<T>(string text, out T obj)
      where T : class
    {
      XmlSerializer serializer = new XmlSerializer(typeof(T));
      using (StringReader sr = new StringReader(text))
      {
        // The "as" cast yields null when the deserialized object is not a T.
        obj = serializer.Deserialize(sr) as T;
      }
    }

    /// <summary>
    /// Local lists are the localVars type a POU interface takes; all other lists are plain
    /// varList objects (a configuration's globalVars). A null title leaves addData unset.
    /// </summary>
    public static varList NewVarList
      (string name, bool isConstant, bool isRetain, bool isLocal, string title = null)
    {
      varList newInstance = isLocal ? new projectTypesPouInterfaceLocalVars() : new varList();

      newInstance.name = name;
      newInstance.constant = isConstant;
      newInstance.retain = isRetain;

      if (title != null)
      {
        newInstance.addData = new varListInfoData[]
        {
          new varListInfoData { Item = new varListProperties { title = title } },
        };
      }

      return newInstance;
    }
  }
}
