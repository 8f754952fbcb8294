/*
 * Writes a trace log for a host component, but only when Initialize finds an existing folder in
 * the LogPath value under the local machine registry key named by RegistryKeyLog. Initialize
 * builds the log file name from the process and thread ids and sets IsOutputLog. Every public
 * write method returns at once while that flag is false, and any exception inside one of them
 * clears the flag, so one failure silences all later logging instead of reaching the caller.
 * StartMethod and OutputArguments read the calling method's frame and pair the values they are
 * given with its parameters by position. EndMethod names codes through the table that
 * CreateReturnCodeTable fills, and ConvertToXmlText stands apart and lets its errors through.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

// 名前空間
namespace EZSocketLog
{
    /// <summary>
    /// EZSocketロガークラス
    /// </summary>
    /// <remarks>
    /// ログ出力先ディレクトリはレジストリ(HKEY_LOCAL_MACHINE)の RegistryKeyLog キーの
    /// "LogPath" 値から取得する。
    /// ログファイル名は "プロセスID_スレッドID_ログファイル名" となる。
    /// ログ出力中にエラーが発生した場合は例外を送出せず、以降のログ出力を行わない。
    /// </remarks>
    public class EZSocketLogger
    {
        #region 定数定義
        /// <summary>
        /// ログファイル名の既定値
        /// </summary>
        private const string DefaultTraceLogFileName = "Trace.log";

        /// <summary>
        /// ログファイル名の書式
        /// </summary>
        private const string TraceLogFileNameFormat = "{0}_{1}_{2}";

        /// <summary>
        /// トレースログの基本情報の書式
        /// </summary>
        private const string BaseTraceLogInfoFormat = "[{0:yyyy/MM/dd HH:mm:ss.fff}]    {1}";

        /// <summary>
        /// レジストリの値の名前
        /// </summary>
        private const string RegistryNameLogPath = "LogPath";

        /// <summary>
        /// メソッドの区切り線
        /// </summary>
        private const string MethodSeparator = "###############################################################################";

        /// <summary>
        /// EndMethodログの書式
        /// </summary>
        private const string EndMethodLogFormat = "Return ({0})";

        /// <summary>
        /// EndMethodログの書式(終了コードに対応する定数の名前付き)
        /// </summary>
        private const string EndMethodLogFormatWithConstName = "Return {0}({1})";

        /// <summary>
        /// サブディレクトリ名の書式
        /// </summary>
        private const string SubDirectoryFormat = "{0:yyyyMMdd_HHmmssfff}_{1}_{2}";

        /// <summary>
        /// 出力引数ログの書式
        /// </summary>
        private const string ArgumentsTraceLogFormat = "Output arguments to \"{0}\"";
        #endregion

        #region メンバ変数
        /// <summary>
        /// 出力ログファイル名
        /// </summary>
        protected string traceLogFileName;

        /// <summary>
        /// ログ出力先を定義しているレジストリのキー名
        /// </summary>
        protected string registryKeyLog;

        /// <summary>
        /// プロセスID
        /// </summary>
        private int processId = 0;

        /// <summary>
        /// スレッドID
        /// </summary>
        private int threadId = 0;
        #endregion

        #region プロパティ

        /// <summary>
        /// ログファイル名
        /// </summary>
        protected string TraceLogFileName
        {
            get
            {
                return this.traceLogFileName;
            }
        }

        /// <summary>
        /// ログファイルの出力先ディレクトリ
        /// </summary>
        protected string OutputDirectory
        {
            // Empty until Initialize reads the registry, and it is only used while IsOutputLog is
            // true, which Initialize sets only once this names an existing folder.
            get;
            set;
        }

        /// <summary>
        /// 終了コードを記録したテーブル
        /// </summary>
        protected Dictionary<string, int> ReturnCodeTable
        {
            // Maps constant names to codes; CreateReturnCodeTable fills it and EndMethod searches
            // it by value.
            get;
            set;
        }

        /// <summary>
        /// ログ出力基本情報出力設定
        /// </summary>
        /// <value>true:出力、false:非出力</value>
        protected bool IsOutputLog
        {
            // Every write method checks this gate first; any caught exception sets it back to
            // false, and nothing is written again unless Initialize succeeds.
            get;
            set;
        }

        /// <summary>
        /// ログ出力先を定義しているレジストリのキー名
        /// </summary>
        protected string RegistryKeyLog
        {
            // Nothing in this class assigns registryKeyLog, so a derived class must set the
            // protected field before Initialize for any key to be opened.
            get
            {
                return this.registryKeyLog;
            }
        }

        /// <summary>
        /// ログ出力用トレースリスナー
        /// </summary>
        protected TextWriterTraceListener traceListener
        {
            // Created in Initialize from a file path, so after each Close the next write reopens
            // that file for appending.
            get;
            set;
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EZSocketLogger()
        {
            // Logging stays off until Initialize succeeds; the default name becomes the last part
            // of the name Initialize builds.
            this.traceLogFileName = DefaultTraceLogFileName;
            this.OutputDirectory = string.Empty;
            this.ReturnCodeTable = new Dictionary<string, int>();
            this.IsOutputLog = false;
        }

        /// <summary>
        /// ログ出力機能の初期化
        /// </summary>
        /// <remarks>
        /// ログ出力をコンストラクタではなく、この関数を呼び出すのは
        /// 例外発生を回避するためである。
        /// </remarks>
        public void Initialize()
        {
            try
            {
                // Cleared first so a repeated call that fails part-way leaves logging off instead
                // of keeping an earlier listener active.
                this.IsOutputLog = false;

                // レジストリからログ出力先ディレクトリを取得する
                RegistryKey key = Registry.LocalMachine.OpenSubKey(this.RegistryKeyLog, false);
                // OpenSubKey returns null for a missing key, which leaves logging off without an
                // exception.
                if (key != null)
                {
                    try
                    {
                        object value = key.GetValue(RegistryNameLogPath);                       
                        if (value == null)
                        {
                            // No LogPath value: return with the flag still false; the finally
                            // block still closes the key.
                            return;
                        }
                        this.OutputDirectory = value.ToString();

                        // ログファイル出力先ディレクトリの存在確認
                        // 出力先が存在しなかった場合、ログ出力を行わない
                        if (!Directory.Exists(this.OutputDirectory))
                        {
                            // OutputDirectory keeps the path even here, but the flag stays false,
                            // so nothing is written.
                            return;
                        }

                        // 現在のプロセスを取得する
                        Process currentProcess = Process.GetCurrentProcess();

                        // プロセスIDを取得する
                        this.processId = currentProcess.Id;

                        // スレッドIDを取得する
                        this.threadId = Thread.CurrentThread.ManagedThreadId;                      

                        // ログファイル名を作成する
                        string fileName = string.Format(
                            TraceLogFileNameFormat,
                            this.processId,
                            this.threadId,
                            this.TraceLogFileName);

                        // Example: process 1234, thread 5 and the default name give
                        // "1234_5_Trace.log" in the registry folder; the thread is the one that
                        // called Initialize, so calls from other threads still write to this same
                        // file.
                        string fileFullPath = Path.Combine(this.OutputDirectory, fileName);
                        this.traceListener = new TextWriterTraceListener(
                            fileFullPath,
                            fileName);

                        // Set last, so the flag is true only when the listener exists.
                        this.IsOutputLog = true;
                    }
                    finally
                    {
                        // Runs on the early returns as well as on success.
                        key.Close();
                    }
                }
            }
            catch
            {
                // Registry, permission and file errors all end here with logging off.
                this.IsOutputLog = false;
            }
        }

        /// <summary>
        /// 終了コード定義テーブルの作成
        /// </summary>
        /// <remarks>
        /// 終了コード定義クラスが持つint型の定数をリフレクションで列挙し、
        /// 定数名と終了コードの組をテーブルに格納する。
        /// </remarks>
        /// <param name="returnCodeDefinitionType">終了コード定義クラスのタイプ</param>
        public void CreateReturnCodeTable(Type returnCodeDefinitionType)
        {
            // GetFields returns public fields only, and the filter below keeps only const int
            // members, so static readonly ints and constants of other types are ignored.
            try
            {
                // Cleared first, so a second call replaces the table rather than merging; if the
                // loop throws, the table keeps only the constants added before the error.
                this.ReturnCodeTable.Clear();

                // 終了コード定義クラスのフィールド一覧を取得する
                FieldInfo[] fieldInfoList = returnCodeDefinitionType.GetFields();

                // フィールド一覧から終了コードの情報を取得する
                foreach (var fieldInfo in fieldInfoList)
                {
                    // フィールドがint型の定数であるかをチェック
                    if (fieldInfo.FieldType == typeof(int) && fieldInfo.IsStatic && fieldInfo.IsLiteral)
                    {
                        // 終了コードの情報を辞書に格納する
                        this.ReturnCodeTable.Add(fieldInfo.Name, (int) fieldInfo.GetValue(null));
                    }
                }
            }
            catch   // エラーが発生した場合、ログ出力を行わない
            {
                // A null type or a failing Add turns all logging off, not just the code names.
                this.IsOutputLog = false;
            }
        }

        /// <summary>
        /// メソッドの開始ログ出力
        /// </summary>
        /// <param name="paramList">パラメータリスト</param>
        public void StartMethod(params object[] paramList)
        {
            // ログ出力ができる状態でない場合、処理を抜ける
            if (!this.IsOutputLog)
            {
                return;
            }

            try
            {
                // スタックトレースを取得する
                StackTrace trace = new StackTrace(false);
                // Frame 0 is StartMethod itself, so frame 1 is its caller, whose reflected type
                // and name label the entry.
                StackFrame frame = trace.GetFrame(1);
                MethodBase callSource = frame.GetMethod();

                // 呼び出し元のメソッドの情報
                string callSourceMethodName = string.Format(
                    "{0}.{1}",
                    callSource.ReflectedType.Name,
                    callSource.Name);

                // Values pair with the caller's parameters by position: extra values are ignored,
                // and parameters with a missing or null value print with nothing after the equals
                // sign. Example: Send(string host, int port) calling StartMethod("srv") logs
                // "X.Send( host = srv, port =  )", where X is the reflected type.
                string paramStr = null;

                // 呼び出し元メソッドのパラメータのリフレクションを行う
                if (paramList != null && 0 < paramList.Length)
                {
                    // 呼び出し元メソッドのパラメータを取得する
                    ParameterInfo[] parameterInfoList = callSource.GetParameters();

                    // 呼び出し元メソッドのパラメータ文字列作成用リスト作成
                    List<string> paramStrList = new List<string>();

                    // Rebuilt on every pass, so after the loop it holds all pairs joined with
                    // commas; it stays empty when the caller has no parameters.
                    string paramListValue = string.Empty;

                    // メソッドのパラメータ情報をログファイルに記録
                    for (int i = 0; i < parameterInfoList.Length; i++)
                    {
                        // パラメータ情報を文字列に変換して出力
                        if (i < paramList.Length && paramList[i] != null)
                        {
                            paramStrList.Add(
                                string.Concat(parameterInfoList[i].Name, " = ", paramList[i]));
                        }
                        else    // ヌル値が渡された場合
                        {
                            paramStrList.Add(
                                string.Concat(parameterInfoList[i].Name, " = ", string.Empty));
                        }

                        // パラメータが複数になる場合はパラメータ間をカンマで区切る
                        paramListValue = string.Join(", ", paramStrList.ToArray());
                    }
                    paramStr = string.Format(
                        "{0}( {1} )",
                        callSourceMethodName,
                        paramListValue);
                }
                else
                {
                    // Also reached when no values are passed, even if the caller has parameters,
                    // giving for example "X.Send( )".
                    paramStr = string.Format(
                        "{0}( )",
                        callSourceMethodName);
                }

                // メソッドの区切り線を出力する
                this.traceListener.WriteLine(MethodSeparator);
                // Flush and Close follow every write, so each line is written out at once and the
                // file is released between entries.
                this.traceListener.Flush();
                this.traceListener.Close();

                // メソッド開始ログを出力する
                this.OutputBaseTraceLog(paramStr);
            }
            catch   // エラーが発生した場合、ログ出力を行わない
            {
                this.IsOutputLog = false;
            }
        }

        /// <summary>
        /// 基本情報のログ出力
        /// </summary>
        /// <param name="sentence">出力するログの文</param>
        public void OutputBaseTraceLog(string sentence)
        {
            // ログ出力ができる状態でない場合、処理を抜ける
            if (!this.IsOutputLog)
            {
                return;
            }

            try
            {
                // Each line starts with a timestamp to the millisecond, followed by spaces and the
                // text.
                string logUnit = string.Format(
                    BaseTraceLogInfoFormat,
                    DateTime.Now,
                    sentence);

                // ログ出力
                this.traceListener.WriteLine(logUnit);
                this.traceListener.Flush();
                this.traceListener.Close();
            }
            catch   // エラーが発生した場合、ログ出力を行わない
            {
                this.IsOutputLog = false;
            }
        }

        /// <summary>
        /// メソッドの終了ログ出力
        /// </summary>
        /// <param name="returnCode">戻り値</param>
        public void EndMethod(int returnCode)
        {
            // ログ出力ができる状態でない場合、処理を抜ける
            if (!this.IsOutputLog)
            {
                return;
            }

            try
            {
                // ログ出力文
                string sentence = null;

                // 終了コードの辞書に終了コードが存在していた場合は
                // 定数名とコードの組を出力する。
                if (this.ReturnCodeTable.ContainsValue(returnCode))
                {
                    // 終了コードに一致する定数を取得する
                    var ret = this.ReturnCodeTable.First(x => x.Value == returnCode);

                    // ContainsValue followed by First takes the first pair the dictionary
                    // enumerates with that value, so when two constants share a code only one name
                    // is shown. Example: with {"Success": 0}, code 0 logs "Return Success(0)" and
                    // code 7 logs "Return (7)".
                    sentence = string.Format(
                        EndMethodLogFormatWithConstName,
                        ret.Key,    // 終了コードの定数名
                        ret.Value); // 終了コード
                }
                else
                {
                    sentence = string.Format(
                        EndMethodLogFormat,
                        returnCode);    // 終了コード
                }

                // Goes through OutputBaseTraceLog so the result line gets the same timestamp
                // format.
                this.OutputBaseTraceLog(sentence);
            }
            catch   // エラーが発生した場合、ログ出力を行わない
            {
                this.IsOutputLog = false;
            }
        }

        /// <summary>
        /// 失敗ログ出力
        /// </summary>
        /// <param name="exception">出力する例外</param>
        public void OutputFailLog(Exception exception)
        {
            // ログ出力ができる状態でない場合、処理を抜ける
            if (!this.IsOutputLog)
            {
                return;
            }

            try
            {
                // Fail writes the message and the stack trace through the listener; a null
                // exception throws here and turns logging off.
                this.traceListener.Fail(
                    exception.Message, 
                    exception.StackTrace);
                this.traceListener.Flush();
                this.traceListener.Close();
            }
            catch   // エラーが発生した場合、ログ出力を行わない
            {
                this.IsOutputLog = false;
            }
        }

        /// <summary>
        /// デバッグ情報のログ出力
        /// </summary>
        /// <param name="subDirectoryName">サブディレクトリ名</param>
        /// <param name="debugInfoDic">ファイル名と出力内容の辞書</param>
        public void OutputDebugInfo(string subDirectoryName, Dictionary<string, string> debugInfoDic)
        {
            // ログ出力ができる状態でない場合、処理を抜ける
            if (!this.IsOutputLog)
            {
                return;
            }

            try
            {
                // 出力先のフルパス取得
                string outputSubDirectoryName = Path.Combine(this.OutputDirectory, subDirectoryName);

                // 出力先が存在しなければ作成
                if (!Directory.Exists(outputSubDirectoryName))
                {
                    // Created only when missing; files already in it are overwritten below, not
                    // appended to.
                    Directory.CreateDirectory(outputSubDirectoryName);
                }

                // 引数の数だけデバッグファイル出力
                foreach (var debugInfo in debugInfoDic)
                {
                    // キー名が空または値がヌルの場合、スキップ
                    if (string.IsNullOrWhiteSpace(debugInfo.Key) || debugInfo.Value == null)
                    {
                        // Blank names and null contents are skipped without stopping the rest.
                        continue;
                    }
                    // Each key becomes a file name inside the subdirectory, and its value becomes
                    // the whole file content.
                    string outputFile = Path.Combine(outputSubDirectoryName, debugInfo.Key);
                    using (StreamWriter sw = new StreamWriter(outputFile, false))
                    {
                        sw.Write(debugInfo.Value);
                    }
                }
            }
            catch   // エラーが発生した場合、ログ出力を行わない
            {
                // Files written before the failure stay in place, and all later logging stops.
                this.IsOutputLog = false;
            }
        }

        /// <summary>
        /// 引数値ログ出力
        /// </summary>
        /// <param name="keyword">付加するキーワード</param>
        /// <param name="paramList">パラメータリスト</param>
        public void OutputArguments(string keyword, params object[] paramList)
        {
            // ログ出力ができる状態でない場合、処理を抜ける
            if (!this.IsOutputLog)
            {
                return;
            }

            // 引数の値が渡されていない場合は、処理を抜ける
            if (paramList == null)
            {
                // Unlike in StartMethod, an empty array still goes on and writes every parameter
                // as an empty file.
                return;
            }

            // Missing values become empty strings and nulls become empty through ConvertToString,
            // so OutputDebugInfo skips a parameter only if an override returns null.
            try
            {
                // スタックトレースを取得する
                StackTrace trace = new StackTrace(false);
                // Frame 1 is the calling method; only its short name is used here, without the
                // type.
                StackFrame frame = trace.GetFrame(1);
                // The subdirectory joins the current time to the millisecond, the caller's name
                // and the keyword, so two calls from one method in the same millisecond with the
                // same keyword share a folder and overwrite each other's files.
                MethodBase callSource = frame.GetMethod();

                // 呼び出し元のメソッドの情報
                string callSourceMethodName = callSource.Name;

                // サブディレクトリ名作成
                string subDirectory = string.Format(
                    SubDirectoryFormat, 
                    DateTime.Now, 
                    callSourceMethodName,
                    keyword);

                // 呼び出し元メソッドのパラメータを取得する
                ParameterInfo[] parameterInfoList = callSource.GetParameters();

                // パラメータ情報を作成する
                Dictionary<string, string> debugInfoDic = new Dictionary<string, string>();                    

                // メソッドのパラメータと入力値を辞書に格納
                for (int i = 0; i < parameterInfoList.Length; i++)
                {
                    // パラメータ情報を作成する
                    AddArgumentDictionary(
                        parameterInfoList[i].Name,
                        (i < paramList.Length) ? paramList[i] : string.Empty,
                        debugInfoDic);
                }

                // デバッグ情報出力
                this.OutputDebugInfo(subDirectory, debugInfoDic);

                // 引数値出力したログ
                this.OutputBaseTraceLog(string.Format(ArgumentsTraceLogFormat, subDirectory));
            }
            catch   // エラーが発生した場合、ログ出力を行わない
            {
                // Also catches failures thrown by overrides of AddArgumentDictionary or
                // ConvertToString.
                this.IsOutputLog = false;
            }
        }

        /// <summary>
        /// オブジェクトの文字列変換
        /// </summary>
        /// <param name="obj">変換するオブジェクト</param>
        /// <returns>変換後の文字列</returns>
        protected virtual string ConvertToString(Object obj)
        {
            if (obj == null)
            {
                // Null maps to an empty string, so null arguments produce empty dump files instead
                // of being skipped.
                return string.Empty;
            }
            return obj.ToString();
        }
 
        /// <summary>
        /// 引数情報の辞書への追加
        /// </summary>
        /// <param name="paramName">パラメータ名</param>
        /// <param name="paramValue">パラメータ値</param>
        /// <param name="argDic">格納先ディクショナリ</param>
        protected virtual void AddArgumentDictionary(string paramName, object paramValue, Dictionary<string, string> argDic)
        {
            // Add throws on a repeated name, and the caller's catch turns that into logging off;
            // an override can store other text per parameter.
            argDic.Add(paramName, ConvertToString(paramValue));
        }

        /// <summary>
        /// XMLテキストデータ出力
        /// </summary>
        /// <remarks>
        /// データをXMLシリアライズし、その内容を文字列として取得するメソッド
        /// </remarks>
        /// <param name="serializer">XMLシリアライザ</param>
        /// <param name="obj">XMLシリアライズするデータ</param>
        /// <param name="text">XMLテキストデータ本体</param>
        public static void ConvertToXmlText(XmlSerializer serializer, object obj, out string text)
        {
            // Set first so the out value is defined even when serialization throws.
            text = string.Empty;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false)))
                    {
                        // XML化（シリアライズ）する
                        serializer.Serialize(sw, obj);
                        // The bytes are read from the memory stream while the writer is still
                        // open, then decoded as UTF-8.
                        byte[] sendByte = ms.ToArray();

                        // シリアライズしたデータを文字列に変換して出力
                        text = Encoding.UTF8.GetString(sendByte);
                    }
                }
            }
            catch
            {
                // Rethrows unchanged: unlike the logging methods, this passes serialization errors
                // to the caller.
                throw;
            }
        }
        #endregion
    }
}
