/*
 * Wraps one structure data type of the Gxw2XmlParser project. It holds the structure's name,
 * title, comment, member labels, the backing data type element and that element's serialized text.
 * SetVariableList attaches the element, loads members sorted by line number and caches the text;
 * the static helpers read the title, comment and member count and append a structure to a project.
 * Comment changes are cut to 5120 characters and, once an element is attached, written into its
 * documentation; XmlText stays as serialized by the last SetVariableList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using XmlParser = Gxw2XmlParser;

namespace EZSocketDuo
{
  using StructData = XmlParser.projectTypesDataType;
  using StructMemData = XmlParser.varListPlainVariable;

  internal class XmlGxw2Struct : IXmlLabelList<XmlGxw2StructMember>
  {
    /// <summary>
    /// Longer comments keep only their first 5120 characters.
    /// </summary>
    private const int MaxLengthComment = 5120;

    private string dataName = string.Empty;
    private string title = string.Empty;
    private string comment = string.Empty;
    private IEnumerable<XmlGxw2StructMember> labels;
    private StructData xmlInstance;
    private string xmlText;
    private bool deleteFlg;

    public string DataName
    {
      get { return dataName; }
      set { dataName = value; }
    }
    public string Title
    {
      get { return title; }
      set { title = value; }
    }
    public string Comment
    {
      get { return comment; }
      set 
      { 
        
        // Before SetVariableList there is no element, so only the field changes.
        SetCommentField(value);
        if (xmlInstance != null)
        {
          ApplyCommentToXmlData();
        }
      }
    }
    public IEnumerable<XmlGxw2StructMember> Labels
    {
      get
      {
        return labels;
      }
    }
    public string XmlText
    {
      get
      {
        return xmlText;
      }
    }
    public bool DeleteFlg
    {
      get { return deleteFlg; }
      set { deleteFlg = value; }
    }

    /// <summary>
    /// The comment is assigned directly here, so the length limit is not applied; labels start as
    /// an empty list.
    /// </summary>
    public XmlGxw2Struct(string name, string title, string comment)
    {
      Initialize();

      dataName = name;
      this.title = title;
      this.comment = comment;
    }

    public static bool IsStructData(StructData structData)
    {
      bool isResult = false;
      // A data type counts as a structure only when baseType exists and its chosen item is
      // varListPlain.
      if (structData.baseType != null &&
        structData.baseType.ItemElementName == XmlParser.ItemChoiceType1.varListPlain)
      {
        isResult = true;
      }
      return isResult;
    }

    public static int GetStructMemberCount(StructData structData)
    {
      // -1 means not a structure, or no item or variable array; an empty array gives 0.
      int structMemCount = -1;

      if (IsStructData(structData) &&
        structData.baseType.Item != null)
      {
        if (structData.baseType.Item is XmlParser.varListPlain &&
          ((XmlParser.varListPlain)structData.baseType.Item).variable != null)
        {
          XmlParser.varListPlain structItem = structData.baseType.Item as XmlParser.varListPlain;
          structMemCount = structItem.variable.Length;
        }
      }
      return structMemCount;
    }

    /// <summary>
    /// xmlデータの構造体定義にxmlデータの構造体が追加されたを生成して、
    /// xmlデータの構造体定義に上書きする
    /// </summary>
    /// <param name="targetProject"></param>
    /// <param name="AddStruct"></param>
    public static void AddXmlStructData(XmlParser.project targetProject, XmlGxw2Struct AddStruct)
    {
      // Throws ArgumentNullException if dataTypes is null. AddStruct needs SetVariableList first,
      // or a null entry is appended.
      List<StructData> resultStructList = new List<StructData>(targetProject.types.dataTypes);
      resultStructList.Add(AddStruct.xmlInstance);
      targetProject.types.dataTypes = resultStructList.ToArray();
    }

    public void SetVariableList(StructData structData)
    {
      
      List<XmlGxw2StructMember> resultList = new List<XmlGxw2StructMember>();
      
      // Zero or -1 members skips loading, but the element is still attached and serialized below.
      if (GetStructMemberCount(structData) > 0)
      {
        XmlParser.varListPlain structItem = structData.baseType.Item as XmlParser.varListPlain;
        if (structItem.variable != null)
        {
          
          // The sort key is the parsed line number, and missing, blank or non-numeric values count
          // as 0. OrderBy is stable, so "3", "", "1" sort as "", "1", "3", with ties in document
          // order.
          Func<StructMemData, int> getLineNumber
              = (x) =>
          {
            if (x.addData != null &&
              x.addData.data != null &&
              x.addData.data.lineNumber != null &&
              !string.IsNullOrWhiteSpace(x.addData.data.lineNumber.value))
            {
              int lineNumber;
              if (!int.TryParse(x.addData.data.lineNumber.value, out lineNumber))
              {
                lineNumber = 0;
              }
              return lineNumber;
            }
            return 0;
          };

          foreach (StructMemData memberData in structItem.variable.OrderBy(getLineNumber))
          {
            XmlGxw2StructMember member;
            // Members whose CreateInstance returns null are dropped.
            member = XmlGxw2StructMember.CreateInstance
              (isConstant: false, isRetain: false, variable: memberData);
            if (member != null)
            {
              resultList.Add(member);
            }
          }
        }
      }

      this.xmlInstance = structData;
      string tempText;
      XmlGxw2Utility.ConvertToText
        (xmlInstance, out tempText);
      this.xmlText = tempText;
      this.labels = resultList;
    }

    public static string ExtractTitle(StructData structData)
    {
      string result = null;
      
      // Returns null when any link in the addData chain is missing.
      if (structData.addData != null &&
        structData.addData.data != null &&
        structData.addData.data.title != null)
      {
        result = structData.addData.data.title.name;
      }
      
      return result;
    }

    public static string ExtractComment(StructData structData)
    {
      string result = null;

      if (structData.documentation != null)
      {
        // InnerText joins all text nodes inside the documentation element.
        result = structData.documentation.InnerText;
      }
      
      return result;
    }

    public void Initialize()
    {
      dataName = string.Empty;
      title = string.Empty;
      comment = string.Empty;
      labels = new List<XmlGxw2StructMember>();
      deleteFlg = false;
    }

    private void SetCommentField(string newComment)
    {
      string cutResult = newComment;
      if (!string.IsNullOrEmpty(cutResult))
      {
        if (cutResult.Length > MaxLengthComment)
        {
          // Remove keeps characters 0 to 5119; null or empty input is stored unchanged.
          cutResult = cutResult.Remove(MaxLengthComment);
        }
      }
      comment = cutResult;
    }

    // documentationを展開して追加
    private void ApplyCommentToXmlData()
    {
      // An empty comment clears existing documentation text and adds none.
      if (string.IsNullOrEmpty(comment) && xmlInstance.documentation == null)
      { 
        return;
      }

      if (xmlInstance.documentation == null)
      {
        xmlInstance.documentation = XmlGxw2Utility.XmlComment.CreateInstance();
      }

      xmlInstance.documentation.InnerText = comment;
    }
  }
}
