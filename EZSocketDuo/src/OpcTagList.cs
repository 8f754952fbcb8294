/*
 * Holds a project name and its OPC tag list; both stay null until assigned.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace EZSocketDuo
{
  public class OpcTagList
  {
    public string             ProjectName { get; set; }
    public List<OpcTag>  Tags      { get; set; }
  }
}
