/*
 * Wraps one POU element of a deserialized Gxw3XmlParser project and exposes its type, name, title
 * and comment, plus a serialized text snapshot of it. CreateInstance is the only way to build an
 * instance: it reads the header fields, builds a local label list for program POUs, wraps each
 * body in a Body, then stores the XML object and serializes it. Marge and AddAutoGenerationProgram
 * splice ladder items from another source into the first body. First they scan the receiving items
 * for the highest local ID and highest y coordinate. They then shift every incoming ID, ID
 * reference, numeric formal parameter and y coordinate by offsets derived from those values, and
 * rebuild the POU's body array from the Body wrappers. The Comment setter writes the truncated
 * comment straight into the wrapped XML object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
namespace EZSocketDuo
{
    internal class XmlGxw3Pou
    {
        /// <summary>
        /// Upper bound on the stored comment in characters: 5 * 1024 = 5120. SetCommentField keeps
        /// only this many characters.
        /// </summary>
        private const int MaxLengthComment = (5 * 1024);
        /// <summary>
        /// The default is never the final value, because CreateInstance overwrites it with the
        /// XML's pouType.
        /// </summary>
        private Gxw3XmlParser.pouType type = Gxw3XmlParser.pouType.program;
        private string name;
        private string title;
        /// <summary>
        /// Holds the comment after truncation to MaxLengthComment, so it can be shorter than the
        /// documentation text of the XML it came from.
        /// </summary>
        private string comment;
        /// <summary>
        /// The deserialized POU this object wraps. Marge, AddAutoGenerationProgram, GetVariableList
        /// and the Comment setter read or change it in place, and AddXmlPouData inserts this same
        /// reference into another project.
        /// </summary>
        private Gxw3XmlParser.projectTypesPou xmlInstance;
        /// <summary>
        /// Serialized form of xmlInstance taken once at the end of CreateInstance. Later edits
        /// through Comment, Marge or AddAutoGenerationProgram change xmlInstance but do not refresh
        /// this text.
        /// </summary>
        private string xmlText;
        public string Name { get { return name; } }
        public Gxw3XmlParser.pouType Type { get { return type; } }
        public string Title { get { return title; } }
        /// <summary>
        /// Setting first truncates the value to 5120 characters, then mirrors the result into the
        /// XML documentation element.
        /// </summary>
        public string Comment
        {
            get { return comment; }
            set
            {
                SetCommentField(value);
                // xmlInstance is null only while CreateInstance is still running, so after
                // construction every set also reaches the XML.
                if (xmlInstance != null) { ApplyCommentToXmlData(); }
            }
        }
        /// <summary>
        /// CreateInstance assigns this only for program POUs, so for other POU types it stays null
        /// until a caller sets it. Marge and DeleteLabelByName use it without a null check.
        /// </summary>
        public XmlGxw3LocalLabelList LocalLabelList { get; set; }
        /// <summary>
        /// One wrapper per XML body, in the XML's order, or null when the POU had no body array.
        /// Marge and AddAutoGenerationProgram use only the first entry and expect its Item to be a
        /// ladder (bodyLD) body.
        /// </summary>
        public IEnumerable<Body> Bodys { get; set; }
        public string XmlText { get { return xmlText; } }

        /// <summary>
        /// Private so that every instance comes from CreateInstance, which fills the fields in the
        /// order they depend on each other.
        /// </summary>
        private XmlGxw3Pou() { }
        /// <summary>
        /// Builds the wrapper from a deserialized POU. Header fields are read first because the
        /// label list for a program POU is created from name, title and comment. Each body is then
        /// wrapped, and the XML object is attached and serialized last.
        /// </summary>
        public static XmlGxw3Pou CreateInstance(Gxw3XmlParser.projectTypesPou xmlInstance)
        {
            XmlGxw3Pou instance = new XmlGxw3Pou();
            instance.type = xmlInstance.pouType;
            instance.name = xmlInstance.name;
            // Null when addData has no pouProperties entry.
            instance.title = ExtractTitle(xmlInstance);
            // A documentation text longer than 5120 characters is shortened here, but the XML
            // itself keeps the full text because xmlInstance is not attached yet.
            instance.SetCommentField(ExtractComment(xmlInstance));
            if (xmlInstance.pouType == Gxw3XmlParser.pouType.program)
            {
                // The label list receives the already truncated comment, not the raw documentation
                // text.
                XmlGxw3LocalLabelList labelList = new XmlGxw3LocalLabelList(instance.name, instance.title, instance.comment);
                instance.LocalLabelList = labelList;
                // A missing interface or item array leaves the label list empty rather than
                // failing.
                if (xmlInstance.@interface != null && xmlInstance.@interface.Items != null)
                {
                    // Each var list is handed over in XML order, so the labels keep the order of
                    // the interface section.
                    foreach (Gxw3XmlParser.varList item in xmlInstance.@interface.Items) { labelList.AddVariableList(item); }
                }
            }
            // With no body array, Bodys stays null, and ConvertBodysToXmlData maps that back to a
            // null body array.
            if (xmlInstance.body != null)
            {
                List<Body> bodyList = new List<Body>();
                foreach (Gxw3XmlParser.body item in xmlInstance.body)
                {
                    // Each Body serializes its body immediately, so wrapping costs one
                    // serialization per body.
                    bodyList.Add(new Body(item));
                }
                instance.Bodys = bodyList;
            }
            // Attached only after SetCommentField ran, so building the instance never writes the
            // truncated comment back into the XML.
            instance.xmlInstance = xmlInstance;
            string xmlText;
            // The snapshot is taken after all reading is done, and nothing in this class updates
            // it afterwards.
            XmlGxw3Utility.ConvertToText<Gxw3XmlParser.projectTypesPou>(xmlInstance, out xmlText);
            instance.xmlText = xmlText;
            return instance;
        }
        /// <summary>
        /// Returns the title of the first pouProperties entry found in addData, or null when there
        /// is none. addData is iterated without a null check, so the POU must carry an addData
        /// array.
        /// </summary>
        public static string ExtractTitle(Gxw3XmlParser.projectTypesPou pou)
        {
            string title = null;
            foreach (Gxw3XmlParser.pouInfoData data in pou.addData)
            {
                // The first match wins and the loop stops, so any later pouProperties entries are
                // ignored.
                if (data.Item is Gxw3XmlParser.pouProperties) { title = (data.Item as Gxw3XmlParser.pouProperties).title; break; }
            }
            return title;
        }
        /// <summary>
        /// Returns the documentation element's inner text, or null when the POU has no
        /// documentation element. The value is returned untruncated.
        /// </summary>
        public static string ExtractComment(Gxw3XmlParser.projectTypesPou pou)
        {
            string comment = null;
            if (pou.documentation != null) { comment = pou.documentation.InnerText; }
            return comment;
        }
        /// <summary>
        /// Appends AddPou's XML object, by reference, to the end of the project's pous array. The
        /// array is copied into a list, extended and copied back. Because the same object is
        /// shared, later edits made through AddPou also show in targetProject.
        /// targetProject.types.pous must be non-null, because the List constructor throws
        /// ArgumentNullException on null.
        /// </summary>
        public static void AddXmlPouData(Gxw3XmlParser.project targetProject, XmlGxw3Pou AddPou)
        {
            List<Gxw3XmlParser.projectTypesPou> projectTypesPou = new List<Gxw3XmlParser.projectTypesPou>(targetProject.types.pous);
            projectTypesPou.Add(AddPou.xmlInstance);
            // A new array replaces the old one, so callers holding the old array do not see the
            // added POU.
            targetProject.types.pous = projectTypesPou.ToArray();
        }
        /// <summary>
        /// Appends the first ladder body of margePou to this POU's first ladder body. Local labels
        /// are merged first. The incoming items are then shifted past this POU's highest local ID
        /// and highest y, and appended after the existing items. Finally the POU's body array is
        /// rebuilt. margePou's XML objects are modified in place by the shift.
        /// </summary>
        public void Marge(XmlGxw3Pou margePou)
        {
            // The label list receives this POU's XML object together with the other POU's label
            // list. This call requires LocalLabelList to be non-null.
            LocalLabelList.Marge(this.xmlInstance, margePou.LocalLabelList);
            // Bodys must be non-null and non-empty: the List constructor rejects null, and
            // indexing an empty list throws ArgumentOutOfRangeException.
            List<Body> bodysList = new List<Body>(this.Bodys);
            // If the first body's Item is not a bodyLD, the as cast yields null and the following
            // access throws NullReferenceException.
            Gxw3XmlParser.bodyLD bodyLDOld = (bodysList[0].GetXmlInstance().Item as Gxw3XmlParser.bodyLD);
            // Offsets come from the receiving items. With a highest local ID of 7 and a highest y
            // of 40, every incoming ID gets +8 and every incoming y gets +50.
            ulong nextLocalID = GetNextLocalId(bodyLDOld.Items);
            // The offsets must be computed before the merge, because afterwards the scanned items
            // would include the shifted incoming ones.
            decimal nextPosition = GetNextPosition(bodyLDOld.Items);

            List<Body> margedbodysList = new List<Body>(margePou.Bodys);
            // The same bodyLD requirement applies to the other POU's first body.
            Gxw3XmlParser.bodyLD bodyLD = (margedbodysList[0].GetXmlInstance().Item as Gxw3XmlParser.bodyLD);
            // Shifting happens in place. Since IDs are offset rather than renumbered, incoming IDs
            // 1 and 2 become 9 and 10 when the offset is 8.
            ChangeBody(bodyLD.Items, nextLocalID, nextPosition);

            // Existing items come first and the shifted incoming items follow. A null array on
            // either side counts as empty.
            List<object> newBodyItemsList = new List<object>(bodyLDOld.Items ?? new object[0]);
            if (bodyLD.Items != null)
            {
                List<object> margedbodyItemsList = new List<object>(bodyLD.Items);
                newBodyItemsList.AddRange(margedbodyItemsList);
            }
            // The array is written into the existing bodyLD object, which the Body wrapper in
            // Bodys also holds, so Bodys[0] sees the merged items.
            bodyLDOld.Items = newBodyItemsList.ToArray();

            // Rebuilds xmlInstance.body from the wrappers, so the XML body array and Bodys list
            // the same objects in the same order.
            this.xmlInstance.body = ConvertBodysToXmlData(this.Bodys);
        }
        /// <summary>
        /// Maps each wrapper to its XML body, in order. Returns null, not an empty array, when
        /// bodys is null or empty.
        /// </summary>
        public static Gxw3XmlParser.body[] ConvertBodysToXmlData(IEnumerable<Body> bodys)
        {
            Gxw3XmlParser.body[] xmlInstance = null;
            if (bodys != null)
            {
                // Count and ElementAt each enumerate the sequence. For a List, ElementAt indexes
                // directly, so the loop costs no extra passes.
                int bodyListCount = bodys.Count();
                if (0 < bodyListCount)
                {
                    xmlInstance = new Gxw3XmlParser.body[bodyListCount];
                    for (int i = 0; i < bodyListCount; i++) { xmlInstance[i] = bodys.ElementAt(i).GetXmlInstance(); }
                }
            }
            return xmlInstance;
        }
        /// <summary>
        /// Delegates to the label list, so it needs LocalLabelList to be non-null, which
        /// CreateInstance guarantees only for program POUs.
        /// </summary>
        public void DeleteLabelByName(string delName)
        {
            LocalLabelList.DeleteLabelByName(delName);
        }
        /// <summary>
        /// Flattens the variable arrays of every var list in the XML interface into one new list,
        /// keeping their order. A missing interface, item array or var list, or an empty variable
        /// array, contributes nothing. A POU without variables therefore yields an empty list,
        /// never null.
        /// </summary>
        public List<Gxw3XmlParser.varListPlainVariable> GetVariableList()
        {
            List<Gxw3XmlParser.varListPlainVariable> varList = new List<Gxw3XmlParser.varListPlainVariable>();
            // Reads the live XML object, so it reflects any changes made to the interface after
            // construction.
            if (this.xmlInstance.@interface != null)
            {
                if (this.xmlInstance.@interface.Items != null)
                {
                    foreach (Gxw3XmlParser.varList item in this.xmlInstance.@interface.Items)
                    {
                        if (item != null)
                        {
                            if (item.variable != null && 0 < item.variable.Length)
                            {
                                varList.AddRange(item.variable);
                            }
                        }
                    }
                }
            }
            return varList;
        }
        /// <summary>
        /// Puts the items of a freshly loaded template body in front of this POU's first ladder
        /// body. The offsets come from the template items, and this POU's own items are shifted by
        /// them. The template therefore keeps its IDs and positions, and the existing program moves
        /// past it. A second call prepends another copy and shifts the existing items again.
        /// </summary>
        public void AddAutoGenerationProgram()
        {
            // The template is parsed from resources on each call, so the spliced items are new
            // objects that no other POU shares. Its first body must be a bodyLD.
            Gxw3XmlParser.bodyLD bodyLDInitialState = (XmlGxw3Pou.Body.CreateUneditableCommentBody().GetXmlInstance().Item as Gxw3XmlParser.bodyLD);
            // Example: if the template holds local IDs up to 3 and y values up to 20, the existing
            // items get +4 on every ID and +30 on every y.
            ulong nextLocalID = GetNextLocalId(bodyLDInitialState.Items);
            decimal nextPosition = GetNextPosition(bodyLDInitialState.Items);

            List<Body> bodysList = new List<Body>(this.Bodys);
            // As in Marge, only the first body is used, and its Item must be a bodyLD.
            Gxw3XmlParser.bodyLD bodyLD = (bodysList[0].GetXmlInstance().Item as Gxw3XmlParser.bodyLD);
            // Shifts this POU's own items in place before the template items are placed in front
            // of them.
            ChangeBody(bodyLD.Items, nextLocalID, nextPosition);

            // Template items lead the new array. The template's Items array goes straight into the
            // List constructor, so it must be non-null.
            List<object> newBodyItemsList = new List<object>(bodyLDInitialState.Items);
            if (bodyLD.Items != null)
            {
                List<object> margedbodyItemsList = new List<object>(bodyLD.Items);
                newBodyItemsList.AddRange(margedbodyItemsList);
            }
            // Unlike Marge, the combined array is stored in this POU's own bodyLD, so Bodys[0] now
            // holds the template followed by the shifted program.
            bodyLD.Items = newBodyItemsList.ToArray();

            // Keeps xmlInstance.body in step with Bodys, in the same way Marge does.
            this.xmlInstance.body = ConvertBodysToXmlData(this.Bodys);
        }
        /// <summary>
        /// Stores the comment, keeping only its first 5120 characters. Null and empty values pass
        /// through unchanged. For example, a 6000-character comment is stored as its first 5120
        /// characters.
        /// </summary>
        private void SetCommentField(string newComment)
        {
            string comment = newComment;
            if (!string.IsNullOrEmpty(comment) && (comment.Length > MaxLengthComment))
            {
                // Remove from index 5120 drops everything after the first 5120 characters.
                comment = comment.Remove(MaxLengthComment);
            }
            this.comment = comment;
        }
        /// <summary>
        /// Copies the stored comment into the XML documentation element. With no comment and no
        /// element, nothing is created, so a POU without documentation stays without it. When an
        /// element already exists, even a null or empty comment is assigned to its InnerText.
        /// </summary>
        private void ApplyCommentToXmlData()
        {
            // Returns early only when both the comment is empty and the element is absent.
            if (string.IsNullOrEmpty(comment) && xmlInstance.documentation == null) { return; }
            /****************************************
            * ドキュメント要素がない場合は生成
            ****************************************/
            if (xmlInstance.documentation == null)
            {
                // Creates the element on demand, so a non-empty comment can be added to a POU that
                // had no documentation.
                xmlInstance.documentation = XmlGxw3Utility.XmlComment.CreateInstance();
            }
            // Stores the truncated value, so the XML's documentation never exceeds 5120 characters
            // after a set.
            xmlInstance.documentation.InnerText = comment;
        }
        /// <summary>
        /// Returns one above the highest local ID found among the items. An empty or null item
        /// array gives 0 + 1 = 1.
        /// </summary>
        private ulong GetNextLocalId(object[] bodyItems)
        {
            ulong highValue = GetLocalIdOnHighValue(bodyItems);
            return highValue + 1;
        }
        /// <summary>
        /// Collects the local IDs found in the items: each element's own localId, and the IDs in
        /// the addData of its connection points. It also collects action-block action IDs, block
        /// parameter-information IDs and left-rail info-data IDs. Items of any other type are
        /// ignored. Returns the largest, or 0 when nothing was collected.
        /// </summary>
        private ulong GetLocalIdOnHighValue(object[] bodyItems)
        {
            List<ulong> localIDList = new List<ulong>();
            // A null array is treated as empty, so the result is 0.
            foreach (object item in bodyItems ?? new object[0])
            {
                // Action blocks add their own ID, the IDs on their input point, and each action's
                // ID together with the IDs on that action's output point.
                if (item is Gxw3XmlParser.bodyFBDActionBlock)
                {
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDActionBlock).localId);
                    if ((item as Gxw3XmlParser.bodyFBDActionBlock).connectionPointIn != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDActionBlock).connectionPointIn.addData, localIDList);
                    }
                    if ((item as Gxw3XmlParser.bodyFBDActionBlock).action != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDActionBlockAction action in (item as Gxw3XmlParser.bodyFBDActionBlock).action)
                        {
                            localIDList.Add(action.localId);
                            if (action.connectionPointOut != null)
                            {
                                SetLocalIdListFromConnectInfo(action.connectionPointOut.addData, localIDList);
                            }
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDBlock)
                {
                    // Blocks add their own ID, the IDs on the connection points of their inputs,
                    // in-outs and outputs, and the parameter-information IDs in addData.
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDBlock).localId);
                    if ((item as Gxw3XmlParser.bodyFBDBlock).inputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDBlockVariable variable in (item as Gxw3XmlParser.bodyFBDBlock).inputVariables)
                        {
                            if (variable.connectionPointIn != null)
                            {
                                SetLocalIdListFromConnectInfo(variable.connectionPointIn.addData, localIDList);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDBlock).inOutVariables != null)
                    {
                        // In-out variables can carry both an input and an output connection point,
                        // and both are scanned.
                        foreach (Gxw3XmlParser.bodyFBDBlockVariable1 InOutVariable in (item as Gxw3XmlParser.bodyFBDBlock).inOutVariables)
                        {
                            if (InOutVariable.connectionPointIn != null)
                            {
                                SetLocalIdListFromConnectInfo(InOutVariable.connectionPointIn.addData, localIDList
);
                            }
                            if (InOutVariable.connectionPointOut != null)
                            {
                                SetLocalIdListFromConnectInfo(InOutVariable.connectionPointOut.addData, localIDList);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDBlock).outputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDBlockVariable2 outputVariable in (item as Gxw3XmlParser.bodyFBDBlock).outputVariables)
                        {
                            if (outputVariable.connectionPointOut != null)
                            {
                                SetLocalIdListFromConnectInfo(outputVariable.connectionPointOut.addData, localIDList);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDBlock).addData != null)
                    {
                        // Only addData entries whose Item is a parameterInformation array
                        // contribute, and their int IDs are converted to ulong.
                        foreach (Gxw3XmlParser.blockInfoData infoDatum in (item as Gxw3XmlParser.bodyFBDBlock).addData)
                        {
                            if (infoDatum.Item is Gxw3XmlParser.parameterInformation[])
                            {
                                if (infoDatum.Item is Gxw3XmlParser.parameterInformation[])
                                {
                                    foreach (Gxw3XmlParser.parameterInformation parameter in (infoDatum.Item as Gxw3XmlParser.parameterInformation[]))
                                    {
                                        localIDList.Add((ulong)parameter.localId);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDCoil)
                {
                    // Coils and contacts add their own ID and the IDs on both their input and
                    // output connection points.
                    localIDList.Add((item as Gxw3XmlParser.bodyLDCoil).localId);
                    if ((item as Gxw3XmlParser.bodyLDCoil).connectionPointIn != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyLDCoil).connectionPointIn.addData, localIDList);
                    }
                    if ((item as Gxw3XmlParser.bodyLDCoil).connectionPointOut != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyLDCoil).connectionPointOut.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDComment)
                {
                    // Comments, errors and labels have no connection points, so only their own ID
                    // counts.
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDComment).localId);
                }
                else if (item is Gxw3XmlParser.bodyFBDConnector)
                {
                    // Connectors, jumps, out-variables and returns have only an input connection
                    // point to scan.
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDConnector).localId);
                    if ((item as Gxw3XmlParser.bodyFBDConnector).connectionPointIn != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDConnector).connectionPointIn.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDContact)
                {
                    localIDList.Add((item as Gxw3XmlParser.bodyLDContact).localId);
                    if ((item as Gxw3XmlParser.bodyLDContact).connectionPointIn != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyLDContact).connectionPointIn.addData, localIDList);
                    }
                    if ((item as Gxw3XmlParser.bodyLDContact).connectionPointOut != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyLDContact).connectionPointOut.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDContinuation)
                {
                    // Continuations and in-variables have only an output connection point to scan.
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDContinuation).localId);
                    if ((item as Gxw3XmlParser.bodyFBDContinuation).connectionPointOut != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDContinuation).connectionPointOut.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDError)
                {
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDError).localId);
                }
                else if (item is Gxw3XmlParser.bodyFBDInOutVariable)
                {
                    // In-out variables scan both connection points.
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDInOutVariable).localId);
                    if ((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointIn != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointIn.addData, localIDList);
                    }
                    if ((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointOut != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointOut.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDInVariable)
                {
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDInVariable).localId);
                    if ((item as Gxw3XmlParser.bodyFBDInVariable).connectionPointOut != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDInVariable).connectionPointOut.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDJump)
                {
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDJump).localId);
                    if ((item as Gxw3XmlParser.bodyFBDJump).connectionPointIn != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDJump).connectionPointIn.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDLabel)
                {
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDLabel).localId);
                }
                else if (item is Gxw3XmlParser.bodyLDLeftPowerRail)
                {
                    // A left power rail adds its own ID, the non-null info-data IDs in its
                    // addData, and the IDs on each of its output connection points.
                    localIDList.Add((item as Gxw3XmlParser.bodyLDLeftPowerRail).localId);
                    if ((item as Gxw3XmlParser.bodyLDLeftPowerRail).addData != null)
                    {
                        foreach (Gxw3XmlParser.powerRailInfoData infoDatum in (item as Gxw3XmlParser.bodyLDLeftPowerRail).addData)
                        {
                            if (infoDatum.Item != null)
                            {
                                // Info-data IDs are int and are converted to ulong.
                                localIDList.Add((ulong)infoDatum.Item.localId);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyLDLeftPowerRail).connectionPointOut != null)
                    {
                        foreach (Gxw3XmlParser.bodyLDLeftPowerRailConnectionPointOut connectInfo in (item as Gxw3XmlParser.bodyLDLeftPowerRail).connectionPointOut)
                        {
                            SetLocalIdListFromConnectInfo(connectInfo.addData, localIDList);
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDOutVariable)
                {
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDOutVariable).localId);
                    if ((item as Gxw3XmlParser.bodyFBDOutVariable).connectionPointIn != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDOutVariable).connectionPointIn.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDReturn)
                {
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDReturn).localId);
                    if ((item as Gxw3XmlParser.bodyFBDReturn).connectionPointIn != null)
                    {
                        SetLocalIdListFromConnectInfo((item as Gxw3XmlParser.bodyFBDReturn).connectionPointIn.addData, localIDList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDRightPowerRail)
                {
                    // A right power rail has an array of input connection points, and each one is
                    // scanned.
                    localIDList.Add((item as Gxw3XmlParser.bodyLDRightPowerRail).localId);
                    if ((item as Gxw3XmlParser.bodyLDRightPowerRail).connectionPointIn != null)
                    {
                        foreach (Gxw3XmlParser.connectionPointIn connectPointInInfo in (item as Gxw3XmlParser.bodyLDRightPowerRail).connectionPointIn)
                        {
                            SetLocalIdListFromConnectInfo(connectPointInInfo.addData, localIDList);
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDVendorElement)
                {
                    // Vendor elements are handled like blocks but have no parameter-information
                    // data.
                    localIDList.Add((item as Gxw3XmlParser.bodyFBDVendorElement).localId);
                    if ((item as Gxw3XmlParser.bodyFBDVendorElement).inputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDVendorElementVariable Variable in (item as Gxw3XmlParser.bodyFBDVendorElement).inputVariables)
                        {
                            if (Variable.connectionPointIn != null)
                            {
                                SetLocalIdListFromConnectInfo(Variable.connectionPointIn.addData, localIDList);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDVendorElement).inOutVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDVendorElementVariable1 InOutVariable in (item as Gxw3XmlParser.bodyFBDVendorElement).inOutVariables)
                        {
                            if (InOutVariable.connectionPointIn != null)
                            {
                                SetLocalIdListFromConnectInfo(InOutVariable.connectionPointIn.addData, localIDList);
                            }
                            if (InOutVariable.connectionPointOut != null)
                            {
                                SetLocalIdListFromConnectInfo(InOutVariable.connectionPointOut.addData, localIDList);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDVendorElement).outputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDVendorElementVariable2 OutputVariable in (item as Gxw3XmlParser.bodyFBDVendorElement).outputVariables)
                        {
                            if (OutputVariable.connectionPointOut != null)
                            {
                                SetLocalIdListFromConnectInfo(OutputVariable.connectionPointOut.addData, localIDList);
                            }
                        }
                    }
                }
            }
            /****************************************
            * ソート
            ****************************************/
            localIDList.Sort();
            // After an ascending sort the last entry is the maximum. LastOrDefault yields 0 for an
            // empty list, which GetNextLocalId turns into 1.
            return localIDList.LastOrDefault();
        }
        /// <summary>
        /// Adds the localId of each non-null Item in the connection-point info data, converted to
        /// ulong. A null array adds nothing.
        /// </summary>
        private void SetLocalIdListFromConnectInfo(Gxw3XmlParser.connectionPointInfoData[] connectInfoDatas, List<ulong> localIDList)
        {
            if (connectInfoDatas != null)
            {
                foreach (Gxw3XmlParser.connectionPointInfoData Connectioninfo in connectInfoDatas)
                {
                    if (Connectioninfo.Item != null)
                    {
                        localIDList.Add((ulong)Connectioninfo.Item.localId);
                    }
                }
            }
        }
        /// <summary>
        /// Places the incoming items 10 units past the highest y found. A highest y of 40 gives 50,
        /// and an empty list gives 0 + 10 = 10.
        /// </summary>
        private decimal GetNextPosition(object[] bodyItems)
        {
            decimal highValue = GetPositionOnHighValue(bodyItems);
            return highValue + 10;
        }
        /// <summary>
        /// Collects the y of each recognized element's position, and the y of each waypoint of
        /// connections on its input connection points. Output connection points and action entries
        /// are not read. Returns the largest value, or 0 when nothing was collected.
        /// </summary>
        private decimal GetPositionOnHighValue(object[] bodyItems)
        {
            List<decimal> positionList = new List<decimal>();
            // A null array is treated as empty.
            foreach (object item in bodyItems ?? new object[0])
            {
                if (item is Gxw3XmlParser.bodyFBDActionBlock)
                {
                    // position is dereferenced without a check, so every element of a listed type
                    // must carry a position.
                    positionList.Add((item as Gxw3XmlParser.bodyFBDActionBlock).position.y);
                    if ((item as Gxw3XmlParser.bodyFBDActionBlock).connectionPointIn != null)
                    {
                        SetPositionListFromConnectInfo((item as Gxw3XmlParser.bodyFBDActionBlock).connectionPointIn.Items, positionList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDBlock)
                {
                    // For blocks only the input and in-out connection points are read. Outputs add
                    // no waypoints here.
                    positionList.Add((item as Gxw3XmlParser.bodyFBDBlock).position.y);
                    if ((item as Gxw3XmlParser.bodyFBDBlock).inputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDBlockVariable variable in (item as Gxw3XmlParser.bodyFBDBlock).inputVariables)
                        {
                            if (variable.connectionPointIn != null)
                            {
                                SetPositionListFromConnectInfo(variable.connectionPointIn.Items, positionList);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDBlock).inOutVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDBlockVariable1 InOutVariable in (item as Gxw3XmlParser.bodyFBDBlock).inOutVariables)
                        {
                            if (InOutVariable.connectionPointIn != null)
                            {
                                SetPositionListFromConnectInfo(InOutVariable.connectionPointIn.Items, positionList
);
                            }
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDCoil)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyLDCoil).position.y);
                    if ((item as Gxw3XmlParser.bodyLDCoil).connectionPointIn != null)
                    {
                        SetPositionListFromConnectInfo((item as Gxw3XmlParser.bodyLDCoil).connectionPointIn.Items, positionList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDComment)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDComment).position.y);
                }
                else if (item is Gxw3XmlParser.bodyFBDConnector)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDConnector).position.y);
                    if ((item as Gxw3XmlParser.bodyFBDConnector).connectionPointIn != null)
                    {
                        SetPositionListFromConnectInfo((item as Gxw3XmlParser.bodyFBDConnector).connectionPointIn.Items, positionList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDContact)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyLDContact).position.y);
                    if ((item as Gxw3XmlParser.bodyLDContact).connectionPointIn != null)
                    {
                        SetPositionListFromConnectInfo((item as Gxw3XmlParser.bodyLDContact).connectionPointIn.Items, positionList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDContinuation)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDContinuation).position.y);
                }
                else if (item is Gxw3XmlParser.bodyFBDError)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDError).position.y);
                }
                else if (item is Gxw3XmlParser.bodyFBDInOutVariable)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDInOutVariable).position.y);
                    if ((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointIn != null)
                    {
                        SetPositionListFromConnectInfo((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointIn.Items, positionList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDInVariable)
                {
                    // In-variables, continuations, left rails and the elements without connection
                    // points contribute only their own y.
                    positionList.Add((item as Gxw3XmlParser.bodyFBDInVariable).position.y);
                }
                else if (item is Gxw3XmlParser.bodyFBDJump)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDJump).position.y);
                    if ((item as Gxw3XmlParser.bodyFBDJump).connectionPointIn != null)
                    {
                        SetPositionListFromConnectInfo((item as Gxw3XmlParser.bodyFBDJump).connectionPointIn.Items, positionList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDLabel)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDLabel).position.y);
                }
                else if (item is Gxw3XmlParser.bodyLDLeftPowerRail)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyLDLeftPowerRail).position.y);
                }
                else if (item is Gxw3XmlParser.bodyFBDOutVariable)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDOutVariable).position.y);
                    if ((item as Gxw3XmlParser.bodyFBDOutVariable).connectionPointIn != null)
                    {
                        SetPositionListFromConnectInfo((item as Gxw3XmlParser.bodyFBDOutVariable).connectionPointIn.Items, positionList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDReturn)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyFBDReturn).position.y);
                    if ((item as Gxw3XmlParser.bodyFBDReturn).connectionPointIn != null)
                    {
                        SetPositionListFromConnectInfo((item as Gxw3XmlParser.bodyFBDReturn).connectionPointIn.Items, positionList);
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDRightPowerRail)
                {
                    positionList.Add((item as Gxw3XmlParser.bodyLDRightPowerRail).position.y);
                    if ((item as Gxw3XmlParser.bodyLDRightPowerRail).connectionPointIn != null)
                    {
                        // Each input connection point of the right rail contributes its waypoints.
                        foreach (Gxw3XmlParser.connectionPointIn connectPointInInfo in (item as Gxw3XmlParser.bodyLDRightPowerRail).connectionPointIn)
                        {
                            SetPositionListFromConnectInfo(connectPointInInfo.Items, positionList);
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDVendorElement)
                {
                    // Vendor elements contribute their own y and the waypoints of their input and
                    // in-out connection points.
                    positionList.Add((item as Gxw3XmlParser.bodyFBDVendorElement).position.y);
                    if ((item as Gxw3XmlParser.bodyFBDVendorElement).inputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDVendorElementVariable Variable in (item as Gxw3XmlParser.bodyFBDVendorElement).inputVariables)
                        {
                            if (Variable.connectionPointIn != null)
                            {
                                SetPositionListFromConnectInfo(Variable.connectionPointIn.Items, positionList);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDVendorElement).inOutVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDVendorElementVariable1 InOutVariable in (item as Gxw3XmlParser.bodyFBDVendorElement).inOutVariables)
                        {
                            if (InOutVariable.connectionPointIn != null)
                            {
                                SetPositionListFromConnectInfo(InOutVariable.connectionPointIn.Items, positionList
);
                            }
                        }
                    }
                }
            }
            /****************************************
            * ソート
            ****************************************/
            positionList.Sort();
            // The last entry after sorting is the maximum, and LastOrDefault yields 0 for an empty
            // list.
            return positionList.LastOrDefault();
        }

        /// <summary>
        /// Adds the y of each waypoint of each connection object in the array. Objects of other
        /// types, connections without positions, and a null array add nothing.
        /// </summary>
        private void SetPositionListFromConnectInfo(object[] objects, List<decimal> positionList)
        {
            if (objects != null)
            {
                foreach (object connectPointInTmpInfo in objects)
                {
                    if (connectPointInTmpInfo is Gxw3XmlParser.connection)
                    {
                        if ((connectPointInTmpInfo as Gxw3XmlParser.connection).position != null)
                        {
                            foreach (Gxw3XmlParser.position pos in (connectPointInTmpInfo as Gxw3XmlParser.connection).position)
                            {
                                positionList.Add(pos.y);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shifts each recognized element in place by adding nextLocalID to its localId and to
        /// every ID reference it holds. These are connection refLocalIds, connection-point info
        /// IDs, parameter-information and rail info IDs, and numeric formal parameters. It also
        /// adds nextPosition to its y and to connection waypoint y. References and targets get the
        /// same offset, so links within the set stay intact: a contact with ID 2 wired to a rail
        /// with ID 1 becomes 10 wired to 9 with offset 8. x is unchanged.
        /// </summary>
        private void ChangeBody(object[] bodyItems, ulong nextLocalID, decimal nextPosition)
        {
            // A null array leaves nothing to shift.
            if (bodyItems == null) { return; }
            foreach (object item in bodyItems)
            {
                if (item is Gxw3XmlParser.bodyFBDActionBlock)
                {
                    (item as Gxw3XmlParser.bodyFBDActionBlock).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDActionBlock).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDActionBlock).connectionPointIn != null)
                    {
                        // Connection references and waypoints are shifted first, then the IDs held
                        // in the input point's info data.
                        UpdateConnection((item as Gxw3XmlParser.bodyFBDActionBlock).connectionPointIn.Items, nextLocalID, nextPosition);
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDActionBlock).connectionPointIn.addData, nextLocalID);
                    }
                    if ((item as Gxw3XmlParser.bodyFBDActionBlock).action != null)
                    {
                        // Each action's ID is shifted along with the IDs on its output connection
                        // point.
                        foreach (Gxw3XmlParser.bodyFBDActionBlockAction action in (item as Gxw3XmlParser.bodyFBDActionBlock).action)
                        {
                            action.localId += nextLocalID;
                            if (action.connectionPointOut != null)
                            {
                                UpdateConnectInfo(action.connectionPointOut.addData, nextLocalID);
                            }
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDBlock)
                {
                    (item as Gxw3XmlParser.bodyFBDBlock).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDBlock).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDBlock).inputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDBlockVariable variable in (item as Gxw3XmlParser.bodyFBDBlock).inputVariables)
                        {
                            if (variable.connectionPointIn != null)
                            {
                                UpdateConnection(variable.connectionPointIn.Items, nextLocalID, nextPosition);
                                UpdateConnectInfo(variable.connectionPointIn.addData, nextLocalID);
                            }
                            // The formal parameter is shifted whether or not the variable has an
                            // input connection point.
                            variable.formalParameter = UpdateFormalParameter(variable.formalParameter, nextLocalID);
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDBlock).inOutVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDBlockVariable1 InOutVariable in (item as Gxw3XmlParser.bodyFBDBlock).inOutVariables)
                        {
                            if (InOutVariable.connectionPointIn != null)
                            {
                                UpdateConnection(InOutVariable.connectionPointIn.Items, nextLocalID, nextPosition);
                                UpdateConnectInfo(InOutVariable.connectionPointIn.addData, nextLocalID);
                            }
                            // In-out variables shift their input references, their formal
                            // parameter and the IDs on their output connection point.
                            InOutVariable.formalParameter = UpdateFormalParameter(InOutVariable.formalParameter,
nextLocalID);
                            if (InOutVariable.connectionPointOut != null)
                            {
                                UpdateConnectInfo(InOutVariable.connectionPointOut.addData, nextLocalID);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDBlock).outputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDBlockVariable2 outputVariable in (item as Gxw3XmlParser.bodyFBDBlock).outputVariables)
                        {
                            // Outputs have no connection entries of their own to move, only a
                            // formal parameter and the IDs on their output point.
                            outputVariable.formalParameter = UpdateFormalParameter(outputVariable.formalParameter, nextLocalID);
                            if (outputVariable.connectionPointOut != null)
                            {
                                UpdateConnectInfo(outputVariable.connectionPointOut.addData, nextLocalID);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDBlock).addData != null)
                    {
                        foreach (Gxw3XmlParser.blockInfoData infoDatum in (item as Gxw3XmlParser.bodyFBDBlock).addData)
                        {
                            if (infoDatum.Item is Gxw3XmlParser.parameterInformation[])
                            {
                                if (infoDatum.Item is Gxw3XmlParser.parameterInformation[])
                                {
                                    foreach (Gxw3XmlParser.parameterInformation parameter in (infoDatum.Item as Gxw3XmlParser.parameterInformation[]))
                                    {
                                        // Parameter-information IDs are int, so the offset is
                                        // converted to int before being added. Their formal
                                        // parameters are shifted the same way.
                                        parameter.localId += (int)nextLocalID;
                                        parameter.formalParameter = UpdateFormalParameter(parameter.formalParameter, nextLocalID);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDCoil)
                {
                    (item as Gxw3XmlParser.bodyLDCoil).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyLDCoil).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyLDCoil).connectionPointIn != null)
                    {
                        UpdateConnection((item as Gxw3XmlParser.bodyLDCoil).connectionPointIn.Items, nextLocalID, nextPosition);
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyLDCoil).connectionPointIn.addData, nextLocalID);
                    }
                    if ((item as Gxw3XmlParser.bodyLDCoil).connectionPointOut != null)
                    {
                        // Output connection points carry only info-data IDs here, with no
                        // connection entries or waypoints to move.
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyLDCoil).connectionPointOut.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDComment)
                {
                    (item as Gxw3XmlParser.bodyFBDComment).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDComment).position.y += nextPosition;
                }
                else if (item is Gxw3XmlParser.bodyFBDConnector)
                {
                    (item as Gxw3XmlParser.bodyFBDConnector).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDConnector).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDConnector).connectionPointIn != null)
                    {
                        UpdateConnection((item as Gxw3XmlParser.bodyFBDConnector).connectionPointIn.Items, nextLocalID, nextPosition);
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDConnector).connectionPointIn.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDContact)
                {
                    (item as Gxw3XmlParser.bodyLDContact).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyLDContact).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyLDContact).connectionPointIn != null)
                    {
                        UpdateConnection((item as Gxw3XmlParser.bodyLDContact).connectionPointIn.Items, nextLocalID, nextPosition);
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyLDContact).connectionPointIn.addData, nextLocalID);
                    }
                    if ((item as Gxw3XmlParser.bodyLDContact).connectionPointOut != null)
                    {
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyLDContact).connectionPointOut.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDContinuation)
                {
                    (item as Gxw3XmlParser.bodyFBDContinuation).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDContinuation).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDContinuation).connectionPointOut != null)
                    {
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDContinuation).connectionPointOut.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDError)
                {
                    (item as Gxw3XmlParser.bodyFBDError).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDError).position.y += nextPosition;
                }
                else if (item is Gxw3XmlParser.bodyFBDInOutVariable)
                {
                    (item as Gxw3XmlParser.bodyFBDInOutVariable).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDInOutVariable).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointIn != null)
                    {
                        UpdateConnection((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointIn.Items, nextLocalID, nextPosition);
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointIn.addData, nextLocalID);
                    }
                    if ((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointOut != null)
                    {
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDInOutVariable).connectionPointOut.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDInVariable)
                {
                    (item as Gxw3XmlParser.bodyFBDInVariable).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDInVariable).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDInVariable).connectionPointOut != null)
                    {
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDInVariable).connectionPointOut.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDJump)
                {
                    (item as Gxw3XmlParser.bodyFBDJump).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDJump).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDJump).connectionPointIn != null)
                    {
                        UpdateConnection((item as Gxw3XmlParser.bodyFBDJump).connectionPointIn.Items, nextLocalID, nextPosition);
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDJump).connectionPointIn.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDLabel)
                {
                    (item as Gxw3XmlParser.bodyFBDLabel).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDLabel).position.y += nextPosition;
                }
                else if (item is Gxw3XmlParser.bodyLDLeftPowerRail)
                {
                    (item as Gxw3XmlParser.bodyLDLeftPowerRail).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyLDLeftPowerRail).position.y += nextPosition;
                    // Left rails have only output connection points. Each one has its formal
                    // parameter and info-data IDs shifted.
                    if ((item as Gxw3XmlParser.bodyLDLeftPowerRail).connectionPointOut != null)
                    {
                        foreach (Gxw3XmlParser.bodyLDLeftPowerRailConnectionPointOut connectInfo in (item as Gxw3XmlParser.bodyLDLeftPowerRail).connectionPointOut)
                        {
                            connectInfo.formalParameter = UpdateFormalParameter(connectInfo.formalParameter,
nextLocalID);
                            UpdateConnectInfo(connectInfo.addData, nextLocalID);
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyLDLeftPowerRail).addData != null)
                    {
                        foreach (Gxw3XmlParser.powerRailInfoData infoDatum in (item as Gxw3XmlParser.bodyLDLeftPowerRail).addData)
                        {
                            if (infoDatum.Item != null)
                            {
                                // Rail info-data IDs are int and receive the offset converted to
                                // int.
                                infoDatum.Item.localId += (int)nextLocalID;
                            }
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDOutVariable)
                {
                    (item as Gxw3XmlParser.bodyFBDOutVariable).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDOutVariable).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDOutVariable).connectionPointIn != null)
                    {
                        UpdateConnection((item as Gxw3XmlParser.bodyFBDOutVariable).connectionPointIn.Items, nextLocalID, nextPosition);
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDOutVariable).connectionPointIn.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDReturn)
                {
                    (item as Gxw3XmlParser.bodyFBDReturn).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDReturn).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDReturn).connectionPointIn != null)
                    {
                        UpdateConnection((item as Gxw3XmlParser.bodyFBDReturn).connectionPointIn.Items, nextLocalID, nextPosition);
                        UpdateConnectInfo((item as Gxw3XmlParser.bodyFBDReturn).connectionPointIn.addData, nextLocalID);
                    }
                }
                else if (item is Gxw3XmlParser.bodyLDRightPowerRail)
                {
                    (item as Gxw3XmlParser.bodyLDRightPowerRail).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyLDRightPowerRail).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyLDRightPowerRail).connectionPointIn != null)
                    {
                        // Connection entries of every input point are shifted in a first pass and
                        // their info-data IDs in a second. The two passes touch different fields.
                        foreach (Gxw3XmlParser.connectionPointIn connectPointInInfo in (item as Gxw3XmlParser.bodyLDRightPowerRail).connectionPointIn)
                        {
                            UpdateConnection(connectPointInInfo.Items, nextLocalID, nextPosition);
                        }
                        foreach (Gxw3XmlParser.connectionPointIn connectPointInInfo in (item as Gxw3XmlParser.bodyLDRightPowerRail).connectionPointIn)
                        {
                            UpdateConnectInfo(connectPointInInfo.addData, nextLocalID);
                        }
                    }
                }
                else if (item is Gxw3XmlParser.bodyFBDVendorElement)
                {
                    (item as Gxw3XmlParser.bodyFBDVendorElement).localId += nextLocalID;
                    (item as Gxw3XmlParser.bodyFBDVendorElement).position.y += nextPosition;
                    if ((item as Gxw3XmlParser.bodyFBDVendorElement).inputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDVendorElementVariable Variable in (item as Gxw3XmlParser.bodyFBDVendorElement).inputVariables)
                        {
                            if (Variable.connectionPointIn != null)
                            {
                                UpdateConnection(Variable.connectionPointIn.Items, nextLocalID, nextPosition);
                                UpdateConnectInfo(Variable.connectionPointIn.addData, nextLocalID);
                            }
                            // Vendor element variables follow the same rules as block variables.
                            Variable.formalParameter = UpdateFormalParameter(Variable.formalParameter, nextLocalID);
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDVendorElement).inOutVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDVendorElementVariable1 InOutVariable in (item as Gxw3XmlParser.bodyFBDVendorElement).inOutVariables)
                        {
                            if (InOutVariable.connectionPointIn != null)
                            {
                                UpdateConnection(InOutVariable.connectionPointIn.Items, nextLocalID, nextPosition);
                                UpdateConnectInfo(InOutVariable.connectionPointIn.addData, nextLocalID);
                            }
                            InOutVariable.formalParameter = UpdateFormalParameter(InOutVariable.formalParameter,
nextLocalID);
                            if (InOutVariable.connectionPointOut != null)
                            {
                                UpdateConnectInfo(InOutVariable.connectionPointOut.addData, nextLocalID);
                            }
                        }
                    }
                    if ((item as Gxw3XmlParser.bodyFBDVendorElement).outputVariables != null)
                    {
                        foreach (Gxw3XmlParser.bodyFBDVendorElementVariable2 OutputVariable in (item as Gxw3XmlParser.bodyFBDVendorElement).outputVariables)
                        {
                            OutputVariable.formalParameter = UpdateFormalParameter(OutputVariable.formalParameter, nextLocalID);
                            if (OutputVariable.connectionPointOut != null)
                            {
                                UpdateConnectInfo(OutputVariable.connectionPointOut.addData, nextLocalID);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For each connection object, refLocalId gets the offset so it still points at its shifted
        /// target. A numeric formalParameter is shifted too, and each waypoint's y moves by
        /// nextPosition. Non-connection objects and a null array are skipped.
        /// </summary>
        private void UpdateConnection(object[] objects, ulong nextLocalID, decimal nextPosition)
        {
            if (objects != null)
            {
                foreach (object connectPointInTmpInfo in objects)
                {
                    if (connectPointInTmpInfo is Gxw3XmlParser.connection)
                    {
                        (connectPointInTmpInfo as Gxw3XmlParser.connection).refLocalId += nextLocalID;
                        (connectPointInTmpInfo as Gxw3XmlParser.connection).formalParameter = UpdateFormalParameter((connectPointInTmpInfo as Gxw3XmlParser.connection).formalParameter, nextLocalID);
                        if ((connectPointInTmpInfo as Gxw3XmlParser.connection).position != null)
                        {
                            foreach (Gxw3XmlParser.position pos in (connectPointInTmpInfo as Gxw3XmlParser.connection).position)
                            {
                                pos.y += nextPosition;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the offset, converted to int, to the localId of each non-null info Item. A null
        /// array is skipped.
        /// </summary>
        private void UpdateConnectInfo(Gxw3XmlParser.connectionPointInfoData[] connectInfoDatas, ulong nextLocalID)
        {
            if (connectInfoDatas != null)
            {
                foreach (Gxw3XmlParser.connectionPointInfoData Connectioninfo in connectInfoDatas)
                {
                    if (Connectioninfo.Item != null)
                    {
                        Connectioninfo.Item.localId += (int)nextLocalID;
                    }
                }
            }
        }
        /// <summary>
        /// Treats a formal parameter made only of ASCII digits as an ID and shifts it by the
        /// offset: "3" with offset 8 becomes "11". Names such as "IN1", the empty string and null
        /// are returned unchanged, because the pattern requires at least one digit and nothing
        /// else.
        /// </summary>
        private string UpdateFormalParameter(string formalParameter, ulong nextLocalID)
        {
            const string regular = "^[0-9]+$";
            if (formalParameter != null && Regex.IsMatch(formalParameter, regular))
            {
                // The arithmetic is done in decimal, so the sum of a digit string and a ulong
                // offset does not need an integer parse.
                formalParameter = (Convert.ToDecimal(formalParameter) + nextLocalID).ToString();
            }
            return formalParameter;
        }
        /// <summary>
        /// Pairs one XML body with a serialized snapshot taken at construction. GetXmlInstance
        /// returns the live object, so in-place edits such as those made by Marge and
        /// AddAutoGenerationProgram are not reflected in XmlText.
        /// </summary>
        public class Body
        {
            private Gxw3XmlParser.body xmlInstance;
            private string xmlText;
            public string XmlText { get { return xmlText; } }

            public Body(Gxw3XmlParser.body xmlInstance)
            {
                this.xmlInstance = xmlInstance;
                string xmlText;
                // The snapshot is taken once, when the wrapper is built.
                XmlGxw3Utility.ConvertToText<Gxw3XmlParser.body>(this.xmlInstance, out xmlText);
                this.xmlText = xmlText;
            }
            /// <summary>
            /// Returns the wrapped object itself, so changes made through it affect every holder of
            /// that object, including the POU's XML.
            /// </summary>
            public Gxw3XmlParser.body GetXmlInstance()
            {
                return xmlInstance;
            }
            /// <summary>
            /// Loads the template body stored under the fixed resource ID used below, and returns a
            /// new wrapper on each call.
            /// </summary>
            public static XmlGxw3Pou.Body CreateUneditableCommentBody()
            {
                return CreateBodyByID("XRID_UNEDITABLECOMMENT_POUBODY_GXW3");
            }
            /// <summary>
            /// Reads an XML project string from the resource table, deserializes it into a
            /// throwaway project, and wraps the first body of its first POU. The resource must
            /// therefore hold a project with at least one POU that has a body. Each call parses the
            /// text anew, so callers never share the returned objects.
            /// </summary>
            public static XmlGxw3Pou.Body CreateBodyByID(string resourceId)
            {
                string xml = XmlResource.ResourceManager.GetString(resourceId);
                Gxw3XmlParser.project tmpProject;
                XmlGxw3Utility.ConvertToObject<Gxw3XmlParser.project>(xml, out tmpProject);
                // Only the first POU's first body is kept. The rest of the temporary project is
                // discarded.
                return new Body(tmpProject.types.pous[0].body[0]);
            }
        }
    }
}
