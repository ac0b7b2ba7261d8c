/*
 * Per-user application settings that hold three file-system paths: the generated declarations
 * folder, a signature program executable, and the folder where UPO records are saved. Each
 * property reads and writes the settings store by its key. Until a user changes a value, the
 * DefaultSettingValue attribute supplies it. Callers reach the values through the shared Default
 * instance.
 */
namespace Cynotra {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class SettingsDeklaracje : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// ApplicationSettingsBase.Synchronized wraps the single instance that Default returns;
        /// ReturnUPO reads upoPath through it.
        /// </summary>
        private static SettingsDeklaracje defaultInstance = ((SettingsDeklaracje)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SettingsDeklaracje())));
        
        public static SettingsDeklaracje Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\velralor\\wygenerowane")]
        public string deklaracjePath {
            get {
                return ((string)(this["deklaracjePath"]));
            }
            set {
                this["deklaracjePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Program Files (x86)\\Certum\\SimplySign Desktop\\proCertum SmartSign\\proCertumS" +
            "martSign.exe")]
        public string signatureProgramPath {
            get {
                return ((string)(this["signatureProgramPath"]));
            }
            set {
                this["signatureProgramPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\velralor\\upo")]
        public string upoPath {
            get {
                return ((string)(this["upoPath"]));
            }
            set {
                this["upoPath"] = value;
            }
        }
    }
}
