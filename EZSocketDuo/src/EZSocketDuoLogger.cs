/*
 * Turns objects handed to the logger into log text. ConvertToString picks a format by runtime
 * type. Projects, workspaces, equipment templates, PLC info lists and string lists go through an
 * XmlSerializer. Units, equipment and label lists become comma-separated text by nesting: a unit
 * list becomes units, each unit becomes its equipment, and each equipment becomes its interface
 * and parameter label lists. Label lists are first flattened by GetLabelDataList into DataList
 * key/value rows, plus MemberData groups for structure members. DataList.ToStringForCsvFormat then
 * prints those rows in a fixed column order. Any other type falls back to the base logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace EZSocketDuo
{
    /// <summary>
    /// Logger subclass that only adds its own registry path and its own string conversion for the
    /// program's model types.
    /// </summary>
    class EZSocketDuoLogger : EZSocketLog.EZSocketLogger
    {
        private const string EZSocketDuoRegistryKey = @"SOFTWARE\MELVIRIX\EZSocketDuo\CurrentVersion\";

        public EZSocketDuoLogger()
        {
            // Hands this class's registry path to the base logger through the inherited
            // registryKeyLog field, before any logging call uses it.
            registryKeyLog = EZSocketDuoRegistryKey;
        }

        #region Private

        /// <summary>
        /// Type tests run in order and the first match wins, so a new type must go in a branch
        /// ahead of the final base fallback. Null input gives an empty string. Every XML branch
        /// builds a fresh XmlSerializer for the exact static type it tests, and ConvertToXmlText
        /// fills strData through its out parameter.
        /// </summary>
        protected override string ConvertToString(object obj)
        {
            string strData = string.Empty;

            if (obj == null)
            {
                strData = string.Empty;
            }
            else if (obj is IQwProject)
            {
                ConvertToXmlText(new XmlSerializer(typeof(IQwProject)), obj, out strData);
            }
            else if (obj is IQwWorkspace)
            {
                ConvertToXmlText(new XmlSerializer(typeof(IQwWorkspace)), obj, out strData);
            }
            else if (obj is Gxw2Project)
            {
                ConvertToXmlText(new XmlSerializer(typeof(Gxw2Project)), obj, out strData);
            }
            else if (obj is Gxw2Workspace)
            {
                ConvertToXmlText(new XmlSerializer(typeof(Gxw2Workspace)), obj, out strData);
            }
            else if (obj is List<InterfaceLabel>)
            {
                strData = ConvertToText((List<InterfaceLabel>)obj);
            }
            else if (obj is List<ParameterLabel>)
            {
                strData = ConvertToText((List<ParameterLabel>)obj);
            }
            else if (obj is Unit)
            {
                strData = ConvertToText((Unit)obj);
            }
            else if (obj is List<EquipmentTemplate>)
            {
                ConvertToXmlText(new XmlSerializer(typeof(List<EquipmentTemplate>)), obj, out strData);
            }
            else if (obj is List<Unit>)
            {
                strData = ConvertToText((List<Unit>)obj);
            }
            else if (obj is List<PlcInfo>)
            {
                ConvertToXmlText(new XmlSerializer(typeof(List<PlcInfo>)), obj, out strData);
            }
            else if (obj is List<string>)
            {
                ConvertToXmlText(new XmlSerializer(typeof(List<string>)), obj, out strData);
            }
            else
            {
                // Objects that match none of the types above are formatted by the base class.
                strData = base.ConvertToString(obj);
            }
            return strData;
        }

        /// <summary>
        /// Prints each unit followed by an extra blank line. A null list gives an empty string, and
        /// so does an empty list.
        /// </summary>
        private string ConvertToText(List<Unit> uList)
        {
            if (uList == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            foreach (Unit u in uList)
            {
                sb.AppendLine(ConvertToText(u));
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// For a unit named U1 the block starts "Unit", blank line, "Unit.Name,U1", blank line,
        /// followed by the text of its equipment list. A null unit gives an empty string.
        /// </summary>
        private string ConvertToText(Unit unit)
        {
            if (unit == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Unit");
            sb.AppendLine();
            sb.AppendLine("Unit.Name," + unit.Name);
            sb.AppendLine();
            // A null EquipmentList adds only an empty line, because the list overload returns an
            // empty string for null.
            sb.AppendLine(ConvertToText(unit.EquipmentList));
            return sb.ToString();
        }

        /// <summary>
        /// Same pattern as the unit list: each equipment block, then a blank line; null gives an
        /// empty string.
        /// </summary>
        private string ConvertToText(List<Equipment> eqList)
        {
            if (eqList == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            foreach (Equipment eq in eqList)
            {
                sb.AppendLine(ConvertToText(eq));
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes a header block with name, index and array-template flag, then the interface and
        /// parameter label sections. Boolean values print through ToString, for example
        /// "Equipment.IsArrayTemplate,True".
        /// </summary>
        private string ConvertToText(Equipment equip)
        {
            if (equip == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Equipment");
            sb.AppendLine();
            sb.AppendLine("Equipment.Name," + equip.Name);
            sb.AppendLine("Equipment.Index," + equip.Index.ToString());
            sb.AppendLine("Equipment.IsArrayTemplate," + equip.IsArrayTemplate.ToString());
            sb.AppendLine();
            sb.AppendLine(ConvertToText(equip.InterfaceList));
            sb.AppendLine();
            sb.AppendLine(ConvertToText(equip.ParameterList));

            return sb.ToString();
        }

        /// <summary>
        /// The two lists created here are replaced by the out parameters. When GetLabelDataList
        /// returns false (null input), the whole section is empty. Otherwise it prints a count
        /// line, a column header and one row per label, then one block per structure or
        /// array-of-structure label that has members.
        /// </summary>
        private string ConvertToText(List<InterfaceLabel> lblList)
        {
            StringBuilder sb = new StringBuilder();
            List<DataList> csInterfaceLabelList = new List<DataList>();
            List<MemberData> csStructureDataList = new List<MemberData>();
            if (!GetLabelDataList(lblList, out csInterfaceLabelList, out csStructureDataList))
            {
                return string.Empty;
            }

            sb.AppendLine("InterfaceLabelList,Count : " + csInterfaceLabelList.Count.ToString());
            sb.AppendLine("Name,RealName,DataType,Comment,IsGlobalLabel,LabelListName,Address,AccessRight,InitialValue,IsIOAccess,IsIOAccessVisible,IsMonitor,IsMonitorVisible");
            foreach (DataList csDataList in csInterfaceLabelList)
            {
                // The header string passed here must keep the same column names as the header line
                // above and the keys used in GetLabelDataList. Any name that does not match a key
                // prints an empty cell.
                sb.AppendLine(csDataList.ToStringForCsvFormat("Name,RealName,DataType,Comment,IsGlobalLabel,LabelListName,Address,AccessRight,InitialValue,IsIOAccess,IsIOAccessVisible,IsMonitor,IsMonitorVisible"));
            }
            sb.AppendLine();
            foreach (MemberData csMemberData in csStructureDataList)
            {
                sb.AppendLine("InterfaceLabel(Structure Member),Count :" + csMemberData.Count);
                // REALLABELNAME is filled only for array labels, so for plain structure labels
                // this line shows an empty real name.
                sb.AppendLine("LabelName : " + csMemberData.LABELNAME + ",RealLabelName : " + csMemberData.REALLABELNAME + ",DataType : " + csMemberData.DATATYPE);
                sb.AppendLine("Name,RealName,DataType,Comment,IsGlobalLabel,LabelListName,Address,AccessRight,InitialValue,IsIOAccess,IsIOAccessVisible,IsMonitor,IsMonitorVisible");
                // Member rows are read by index from 0 to Count-1, in the order GetLabelDataList
                // added them.
                for (int iIndex = 0; iIndex < csMemberData.Count; iIndex++)
                {
                    sb.AppendLine(csMemberData.Get(iIndex).ToStringForCsvFormat("Name,RealName,DataType,Comment,IsGlobalLabel,LabelListName,Address,AccessRight,InitialValue,IsIOAccess,IsIOAccessVisible,IsMonitor,IsMonitorVisible"));
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same layout as the interface section but with the parameter columns Value and
        /// IsParameter; a null list gives an empty string.
        /// </summary>
        private string ConvertToText(List<ParameterLabel> lblList)
        {
            StringBuilder sb = new StringBuilder();
            List<DataList> csParameterLabelList = new List<DataList>();
            if (!GetLabelDataList(lblList, out csParameterLabelList))
            {
                return string.Empty;
            }
            sb.AppendLine("ParameterLabelList,Count : " + csParameterLabelList.Count.ToString());
            sb.AppendLine("Name,RealName,DataType,Comment,IsGlobalLabel,LabelListName,Value,IsParameter");
            foreach (DataList csconstant in csParameterLabelList)
            {
                sb.AppendLine(csconstant.ToStringForCsvFormat("Name,RealName,DataType,Comment,IsGlobalLabel,LabelListName,Value,IsParameter"));
            }
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Holds the member rows of one structure or array-of-structure label, together with that
        /// label's name, real name and data type for the block heading.
        /// </summary>
        public class MemberData
        {

            public string LABELNAME { get; set; }

            public string REALLABELNAME { get; set; }

            public string DATATYPE { get; set; }

            public int Count
            {
                get
                {
                    return m_csMemberDataList.Count;
                }
            }

            public void Add(DataList csDataList)
            {
                m_csMemberDataList.Add(csDataList);
            }

            /// <summary>
            /// Indexes the underlying list directly, so an index outside 0..Count-1 throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public DataList Get(int iIndex)
            {
                return m_csMemberDataList[iIndex];
            }

            private List<DataList> m_csMemberDataList = new List<DataList>();
        }

        /// <summary>
        /// One output row: column name to text value. Values may be null and then print as empty
        /// cells.
        /// </summary>
        public class DataList
        {
            public int Count
            {
                get
                {
                    return m_csMemberList.Count;
                }
            }

            /// <summary>
            /// Uses Dictionary.Add, so adding the same key twice throws ArgumentException. Each
            /// column is therefore added once per row.
            /// </summary>
            public void Add(string szKey, string szValue)
            {
                m_csMemberList.Add(szKey, szValue);
            }

            /// <summary>
            /// A key that was never added throws KeyNotFoundException rather than returning null.
            /// </summary>
            public string Get(string szKey)
            {
                return m_csMemberList[szKey];
            }

            /// <summary>
            /// Walks the header names in order and writes each value followed by a comma, so every
            /// row ends with a trailing comma. For example, header "Name,Value" with only Name =
            /// "A" gives "A,,".
            /// </summary>
            public string ToStringForCsvFormat(string szHeader)
            {
                string szDataString = string.Empty;
                string[] szHeaderList = szHeader.Split(',');
                foreach (string szHeaderName in szHeaderList)
                {
                    if (m_csMemberList.ContainsKey(szHeaderName))
                    {
                        szDataString = szDataString + m_csMemberList[szHeaderName];
                    }
                    // Valueの中にもカンマがある可能性があるので、区切り処理は無条件で行う
                    szDataString = szDataString + ",";
                }
                return szDataString;
            }
            private Dictionary<string, string> m_csMemberList = new Dictionary<string, string>();
        }

        /// <summary>
        /// Both out lists are created before the null check, so callers get empty lists even when
        /// this returns false. Each label yields one row. Its DataType is compared by exact runtime
        /// type, so subclasses of StructureType or ArrayType fall into neither branch.
        /// </summary>
        private bool GetLabelDataList(List<InterfaceLabel> variableLabelList, out List<DataList> csInterfaceLabelList, out List<MemberData> csStructureDataList)
        {
            csInterfaceLabelList = new List<DataList>();
            csStructureDataList = new List<MemberData>();

            if (variableLabelList == null)
            {
                return false;
            }

            foreach (InterfaceLabel csLabel in variableLabelList)
            {
                DataList csInterfaceLabel = new DataList();
                csInterfaceLabel.Add("Name", csLabel.Name);
                csInterfaceLabel.Add("RealName", csLabel.RealName);
                csInterfaceLabel.Add("DataType", csLabel.DataType.ToString());
                csInterfaceLabel.Add("Comment", csLabel.Comment);
                csInterfaceLabel.Add("IsGlobalLabel", csLabel.IsGlobalLabel.ToString());
                csInterfaceLabel.Add("LabelListName", csLabel.LabelListName);
                csInterfaceLabel.Add("Address", csLabel.Address);
                csInterfaceLabel.Add("AccessRight", csLabel.AccessRight.ToString());
                csInterfaceLabel.Add("InitialValue", csLabel.InitialValue);
                csInterfaceLabel.Add("IsIOAccess", csLabel.IsIOAccess.ToString());
                csInterfaceLabel.Add("IsIOAccessVisible", csLabel.IsIOAccessVisible.ToString());
                csInterfaceLabel.Add("IsMonitor", csLabel.IsMonitor.ToString());
                csInterfaceLabel.Add("IsMonitorVisible", csLabel.IsMonitorVisible.ToString());
                csInterfaceLabelList.Add(csInterfaceLabel);
                // A structure label contributes one group holding a row for each label in the
                // structure's LabelList.
                if (typeof(StructureType) == csLabel.DataType.GetType())
                {
                    MemberData csStructureData = new MemberData();
                    csStructureData.LABELNAME = csLabel.Name;
                    csStructureData.DATATYPE = csLabel.DataType.ToString();

                    BaseLabel csInterfaceBaseLabel = csLabel;

                    StructureType structType = (StructureType)(csInterfaceBaseLabel.DataType);
                    foreach (InterfaceLabel csInterfaceLabel2 in structType.LabelList)
                    {
                        DataList csMemberData = new DataList();
                        csMemberData.Add("Name", csInterfaceLabel2.Name);
                        csMemberData.Add("RealName", csInterfaceLabel2.RealName);
                        csMemberData.Add("DataType", csInterfaceLabel2.DataType.ToString());
                        csMemberData.Add("Comment", csInterfaceLabel2.Comment);
                        csMemberData.Add("IsGlobalLabel", csInterfaceLabel2.IsGlobalLabel.ToString());
                        csMemberData.Add("LabelListName", csInterfaceLabel2.LabelListName);
                        csMemberData.Add("Address", csInterfaceLabel2.Address);
                        csMemberData.Add("AccessRight", csInterfaceLabel2.AccessRight.ToString());
                        csMemberData.Add("InitialValue", csInterfaceLabel2.InitialValue);
                        csMemberData.Add("IsIOAccess", csInterfaceLabel2.IsIOAccess.ToString());
                        csMemberData.Add("IsIOAccessVisible", csInterfaceLabel2.IsIOAccessVisible.ToString());
                        csMemberData.Add("IsMonitor", csInterfaceLabel2.IsMonitor.ToString());
                        csMemberData.Add("IsMonitorVisible", csInterfaceLabel2.IsMonitorVisible.ToString());
                        csStructureData.Add(csMemberData);
                    }
                    // Structures without members add no group, so no empty heading is printed
                    // later.
                    if (0 < csStructureData.Count)
                    {
                        csStructureDataList.Add(csStructureData);
                    }
                }
                else if (typeof(ArrayType) == csLabel.DataType.GetType())
                {
                    MemberData csStructureData = new MemberData();
                    csStructureData.LABELNAME = csLabel.Name;
                    csStructureData.REALLABELNAME = csLabel.RealName;
                    csStructureData.DATATYPE = csLabel.DataType.ToString();

                    BaseLabel csInterfaceBaseLabel = csLabel;

                    StructureType structType = null;

                    // Arrays of primitive elements collect no rows, so their group stays at Count
                    // 0 and is dropped below.
                    if (typeof(PrimitiveType) == ((ArrayType)(csInterfaceBaseLabel.DataType)).BaseType.GetType())
                    {
                    }
                    else if (typeof(StructureType) == ((ArrayType)(csInterfaceBaseLabel.DataType)).BaseType.GetType())
                    {
                        structType = (StructureType)(((ArrayType)(csInterfaceBaseLabel.DataType)).BaseType);

                        foreach (InterfaceLabel csInterfaceLabel2 in structType.LabelList)
                        {
                            DataList csMemberData = new DataList();
                            csMemberData.Add("Name", csInterfaceLabel2.Name);
                            csMemberData.Add("RealName", csInterfaceLabel2.RealName);
                            csMemberData.Add("DataType", csInterfaceLabel2.DataType.ToString());
                            csMemberData.Add("Comment", csInterfaceLabel2.Comment);
                            csMemberData.Add("IsGlobalLabel", csInterfaceLabel2.IsGlobalLabel.ToString());
                            csMemberData.Add("LabelListName", csInterfaceLabel2.LabelListName);
                            csMemberData.Add("Address", csInterfaceLabel2.Address);
                            csMemberData.Add("AccessRight", csInterfaceLabel2.AccessRight.ToString());
                            csMemberData.Add("InitialValue", csInterfaceLabel2.InitialValue);
                            csMemberData.Add("IsIOAccess", csInterfaceLabel2.IsIOAccess.ToString());
                            csMemberData.Add("IsIOAccessVisible", csInterfaceLabel2.IsIOAccessVisible.ToString());
                            csMemberData.Add("IsMonitor", csInterfaceLabel2.IsMonitor.ToString());
                            csMemberData.Add("IsMonitorVisible", csInterfaceLabel2.IsMonitorVisible.ToString());
                            csStructureData.Add(csMemberData);
                        }
                    }
                    if (0 < csStructureData.Count)
                    {
                        csStructureDataList.Add(csStructureData);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one row per parameter label with the eight parameter columns. It returns false
        /// with an empty list only for null input.
        /// </summary>
        private bool GetLabelDataList(List<ParameterLabel> constLabelList, out List<DataList> csParameterLabelList)
        {
            csParameterLabelList = new List<DataList>();

            if (constLabelList == null)
            {
                return false;
            }

            foreach (ParameterLabel csLabel in constLabelList)
            {
                DataList csConstant = new DataList();
                csConstant.Add("Name", csLabel.Name);
                csConstant.Add("RealName", csLabel.RealName);
                csConstant.Add("DataType", csLabel.DataType.ToString());
                csConstant.Add("Comment", csLabel.Comment);
                csConstant.Add("IsGlobalLabel", csLabel.IsGlobalLabel.ToString());
                csConstant.Add("LabelListName", csLabel.LabelListName);
                csConstant.Add("Value", csLabel.Value);
                csConstant.Add("IsParameter", csLabel.IsParameter.ToString());
                csParameterLabelList.Add(csConstant);
            }

            return true;
        }

        #endregion
    }
}
