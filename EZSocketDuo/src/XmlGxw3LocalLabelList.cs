/*
 * Keeps a program's local labels in two parallel forms: wrapper label objects in labels and the
 * parser's varList blocks in varListArray. AddVariableList feeds both, folding a block that has
 * variables into the previous block when their constant and retain flags match. Marge zeroes the
 * line numbers of both lists and adds labels found only in the other list. When any were added, it
 * writes the blocks back to the POU's interface, then renumbers lines from 1. Deleting removes a
 * label from both forms, and after each numbering pass every label refreshes its XML text.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace EZSocketDuo {

	/// <summary>
	/// XML GX Works3 ローカルラベルリストクラス
	/// </summary>
	internal class XmlGxw3LocalLabelList : IXmlLabelListGxw3<XmlGxw3LocalLabel> {
                /// <summary>
                /// The properties read and write these fields directly; labels is replaced by a new
                /// list on each add or delete rather than changed in place.
                /// </summary>
                string dataName = string.Empty;
                string title = string.Empty;
                string comment = string.Empty;
		IEnumerable<XmlGxw3LocalLabel> labels = null;
		/// <summary>
		/// Blocks in the order they were added; Marge writes this array back to the POU, and both
		/// line-number methods walk it in this order.
		/// </summary>
		List<Gxw3XmlParser.varList> varListArray = new List<Gxw3XmlParser.varList>();

		/// <summary>
		/// データ名
		/// </summary>
		public string DataName {
			get {
				return this.dataName;
			}
			set {
				this.dataName = value;
			}
		}

		/// <summary>
		/// タイトル
		/// </summary>
		public string Title {
			get {
				return this.title;
			}
			set {
				this.title = value;
			}
		}

		/// <summary>
		/// コメント
		/// </summary>
		public string Comment {
			get {
				return this.comment;
			}
			set {
				this.comment = value;
			}
		}

		/// <summary>
		/// XML GX Works3 ローカルラベル一覧
		/// </summary>
		public IEnumerable<XmlGxw3LocalLabel> Labels {
			get {
				return this.labels;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="name">データ名</param>
		/// <param name="title">タイトル</param>
		/// <param name="comment">コメント</param>
		public XmlGxw3LocalLabelList(string name, string title, string comment) {
			// Initialize runs first so labels is an empty list, not null, before AddVariableList
			// copies it; the strings it blanks are then overwritten by the arguments.
			this.Initialize();

			this.dataName = name;
			this.title = title;
			this.comment = comment;
		}

		/// <summary>
		/// 変数リストを追加する
		/// </summary>
		/// <param name="variableList">XML解析結果 変数リスト</param>
		public void AddVariableList(Gxw3XmlParser.varList variableList) {
			// A new list is built and assigned back, so an enumerable handed out earlier by Labels
			// is not changed.
			List<XmlGxw3LocalLabel> targetList = new List<XmlGxw3LocalLabel>(this.labels);
			if(variableList.variable != null) {
				bool isConstantLabel = variableList.constant;
				bool isRetainLabel = variableList.retain;
				foreach(Gxw3XmlParser.varListPlainVariable variable in variableList.variable) {
					// CreateInstance may return null; such variables get no label here but are
					// still stored in varListArray below.
					XmlGxw3LocalLabel label = XmlGxw3LocalLabel.CreateInstance(isConstantLabel, isRetainLabel, variable);
					if(label != null) {
						targetList.Add(label);
					}
				}
			}
			this.labels = targetList;

			// 空行を含む場合は常に varList を新規生成する
			// その他、1つ前の varList (空行)と C, R の属性が同じであれば 1つ前に追加、異なれば新規。
			if(variableList.variable != null
			   && (this.varListArray.Count > 0)
			   && (this.varListArray[this.varListArray.Count - 1].constant == variableList.constant)
			   && (this.varListArray[this.varListArray.Count - 1].retain == variableList.retain)) {

				// C, R の属性が同じ場合
				List<Gxw3XmlParser.varListPlainVariable> addList = new List<Gxw3XmlParser.varListPlainVariable>();

				// The previous block may hold no variables, so its array is copied only if
				// present; e.g. a previous block with A, B and a new one with C and the same flags
				// becomes A, B, C in one block.
				if(this.varListArray[this.varListArray.Count - 1].variable != null) {
					addList.AddRange(this.varListArray[this.varListArray.Count - 1].variable);
				}

				addList.AddRange(variableList.variable);
				this.varListArray[this.varListArray.Count - 1].variable = addList.ToArray();
			}
			else {
				// C, R の属性が異なる場合は新規に追加する
				this.varListArray.Add(variableList);
			}
		}

		/// <summary>
		/// ローカルラベルリストをマージする
		/// </summary>
		/// <param name="pou">処理構成要素」区分(PRG, FB)</param>
		/// <param name="margeList">マージするローカルラベルリスト</param>
		public void Marge(Gxw3XmlParser.projectTypesPou pou, XmlGxw3LocalLabelList margeList) {
			// Line numbers on both lists are zeroed and their XML text refreshed before labels are
			// compared; fresh numbers are given only at the end.
			this.ClearLineNumber();
			margeList.ClearLineNumber();

			// マージ先には存在しないラベルを検索する
			List<XmlGxw3LocalLabel> mergeLabelList = new List<XmlGxw3LocalLabel>();
			foreach(XmlGxw3LocalLabel label in margeList.Labels) {
				// A label counts as present when Equals matches any existing label; only labels
				// without a match are merged.
				XmlGxw3LocalLabel findLabel = this.labels.FirstOrDefault(x => x.Equals(label));
				if(findLabel == null) {
					mergeLabelList.Add(label);
				}
			}

			// マージ先には存在しないラベルを情報を元に、新しいローカルラベルを生成して末尾に追加する
			foreach(XmlGxw3LocalLabel label in mergeLabelList) {
				bool isRetain = (label.ClassType == XmlGxw3Label.LabelClassType.VarRetain) ? true : false;
				// Each missing label gets a one-variable varList with its constant and retain
				// flags, and AddVariableList may then fold it into the previous block with the
				// same flags.
				Gxw3XmlParser.varList varList = XmlGxw3Utility.NewVarList(null, label.IsConstantLabel, isRetain, true, this.title);
				varList.variable = new Gxw3XmlParser.varListPlainVariable[1];
				varList.variable[0] = label.GetXmlInstance();
				this.AddVariableList(varList);
			}

			// マージしてラベルの増加した場合は XML を再生成する
			if(mergeLabelList.Count > 0) {
				// The POU's interface items are replaced only when something was added.
				pou.@interface.Items = this.varListArray.ToArray();
			}

			// 行番号を採番する
			this.NumberingLineNumber();
		}

		/// <summary>
		/// ラベルラインナンバーを初期化する
		/// </summary>
		public void ClearLineNumber() {
			// ラベルが存在しない際に null 参照対策
			if(this.varListArray == null) {
				return;
			}
			foreach(Gxw3XmlParser.varList varlist in this.varListArray) {
				if(varlist.variable != null) {
					foreach(Gxw3XmlParser.varListPlainVariable variable in varlist.variable) {
						bool isFind = false;
						// A variable with no extra data gets a new array holding only a zeroed
						// line-number entry.
						if(variable.addData == null) {
							Gxw3XmlParser.variableInfoData lineNumber = new Gxw3XmlParser.variableInfoData();
							lineNumber.handleUnknown = Gxw3XmlParser.variableInfoDataHandleUnknown.implementation;
							lineNumber.name = Gxw3XmlParser.variableInfoDataName.@public;
							lineNumber.Item = new Gxw3XmlParser.variableLineNumber();
							((Gxw3XmlParser.variableLineNumber)lineNumber.Item).number = 0;
							variable.addData = new List<Gxw3XmlParser.variableInfoData>() { lineNumber }.ToArray();
							isFind = true;
						}
						else {
							// Only the first line-number entry found is zeroed; the loop stops
							// there.
							foreach(Gxw3XmlParser.variableInfoData lineNumberInfo in variable.addData) {
								if(lineNumberInfo.Item is Gxw3XmlParser.variableLineNumber) {
									((Gxw3XmlParser.variableLineNumber)lineNumberInfo.Item).number = 0;
									isFind = true;
									break;
								}
							}
						}
						// Extra data without any line-number entry gets a zeroed one appended at
						// the end.
						if(isFind == false) {
							Gxw3XmlParser.variableInfoData lineNumber = new Gxw3XmlParser.variableInfoData();
							lineNumber.handleUnknown = Gxw3XmlParser.variableInfoDataHandleUnknown.implementation;
							lineNumber.name = Gxw3XmlParser.variableInfoDataName.@public;
							lineNumber.Item = new Gxw3XmlParser.variableLineNumber();
							((Gxw3XmlParser.variableLineNumber)lineNumber.Item).number = 0;
							List<Gxw3XmlParser.variableInfoData> dataList = variable.addData.ToList();
							dataList.Add(lineNumber);
							variable.addData = dataList.ToArray();
						}                                
					}
				}
			}

			// ラベルデータ毎にある XmlElement 内の XmlText を更新する
			foreach(XmlGxw3LocalLabel localLabel in this.Labels) {
				localLabel.UpdateXmlText();
			}
		}

		/// <summary>
		/// ラベルラインナンバーを採番する
		/// </summary>
		public void NumberingLineNumber() {
			// Xmlデータ毎に行番号を採番する
			// ラベルが存在しない際に null 参照対策
			if(this.varListArray == null) {
				return;
			}

			// Numbers run from 1 across all blocks in order, one per variable; e.g. blocks of two
			// and three variables get 1, 2 and 3, 4, 5.
			int lineNumber = 1;
			foreach(Gxw3XmlParser.varList varlist in this.varListArray) {
				if(varlist.variable != null) {
					foreach(Gxw3XmlParser.varListPlainVariable variable in varlist.variable) {
						bool isFind = false;
						if(variable.addData == null) {
							Gxw3XmlParser.variableInfoData newLine = new Gxw3XmlParser.variableInfoData();
							newLine.handleUnknown = Gxw3XmlParser.variableInfoDataHandleUnknown.implementation;
							newLine.name = Gxw3XmlParser.variableInfoDataName.@public;
							newLine.Item = new Gxw3XmlParser.variableLineNumber();
							((Gxw3XmlParser.variableLineNumber)newLine.Item).number = lineNumber;
							variable.addData = new List<Gxw3XmlParser.variableInfoData>() { newLine }.ToArray();
							isFind = true;
						}
						else {
							foreach(Gxw3XmlParser.variableInfoData lineNumberInfo in variable.addData) {
								if(lineNumberInfo.Item is Gxw3XmlParser.variableLineNumber) {
									((Gxw3XmlParser.variableLineNumber)lineNumberInfo.Item).number = lineNumber;
									isFind = true;
									break;
								}
							}
						}
						// 行番号データが存在しない時は新規に生成する
						if(isFind == false) {
							Gxw3XmlParser.variableInfoData newLine = new Gxw3XmlParser.variableInfoData();
							newLine.handleUnknown = Gxw3XmlParser.variableInfoDataHandleUnknown.implementation;
							newLine.name = Gxw3XmlParser.variableInfoDataName.@public;
							newLine.Item = new Gxw3XmlParser.variableLineNumber();
							((Gxw3XmlParser.variableLineNumber)newLine.Item).number = lineNumber;
							List<Gxw3XmlParser.variableInfoData> dataList = variable.addData.ToList();
							dataList.Add(newLine);
							variable.addData = dataList.ToArray();
						}
						// Advanced once per variable, whichever branch stored the number.
						lineNumber++;
					}
				}
			}

			// ラベルデータ毎にある XmlElement 内の XmlText を更新する
			foreach(XmlGxw3LocalLabel label in this.Labels) {
				label.UpdateXmlText();
			}
		}

		/// <summary>
		/// 指定されたラベル名のラベルデータを削除する
		/// </summary>
		/// <param name="delName">ラベル名</param>
		public void DeleteLabelByName(string delName) {
			if(this.labels != null) {
				List<XmlGxw3LocalLabel> labelList = new List<XmlGxw3LocalLabel>(labels);
				// Matching ignores case, so deleting "abc" also removes "ABC"; every match is
				// passed to DeleteLabel.
				List<XmlGxw3LocalLabel> findLabels = labelList.FindAll(x => x.Name.Equals(delName, System.StringComparison.OrdinalIgnoreCase));
				foreach(XmlGxw3LocalLabel label in findLabels) {
					this.DeleteLabel(label);
				}
			}
		}

		/// <summary>
		/// 指定されたローカルラベルのラベルデータを削除する
		/// </summary>
		/// <param name="delLabel">ローカルラベルデータ</param>
		public void DeleteLabel(XmlGxw3LocalLabel delLabel) {
			{
				// XMLデータを更新する
				Gxw3XmlParser.varListPlainVariable delVariable = delLabel.GetXmlInstance();
				// Variables are matched by reference to the label's XML instance, and only a block
				// that lost a variable gets a new array.
				foreach(Gxw3XmlParser.varList varList in this.varListArray) {
					if(varList.variable != null) {
						List<Gxw3XmlParser.varListPlainVariable> variables = new List<Gxw3XmlParser.varListPlainVariable>(varList.variable);
						if(variables.RemoveAll(x => x == delVariable) > 0) {
							varList.variable = variables.ToArray();
						}
					}
				}
			}
			{
				// リストデータを更新する
				List<XmlGxw3LocalLabel> targetList = new List<XmlGxw3LocalLabel>(labels);
				// Remove drops only the first label equal to delLabel under Equals.
				targetList.Remove(delLabel);
				this.labels = targetList;
			}
		}

		/// <summary>
		/// XML解析結果のクラス変数初期化
		/// </summary>
		public void Initialize() {
			this.dataName = string.Empty;
			this.title = string.Empty;
			this.comment = string.Empty;
			// labels becomes an empty list, while varListArray keeps its blocks.
			this.labels = new List<XmlGxw3LocalLabel>();
		}
	}
}
