/*
 * Wraps one project folder entry of a Gxw3 project, translating its XML folder type and function
 * block type into local enums through lookup tables, and translating them back. The constructor
 * converts the XML entry once and keeps a reference to it, so Name, Folder and FunctionBlock
 * report values fixed at construction. Reverse conversions fall back to function and macro when no
 * table entry matches. The static add method inserts a wrapped entry's XML into a project's
 * additional data, creating a projectFolders block when none exists.
 */
using Gxw3XmlParser;
using System.Collections.Generic;
using System.Linq;

namespace EZSocketDuo
{
    /// <summary>
    /// Gxw 3のProject内の、プロジェクトフォルダ要素を操作するために使用するデータ構造を表現したクラス
    /// </summary>
    internal class XmlGxw3ProjectFolder
    {
        /// <summary>
        /// プロジェクトフォルダ要素のフォルダ種別の変換テーブル
        /// </summary>
        public static readonly Dictionary<folderType, FolderType> folderTypeConvertTable
            = new Dictionary<folderType, FolderType>()
            {
                {folderType.function, FolderType.Function},
                {folderType.functionBlock, FolderType.FunctionBlock},
            };

        /// <summary>
        /// プロジェクトフォルダ要素のフォルダ種別の名称テーブル
        /// </summary>
        private static readonly Dictionary<FolderType, string> folderTypeNameTable
            = new Dictionary<FolderType, string>()
            {
                {FolderType.None, string.Empty},
                {FolderType.Function, "function"},
                {FolderType.FunctionBlock, "functionBlock"},
            };

        /// <summary>
        /// プロジェクトフォルダ要素のファンクションブロック種別の変換テーブル
        /// </summary>
        public static readonly Dictionary<functionBlockType, FunctionBlockType> functionBlockTypeConvertTable
            = new Dictionary<functionBlockType, FunctionBlockType>()
            {
                {functionBlockType.macro, FunctionBlockType.Macro},
                {functionBlockType.subroutine, FunctionBlockType.Subroutine},
            };

        /// <summary>
        /// プロジェクトフォルダ要素のファンクションブロック種別の名称テーブル
        /// </summary>
        private static readonly Dictionary<FunctionBlockType, string> functionBlockTypeNameTable
            = new Dictionary<FunctionBlockType, string>()
            {
                {FunctionBlockType.None, string.Empty},
                {FunctionBlockType.Macro, "macro"},
                {FunctionBlockType.Subroutine, "subroutine"},
            };

        /// <summary>
        /// フォルダ要素のフォルダの種類
        /// </summary>
        public enum FolderType
        {
            /// <summary>
            /// 未定義
            /// </summary>
            None = 0,

            /// <summary>
            /// ファンクション
            /// </summary>
            Function,

            /// <summary>
            /// ファンクションブロック
            /// </summary>
            FunctionBlock,
        }

        /// <summary>
        /// フォルダ要素のファンクションブロックの種類
        /// </summary>
        public enum FunctionBlockType
        {
            /// <summary>
            /// 未定義
            /// </summary>
            None = 0,

            /// <summary>
            /// マクロ
            /// </summary>
            Macro,

            /// <summary>
            /// サブルーチン
            /// </summary>
            Subroutine,
        }

        /// <summary>
        /// プロジェクトフォルダ要素の名称
        /// </summary>
        private string name;

        /// <summary>
        /// フォルダ要素のフォルダ名称(xml要素の文字列をキーに辞書参照から型を返す)
        /// </summary>
        private FolderType folder;

        /// <summary>
        /// フォルダ要素のファンクションブロック名称(xml要素の文字列をキーに辞書参照から型を返す)
        /// </summary>
        private FunctionBlockType functionBlock;

        /// <summary>
        /// 保持しているとlinqで結合できない資産モデルフォルダ要素のxml記述拡張要素
        /// </summary>
        private projectFoldersFolder xmlInstance;

        /// <summary>
        /// 対象のプロジェクトフォルダの名称を取得する
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// 対象のプロジェクトフォルダの種類を取得する
        /// </summary>
        public string Folder
        {
            get
            {
                // 未定義の型ならメソッドから抜ける
                string folderTypeName = string.Empty;
                // Every FolderType member has a name entry, so the fallback only matters for
                // values cast outside the enum; None maps to an empty string.
                if (!folderTypeNameTable.TryGetValue(this.folder, out folderTypeName))
                {
                    folderTypeName = string.Empty;
                }
                return folderTypeName;
            }
        }

        /// <summary>
        /// 対象のプロジェクトフォルダのファンクションブロックの種類を取得する
        /// </summary>
        public string FunctionBlock
        {
            get
            {
                // ファンクションブロックが無いならメソッドから抜ける
                // 未定義の型ならメソッドから抜ける
                string functionBlockTypeName = string.Empty;
                // Folders that are not function blocks report an empty string whatever function
                // block type is stored; for example, a Function folder with Macro stored still
                // returns an empty string.
                if (!this.IsFunctionBlock
                    || !functionBlockTypeNameTable.TryGetValue(this.functionBlock, out functionBlockTypeName))
                {
                    functionBlockTypeName = string.Empty;
                }
                return functionBlockTypeName;
            }
        }

        /// <summary>
        /// 対象プロジェクトフォルダがファンクションブロック種別かを取得する
        /// </summary>
        public bool IsFunctionBlock
        {
            get
            {
                return folder == FolderType.FunctionBlock;
            }
        }

        /// <summary>
        /// プロジェクトフォルダに記述される、フォルダ要素のフォルダ種別をXmlGxw3ProjectFolder.FolderTypeに
        /// 変換する
        /// </summary>
        /// <param name="xmlFolderType">プロジェクトフォルダ要素のフォルダ種別</param>
        /// <returns>その種別に対応するXmlGxw3ProjectFolder.FolderType型を返す(対応する型が無いときはNoneを返す)</returns>
        public static FolderType ConvertFolderType(folderType xmlFolderType)
        {
            // Any XML value absent from the table becomes None instead of throwing; for example,
            // folderType.function gives Function.
            return folderTypeConvertTable.ContainsKey(xmlFolderType)
                       ? folderTypeConvertTable[xmlFolderType]
                       : FolderType.None;
        }

        /// <summary>
        /// XmlGxw3ProjectFolder.FolderTypeをプロジェクトフォルダに記述されるフォルダ要素のフォルダ種別に
        /// 変換する
        /// </summary>
        /// <param name="folder"> プロジェクトフォルダ要素のフォルダ種類</param>
        /// <returns>対応するプロジェクトフォルダ要素のフォルダ種別を返す
        /// (対応する型が無いときはfunctionを返す)</returns>
        public static folderType ConvertFolderType(FolderType folder)
        {
            // The reverse lookup scans the table for the pair holding this value, and the table
            // values are distinct, so First finds the single match; None has no entry and so maps
            // to folderType.function.
            return folderTypeConvertTable.ContainsValue(folder) ? 
                folderTypeConvertTable.Where(x => x.Value == folder).First().Key
            : folderType.function;
        }

        /// <summary>
        /// プロジェクトフォルダ要素のファンクションブロック種別をXmlGxw3ProjectFolder.FunctionBlockTypeに
        /// 変換する
        /// </summary>
        /// <param name="xmlfunctionBlockType">プロジェクトフォルダ要素のファンクションブロック種別</param>
        /// <returns>その種別に対応するXmlGxw3ProjectFolder.FunctionBlockType型を返す
        /// (対応する型が無いときはNoneを返す)</returns>
        public static FunctionBlockType ConvertFunctionBlockType(functionBlockType xmlfunctionBlockType)
        {
            // Any XML value absent from the table becomes None instead of throwing.
            return functionBlockTypeConvertTable.ContainsKey(xmlfunctionBlockType)
                       ? functionBlockTypeConvertTable[xmlfunctionBlockType]
                       : FunctionBlockType.None;
        }

        /// <summary>
        /// XmlGxw3ProjectFolder.FunctionBlockTypeをプロジェクトフォルダ要素のファンクションブロック種別に
        /// 変換する
        /// </summary>
        /// <param name="functionBlock"> プロジェクトフォルダ要素のファンクションブロック種類</param>
        /// <returns>対応するプロジェクトフォルダ要素のファンクションブロック種別を返す
        /// (対応する型が無いときはmacroを返す)</returns>
        public static functionBlockType ConvertFunctionBlockType(FunctionBlockType functionBlock)
        {
            // None and any unlisted value fall back to macro, so None converted to XML and back
            // gives Macro, not None.
            return functionBlockTypeConvertTable.ContainsValue(functionBlock) ? functionBlockTypeConvertTable.Where(x => x.Value == functionBlock).First().Key: functionBlockType.macro;
        }

        /// <summary>
        /// プロジェクトフォルダ要素のxml記述からXmlGxw3ProjectFolderを生成するコンストラクタ
        /// </summary>
        /// <param name="xmlInstance">プロジェクトフォルダ要素のxml記述</param>
        public XmlGxw3ProjectFolder(projectFoldersFolder xmlInstance)
        {
            // Name and the two converted types are copied once here, so later edits to the XML
            // entry do not change them; a null argument throws at this line.
            this.name = xmlInstance.name;
            this.folder = ConvertFolderType(xmlInstance.type);
            // The function block type is converted even for folders that are not function blocks;
            // the FunctionBlock property hides it in that case.
            this.functionBlock = ConvertFunctionBlockType(xmlInstance.functionBlockType);
            this.xmlInstance = xmlInstance;
        }

        /// <summary>
        /// XmlGxw3ProjectFolderに保持しているGxw3XmlParser.projectFoldersFolderを取得する
        /// </summary>
        /// <returns>保持しているGxw3XmlParser.projectFoldersFolder</returns>
        public projectFoldersFolder GetXmlInstance()
        {
            // Returns the same object held since construction, so edits made through it change
            // what AddXmlProjectFlodersData later inserts.
            return this.xmlInstance;
        }

        /// <summary>
        /// project記述から変換したGxw3XmlParser.projectに、追加するプロジェクトフォルダ要素を追加する
        /// (プロジェクトフォルダ管理の表示のみに関係し、プログラムからの参照のタイミングの記述がされる
        /// とは限らないため実際に使用するかは不明)
        /// </summary>
        /// <param name="targetProject">追加先のproject</param>
        /// <param name="AddProjectFloder">追加するプロジェクトフォルダ要素</param>
        public static void AddXmlProjectFlodersData(project targetProject, XmlGxw3ProjectFolder AddProjectFloder)
        {
            // Becomes true once the entry has been placed; it stays false only when addData exists
            // but holds no projectFolders item.
            bool exist = false;
            // With no additional data at all, a new array is created holding one projectFolders
            // block that contains only this folder.
            if (targetProject.addData == null)
            {
                projectInfoData addData = new projectInfoData()
                {
                    handleUnknown = projectInfoDataHandleUnknown.discard,
                    name = projectInfoDataName.projectFolders,
                    Item    = new projectFolders()
                    {
                        folder = new List<projectFoldersFolder>()
                        {
                            AddProjectFloder.xmlInstance
                        }.ToArray()
                    }
                };
                targetProject.addData = new List<projectInfoData>() { addData }.ToArray();
                exist = true;
            }
            else
            {
                foreach (var info in targetProject.addData)
                {
                    // Only the first projectFolders block found receives the entry; the break
                    // leaves any later one untouched.
                    if ((info.Item is projectFolders))
                    {
                        // A null folder array is treated as empty, and the array is rebuilt
                        // because arrays cannot grow; for example, two existing folders become a
                        // new array of three.
                        var folders = new List<projectFoldersFolder>(((projectFolders)info.Item).folder ?? new projectFoldersFolder[0]);
                        // Duplicates are not checked, so adding the same folder twice lists it
                        // twice.
                        folders.Add(AddProjectFloder.xmlInstance);
                        ((projectFolders)info.Item).folder = folders.ToArray();
                        exist = true;
                        break;
                    }
                }
            }
            // Reached when addData exists but has no projectFolders item, including an empty
            // addData array; a new block is appended after the existing entries, which keep their
            // order.
            if (!exist)
            {
                // Built the same way as in the case with no additional data: unknown handling set
                // to discard and the name set to projectFolders.
                projectInfoData addData = new projectInfoData()
                {
                    handleUnknown = projectInfoDataHandleUnknown.discard,
                    name = projectInfoDataName.projectFolders,
                    Item    = new projectFolders()
                    {
                        folder = new List<projectFoldersFolder>()
                        {
                            AddProjectFloder.xmlInstance
                        }.ToArray()
                    }
                };
                var newList = targetProject.addData.ToList();
                newList.Add(addData);
                targetProject.addData = newList.ToArray();
            }
        }
    }
}
