namespace ReitaisaiCheckTool.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("チェックリストファイルを開いてください")]
        [global::System.Configuration.SettingsDescriptionAttribute("デフォルトで読み込むチェックリストのパス")]
        public string DefaultCheckListFilePath {
            get {
                return ((string)(this["DefaultCheckListFilePath"]));
            }
            set {
                this["DefaultCheckListFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("フォルダを選択してください")]
        public string OutputImageDirectory {
            get {
                return ((string)(this["OutputImageDirectory"]));
            }
            set {
                this["OutputImageDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("img_")]
        public string OutputImagePrefix {
            get {
                return ((string)(this["OutputImagePrefix"]));
            }
            set {
                this["OutputImagePrefix"] = value;
            }
        }
    }
}
