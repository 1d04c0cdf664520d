namespace Garvatec.Data.Internal {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class IndexDatabaseUpgradeSQL {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal IndexDatabaseUpgradeSQL() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Garvatec.Data.Internal.IndexDatabaseUpgradeSQL", typeof(IndexDatabaseUpgradeSQL).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Upgrade010StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade010StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade011StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade011StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade012StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade012StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade013Schema {
            get {
                return ResourceManager.GetString("Upgrade013Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade014StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade014StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade015Schema {
            get {
                return ResourceManager.GetString("Upgrade015Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade015StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade015StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade016Schema {
            get {
                return ResourceManager.GetString("Upgrade016Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade016StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade016StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade017Commit {
            get {
                return ResourceManager.GetString("Upgrade017Commit", resourceCulture);
            }
        }
        
        internal static string Upgrade017Schema {
            get {
                return ResourceManager.GetString("Upgrade017Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade017StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade017StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade018Schema {
            get {
                return ResourceManager.GetString("Upgrade018Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade019StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade019StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade01StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade01StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade020StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade020StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade021BeforeSchema {
            get {
                return ResourceManager.GetString("Upgrade021BeforeSchema", resourceCulture);
            }
        }
        
        internal static string Upgrade021Schema {
            get {
                return ResourceManager.GetString("Upgrade021Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade021StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade021StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade023BeforeSchema {
            get {
                return ResourceManager.GetString("Upgrade023BeforeSchema", resourceCulture);
            }
        }
        
        internal static string Upgrade023StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade023StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade024StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade024StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade02StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade02StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade03StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade03StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade04StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade04StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade05Data {
            get {
                return ResourceManager.GetString("Upgrade05Data", resourceCulture);
            }
        }
        
        internal static string Upgrade05StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade05StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade06Schema {
            get {
                return ResourceManager.GetString("Upgrade06Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade06StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade06StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade07Schema {
            get {
                return ResourceManager.GetString("Upgrade07Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade07StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade07StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade08Schema {
            get {
                return ResourceManager.GetString("Upgrade08Schema", resourceCulture);
            }
        }
        
        internal static string Upgrade08StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade08StoredProcs", resourceCulture);
            }
        }
        
        internal static string Upgrade09StoredProcs {
            get {
                return ResourceManager.GetString("Upgrade09StoredProcs", resourceCulture);
            }
        }
    }
}
