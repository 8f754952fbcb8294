/*
 * Wraps the project-level data element of a GX Works2 user library and exposes its library name,
 * library path, help file path, title and comment. The constructor scans the element's Items and
 * wraps the lib config item, the title item and any XmlElement (the documentation) in nested
 * wrappers. The getters read through those wrappers. Setting Comment writes the text into the
 * documentation and appends that element to Items if Items holds none yet.
 * AddDataToProjectXmlInstance attaches a wrapped data element to a project's addData array.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;

namespace EZSocketDuo {

	/// <summary>
	/// XML ユーザライブラリクラス
	/// １プロジェクト中に１件作成される.
	/// Gxw2 の場合は gxw.Project.addData.data.xxx
	/// </summary>
	internal class XmlGxw2UserLibrary : XmlGxw2Base<Gxw2XmlParser.addProjectDataData> {

		/// <summary>
		/// Stays null when Items holds no lib config item, and LibraryName, LibaryPath and
		/// HelpFilePath all read through it.
		/// </summary>
		XmlGxw2UserLibrary.LibConfig libConfig;
		XmlGxw2UserLibrary.LibDataTitle libDataTitle;
		XmlGxw2UserLibrary.LibDataComment libDataComment;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="xmlInstance">XML解析結果</param>
		public XmlGxw2UserLibrary(Gxw2XmlParser.addProjectDataData xmlInstance) : base(xmlInstance) {
			// Items must be non-null here; when several items share a type, the later one replaces
			// the earlier wrapper.
			foreach (var item in xmlInstance.Items)
			{
				if (item is Gxw2XmlParser.addProjectDataDataLibConfig)
				{
					// Lib Config
					this.libConfig = new XmlGxw2UserLibrary.LibConfig(item as Gxw2XmlParser.addProjectDataDataLibConfig);
				}
				else if (item is Gxw2XmlParser.addProjectDataDataTitle)
				{
					// タイトル
					this.libDataTitle = new XmlGxw2UserLibrary.LibDataTitle(item as Gxw2XmlParser.addProjectDataDataTitle);
				}
				else if (item is System.Xml.XmlElement)
				{
					// ドキュメント
					// XmlInstance をそのまま保持して使いまわす
					this.libDataComment = new XmlGxw2UserLibrary.LibDataComment(item as System.Xml.XmlElement);
				}
			}
			// ドキュメントが存在しない場合はデフォルト値を設定しておく
			if ( this.libDataComment == null)
			{
				// A wrapper around no element reads as an empty comment and creates its element
				// only when a non-empty comment is first set.
				this.libDataComment = new LibDataComment(null);
			}
		}

		/// <summary>
		/// ライブラリ名
		/// </summary>
		public string LibraryName {
			get {
				return this.libConfig.LibraryName;
			}
		}

		/// <summary>
		/// ライブラリパス
		/// </summary>
		public string LibaryPath {
			get {
				return this.libConfig.LibraryPath;
			}
		}

		/// <summary>
		/// ヘルプファイルパス
		/// </summary>
		public string HelpFilePath {
			get {
				return this.libConfig.HelpFilePath;
			}
		}

		/// <summary>
		/// タイトル
		/// </summary>
		public string Title {
			get {
				return this.libDataTitle.Title;
			}
		}

		/// <summary>
		/// コメント
		/// </summary>
		public string Comment {
			get {
				return this.libDataComment.Comment;
			}
			set {
				// Comparing against the wrapper's current text first means that setting the same
				// text, or an empty text while no documentation exists, changes nothing.
				if(value != this.libDataComment.Comment) {
					this.libDataComment.Comment = value;
					// ドキュメントが存在しない場合は追加する
					object document = this.XmlInstance.Items.FirstOrDefault(x => x is System.Xml.XmlElement);
					if(document == null) {
						List<object> items = this.XmlInstance.Items.ToList();
						items.Add(this.libDataComment.XmlInstance);
						this.XmlInstance.Items = items.ToArray();
					}
				}
			}
		}

		/// <summary>
		/// GX Works2 ユーザライブラリラベルプロジェクトデータクラス　ライブラリ情報
		/// </summary>
		public class LibConfig : XmlGxw2Base<Gxw2XmlParser.addProjectDataDataLibConfig> {
			/// <summary>
			/// ライブラリ名（拡張子付き）読み取り専用
			/// </summary>
			public string LibraryName {
				get {
					var xmlLibConfig = this.XmlInstance;
					return xmlLibConfig.libraryName;
				}
				private set {
					var xmlLibConfig = this.XmlInstance;
					if(value != xmlLibConfig.libraryName) {
						xmlLibConfig.libraryName = value;
					}
				}
			}

			/// <summary>
			/// ライブラリパス
			/// </summary>
			public string LibraryPath {
				get {
					var xmlLibConfig = this.XmlInstance;
					return xmlLibConfig.libraryPath;
				}

				private set {
					var xmlLibConfig = this.XmlInstance;
					if(value != xmlLibConfig.libraryPath) {
						xmlLibConfig.libraryPath = value;
					}
				}
			}

			/// <summary>
			/// ヘルプファイルパス
			/// </summary>
			public string HelpFilePath {
				get {
					var xmlLibConfig = this.XmlInstance;
					return xmlLibConfig.helpfilePath;
				}

				private set {
					var xmlLibConfig = this.XmlInstance;
					if(value != xmlLibConfig.helpfilePath) {
						xmlLibConfig.helpfilePath = value;
					}
				}
			}

			/// <summary>
			/// 構築
			/// </summary>
			public LibConfig(Gxw2XmlParser.addProjectDataDataLibConfig libConfig) : base(libConfig) {
			}            
		}

		/// <summary>
		/// GX Works2 ユーザライブラリラベルプロジェクトデータクラス　タイトル
		/// </summary>
		public class LibDataTitle : XmlGxw2Base<Gxw2XmlParser.addProjectDataDataTitle> {

			/// <summary>
			/// タイトル
			/// </summary>
			public string Title {
				get {
					var xmlLibTitle = this.XmlInstance;
					return xmlLibTitle.name;
				}
				private set {
					var xmlLibTitle = this.XmlInstance;
					if(value != xmlLibTitle.name) {
						xmlLibTitle.name = value;
					}
				}
			}

			/// <summary>
			/// 構築
			/// </summary>
			public LibDataTitle(Gxw2XmlParser.addProjectDataDataTitle libDataTitle) : base(libDataTitle) {
			}            
		}

		/// <summary>
		/// コメント
		/// </summary>
		public class LibDataComment : XmlGxw2Base<System.Xml.XmlElement> {

			/// <summary>
			/// ドキュメント
			/// </summary>
			public string Comment {
				get {
					if(this.XmlInstance!=null)
					{
						var xmlLibDocument = this.XmlInstance;
						var innerText = xmlLibDocument.InnerText;
						return innerText;
					}
					// Missing documentation reads as an empty string, so callers cannot tell it
					// apart from empty documentation.
					return string.Empty;
				}
				set {
					if(this.XmlInstance!=null)
					{
						var xmlLibDocument = this.XmlInstance;
						if(value != xmlLibDocument.InnerText)
						{
							xmlLibDocument.InnerText = value;
						}
					}
					else
					{
						// Null or empty text leaves the wrapper without an element, so no empty
						// documentation element is created.
						if(!string.IsNullOrEmpty(value))
						{
							System.Xml.XmlElement xmlComment = XmlGxw2Utility.XmlComment.CreateInstance();
							xmlComment.InnerText = value;
							this.XmlInstance = xmlComment;
						}
					}
				}
			}

			/// <summary>
			/// 構築
			/// </summary>
			public LibDataComment(System.Xml.XmlElement documentation) : base(documentation) {
			}
		}


		/// <summary>
		/// ユーザーライブラリ情報を対象プロジェクト情報に追加する
		/// </summary>
		/// <param name="targetProjectXmlInstance">XMLパーサー解析結果（Gxw2）</param>
		/// <param name="addData">追加するユーザーライブラリ情報</param>
		public static void AddDataToProjectXmlInstance(Gxw2XmlParser.project targetProjectXmlInstance, XmlGxw2Base<Gxw2XmlParser.addProjectDataData> addData)
		{
			// A project without addData gets a one-entry array; otherwise the array is copied, the
			// entry appended and the new array stored, so earlier entries keep their order.
			if ( targetProjectXmlInstance.addData == null)
			{
				targetProjectXmlInstance.addData = new Gxw2XmlParser.addProjectDataData[] { addData.XmlInstance };
			}
			else
			{
				var cList = new List<Gxw2XmlParser.addProjectDataData>(targetProjectXmlInstance.addData);
				cList.Add(addData.XmlInstance);
				targetProjectXmlInstance.addData = cList.ToArray();
			}
		}
	}
}
