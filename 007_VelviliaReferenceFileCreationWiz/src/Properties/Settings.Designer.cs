namespace Velvilia.ReferenceFileCreationWizard.Properties {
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
        [global::System.Configuration.DefaultSettingValueAttribute("0.1")]
        public double BoxEnergyPercentage {
            get {
                return ((double)(this["BoxEnergyPercentage"]));
            }
            set {
                this["BoxEnergyPercentage"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0.1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double MinEnergyPercentage {
            get {
                return ((double)(this["MinEnergyPercentage"]));
            }
            set {
                this["MinEnergyPercentage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.125")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double WindowThreshold {
            get {
                return ((double)(this["WindowThreshold"]));
            }
            set {
                this["WindowThreshold"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12.5")]
        public double CentroidThresholdDefault {
            get {
                return ((double)(this["CentroidThresholdDefault"]));
            }
            set {
                this["CentroidThresholdDefault"] = value;
            }
        }
    }
}
