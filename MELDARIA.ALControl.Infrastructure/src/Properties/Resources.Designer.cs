namespace MELDARIA.ALControl.Infrastructure.Properties {
    /// <summary>
    ///   A strongly-typed resource class holding the region names the modules navigate to and the default project file name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELDARIA.ALControl.Infrastructure.Properties.Resources", typeof(Resources).Assembly);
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
        
        public static string DefaultProjectFileName {
            get {
                return ResourceManager.GetString("DefaultProjectFileName", resourceCulture);
            }
        }
        
        public static string RegionContent {
            get {
                return ResourceManager.GetString("RegionContent", resourceCulture);
            }
        }
        
        public static string RegionContentInner {
            get {
                return ResourceManager.GetString("RegionContentInner", resourceCulture);
            }
        }
        
        public static string RegionControl {
            get {
                return ResourceManager.GetString("RegionControl", resourceCulture);
            }
        }
        
        public static string RegionControlMutiple {
            get {
                return ResourceManager.GetString("RegionControlMutiple", resourceCulture);
            }
        }
        
        public static string RegionControlSingle {
            get {
                return ResourceManager.GetString("RegionControlSingle", resourceCulture);
            }
        }
        
        public static string RegionPreset {
            get {
                return ResourceManager.GetString("RegionPreset", resourceCulture);
            }
        }
        
        public static string RegionTree {
            get {
                return ResourceManager.GetString("RegionTree", resourceCulture);
            }
        }
    }
}
