using System;
using System.Collections.Generic;

namespace EZSocketDuo {
	/// <summary>
	/// EZDuoMSF システムラベル操作クラス
	/// </summary>
	internal class EZDuoMSFSystemLabelController : System.IDisposable {
		#region enum for wrapper
		/// <summary>
		/// プロジェクト種類
		/// </summary>
		public enum AppType {
			/// <summary>
			/// 不正値
			/// </summary>
			Invalid = -1,
			/// <summary>
			/// 情報プロジェクト
			/// </summary>
			Definition = 0,
			/// <summary>
			/// 割り付けプロジェクト
			/// </summary>
			Assign = 10,
			/// <summary>
			/// 参照プロジェクト
			/// </summary>
			Reference = 20,

			/// <summary>
			/// マルチシステムシステムラベル他プロジェクト添付ファイル
			/// </summary>
			NoProject = 30,
		}
		/// <summary>
		/// システムラベル データタイプ
		/// </summary>
		public enum SystemLabelDataType {
			/// <summary>
			/// BOOL
			/// </summary>
			BOOL = 10,
			/// <summary>
			/// INT
			/// </summary>
			INT = 20,
			/// <summary>
			/// DINT
			/// </summary>
			DINT = 30,
			/// <summary>
			/// WORD(符号なし)
			/// </summary>
			WORD = 40,
			/// <summary>
			/// DWORD(符号なし)
			/// </summary>
			DWORD = 50,
			/// <summary>
			/// REAL
			/// </summary>
			REAL = 60,
			/// <summary>
			/// DOUBLE
			/// </summary>
			DOUBLE = 70,
			/// <summary>
			/// 文字列
			/// </summary>
			STRING = 80,
			/// <summary>
			/// TIME
			/// </summary>
			TIME = 90,
			/// <summary>
			/// TIMER
			/// </summary>
			TIMER = 100,
			/// <summary>
			/// COUNTER
			/// </summary>
			COUNTER = 110,
			/// <summary>
			/// R TIMER
			/// </summary>
			RTIMER = 120,
			/// <summary>
			/// ポインター
			/// </summary>
			POINTER = 130,
			/// <summary>
			/// 構造体最小値
			/// </summary>
			STRUCTURE_MIN = 2000,
		}
		#endregion

		#region define variable

		/// <summary>
		/// 処理が正常終了したことをあらわすリザルトコードです。
		/// </summary>
		public const int ResultSuccess = 0;

		/// <summary>
		/// システムラベル参照用インスタンスの取得に失敗したことをあらわすリザルトコードです。<br />
		/// Get instance of EZDuoMSF Systemlabel reference failed.
		/// </summary>
		public const int ResultErrorSysLblInstance = 2001;

		/// <summary>
		/// メモリ取得に失敗したことをあらわすリザルトコードです。<br />
		/// Memory allocate failed.
		/// </summary>
		public const int ResultErrorSysLblMemory = 2002;

		/// <summary>
		/// アクセスが禁止されているファイルであることをあらわすリザルトコードです。<br />	
		/// file can not open because the same name of temporaly file in same directory is existed.
		/// </summary>
		public const int ResultErrorSysLblProhibitionFile = 2024;

		/// <summary>
		/// サポートしていないバージョンの機能が呼び出されたことをあらわすリザルトコードです。<br />
		/// This function does not support at Initialize's argument
		/// </summary>
		public const int ResultErrorSysLblNotSupportFunctionVer = 2003;
		/// <summary>
		/// 既に他のバージョンの機能が呼び出されたことをあらわすリザルトコードです。<br />
		/// This function is already set other version other than from Initialize argument
		/// </summary>
		public const int ResultErrorSysLblAlreadyVersionSet = 2004;

		/// <summary>
		/// 一般的なエラーが発生したことをあらわすリザルトコードです。<br />
		/// Other Error
		/// </summary>
		public const int ResultErrorSysLblGeneral = 2005;
		/// <summary>
		/// そのCOM関数を利用できない名前空間でプロジェクトツリーが開かれていたことをあらわすリザルトコードです。<br />
		/// Com function time out. Mainly, project tree is opend with COM unavailable name space.
		/// </summary>
		public const int ResultErrorSysLblTimeOut = 2006;

		/// <summary>
		/// プロジェクトチェックで接続されていないことをあらわすリザルトコードです。<br />
		/// この状態でシステムラベルを参照しても、正しくシステムラベルを取得できません。<br />
		/// Project not connect.
		/// </summary>
		public const int ResultErrorSysLblDisconnect = 2007;

		/// <summary>
		/// 存在しないマルチメディアシートを開こうとしたことをあらわすリザルトコードです。<br />
		/// Dosen't exist media-sheet.
		/// </summary>
		public const int ResultErrorSysLblInvalidMMS = 2008;

		/// <summary>
		/// 存在しないマルチシステムシステムラベルファイルを開こうとしたことをあらわすリザルトコードです。<br />
		/// Dosen't exist system-label file.
		/// </summary>
		public const int ResultErrorSysLblInvalidMSF = 2009;

		/// <summary>
		/// 他のプロジェクトがシステムラベルを操作中であることをあらわすリザルトコードです。<br />
		/// Another EZDuoMSF Systemlabel Referece process is executing.
		/// </summary>
		public const int ResultErrorSysLblProjectInUse = 2010;

		/// <summary>
		/// 不正なプロジェクト名を指定したことをあらわすリザルトコードです。<br />
		/// Could not process specific project name.
		/// </summary>
		public const int ResultErrorSysLblBadName = 2011;

		/// <summary>
		/// そのマルチメディアシートまたはマルチシステムシステムラベルがロックされていることをあらわすリザルトコードです。<br />
		/// なお、そのCOM関数の呼び出し時にロックされていたとしても、その後のCOM関数実行中にそのマルチメディアシートまたは<br />
		/// マルチシステムシステムラベルのロックが解除される可能性があり、この値がリターンされない場合があります。<br />
		/// Multi-meds-sheet or multi-system-system-label asigned is locked.
		/// </summary>
		public const int ResultErrorSysLblLocking = 2012;

		/// <summary>
		/// 不正な引数を渡したことをあらわすリザルトコードです。<br />
		/// Argument out of range.
		/// </summary>
		public const int ResultErrorSysLblRange = 2013;

		/// <summary>
		/// 同時に開けるマルチメディアシートの数を超えたことをあらわすリザルトコードです。<br />
		/// （初期状態では、マルチメディアシートと同時に開けるマルチシステムシステムラベルファイルの数は2つです。以下同様です。）<br />
		/// Multi-meds-sheet or multi-system-system-label opened full in instannce.
		/// </summary>
		public const int ResultErrorSysLblInstanceFull = 2014;

		/// <summary>
		/// Initializeが呼ばれていないか、UnInitializeが呼ばれた後にInitializeを行っていないことをあらわすリザルトコードです。<br />
		/// Dosen't initialize called
		/// </summary>
		public const int ResultErrorSysLblNoInitialize = 2015;

		/// <summary>
		/// プロジェクトツリーを解析した結果、ノードが無かったことをあらわすリザルトコードです。<br />
		/// Node dosen't find.
		/// </summary>
		public const int ResultErrorSysLblNotFound = 2016;

		/// <summary>
		/// 未サポートな 、 が指定されたことをあらわすリザルトコードです。<br />	
		/// Other project type is not support.
		/// </summary>
		public const int ResultErrorSysLblWaNotSupport = 2017;

		/// <summary>
		/// たとえば新しい名称が付加された機能が追加されたため、<br />
		/// 新しいバージョンのシステムラベルファイルが作成された場合は、古いバージョンの<br />
		/// GX Works2では作成されたシステムラベルファイルを開くことはできません。<br />
		/// その状態で、そのGX Works2でそのシステムラベルファイルを開こうとした時の<br />
		/// リザルトコードです。<br />
		/// This error value returned when newer database was added. Mainly database was newer than GX Works2 now is.
		/// </summary>
		public const int ResultErrorSysLblDatabaseTooNew = 2018;

		/// <summary>
		/// 追加しようとしたプロジェクトが既に存在していることをあらわすリザルトコードです。<br />
		/// The project which is going to add is already existed in tree.
		/// </summary>
		public const int ResultErrorSysLblExists = 2019;

		/// <summary>
		/// ソースの整合性などセキュリティーに関するエラーが発生したことをあらわすリザルトコードです。<br />
		/// Security are existed.
		/// </summary>
		public const int ResultErrorSysLblSecurity = 2020;

		/// <summary>
		/// 読み出せるシステムラベルが無いことをあらわすリザルトコードです。<br />	
		/// No system-label find.
		/// </summary>
		public const int ResultSuccessSysLblNoData = 2021;

		/// <summary>
		/// EZSocketDuo COMから例外が発生したことをあらわすリザルトコードです。
		/// </summary>
		public const int ResultErrorEZSocketDuoCOM = 19;

		/// <summary>
		/// GX Works2がインストールされていないことをあらわすリザルトコードです。
		/// </summary>
		public const int ResultErrorGxw2NotInstalled = 47;

		/// <summary>
		/// 何らかのエラーが発生したが、<br />
		/// 具体的な内容はリザルトコードで取得できないことをあらわすリザルトコードです。
		/// </summary>
		public const int ResultErrorUnexpected = -1;


		/// <summary>
		/// HRESULT値：COM正常終了
		/// </summary>
		const int SOk = 0x00000000;
		/// <summary>
		/// HRESULT値：COM正常終了（異常終了となる条件なし）
		/// </summary>
		const int SFalse = 0x00000001;

		/// <summary>
		/// 失敗時リトライ数。
		/// </summary>
		const int MaxRetryCount = 3;
		#endregion

		/// <summary>
		/// 有効なデータタイプ
		/// C#管理の参照用
		/// </summary>
		static readonly List<int> SupportSystemDataType = new List<int> {
			(int)SystemLabelDataType.BOOL,
			(int)SystemLabelDataType.INT,
			(int)SystemLabelDataType.WORD,
			(int)SystemLabelDataType.DINT,
			(int)SystemLabelDataType.DWORD,
			(int)SystemLabelDataType.REAL,
			(int)SystemLabelDataType.DOUBLE,
			(int)SystemLabelDataType.STRING,
			(int)SystemLabelDataType.TIME,
		};

		#region variable
		/// <summary>
		/// EZDuoApplication（GX Works2側操作）
		/// </summary>
		EZDuoApplication ezDuoApplication;
		/// <summary>
		/// EZDuoApplicationをインターフェース
		/// </summary>
		IEZDuoMSF_SystemLabel iEZDuoMSFSysLbl;
		#endregion

		#region property
		/// <summary>
		/// インスタンス初期化済かどうか
		/// （Initialize処理戻り値がsok、sfalseなら＝正常）
		/// </summary>
		public bool IsInitialized {
			get;
			private set;
		}

		/// <summary>
		/// Initialize処理時のリターンコード
		/// </summary>
		public int InitializeResult {
			get;
			private set;
		}
		#endregion

		#region コンストラクタ
		/// <summary>
		/// リトライ対象のエラーコード
		/// </summary>
		readonly List<int> retryCodeTable = new List<int>()
		{
			-218034174,
			-218034172,
			-218038236,
			-218038268,
			-218038264
		};

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ezDuoApplication">EZDuoApplication（GX Works2）</param>
		/// <param name="functionVer">呼び出す機能のバージョン（固定値）</param>
		internal EZDuoMSFSystemLabelController(EZDuoApplication ezDuoApplication, uint functionVer) {
			this.ezDuoApplication = ezDuoApplication;
			this.iEZDuoMSFSysLbl = this.ezDuoApplication;

			this.InitializeResult = this.Initialize(functionVer);

			if (this.InitializeResult == ResultSuccess) {
				this.IsInitialized = true;
			}
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// EZDuoMSFSystemLabelControllerによるシステムラベル参照モードを
		/// 終了し、終了処理します。
		/// </summary>
		public void Dispose() {
			if (this.IsInitialized == true) {
				int apiResult = 0;
				this.iEZDuoMSFSysLbl.Terminate(out apiResult);
			}
		}
		#endregion

		#region 各プロジェクト指定
		/// <summary>
		/// 割り付けプロジェクト指定
		/// </summary>
		/// <param name="projectInfo">対象プロジェクト情報（GX Works2用シングル型）</param>
		/// <param name="instanceID">インスタンスID（処理結果）</param>
		/// <param name="projID">プロジェクトID（処理結果）</param>
		/// <returns>リターンコード</returns>
		internal int OpenMMS(Gxw2Project projectInfo, out int instanceID, out int projID) {
			// 引数セット（指定パスにはxmldbを指定）
			string rootPath = ((Gxw2Workspace)projectInfo).GetPath();
			string projName = projectInfo.ProjectName;
			ST_MSF_SYSTEMLBL_SP_VER version = new ST_MSF_SYSTEMLBL_SP_VER() {
				MajorVer = 1,
				dwMinorVer = 0,
			};

			// 実行（指定エラーコードの場合はリトライ）
			int apiResult;
			int retryCount = 0;
			int comResult = 0;
			do {
				comResult = this.iEZDuoMSFSysLbl.OpenMMS(rootPath, projName, (short)AppType.Assign, ref version, out instanceID, out projID, out apiResult);
				retryCount++;
			} while (retryCodeTable.Contains(apiResult) && retryCount <= MaxRetryCount);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// 参照プロジェクトの指定
		/// </summary>
		/// <param name="workspaceInfo">ワークスペース情報（GX Works2用シングル型）</param>
		/// <param name="instanceID">インスタンスID（処理結果）</param>
		/// <returns></returns>
		internal int OpenMMS(Gxw2Workspace workspaceInfo, out int instanceID) {
			// 引数セット（指定パスにはxmldbを指定）
			string rootPath = workspaceInfo.GetPath();
			string projName = "$_CPRJ_$";
			ST_MSF_SYSTEMLBL_SP_VER version = new ST_MSF_SYSTEMLBL_SP_VER() {
				MajorVer = 1,
				dwMinorVer = 0,
			};

			// 実行（指定エラーコードの場合はリトライ）
			int projID;
			int apiResult;
			int retryCount = 0;
			int comResult = 0;
			do {
				comResult = this.iEZDuoMSFSysLbl.OpenMMS(rootPath, projName, (short)AppType.Reference, ref version, out instanceID, out projID, out apiResult);
				retryCount++;
			} while (retryCodeTable.Contains(apiResult) && retryCount <= MaxRetryCount);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// マルチシステムシステムラベルファイル情報プロジェクト添付型
		/// かつプロジェクト情報（PC管理）使用指定
		/// </summary>
		/// <param name="projectInfo">対象プロジェクト情報（C#Duo管理）</param>
		/// <param name="instanceID">インスタンスID（処理結果）</param>
		/// <param name="projID">プロジェクトID（処理結果）</param>
		/// <returns>リターンコード</returns>
		internal int OpenMMS(IQwProject projectInfo, out int instanceID, out int projID) {
			Gxw2Project gxwInfo = new Gxw2Project();
			gxwInfo.WorkspaceName = projectInfo.WorkspaceName;
			gxwInfo.ProjectName = projectInfo.ProjectName;
			gxwInfo.RootPath = projectInfo.RootPath;

			return this.OpenMMS(gxwInfo, out instanceID, out projID);
		}
		#endregion

		#region プロジェクト終了
		/// <summary>
		/// プロジェクト終了
		/// </summary>
		/// <param name="instanceID">閉じるシステムラベルファイルのインスタンスID</param>
		/// <param name="functionVer">マルチメディアシートに対してシステムラベルの参照を行うときの<br />見かけ上のCPU 機種名とシーケンスプログラミングツールのバージョンを<br />故意に古いものとして認識させる機能を利用する場合に指定。<br />しないならnull</param>
		/// <returns>リターンコード</returns>
		internal int CloseMMS(int instanceID, uint functionVer) {
			int apiResult = 0;
			int comResult = this.iEZDuoMSFSysLbl.CloseMMS(instanceID, out apiResult);

			// 指定Error Codeの場合は初期化からやり直し
			if (retryCodeTable.Contains(apiResult)) {
				int terminateResult = 0;
				this.iEZDuoMSFSysLbl.Terminate(out terminateResult);
				// リトライ
				apiResult = this.Initialize(functionVer);
				return apiResult;
			}

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}
		#endregion


		#region プロジェクト操作
		/// <summary>
		/// プロジェクト追加
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="projectName">プロジェクト名</param>
		/// <returns>リターンコード</returns>
		internal int AddProject(int instanceID, string projectName) {
			int apiResult = 0;
			var io = new ST_MSF_SYSTEMLBL_PR_INFO {
				ProjectName = projectName,
				AppType = (short)AppType.Assign,
				ProjectID = 0
			};
			int comResult = this.iEZDuoMSFSysLbl.AddProject(instanceID, ref io, out apiResult);


			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// プロジェクト削除
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="projID">削除プロジェクトID</param>
		/// <returns>リターンコード</returns>
		internal int DeleteProject(int instanceID, int projID) {
			int apiResult = 0;
			int comResult = this.iEZDuoMSFSysLbl.DeleteProject(instanceID, projID, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		#endregion

		#region システムラベル操作
		/// <summary>
		/// システムラベルの削除
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="deleteLabelArray">削除対象システムラベル情報配列</param>
		/// <returns>リターンコード</returns>
		internal int DeleteSystemLabels(int instanceID, ST_MSF_SYSTEMLBL_SL_INFO[] deleteLabelArray) {
			int apiResult = 0;

			int size = deleteLabelArray.Length;

			// ApiID制限
			int[] inDeleteSysLblIDs = new int[size];
			for (int s = 0; s < deleteLabelArray.Length; s++) {
				inDeleteSysLblIDs[s] = deleteLabelArray[s].SystemLabelID;
			}

			int comResult = this.iEZDuoMSFSysLbl.DeleteSystemLabels(instanceID, size, inDeleteSysLblIDs, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}
		#endregion

		#region データ取得及び不要データ削除

		/// <summary>
		/// プロジェクトの取得
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="projectArray">出力配列</param>
		/// <returns>リターンコード</returns>
		internal int GetProjects(int instanceID, out ST_MSF_SYSTEMLBL_PR_INFO[] projectArray) {
			int apiResult = 0;

			int size = 0;
			int capacity = 0;
			projectArray = null;
			int comResult = this.iEZDuoMSFSysLbl.GetProjects(instanceID, out size, out capacity, out projectArray, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// システムラベルの全取得
		/// （Projectに紐づく、紐づかない関係なく、全データを取得）
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="systemLabelArray">出力配列</param>
		/// <returns></returns>
		internal int GetAllSystemLabels(int instanceID, out ST_MSF_SYSTEMLBL_SL_INFO[] systemLabelArray) {
			int apiResult = 0;

			int labelSize;
			int capacity;
			int comResult = this.iEZDuoMSFSysLbl.GetAllSystemLabels(instanceID, out labelSize, out capacity, out systemLabelArray, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// システムラベル全取得（リスト型）
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="systemLabelList">出力オブジェクト</param>
		/// <returns></returns>
		internal int GetAllSystemLabels(int instanceID, out List<ST_MSF_SYSTEMLBL_SL_INFO> systemLabelList) {
			int apiResult = 0;

			systemLabelList = null;

			// 取得処理
			ST_MSF_SYSTEMLBL_SL_INFO[] listWk = null;
			apiResult = this.GetAllSystemLabels(instanceID, out listWk);

			// 生成データを出力変数に代入
			if (apiResult == ResultSuccess) {
				systemLabelList = new List<ST_MSF_SYSTEMLBL_SL_INFO>();
				if (listWk != null && 0 < listWk.Length) {
					systemLabelList.AddRange(listWk);
				}
			}

			return apiResult;
		}

		/// <summary>
		/// 指定システムラベルのシステムラベル参照プロジェクトの取得
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="systemLabelID">参照先検索対象のシステムラベルID</param>
		/// <param name="refProjIDArray">参照先プロジェクトID配列</param>
		/// <returns></returns>
		internal int GetReferenceProjects(int instanceID, int systemLabelID, out int[] refProjIDArray) {
			int apiResult = 0;

			int infoSize;
			int capacity;
			int refProjSize;
			int comResult = this.iEZDuoMSFSysLbl.GetReferenceProjects(instanceID, systemLabelID, out infoSize, out capacity, out refProjSize, out refProjIDArray, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// 参照プロジェクトで使用しているシステムラベルで
		/// 割り付けプロジェクトで未使用のものを削除する
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="targetLabelArray">検索確認対象リスト</param>
		/// <returns>リターンコード</returns>
		internal int DeleteUnrefSystemLabels(int instanceID, ST_MSF_SYSTEMLBL_SL_INFO[] targetLabelArray) {
			int apiResult = 0;

			// 参照先プロジェクトを持たないシステムラベルの対象系リスト
			List<ST_MSF_SYSTEMLBL_SL_INFO> unrefSysLblList = new List<ST_MSF_SYSTEMLBL_SL_INFO>();

			foreach (var sysLabel in targetLabelArray) {
				int[] refProjArrayByLbl = null;

				apiResult = this.GetReferenceProjects(instanceID, sysLabel.SystemLabelID, out refProjArrayByLbl);

				if (apiResult != ResultSuccess) {
					break;
				}

				// 参照プロジェクトが無ければリストに詰める
				if (refProjArrayByLbl == null || refProjArrayByLbl.Length == 0) {
					unrefSysLblList.Add(sysLabel);
				}
			}

			// リターンコードが0以外は処理停止
			// 削除リストに要素があれば削除
			if (apiResult == ResultSuccess && 0 < unrefSysLblList.Count) {
				apiResult = this.DeleteSystemLabels(instanceID, unrefSysLblList.ToArray());
			}

			return apiResult;
		}

		/// <summary>
		/// 構造体すべて取得
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="systemStructArray">出力配列</param>
		/// <returns></returns>
		internal int GetAllSystemStructures(int instanceID, out ST_MSF_SYSTEMLBL_ST_INFO[] systemStructArray) {
			int apiResult = 0;

			int structSize;
			int capacity;
			int comResult = this.iEZDuoMSFSysLbl.GetAllSystemStructures(instanceID, out structSize, out capacity, out systemStructArray, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// 構造体すべて取得（リスト型）
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="systemStructList">出力オブジェクト</param>
		/// <returns></returns>
		internal int GetAllSystemStructures(int instanceID, out List<ST_MSF_SYSTEMLBL_ST_INFO> systemStructList) {
			int apiResult = 0;

			systemStructList = null;

			// 取得処理
			ST_MSF_SYSTEMLBL_ST_INFO[] listWk = null;
			apiResult = this.GetAllSystemStructures(instanceID, out listWk);

			// 生成データを出力変数に代入
			if (apiResult == ResultSuccess) {
				systemStructList = new List<ST_MSF_SYSTEMLBL_ST_INFO>();
				if (listWk != null && 0 < listWk.Length) {
					systemStructList.AddRange(listWk);
				}
			}

			return apiResult;
		}

		/// <summary>
		/// 指定プロジェクトのシステムラベル情報一覧取得
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="projID">取得元システムラベルID</param>
		/// <param name="systemLabelArray">取得先システムラベルIDリスト</param>
		/// <returns></returns>
		internal int GetDirectSystemLabels(int instanceID, int projID, out ST_MSF_SYSTEMLBL_SL_INFO[] systemLabelArray) {
			int apiResult = 0;

			int deviceSize;
			int deviceCapacity;
			int comResult = this.iEZDuoMSFSysLbl.GetDirectSystemLabels(instanceID, projID, out deviceSize, out deviceCapacity, out systemLabelArray, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// 指定プロジェクトのシステムラベル情報一覧取得（リスト型）
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="projID">取得元システムラベルID</param>
		/// <param name="systemLabelList">取得先システムラベルIDリスト</param>
		/// <returns></returns>
		internal int GetDirectSystemLabels(int instanceID, int projID, out List<ST_MSF_SYSTEMLBL_SL_INFO> systemLabelList) {
			int apiResult = 0;

			systemLabelList = null;

			// 取得処理
			ST_MSF_SYSTEMLBL_SL_INFO[] listWk = null;
			apiResult = this.GetDirectSystemLabels(instanceID, projID, out listWk);

			// 生成データを出力変数に代入
			if (apiResult == ResultSuccess) {
				systemLabelList = new List<ST_MSF_SYSTEMLBL_SL_INFO>();
				if (listWk != null && 0 < listWk.Length) {
					systemLabelList.AddRange(listWk);
				}
			}

			return apiResult;
		}

		/// <summary>
		/// システム構造体配列システムラベルのデバイス配列取得（リスト型）
		/// </summary>
		/// <param name="systemLabel">取得するシステムラベル</param>
		/// <param name="structureInfo">取得するシステム構造体情報</param>
		/// <param name="deviceList">デバイス配列</param>
		/// <returns>リターンコード</returns>
		internal int GetStructureArrayDeviceList(ST_MSF_SYSTEMLBL_SL_INFO systemLabel, ST_MSF_SYSTEMLBL_ST_INFO structureInfo, out List<ST_MSF_SYSTEMLBL_SL_DEVICE> deviceList) {
			deviceList = new List<ST_MSF_SYSTEMLBL_SL_DEVICE>();
			int infoRetCode = 0;

			ST_MSF_SYSTEMLBL_SL_DEVICE[] devicesWk;
			int deviceSize;
			int comResult = this.iEZDuoMSFSysLbl.GetStructureArrayDeviceList(ref systemLabel, ref structureInfo, out deviceSize, out devicesWk, out infoRetCode);

			if (comResult == SOk || comResult == SFalse) {
				infoRetCode = this.ConvertToReturnCode(infoRetCode);
			} else {
				infoRetCode = ResultErrorEZSocketDuoCOM;
			}

			// 成功でかつ取得できていれば
			if (infoRetCode == ResultSuccess && 0 < deviceSize && devicesWk != null) {
				// リターン配列をコピーしておく
				deviceList.AddRange(devicesWk);
			}

			return infoRetCode;
		}


		/// <summary>
		/// C#ラベルにアドレスを割り付ける
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="projID">割り付け対象プロジェクトID</param>
		/// <param name="unitList">（ユニット、機器、ラベル情報からなる）定義データリスト</param>
		/// <returns>リターンコード</returns>
		internal int AssignTagAddress(int instanceID, int projID, List<Unit> unitList) {
			int apiResult = 0;
			List<ST_MSF_SYSTEMLBL_ST_INFO> systemStructList = null;
			List<ST_MSF_SYSTEMLBL_SL_INFO> systemLabelList = null;

			try {
				// 構造体すべて取得
				apiResult = this.GetAllSystemStructures(instanceID, out systemStructList);
				if (apiResult != ResultSuccess) {
					return apiResult;
				}

				// プロジェクトからシステムラベルを取得
				apiResult = this.GetDirectSystemLabels(instanceID, projID, out systemLabelList);
				if (apiResult != ResultSuccess) {
					return apiResult;
				}

				// 割り付け対象機器ユニットルーチン
				// アトリビュート結果どのに置かれた制御用ラベルに対して、アドレスを挿入していく作業
				string labelName;
				foreach (var unit in unitList) {
					// ユニット内対象機器
					if (unit.EquipmentList != null) {
						foreach (var equipment in unit.EquipmentList) {
							// 機器がシステムラベルを一個も使用しないことも有り得る
							if (equipment.InterfaceList != null) {
								foreach (var ifLabel in equipment.InterfaceList) {
									// 対象システムラベル用の文字列
									labelName = Unit.ConvertLabelName(ifLabel.Name, unit.Name, equipment.Name);

									// ラベル名が一致するシステムラベルサーチ
									var index = systemLabelList.FindIndex(x => {
										return x.LabelName.Equals(labelName, StringComparison.OrdinalIgnoreCase);
									});

									if (0 <= index) {
										// リストトップはオリジナルシステムラベルIDを持ったシステムラベル情報
										// 他にも属性が同じラベル名で存在する場合がある
										ST_MSF_SYSTEMLBL_SL_INFO sysLbl = systemLabelList[index];

										// システム構造体配列を代入する場合に使う データタイプ同士の参照関係を探索
										int structIdx = systemStructList.FindIndex(x => {
											return x.SystemStructID == sysLbl.DataType;
										});
										ST_MSF_SYSTEMLBL_ST_INFO? systemStruct = null;
										if (0 <= structIdx) {
											systemStruct = systemStructList[structIdx];
										}

										this.SetTagAddressToIFLabel(sysLbl, systemStruct, equipment.Index, ifLabel);
									}
								}
							}
						}
					}
				}
			} finally {
				if (systemStructList != null) {
					foreach (var structInfo in systemStructList) {
						// システム構造体クラスメンバー内リストを全て破棄
						structInfo.ClearSystemStructElems();
					}
				}
				if (systemLabelList != null) {
					foreach (var sysLabelInfo in systemLabelList) {
						// システムラベルクラスメンバー内リストを全て破棄
						sysLabelInfo.ClearDeviceList();
					}
				}
			}

			return apiResult;
		}

		/// <summary>
		/// 指定C#ラベルにシステムラベルから取得した情報を設定する。
		/// </summary>
		/// <param name="systemLabel">アドレス情報</param>
		/// <param name="systemStruct">システム構造体情報</param>
		/// <param name="index">機器インデックス</param>
		/// <param name="interfaceLabel">C#ラベル</param>
		/// <returns>リターンコード</returns>
		private int SetTagAddressToIFLabel(ST_MSF_SYSTEMLBL_SL_INFO systemLabel, ST_MSF_SYSTEMLBL_ST_INFO? systemStruct, int index, InterfaceLabel interfaceLabel) {
			int apiResult = 0;

			var tagDataType = interfaceLabel.DataType;

			// データタイプ判定

			// プリミティブ型（一つのデバイスしか参照を挿入しない）
			if (tagDataType is PrimitiveType) {
				// システムラベルから、指定のデバイスリストを取得
				List<ST_MSF_SYSTEMLBL_SL_DEVICE> devices = systemLabel.GetDeviceList();
				// 参照有りで主要型の場合 アドレス挿入
				if (0 < devices.Count && SupportSystemDataType.Contains(systemLabel.DataType)) {
					interfaceLabel.Address = devices[0].Device;
				}
			}
			// 構造体内型
			// 指定の構造体内の型に対して、デバイスを割り付ける。
			else if (tagDataType is StructureType) {
				// システムラベルからデバイスを取得
				List<ST_MSF_SYSTEMLBL_SL_DEVICE> devices = systemLabel.GetDeviceList();
				// 参照した構造体内のラベル（デバイスリスト確保と構造体要素タイプも与えられている）
				if (systemStruct != null) {
					var walkSysStruct = (ST_MSF_SYSTEMLBL_ST_INFO)systemStruct;
					// システム構造体にて参照しているデバイスとシステムラベルから取得したデバイスが一致
					List<ST_MSF_SYSTEMLBL_ST_ELEM> systemStructElems = walkSysStruct.GetSystemStructElems();
					if (devices.Count == systemStructElems.Count) {
						// 構造体内の各情報のデバイスを取得、設定する
						var structType = (StructureType)tagDataType;
						// 基になる構造体のハンドルを参照し、C#ラベルのアドレスに対応するデータ型から要素位置(インデックス)を取得。
						// その値を元にデバイスを取得
						foreach (var subLbl in structType.LabelList) {
							var searchIndex = systemStructElems.FindIndex(x => {
								return x.SystemStructElemName.Equals(subLbl.Name, StringComparison.OrdinalIgnoreCase);
							});
							if (0 <= searchIndex) {
								// システムラベルのアドレスに記載されたポジションからデバイスリスト配列の検索をかけ、
								// ＃ラベルに適用
								var elem = systemStructElems[searchIndex];
								// 各デバイス数値を取得
								var deviceindex = devices.FindIndex(x => {
									return x.Position == elem.Position;
								});

								// 指定データタイプが主要型の場合
								if (0 <= deviceindex && SupportSystemDataType.Contains(elem.DataType)) {
									subLbl.Address = devices[deviceindex].Device;
								}
							}
						}
					}
				}
			}
			// 配列
			else if (tagDataType is ArrayType) {
				// プロジェクトからデバイスを取得（配列型の場合）
				var arrType = (ArrayType)tagDataType;

				// 基本型がプリミティブ型
				if (arrType.BaseType is PrimitiveType) {
					// システムラベルから、指定のデバイスリストを取得
					List<ST_MSF_SYSTEMLBL_SL_DEVICE> devices = systemLabel.GetDeviceList();
					// 参照有りで主要型の場合 アドレス挿入
					if (0 < devices.Count && SupportSystemDataType.Contains(systemLabel.DataType)) {
						interfaceLabel.Address = devices[0].Device;
					}
				}
				// 構造体配列
				else if (arrType.BaseType is StructureType
					&& arrType.Lower == 0 && arrType.Upper == 0
					&& systemStruct != null) {
					var arrInfo = (ST_MSF_SYSTEMLBL_ST_INFO)systemStruct;
					List<ST_MSF_SYSTEMLBL_ST_ELEM> strutcInfo = arrInfo.GetSystemStructElems();

					// 生成しなおすのは重いが、挿入用デバイス計算上、丸ごと取得の一択。
					// 添数計算も予防線で実施しておく。
					if (strutcInfo.Count != 0) {
						// システム構造体配列システムラベル使用デバイスを取得
						List<ST_MSF_SYSTEMLBL_SL_DEVICE> devices;
						apiResult = this.GetStructureArrayDeviceList(systemLabel, arrInfo, out devices);

						if (apiResult == ResultSuccess
							&& (0 <= index && index != 0)) {
							// 機器毎シーケンス枝番（機器kよって開始デバイス位置決まり）
							var indexNoEq = index - 1;

							// 構造体配列要素毎の第n番目（indexインクリメンタル） * 配列要素数（N）
							var decide = indexNoEq * strutcInfo.Count;

							// +N（つまり（k-1）*N + n ）して、取得したCount数より+k*N ,k*N + Nであること
							// （すなまち第n番目にk-1機器数より割り付け領域探索に入っているかどうか確認）
							if (devices.Count - (decide + strutcInfo.Count) >= 0) {

								// 一つの配列要素第n番目（indexインクリメンタル）を，
								// 配列要素数N全数域取得,一時配列に保管
								devices = new List<ST_MSF_SYSTEMLBL_SL_DEVICE>(
									devices.GetRange(decide, strutcInfo.Count));

								// システムデバイス構造体内システム要素取得
								var structType = (StructureType)arrType.BaseType;

								// 対象となる取得したシステム要素位置の添数を元に
								// IFラベルへデバイスを追加
								foreach (var subLbl in structType.LabelList) {
									var searchIndex = strutcInfo.FindIndex(x => {
										return x.SystemStructElemName.Equals(subLbl.Name, StringComparison.OrdinalIgnoreCase);
									});
									// システム構造体要素名から、（基になる）構造体対象デバイスのインデックスを取得 
									if (0 <= searchIndex
										&& SupportSystemDataType.Contains(strutcInfo[searchIndex].DataType)) {
										subLbl.Address = devices[searchIndex].Device;
									}
								}

							}
						}
					}
				}
			}

			return apiResult;
		}
		#endregion


		#region データ削除
		/// <summary>
		/// システム構造体削除
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="deleteStructList">削除対象システム構造体リスト<ST_MSF_SYSTEMLBL_ST_INFO></param>
		/// <returns>リターンコード</returns>
		internal int DeleteSystemStructures(int instanceID, List<ST_MSF_SYSTEMLBL_ST_INFO> deleteStructList) {
			int apiResult = 0;

			int size = deleteStructList.Count;

			// ApiID制限
			int[] inDeleteStIDs = new int[size];
			for (int s = 0; s < size; s++) {
				inDeleteStIDs[s] = deleteStructList[s].SystemStructID;
			}

			// システム構造体IDからシステム構造体を消す
			int comResult = this.iEZDuoMSFSysLbl.DeleteSystemLabels(instanceID, size, inDeleteStIDs, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// システム構造体削除
		/// </summary>
		/// <param name="instanceID">システムラベルファイルインスタンスID</param>
		/// <param name="deleteStructIDList">削除対象システム構造体リスト(nID)</param>
		/// <returns>リターンコード</returns>
		internal int DeleteSystemStructures(int instanceID, List<int> deleteStructIDList) {
			int apiResult = 0;

			int size = deleteStructIDList.Count;

			// API制限
			int[] inStructIDList = deleteStructIDList.ToArray();

			// システム構造体IDからシステム構造体を消す
			int comResult = this.iEZDuoMSFSysLbl.DeleteSystemLabels(instanceID, size, inStructIDList, out apiResult);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}
		#endregion

		#region private関数
		/// <summary>
		/// システムラベル制御初期化
		/// </summary>
		/// <returns>リターンコード</returns>
		private int Initialize(uint functionVer) {
			// 引数
			uint apiFunctionVer = functionVer;

			// API（指定エラーコードの場合はリトライ）
			int apiResult;
			int retryCount = 0;
			int comResult = 0;
			do {
				comResult = this.iEZDuoMSFSysLbl.InitializeEX(apiFunctionVer, out apiResult);
				retryCount++;
			} while (retryCodeTable.Contains(apiResult) && retryCount <= MaxRetryCount);

			if (comResult == SOk || comResult == SFalse) {
				apiResult = this.ConvertToReturnCode(apiResult);
			} else {
				apiResult = ResultErrorEZSocketDuoCOM;
			}

			return apiResult;
		}

		/// <summary>
		/// リザルトコード変換
		/// </summary>
		/// <param name="comResult">COM内戻り値</param>
		/// <returns>リターンコード</returns>
		private int ConvertToReturnCode(int comResult) {
			int interfaceResult = ResultSuccess;
			if (returnCodeTable.ContainsKey(comResult)) {
				interfaceResult = returnCodeTable[comResult];
			} else {
				interfaceResult = EZDuoMSFSystemLabelController.ResultErrorUnexpected;
			}
			return interfaceResult;
		}

		/// <summary>
		/// ReturnCodeTable
		/// int-int
		/// </summary>
		static readonly Dictionary<int, int> returnCodeTable = new Dictionary<int, int>() {
			{ -2147483647, EZDuoMSFSystemLabelController.ResultErrorEZSocketDuoCOM },
			{ -2147483646, EZDuoMSFSystemLabelController.ResultErrorGxw2NotInstalled },
			{ -218038271, EZDuoMSFSystemLabelController.ResultSuccess },
			{ -218038270, EZDuoMSFSystemLabelController.ResultSuccess },
			{ -218038268, EZDuoMSFSystemLabelController.ResultErrorSysLblLocking },
			{ -218038267, EZDuoMSFSystemLabelController.ResultErrorSysLblGeneral },
			{ -218038266, EZDuoMSFSystemLabelController.ResultErrorSysLblExists },
			{ -218038264, EZDuoMSFSystemLabelController.ResultErrorSysLblNotFound },
			{ -218038263, EZDuoMSFSystemLabelController.ResultErrorSysLblBadName},
			{ -218038262, EZDuoMSFSystemLabelController.ResultErrorSysLblRange },
			{ -218038260, EZDuoMSFSystemLabelController.ResultErrorSysLblSecurity },
			{ -218038258, EZDuoMSFSystemLabelController.ResultErrorSysLblTimeOut },
			{ -218038257, EZDuoMSFSystemLabelController.ResultErrorSysLblDisconnect },
			{ -218038256, EZDuoMSFSystemLabelController.ResultErrorSysLblMemory },
			{ -218038255, EZDuoMSFSystemLabelController.ResultErrorSysLblInstanceFull },
			{ -218038254, EZDuoMSFSystemLabelController.ResultErrorSysLblNoInitialize },
			{ -218038252, EZDuoMSFSystemLabelController.ResultSuccessSysLblNoData },
			{ -218038250, EZDuoMSFSystemLabelController.ResultErrorSysLblInvalidMMS },
			{ -218038249, EZDuoMSFSystemLabelController.ResultErrorSysLblInvalidMSF },
			{ -218038248, EZDuoMSFSystemLabelController.ResultErrorSysLblInstance },
			{ -218038236, EZDuoMSFSystemLabelController.ResultErrorSysLblProjectInUse },
			{ -218038230, EZDuoMSFSystemLabelController.ResultErrorSysLblDatabaseTooNew },
			{ -218034174, EZDuoMSFSystemLabelController.ResultErrorSysLblWaNotSupport },
			{ -218034172, EZDuoMSFSystemLabelController.ResultErrorSysLblProhibitionFile },
			{ -218034167, EZDuoMSFSystemLabelController.ResultErrorSysLblNotSupportFunctionVer },
			{ -218034166, EZDuoMSFSystemLabelController.ResultErrorSysLblAlreadyVersionSet } };
		#endregion
	}
}
