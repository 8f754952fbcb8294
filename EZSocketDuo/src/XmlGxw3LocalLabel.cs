/*
 * Builds local labels from parsed variable elements: CreateInstance picks the class type from the
 * constant and retain flags, loads the label's items from the variable, keeps that variable as the
 * backing XML element and then refreshes the cached XML text. Any failure along the way, including
 * a failed item load, gives null instead of an exception.
 */
using System;
using System.Collections.Generic;

namespace EZSocketDuo
{
  internal class XmlGxw3LocalLabel : XmlGxw3Label
  {
    private XmlGxw3LocalLabel()
    {
    }

    public static XmlGxw3LocalLabel CreateInstance(bool isConstant, bool isRetain, Gxw3XmlParser.varListPlainVariable variable)
    {
      XmlGxw3LocalLabel newInstance;
      try
      {
        newInstance = new XmlGxw3LocalLabel();
        // The class type is set before TryLoadItems runs, so the load step already sees the final
        // type.
        newInstance.classType = GetClassType(isConstant, isRetain);

        if (!newInstance.TryLoadItems(variable))
        {
          // A failed load is sent through the catch below, so the caller gets null rather than a
          // half-built label.
          throw new Exception();
        }

        newInstance.xmlInstance = variable;
        newInstance.UpdateXmlText();
      }
      catch (Exception)
      {
        newInstance = null;
      }

      return newInstance;
    }

    private static readonly List<LabelClassType> localLabelClassTypeTable = new List<LabelClassType>()
    {
      LabelClassType.Var,
      LabelClassType.VarConstant,
      LabelClassType.VarRetain,
    };

    /// <summary>
    /// Constant wins over retain: with both flags true the result is VarConstant, and with neither
    /// it is Var.
    /// </summary>
    private static LabelClassType GetClassType(bool isConstant, bool isRetain)
    {
      LabelClassType classType = LabelClassType.None;
      if (isConstant)
      {
        classType = LabelClassType.VarConstant;
      }
      else if (isRetain)
      {
        classType = LabelClassType.VarRetain;
      }
      else
      {
        classType = LabelClassType.Var;
      }
      return classType;
    }

    public override LabelClassType ClassType
    {
      get { return base.ClassType; }
    }
  }
}
