/*
 * Gives helpers for the Gxw2XmlParser model. ConvertToText and ConvertToObject turn any class to
 * and from UTF-8 XML text with XmlSerializer. XmlComment makes empty xhtml elements that serve as
 * documentation nodes, and NewVarList builds variable list elements that can carry title data.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using EZSocketDuo;
using System.Xml.Serialization;
using Gxw2XmlParser;
using System.Xml;

namespace EZSocketDuo
{
  using value = Gxw2XmlParser.value;
  using dataTypes = Gxw2XmlParser.projectTypesDataType;

  internal static class XmlGxw2Utility
  {
    internal class XmlComment : XmlElement
    {
      public static XmlComment CreateInstance()
      {
        XmlComment newInstance = new XmlComment();
        return newInstance;
      }

      /// <summary>
      /// No prefix, local name "xhtml", XHTML namespace; each instance gets its own new XmlDocument
      /// as owner.
      /// </summary>
      protected XmlComment()
        : base("", "xhtml", @"http://www.w3.org/1999/xhtml", new XmlDocument())
      {
      }
    }

    public static void ConvertToText<T>(T obj, out string text)
      where T : class
    {
      text = string.Empty;

      try
      {
        XmlSerializer serializer = new XmlSerializer(typeof(T));

        using (MemoryStream ms = new MemoryStream())
        {
          // A StreamWriter built with Encoding.UTF8 writes a byte order mark, and GetString keeps
          // it as a leading character of the returned text.
          using (StreamWriter sw = new StreamWriter(ms, Encoding.UTF8))
          {
            serializer.Serialize(sw, obj);
            Byte[] buf = ms.ToArray();
            text = Encoding.UTF8.GetString(buf);
          }
        }
      }
      catch
      {
        throw;
      }
    }

    public static void ConvertToObject<T>(string text, out T obj)
      where T : class
    {
      obj = default(T);

      try
      {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(text)))
        {
          // The "as" cast yields null when the deserialized object is not a T.
          obj = serializer.Deserialize(ms) as T;
        }
      }
      catch
      {
        throw;
      }
    }

    public static varList NewVarList
      (string name, bool isConstant, bool isRetain, bool isLocal, string title = null)
    {
      varList newInstance = null;

      // Local lists use the derived projectTypesPouInterfaceLocalVars type; all other lists are
      // plain varList objects.
      if (isLocal)
      {
        newInstance = new projectTypesPouInterfaceLocalVars();
      }
      else
      {
        newInstance = new varList();
      }

      newInstance.name = name;
      newInstance.constant = isConstant;
      newInstance.retain = isRetain;

      // A null title leaves addData unset, while any other title, even an empty one, builds the
      // whole addData chain with handleUnknown set to "implementation".
      if (title != null)
      {
        newInstance.addData = new addVarListConfig();
        newInstance.addData.data = new addVarListConfigData();
        newInstance.addData.data.handleUnknown = "implementation";
        newInstance.addData.data.title = new addVarListConfigDataTitle();
        newInstance.addData.data.title.name = title;
      }

      return newInstance;
    }
  }
}
