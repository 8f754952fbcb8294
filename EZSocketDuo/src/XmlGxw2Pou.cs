/*
 * Wraps one deserialized projectTypesPou so that its name, type, title, comment, local labels and
 * bodies can be read and edited, while the underlying parser object is kept in step.
 * CreateInstance is the only way to build one: it copies fields out of the parser object, wraps
 * each body and takes a snapshot of the serialized XML text. Edits made through Comment, Marge and
 * AddAutoGenerationProgram write back into that same parser object, which AddXmlPouData then
 * appends to a project's pou array. The XmlText snapshot is taken once, at creation, and later
 * edits do not refresh it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Gxw2XmlParser;

namespace EZSocketDuo
{
    internal class XmlGxw2Pou
    {
        /// <summary>
        /// Upper bound in characters for the stored comment; SetCommentField cuts longer text, so a
        /// 6000-character comment keeps only its first 5120 characters.
        /// </summary>
        private const int MaxLengthComment = 5120;

        private string name;
        private string title;
        private string comment;
        private pouType type = pouType.program;
        /// <summary>
        /// The parser object this wrapper edits in place; it is null only until CreateInstance
        /// assigns it, which is why the Comment setter checks it.
        /// </summary>
        private projectTypesPou xmlInstance;
        private string xmlText;

        public string Name
        {
            get { return name; }
        }

        public pouType Type
        {
            get { return type; }
        }

        public string Title
        {
            get { return title; }
        }

        public string Comment
        {
            get { return comment; }
            // Truncates first, then mirrors the truncated text into the XML documentation element,
            // but only once the parser object exists.
            set
            {
                SetCommentField(value);

                if (xmlInstance != null)
                {
                    ApplyCommentToXmlData();
                }
            }
        }

        public XmlGxw2LocalLabelList LocalLabelList { get; set; }
        public IEnumerable<Body> Bodys { get; set; }
        public string XmlText
        {
            get { return xmlText; }
        }

        /// <summary>
        /// Private, so instances come only from CreateInstance, which fills every field.
        /// </summary>
        private XmlGxw2Pou()
        {
        }

        public static XmlGxw2Pou CreateInstance(projectTypesPou xmlInstance)
        {
            XmlGxw2Pou instance = new XmlGxw2Pou();
            instance.type = xmlInstance.pouType;
            instance.name = xmlInstance.name;
            instance.title = ExtractTitle(xmlInstance);
            // Uses SetCommentField rather than the Comment setter because xmlInstance is not
            // assigned yet, so here only the wrapper's copy is truncated and the XML documentation
            // is left as read.
            instance.SetCommentField(ExtractComment(xmlInstance));

            // Program構成時はLocalLabelList
            if (xmlInstance.pouType == pouType.program)
            {
                // Only program POUs get a local label list; for functions and function blocks
                // LocalLabelList stays null, so Marge and DeleteLabelByName are meant for
                // programs.
                XmlGxw2LocalLabelList localLabelList = new XmlGxw2LocalLabelList(instance.name, instance.title, instance.comment);
                instance.LocalLabelList = localLabelList;
                if (xmlInstance.@interface != null)
                {
                    if (xmlInstance.@interface.Items != null)
                    {
                        foreach (varList targetInstance in xmlInstance.@interface.Items)
                        {
                            localLabelList.AddVariableList(targetInstance);
                        }
                    }
                }
            }

            // Body
            List<Body> bodys = new List<Body>();
            // A missing body array gives an empty list rather than null, so Bodys can be
            // enumerated right after creation.
            if (xmlInstance.body != null)
            {
                foreach (Gxw2XmlParser.body xmlBodyInstance in xmlInstance.body)
                {
                    Body addBody = new Body(xmlBodyInstance);
                    bodys.Add(addBody);
                }
            }
            instance.Bodys = bodys;

            // Assigned after the wrapper fields are filled; from here on, Comment edits are
            // written back to the XML.
            instance.xmlInstance = xmlInstance;

            string xmlText;
            XmlGxw2Utility.ConvertToText(xmlInstance, out xmlText);
            instance.xmlText = xmlText;

            return instance;
        }

        /// <summary>
        /// Reads the title only from the first addData entry; the result is null when addData, that
        /// entry or its title is absent.
        /// </summary>
        public static string ExtractTitle(projectTypesPou pou)
        {
            string title = null;
            if (pou.addData != null &&
                pou.addData[0] != null &&
                pou.addData[0].title != null)
            {
                title = pou.addData[0].title.name;
            }

            return title;
        }

        /// <summary>
        /// Takes the documentation element's InnerText, so any nested markup is flattened to plain
        /// text; the result is null when there is no documentation.
        /// </summary>
        public static string ExtractComment(projectTypesPou pou)
        {
            string comment = null;
            if (pou.documentation != null)
            {
                comment = pou.documentation.InnerText;
            }

            return comment;
        }

        /// <summary>
        /// Rebuilds the project's pou array with this wrapper's parser object added at the end; the
        /// existing pous keep their order.
        /// </summary>
        public static void AddXmlPouData(project targetProject, XmlGxw2Pou AddPou)
        {
            List<projectTypesPou> addPouList = new List<projectTypesPou>(targetProject.types.pous);
            addPouList.Add(AddPou.xmlInstance);
            targetProject.types.pous = addPouList.ToArray();
        }

        /// <summary>
        /// Merges local labels through LocalLabelList.Marge, then appends each of the other POU's
        /// bodies unless a body with the same XML text, compared case-insensitively, already exists
        /// here. Example: existing bodies A, B plus incoming B, C give A, B, C.
        /// </summary>
        public void Marge(XmlGxw2Pou margePou)
        {
            // ローカル変数リスト
            LocalLabelList.Marge(xmlInstance, margePou.LocalLabelList);

            // ボディー
            List<Body> mergeTarget = new List<Body>();
            foreach (var pouBody in margePou.Bodys)
            {
                if (Bodys.FirstOrDefault(x => x.XmlText.Equals(pouBody.XmlText, System.StringComparison.OrdinalIgnoreCase)) == null)
                {
                    mergeTarget.Add(pouBody);
                }
            }
            var bodys = new List<Body>(Bodys);
            bodys.AddRange(mergeTarget);
            Bodys = bodys;
            // Rebuilds the XML body array from the merged list so the serialized POU matches
            // Bodys.
            xmlInstance.body = ConvertBodysToXmlData(Bodys);
        }
        /// <summary>
        /// Gives null rather than an empty array when there are no bodies, so an empty list leaves
        /// the parser's body field null; otherwise the order of the input is kept.
        /// </summary>
        public static body[] ConvertBodysToXmlData(IEnumerable<Body> bodys)
        {
            body[] instance = null;
            if (bodys != null)
            {
                int bodyCount = bodys.Count();
                if (bodyCount > 0)
                {
                    instance = new body[bodyCount];
                    for (int i = 0; i < bodyCount; i++)
                    {
                        instance[i] = bodys.ElementAt(i).GetXmlInstance();
                    }
                }
            }
            return instance;
        }

        public void DeleteLabelByName(string delName)
        {
            LocalLabelList.DeleteLabelByName(delName);
        }
        /// <summary>
        /// Flattens the variables of every interface varList into one list, skipping null lists and
        /// lists with no variables. It reads xmlInstance directly, so unlike LocalLabelList it
        /// works for every POU type.
        /// </summary>
        public List<varListPlainVariable> GetVariableList()
        {
            var variableList = new List<varListPlainVariable>();
            if (xmlInstance.@interface != null)
            {
                if (xmlInstance.@interface.Items != null)
                {
                    foreach (Gxw2XmlParser.varList variableTopList in xmlInstance.@interface.Items)
                    {
                        if ((variableTopList != null) &&
                            (variableTopList.variable != null) &&
                            (0 < variableTopList.variable.Length))
                        {
                            variableList.AddRange(variableTopList.variable);
                        }
                    }
                }
            }

            return variableList;
        }

        /// <summary>
        /// Puts the uneditable-comment body at index 0, ahead of all existing bodies, and rewrites
        /// the XML body array to match; each call inserts another such body.
        /// </summary>
        public void AddAutoGenerationProgram()
        {
            List<Body> bodyList = new List<Body>(Bodys);
            bodyList.Insert(0, Body.CreateUneditableCommentBody());
            Bodys = bodyList;
            xmlInstance.body = ConvertBodysToXmlData(Bodys);
        }

        /// <summary>
        /// Null and empty comments pass through unchanged; only text longer than MaxLengthComment
        /// is cut.
        /// </summary>
        private void SetCommentField(string newComment)
        {
            string proceccedComment = newComment;
            if (!string.IsNullOrEmpty(proceccedComment) && (proceccedComment.Length > MaxLengthComment))
            {
                proceccedComment = proceccedComment.Remove(MaxLengthComment);
            }

            comment = proceccedComment;
        }

        /// <summary>
        /// Returns without writing when there is nothing to store and no element to clear.
        /// Otherwise it creates the documentation element on demand and overwrites its text, so
        /// setting an empty comment blanks an existing element instead of removing it.
        /// </summary>
        private void ApplyCommentToXmlData()
        {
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

#region public class
        /// <summary>
        /// Pairs one parser body object with its serialized text; Marge uses that text as the
        /// body's identity when it detects duplicates.
        /// </summary>
        public class Body
        {
            private Gxw2XmlParser.body xmlInstance;
            private string xmlText;
            public string XmlText
            {
                get { return xmlText; }
            }

            public Body(Gxw2XmlParser.body xmlInstance)
            {
                this.xmlInstance = xmlInstance;
                string xmlText;
                // The text is captured once here and does not change if the parser object is
                // edited later.
                XmlGxw2Utility.ConvertToText(this.xmlInstance, out xmlText);
                this.xmlText = xmlText;
            }

            public Gxw2XmlParser.body GetXmlInstance()
            {
                return xmlInstance;
            }

            public static Body CreateUneditableCommentBody()
            {
                return CreateBodyByID("XRID_UNEDITABLECOMMENT_POUBODY");
            }
            /// <summary>
            /// Reads the XML text stored under resourceId in XmlResource, converts it into a parser
            /// body and wraps it in a Body.
            /// </summary>
            public static Body CreateBodyByID(string resourceId)
            {
                string text = XmlResource.ResourceManager.GetString(resourceId);
                body instance;
                XmlGxw2Utility.ConvertToObject(text, out instance);
                return new Body(instance);
            }
        }

        #endregion public class
    }
}
