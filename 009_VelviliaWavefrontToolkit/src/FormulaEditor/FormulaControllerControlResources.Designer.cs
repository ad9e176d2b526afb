using System.Globalization;

namespace Velvilia.WavefrontToolkit.FormulaEditor {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class FormulaControllerControlResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal FormulaControllerControlResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velvilia.WavefrontToolkit.FormulaEditor.FormulaControllerControlResources", typeof(FormulaControllerControlResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ActivateButtonText {
            get {
                return ResourceManager.GetString("ActivateButtonText", resourceCulture);
            }
        }
        
        public static string AddFormulaButtonText {
            get {
                return ResourceManager.GetString("AddFormulaButtonText", resourceCulture);
            }
        }
        
        public static string DeactivateButtonText {
            get {
                return ResourceManager.GetString("DeactivateButtonText", resourceCulture);
            }
        }
        
        public static string DeleteButtonText {
            get {
                return ResourceManager.GetString("DeleteButtonText", resourceCulture);
            }
        }
        
        public static string EditButtonText {
            get {
                return ResourceManager.GetString("EditButtonText", resourceCulture);
            }
        }
        
        public static string FormulaColumnHeaderText {
            get {
                return ResourceManager.GetString("FormulaColumnHeaderText", resourceCulture);
            }
        }
        
        public static string NameColumnHeaderText {
            get {
                return ResourceManager.GetString("NameColumnHeaderText", resourceCulture);
            }
        }
    }
}
