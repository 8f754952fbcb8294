/*
 * Stand-in for the engineering tool's COM automation server (the EZDuoApplication coclass of
 * src/EZDuoApplication.cs), compiled off Windows in its place. It is not the tool: it keeps
 * projects as small XML files on disk so that the library's own code runs and computes each
 * result from its input. A project file wraps the PLC type, title and mode and the project XML
 * last imported; a workspace is a folder with a marker file and a system-label store.
 * This file holds what every interface shares: the open project sessions of the process, the
 * project file and the merge of imported XML by object name. Methods no job calls return
 * E_NOTIMPL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace EZSocketDuo
{
    internal partial class EZDuoApplication : IEZDuoProject, IEZDuoObject, IEZDuoMSF_ServiceManager, IEZDuoMSF_SystemLabel, IEZDuoGXW3Application
    {
        private const int S_OK = 0;
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        // Sessions are seen by every EZDuoApplication object of the process: a job creates
        // several, and asks one whether a project another holds is open.
        private static readonly object sync = new object();
        private static readonly Dictionary<Guid, Session> sessions = new Dictionary<Guid, Session>();

        private class Session
        {
            public string Key;
            public string FilePath;
            public int Mode;
            public bool ReadOnly;
            public XDocument File;
            public bool Dirty;
        }

        private static string KeyOf(string path)
        {
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
        }

        private static int OpenCount(string path)
        {
            string key = KeyOf(path);
            lock (sync)
            {
                return sessions.Values.Count(s => s.Key == key);
            }
        }

        // Opens the project file as a session and writes its token into the first 16 bytes of
        // callID. Returns null when the file does not load.
        private static Session OpenSession(string key, string filePath, int mode, byte[] callID, out bool isReadOnly)
        {
            isReadOnly = false;
            XDocument file;
            try
            {
                file = XDocument.Load(filePath);
            }
            catch (Exception)
            {
                return null;
            }
            var session = new Session { Key = KeyOf(key), FilePath = filePath, Mode = mode, File = file };
            Guid token = Guid.NewGuid();
            lock (sync)
            {
                session.ReadOnly = sessions.Values.Any(s => s.Key == session.Key);
                sessions.Add(token, session);
            }
            Array.Copy(token.ToByteArray(), callID, 16);
            isReadOnly = session.ReadOnly;
            return session;
        }

        private static Session FindSession(byte[] callID)
        {
            if (callID == null || callID.Length < 16)
            {
                return null;
            }
            byte[] token = new byte[16];
            Array.Copy(callID, token, 16);
            lock (sync)
            {
                Session session;
                return sessions.TryGetValue(new Guid(token), out session) ? session : null;
            }
        }

        private static void CloseSession(byte[] callID)
        {
            byte[] token = new byte[16];
            Array.Copy(callID, token, 16);
            lock (sync)
            {
                sessions.Remove(new Guid(token));
            }
        }

        // Saves the session unless it is read-only: ok, or the code for a read-only session or for
        // a write that failed.
        private static int Save(Session session, int ok, int readOnly, int failed)
        {
            if (session.ReadOnly)
            {
                return readOnly;
            }
            try
            {
                Commit(session);
                return ok;
            }
            catch (IOException)
            {
                return failed;
            }
        }

        // Writes the session's file and registers the disclosed labels of a workspace project.
        private static void Commit(Session session)
        {
            session.File.Save(session.FilePath);
            session.Dirty = false;
            SyncSystemLabels(session.FilePath, ProjectXml(session.File));
        }

        private static XElement ProjectXml(XDocument file)
        {
            return file.Root.Elements().FirstOrDefault(e => e.Name.LocalName == "project");
        }

        // The child elements reached from parent through the given local names.
        private static IEnumerable<XElement> Children(XElement parent, params string[] path)
        {
            IEnumerable<XElement> found = new[] { parent };
            foreach (string name in path)
            {
                found = found.Elements().Where(e => e.Name.LocalName == name);
            }
            return found;
        }

        private static string NameOf(XElement element)
        {
            return (string)element.Attribute("name") ?? string.Empty;
        }

        // The child with the given local name, made in the parent's namespace when missing.
        private static XElement Child(XElement parent, string name)
        {
            XElement child = Children(parent, name).FirstOrDefault();
            if (child == null)
            {
                child = new XElement(parent.Name.Namespace + name);
                parent.Add(child);
            }
            return child;
        }

        // Removes the elements and tells whether there were any.
        private static bool Remove(IEnumerable<XElement> elements)
        {
            List<XElement> list = elements.ToList();
            list.ForEach(e => e.Remove());
            return list.Count > 0;
        }

        // Replaces the target's children that share a local name and key with an imported child,
        // and appends the imported ones.
        private static void MergeByKey(XElement target, IEnumerable<XElement> imported, Func<XElement, string> key)
        {
            List<XElement> items = imported.ToList();
            foreach (XElement item in items)
            {
                Remove(target.Elements().Where(e => e.Name.LocalName == item.Name.LocalName && key(e) == key(item)));
            }
            items.ForEach(item => target.Add(new XElement(item)));
        }

        private static string DataKey(XElement data)
        {
            XAttribute library = data.Descendants().Attributes().FirstOrDefault(a => a.Name.LocalName == "libraryName");
            return NameOf(data) + "/" + (library == null ? string.Empty : library.Value);
        }

        // Imports a project XML into the project file: data types, POUs, global label lists,
        // resources and project data replace those of the same name or are added; any other part
        // replaces the part of the same name.
        private static void MergeProject(XDocument file, XElement imported)
        {
            XElement project = ProjectXml(file);
            if (project == null)
            {
                file.Root.Add(new XElement(imported));
                return;
            }
            foreach (XElement part in imported.Elements())
            {
                switch (part.Name.LocalName)
                {
                    case "types":
                        XElement types = Child(project, "types");
                        foreach (XElement list in part.Elements())
                        {
                            MergeByKey(Child(types, list.Name.LocalName), list.Elements(), NameOf);
                        }
                        break;
                    case "instances":
                        foreach (XElement configuration in Children(part, "configurations", "configuration"))
                        {
                            XElement configurations = Child(Child(project, "instances"), "configurations");
                            XElement target = Children(configurations, "configuration").FirstOrDefault();
                            if (target == null)
                            {
                                configurations.Add(new XElement(configuration));
                                continue;
                            }
                            MergeByKey(target, configuration.Elements(), e => e.Name.LocalName == "resource" || e.Name.LocalName == "globalVars" ? NameOf(e) : string.Empty);
                        }
                        break;
                    case "addData":
                        MergeByKey(Child(project, "addData"), part.Elements(), DataKey);
                        break;
                    default:
                        MergeByKey(project, new[] { part }, e => string.Empty);
                        break;
                }
            }
        }

        // Writes a project XML file in the given encoding, declaring it.
        private static void WriteProjectXml(XElement project, string path, Encoding encoding)
        {
            using (var writer = new StreamWriter(path, false, encoding))
            {
                new XDocument(new XDeclaration("1.0", encoding.WebName, null), new XElement(project)).Save(writer);
            }
        }

        // Reads a project XML file, whatever encoding it declares.
        private static XElement ReadProjectXml(string path)
        {
            try
            {
                using (var reader = new StreamReader(path, true))
                {
                    XElement root = XDocument.Load(reader).Root;
                    return root.Name.LocalName == "project" ? root : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
