/*
 * Holds the local labels of one GXW2 program: the labels made from its interface variable lists and
 * those lists themselves, which stay the objects of the program's interface so that edits and
 * deletions reach the XML. Marge adds the other list's labels that this list lacks, each in a new
 * local variable list, and writes the lists back into the program's interface. Twin of
 * XmlGxw3LocalLabelList, except that loaded lists are never joined: a joined list would still be
 * written beside the one it was joined into.
 */
using System.Collections.Generic;
using System.Linq;

namespace EZSocketDuo
{
    internal class XmlGxw2LocalLabelList : IXmlLabelList<XmlGxw2LocalLabel>
    {
        private string dataName = string.Empty;
        private string title = string.Empty;
        private string comment = string.Empty;
        private IEnumerable<XmlGxw2LocalLabel> labels = null;
        private List<Gxw2XmlParser.varList> varListArray = new List<Gxw2XmlParser.varList>();

        public XmlGxw2LocalLabelList(string name, string title, string comment)
        {
            this.Initialize();

            this.dataName = name;
            this.title = title;
            this.comment = comment;
        }

        public string DataName
        {
            get { return this.dataName; }
            set { this.dataName = value; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public string Comment
        {
            get { return this.comment; }
            set { this.comment = value; }
        }

        public IEnumerable<XmlGxw2LocalLabel> Labels
        {
            get { return this.labels; }
        }

        /// <summary>
        /// Adds the labels of one variable list; labels that cannot be loaded are skipped.
        /// </summary>
        public void AddVariableList(Gxw2XmlParser.varList variableList)
        {
            List<XmlGxw2LocalLabel> list = new List<XmlGxw2LocalLabel>(this.labels);
            if (variableList.variable != null)
            {
                foreach (var variable in variableList.variable)
                {
                    var label = XmlGxw2LocalLabel.CreateInstance(variableList.constant, variableList.retain, variable);
                    if (label != null)
                    {
                        list.Add(label);
                    }
                }
            }
            this.labels = list;

            this.varListArray.Add(variableList);
        }

        /// <summary>
        /// Adds the labels of margeList that this list lacks and, when any was added, replaces the
        /// variable lists of the program's interface.
        /// </summary>
        public void Marge(Gxw2XmlParser.projectTypesPou pou, XmlGxw2LocalLabelList margeList)
        {
            this.ClearLineNumber();
            margeList.ClearLineNumber();

            List<XmlGxw2LocalLabel> mergeTarget = new List<XmlGxw2LocalLabel>();
            foreach (var label in margeList.Labels)
            {
                if (this.labels.FirstOrDefault(x => x.Equals(label)) == null)
                {
                    mergeTarget.Add(label);
                }
            }

            foreach (var label in mergeTarget)
            {
                bool isRetain = (label.ClassType == XmlGxw2Label.LabelClassType.VarRetain);
                Gxw2XmlParser.varList varList = XmlGxw2Utility.NewVarList(null, label.IsConstantLabel, isRetain, true, this.title);
                varList.variable = new Gxw2XmlParser.varListPlainVariable[] { label.GetXmlInstance() };
                this.AddVariableList(varList);
            }

            if (mergeTarget.Count > 0)
            {
                if (pou.@interface == null)
                {
                    pou.@interface = new Gxw2XmlParser.projectTypesPouInterface();
                }
                pou.@interface.Items = this.varListArray.ToArray();
            }

            this.NumberingLineNumber();
        }

        public void ClearLineNumber()
        {
            this.SetLineNumbers(false);
        }

        public void NumberingLineNumber()
        {
            this.SetLineNumbers(true);
        }

        public void DeleteLabelByName(string delName)
        {
            if (this.labels != null)
            {
                var delLabels = this.labels.Where(x => x.Name.Equals(delName, System.StringComparison.OrdinalIgnoreCase)).ToList();
                foreach (var delLabel in delLabels)
                {
                    this.DeleteLabel(delLabel);
                }
            }
        }

        public void DeleteLabel(XmlGxw2LocalLabel delLabel)
        {
            var delVariable = delLabel.GetXmlInstance();
            foreach (var varList in this.varListArray)
            {
                if (varList.variable != null)
                {
                    var variables = new List<Gxw2XmlParser.varListPlainVariable>(varList.variable);
                    if (variables.RemoveAll(x => x == delVariable) > 0)
                    {
                        varList.variable = variables.ToArray();
                    }
                }
            }

            var list = new List<XmlGxw2LocalLabel>(this.labels);
            list.Remove(delLabel);
            this.labels = list;
        }

        public void Initialize()
        {
            this.dataName = string.Empty;
            this.title = string.Empty;
            this.comment = string.Empty;
            this.labels = new List<XmlGxw2LocalLabel>();
        }

        /// <summary>
        /// Writes line numbers 1, 2, ... in list order, or 0 to every variable, building the
        /// addData chain where it is missing, and refreshes the labels' XML text.
        /// </summary>
        private void SetLineNumbers(bool numbering)
        {
            int line = 1;
            foreach (var varList in this.varListArray)
            {
                if (varList.variable == null)
                {
                    continue;
                }

                foreach (var variable in varList.variable)
                {
                    if (variable.addData == null)
                    {
                        variable.addData = new Gxw2XmlParser.addVariableData();
                    }
                    if (variable.addData.data == null)
                    {
                        variable.addData.data = new Gxw2XmlParser.addVariableDataData();
                        variable.addData.data.handleUnknown = "implementation";
                    }
                    if (variable.addData.data.lineNumber == null)
                    {
                        variable.addData.data.lineNumber = new Gxw2XmlParser.addVariableDataDataLineNumber();
                    }
                    variable.addData.data.lineNumber.value = (numbering ? line++ : 0).ToString();
                }
            }

            foreach (var label in this.labels)
            {
                label.UpdateXmlText();
            }
        }
    }
}
