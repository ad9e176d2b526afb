namespace Velvilia.ClasNXLite.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Absolute")]
        public string DefaultNoisePlugin {
            get {
                return ((string)(this["DefaultNoisePlugin"]));
            }
            set {
                this["DefaultNoisePlugin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Percent Threshold")]
        public string DefaultCentroidPlugin {
            get {
                return ((string)(this["DefaultCentroidPlugin"]));
            }
            set {
                this["DefaultCentroidPlugin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Centroid Averaging")]
        public string DefaultAveragePlugin {
            get {
                return ((string)(this["DefaultAveragePlugin"]));
            }
            set {
                this["DefaultAveragePlugin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Standard")]
        public string DefaultSecMomPlugin {
            get {
                return ((string)(this["DefaultSecMomPlugin"]));
            }
            set {
                this["DefaultSecMomPlugin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Standard")]
        public string DefaultDVAPlugin {
            get {
                return ((string)(this["DefaultDVAPlugin"]));
            }
            set {
                this["DefaultDVAPlugin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Zernike")]
        public string DefaultModalPlugin {
            get {
                return ((string)(this["DefaultModalPlugin"]));
            }
            set {
                this["DefaultModalPlugin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Southwell")]
        public string DefaultZonalPlugin {
            get {
                return ((string)(this["DefaultZonalPlugin"]));
            }
            set {
                this["DefaultZonalPlugin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Mean Tip/Tilt")]
        public string DefaultTipTiltPlugin {
            get {
                return ((string)(this["DefaultTipTiltPlugin"]));
            }
            set {
                this["DefaultTipTiltPlugin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DefaultUseModal {
            get {
                return ((bool)(this["DefaultUseModal"]));
            }
            set {
                this["DefaultUseModal"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double DefaultIntegration {
            get {
                return ((double)(this["DefaultIntegration"]));
            }
            set {
                this["DefaultIntegration"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double DefaultAveragingWeight {
            get {
                return ((double)(this["DefaultAveragingWeight"]));
            }
            set {
                this["DefaultAveragingWeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public uint DefaultPolynomialOrder {
            get {
                return ((uint)(this["DefaultPolynomialOrder"]));
            }
            set {
                this["DefaultPolynomialOrder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int DefaultNoiseThresh {
            get {
                return ((int)(this["DefaultNoiseThresh"]));
            }
            set {
                this["DefaultNoiseThresh"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12.5")]
        public double DefaultCentThresh {
            get {
                return ((double)(this["DefaultCentThresh"]));
            }
            set {
                this["DefaultCentThresh"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int DefaultAvgCount {
            get {
                return ((int)(this["DefaultAvgCount"]));
            }
            set {
                this["DefaultAvgCount"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double DefaultSecMomFilterLevel {
            get {
                return ((double)(this["DefaultSecMomFilterLevel"]));
            }
            set {
                this["DefaultSecMomFilterLevel"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double DefaultModalRadius {
            get {
                return ((double)(this["DefaultModalRadius"]));
            }
            set {
                this["DefaultModalRadius"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("F4")]
        public string DefaultModalCoefficientFormat {
            get {
                return ((string)(this["DefaultModalCoefficientFormat"]));
            }
            set {
                this["DefaultModalCoefficientFormat"] = value;
            }
        }
    }
}
