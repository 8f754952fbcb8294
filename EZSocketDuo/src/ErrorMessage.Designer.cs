namespace EZSocketDuo {
    /// <summary>
    ///   一個用於查詢當地語系化字串等的強類型資源類別。
    /// </summary>
    // 這個類別是自動產生的，從類似 StronglyTypedResourceBuilder
    // 的 Proj-3.5 類別透過類似 ResGen 或 Visual Studio 的工具。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // 利用 /str 選項，或重建您的 VS 專案。
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ErrorMessage {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorMessage() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EZSocketDuo.ErrorMessage", typeof(ErrorMessage).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，對
        ///   使用這個強類型資源類別的所有資源查閱執行
        ///   處理。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ErrMsg__0001 {
            get {
                return ResourceManager.GetString("ErrMsg_-0001", resourceCulture);
            }
        }
        
        internal static string ErrMsg__0002 {
            get {
                return ResourceManager.GetString("ErrMsg_-0002", resourceCulture);
            }
        }
        
        internal static string ErrMsg__0003 {
            get {
                return ResourceManager.GetString("ErrMsg_-0003", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0000 {
            get {
                return ResourceManager.GetString("ErrMsg_0000", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0001 {
            get {
                return ResourceManager.GetString("ErrMsg_0001", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0002 {
            get {
                return ResourceManager.GetString("ErrMsg_0002", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0003 {
            get {
                return ResourceManager.GetString("ErrMsg_0003", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0004 {
            get {
                return ResourceManager.GetString("ErrMsg_0004", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0005 {
            get {
                return ResourceManager.GetString("ErrMsg_0005", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0006 {
            get {
                return ResourceManager.GetString("ErrMsg_0006", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0007 {
            get {
                return ResourceManager.GetString("ErrMsg_0007", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0008 {
            get {
                return ResourceManager.GetString("ErrMsg_0008", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0009 {
            get {
                return ResourceManager.GetString("ErrMsg_0009", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0010 {
            get {
                return ResourceManager.GetString("ErrMsg_0010", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0011 {
            get {
                return ResourceManager.GetString("ErrMsg_0011", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0012 {
            get {
                return ResourceManager.GetString("ErrMsg_0012", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0013 {
            get {
                return ResourceManager.GetString("ErrMsg_0013", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0014 {
            get {
                return ResourceManager.GetString("ErrMsg_0014", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0015 {
            get {
                return ResourceManager.GetString("ErrMsg_0015", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0016 {
            get {
                return ResourceManager.GetString("ErrMsg_0016", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0017 {
            get {
                return ResourceManager.GetString("ErrMsg_0017", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0018 {
            get {
                return ResourceManager.GetString("ErrMsg_0018", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0019 {
            get {
                return ResourceManager.GetString("ErrMsg_0019", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0020 {
            get {
                return ResourceManager.GetString("ErrMsg_0020", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0021 {
            get {
                return ResourceManager.GetString("ErrMsg_0021", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0022 {
            get {
                return ResourceManager.GetString("ErrMsg_0022", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0023 {
            get {
                return ResourceManager.GetString("ErrMsg_0023", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0024 {
            get {
                return ResourceManager.GetString("ErrMsg_0024", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0025 {
            get {
                return ResourceManager.GetString("ErrMsg_0025", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0026 {
            get {
                return ResourceManager.GetString("ErrMsg_0026", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0027 {
            get {
                return ResourceManager.GetString("ErrMsg_0027", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0028 {
            get {
                return ResourceManager.GetString("ErrMsg_0028", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0029 {
            get {
                return ResourceManager.GetString("ErrMsg_0029", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0030 {
            get {
                return ResourceManager.GetString("ErrMsg_0030", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0031 {
            get {
                return ResourceManager.GetString("ErrMsg_0031", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0032 {
            get {
                return ResourceManager.GetString("ErrMsg_0032", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0033 {
            get {
                return ResourceManager.GetString("ErrMsg_0033", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0034 {
            get {
                return ResourceManager.GetString("ErrMsg_0034", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0035 {
            get {
                return ResourceManager.GetString("ErrMsg_0035", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0036 {
            get {
                return ResourceManager.GetString("ErrMsg_0036", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0037 {
            get {
                return ResourceManager.GetString("ErrMsg_0037", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0038 {
            get {
                return ResourceManager.GetString("ErrMsg_0038", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0039 {
            get {
                return ResourceManager.GetString("ErrMsg_0039", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0040 {
            get {
                return ResourceManager.GetString("ErrMsg_0040", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0041 {
            get {
                return ResourceManager.GetString("ErrMsg_0041", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0042 {
            get {
                return ResourceManager.GetString("ErrMsg_0042", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0043 {
            get {
                return ResourceManager.GetString("ErrMsg_0043", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0044 {
            get {
                return ResourceManager.GetString("ErrMsg_0044", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0045 {
            get {
                return ResourceManager.GetString("ErrMsg_0045", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0046 {
            get {
                return ResourceManager.GetString("ErrMsg_0046", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0047 {
            get {
                return ResourceManager.GetString("ErrMsg_0047", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0048 {
            get {
                return ResourceManager.GetString("ErrMsg_0048", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0049 {
            get {
                return ResourceManager.GetString("ErrMsg_0049", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0050 {
            get {
                return ResourceManager.GetString("ErrMsg_0050", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0051 {
            get {
                return ResourceManager.GetString("ErrMsg_0051", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0052 {
            get {
                return ResourceManager.GetString("ErrMsg_0052", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0053 {
            get {
                return ResourceManager.GetString("ErrMsg_0053", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0054 {
            get {
                return ResourceManager.GetString("ErrMsg_0054", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0055 {
            get {
                return ResourceManager.GetString("ErrMsg_0055", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0056 {
            get {
                return ResourceManager.GetString("ErrMsg_0056", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0057 {
            get {
                return ResourceManager.GetString("ErrMsg_0057", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0058 {
            get {
                return ResourceManager.GetString("ErrMsg_0058", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0059 {
            get {
                return ResourceManager.GetString("ErrMsg_0059", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0060 {
            get {
                return ResourceManager.GetString("ErrMsg_0060", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0061 {
            get {
                return ResourceManager.GetString("ErrMsg_0061", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0062 {
            get {
                return ResourceManager.GetString("ErrMsg_0062", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0063 {
            get {
                return ResourceManager.GetString("ErrMsg_0063", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0064 {
            get {
                return ResourceManager.GetString("ErrMsg_0064", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0065 {
            get {
                return ResourceManager.GetString("ErrMsg_0065", resourceCulture);
            }
        }
        
        internal static string ErrMsg_0066 {
            get {
                return ResourceManager.GetString("ErrMsg_0066", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1001 {
            get {
                return ResourceManager.GetString("ErrMsg_1001", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1002 {
            get {
                return ResourceManager.GetString("ErrMsg_1002", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1003 {
            get {
                return ResourceManager.GetString("ErrMsg_1003", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1004 {
            get {
                return ResourceManager.GetString("ErrMsg_1004", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1005 {
            get {
                return ResourceManager.GetString("ErrMsg_1005", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1006 {
            get {
                return ResourceManager.GetString("ErrMsg_1006", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1007 {
            get {
                return ResourceManager.GetString("ErrMsg_1007", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1008 {
            get {
                return ResourceManager.GetString("ErrMsg_1008", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1009 {
            get {
                return ResourceManager.GetString("ErrMsg_1009", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1010 {
            get {
                return ResourceManager.GetString("ErrMsg_1010", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1011 {
            get {
                return ResourceManager.GetString("ErrMsg_1011", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1012 {
            get {
                return ResourceManager.GetString("ErrMsg_1012", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1013 {
            get {
                return ResourceManager.GetString("ErrMsg_1013", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1014 {
            get {
                return ResourceManager.GetString("ErrMsg_1014", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1015 {
            get {
                return ResourceManager.GetString("ErrMsg_1015", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1016 {
            get {
                return ResourceManager.GetString("ErrMsg_1016", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1017 {
            get {
                return ResourceManager.GetString("ErrMsg_1017", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1018 {
            get {
                return ResourceManager.GetString("ErrMsg_1018", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1019 {
            get {
                return ResourceManager.GetString("ErrMsg_1019", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1020 {
            get {
                return ResourceManager.GetString("ErrMsg_1020", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1021 {
            get {
                return ResourceManager.GetString("ErrMsg_1021", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1022 {
            get {
                return ResourceManager.GetString("ErrMsg_1022", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1023 {
            get {
                return ResourceManager.GetString("ErrMsg_1023", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1024 {
            get {
                return ResourceManager.GetString("ErrMsg_1024", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1025 {
            get {
                return ResourceManager.GetString("ErrMsg_1025", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1026 {
            get {
                return ResourceManager.GetString("ErrMsg_1026", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1027 {
            get {
                return ResourceManager.GetString("ErrMsg_1027", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1028 {
            get {
                return ResourceManager.GetString("ErrMsg_1028", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1029 {
            get {
                return ResourceManager.GetString("ErrMsg_1029", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1030 {
            get {
                return ResourceManager.GetString("ErrMsg_1030", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1031 {
            get {
                return ResourceManager.GetString("ErrMsg_1031", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1032 {
            get {
                return ResourceManager.GetString("ErrMsg_1032", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1033 {
            get {
                return ResourceManager.GetString("ErrMsg_1033", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1034 {
            get {
                return ResourceManager.GetString("ErrMsg_1034", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1035 {
            get {
                return ResourceManager.GetString("ErrMsg_1035", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1036 {
            get {
                return ResourceManager.GetString("ErrMsg_1036", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1037 {
            get {
                return ResourceManager.GetString("ErrMsg_1037", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1038 {
            get {
                return ResourceManager.GetString("ErrMsg_1038", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1039 {
            get {
                return ResourceManager.GetString("ErrMsg_1039", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1040 {
            get {
                return ResourceManager.GetString("ErrMsg_1040", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1041 {
            get {
                return ResourceManager.GetString("ErrMsg_1041", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1042 {
            get {
                return ResourceManager.GetString("ErrMsg_1042", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1043 {
            get {
                return ResourceManager.GetString("ErrMsg_1043", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1044 {
            get {
                return ResourceManager.GetString("ErrMsg_1044", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1045 {
            get {
                return ResourceManager.GetString("ErrMsg_1045", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1046 {
            get {
                return ResourceManager.GetString("ErrMsg_1046", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1047 {
            get {
                return ResourceManager.GetString("ErrMsg_1047", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1048 {
            get {
                return ResourceManager.GetString("ErrMsg_1048", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1049 {
            get {
                return ResourceManager.GetString("ErrMsg_1049", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1050 {
            get {
                return ResourceManager.GetString("ErrMsg_1050", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1051 {
            get {
                return ResourceManager.GetString("ErrMsg_1051", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1052 {
            get {
                return ResourceManager.GetString("ErrMsg_1052", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1053 {
            get {
                return ResourceManager.GetString("ErrMsg_1053", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1054 {
            get {
                return ResourceManager.GetString("ErrMsg_1054", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1055 {
            get {
                return ResourceManager.GetString("ErrMsg_1055", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1056 {
            get {
                return ResourceManager.GetString("ErrMsg_1056", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1057 {
            get {
                return ResourceManager.GetString("ErrMsg_1057", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1058 {
            get {
                return ResourceManager.GetString("ErrMsg_1058", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1059 {
            get {
                return ResourceManager.GetString("ErrMsg_1059", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1060 {
            get {
                return ResourceManager.GetString("ErrMsg_1060", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1061 {
            get {
                return ResourceManager.GetString("ErrMsg_1061", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1062 {
            get {
                return ResourceManager.GetString("ErrMsg_1062", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1063 {
            get {
                return ResourceManager.GetString("ErrMsg_1063", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1064 {
            get {
                return ResourceManager.GetString("ErrMsg_1064", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1065 {
            get {
                return ResourceManager.GetString("ErrMsg_1065", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1066 {
            get {
                return ResourceManager.GetString("ErrMsg_1066", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1067 {
            get {
                return ResourceManager.GetString("ErrMsg_1067", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1068 {
            get {
                return ResourceManager.GetString("ErrMsg_1068", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1069 {
            get {
                return ResourceManager.GetString("ErrMsg_1069", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1070 {
            get {
                return ResourceManager.GetString("ErrMsg_1070", resourceCulture);
            }
        }
        
        internal static string ErrMsg_1071 {
            get {
                return ResourceManager.GetString("ErrMsg_1071", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2001 {
            get {
                return ResourceManager.GetString("ErrMsg_2001", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2002 {
            get {
                return ResourceManager.GetString("ErrMsg_2002", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2003 {
            get {
                return ResourceManager.GetString("ErrMsg_2003", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2004 {
            get {
                return ResourceManager.GetString("ErrMsg_2004", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2005 {
            get {
                return ResourceManager.GetString("ErrMsg_2005", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2006 {
            get {
                return ResourceManager.GetString("ErrMsg_2006", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2007 {
            get {
                return ResourceManager.GetString("ErrMsg_2007", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2008 {
            get {
                return ResourceManager.GetString("ErrMsg_2008", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2009 {
            get {
                return ResourceManager.GetString("ErrMsg_2009", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2010 {
            get {
                return ResourceManager.GetString("ErrMsg_2010", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2011 {
            get {
                return ResourceManager.GetString("ErrMsg_2011", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2012 {
            get {
                return ResourceManager.GetString("ErrMsg_2012", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2013 {
            get {
                return ResourceManager.GetString("ErrMsg_2013", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2014 {
            get {
                return ResourceManager.GetString("ErrMsg_2014", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2015 {
            get {
                return ResourceManager.GetString("ErrMsg_2015", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2016 {
            get {
                return ResourceManager.GetString("ErrMsg_2016", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2017 {
            get {
                return ResourceManager.GetString("ErrMsg_2017", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2018 {
            get {
                return ResourceManager.GetString("ErrMsg_2018", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2019 {
            get {
                return ResourceManager.GetString("ErrMsg_2019", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2020 {
            get {
                return ResourceManager.GetString("ErrMsg_2020", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2021 {
            get {
                return ResourceManager.GetString("ErrMsg_2021", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2022 {
            get {
                return ResourceManager.GetString("ErrMsg_2022", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2023 {
            get {
                return ResourceManager.GetString("ErrMsg_2023", resourceCulture);
            }
        }
        
        internal static string ErrMsg_2024 {
            get {
                return ResourceManager.GetString("ErrMsg_2024", resourceCulture);
            }
        }
    }
}
